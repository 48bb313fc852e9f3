// Stand-in for the Unity engine's UI components (UnityEngine.UI): they keep real state and fire their
// events as Unity does. Nothing is drawn; the console driver prints them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour { }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image => targetGraphic as Image;

        /// <summary>
        /// Only records the object as selected, unlike Unity, which routes the change through the
        /// current EventSystem and sends deselect and select events to the objects involved.
        /// </summary>
        public virtual void Select() => EventSystems.EventSystem.selected = gameObject;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        private bool on;

        public bool isOn { get => on; set => Set(value, true); }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        private void Set(bool value, bool notify)
        {
            if (on == value) return;
            on = value;
            // The check mark is shown by enabling or disabling its Graphic, unlike Unity, which
            // fades the graphic's alpha and leaves it enabled.
            if (graphic != null) graphic.enabled = value;
            if (notify) onValueChanged.Invoke(value);
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public Text textComponent;
        public Graphic placeholder;
        public ContentType contentType;
        public LineType lineType;
        public int characterLimit;
        public int caretPosition;
        private string value = "";

        public string text { get => value; set => SetText(value, true); }
        public bool isFocused => EventSystems.EventSystem.selected == gameObject;
        public bool multiLine => lineType != LineType.SingleLine;

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        private void SetText(string input, bool notify)
        {
            input = input ?? "";
            if (characterLimit > 0 && input.Length > characterLimit) input = input.Substring(0, characterLimit);
            if (value == input) return;
            value = input;
            ForceLabelUpdate();
            if (notify) onValueChanged.Invoke(value);
        }

        public void ActivateInputField() => Select();
        public void DeactivateInputField()
        {
            if (isFocused) EventSystems.EventSystem.selected = null;
        }

        /// <summary>
        /// The shift argument is ignored, so no selection is made, unlike Unity, where shift
        /// extends the selection to the end of the text.
        /// </summary>
        public void MoveTextEnd(bool shift) => caretPosition = value.Length;

        public void ForceLabelUpdate()
        {
            if (textComponent != null) textComponent.text = contentType == ContentType.Password ? new string('*', value.Length) : value;
        }

        /// <summary>Typing one character, as the keyboard does while the field has focus.</summary>
        public void Type(char ch)
        {
            if (!interactable) return;
            if (contentType == ContentType.IntegerNumber && !(char.IsDigit(ch) || (ch == '-' && value.Length == 0))) return;
            if (contentType == ContentType.DecimalNumber && !(char.IsDigit(ch) || ch == '.' || (ch == '-' && value.Length == 0))) return;
            text = value + ch;
            MoveTextEnd(false);
        }

        /// <summary>Ends the edit, as pressing Enter or leaving the field does.</summary>
        public void EndEdit()
        {
            DeactivateInputField();
            onEndEdit.Invoke(value);
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        private int selected;

        public int value { get => selected; set => Set(value, true); }

        private void Set(int input, bool notify)
        {
            input = Mathf.Clamp(input, 0, Math.Max(0, options.Count - 1));
            if (selected == input) return;
            selected = input;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(selected);
        }

        public void AddOptions(List<string> newOptions)
        {
            foreach (string option in newOptions) options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            selected = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = selected < options.Count ? options[selected].text : "";
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1;
        private float current;

        public float value { get => current; set => Set(value, true); }

        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool notify)
        {
            input = Mathf.Clamp(input, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
            if (current == input) return;
            current = input;
            if (notify) onValueChanged.Invoke(current);
        }
    }

    public class Scrollbar : Selectable { }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float scrollSensitivity = 1;
        public Scrollbar verticalScrollbar;
        public Vector2 normalizedPosition;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public Constraint constraint;
        public int constraintCount = 2;
    }

    public class VerticalLayoutGroup : LayoutGroup { }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right, top, bottom;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : UI.UIBehaviour
    {
        internal static GameObject selected;
    }
}
