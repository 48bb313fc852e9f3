/*
 * Serves as the base for screen-relative UI. Position and Size are fractions of the screen and
 * font size is a fraction of screen height; their setters turn these into world position, rect
 * size and point size at once. Init checks the fractions and wires the game and display
 * controllers. It then sets position, size and font before parenting, and applies text settings
 * only when they are given. Resize reapplies all three sizes, and OnDestroy takes the element off
 * the display controller's resizable list. Text settings act on the first Text found under the
 * object unless ignoreChildText is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIElement : MonoBehaviour, IResizable
{
    public GameController controller;
    public DisplayController displayController;

    // debug mode
    public bool debugMode;

    // just ignores all text items nested inside of this object
    public bool ignoreChildText;


    // the position and size, relative to the screen and values between 0-1
    // (0, 0) is the bottom left corner, while (1, 1) is the top right corner

    private Transform _parentTransform;
    private Vector2 _position, _size;
    private string _displayText;
    private float? _fontSize;
    public TextAlignment? _textAlignment;
    public TextAnchor? _textAnchor;
    public HorizontalWrapMode? _horizontalWrapMode;
    public VerticalWrapMode? _verticalWrapMode;

    /// <summary>
    /// SetParent keeps the world position, so the pixel position Init already applied stays on
    /// screen after parenting.
    /// </summary>
    public Transform ParentTransform { get => _parentTransform; 
        
        set
        {
            _parentTransform = value;

            this.gameObject.transform.SetParent(value);
        }
    }

    public Vector2 Position { get => _position; set { _position = value; UpdatePosition(); } }
    public Vector2 Size { get => _size; set { _size = value; UpdateSize(); } }
    
    public string DisplayText { get => _displayText;
        
        set
        {
            _displayText = value;
            Text text = GetTextComponent();

            if (text != null)
            {
                text.text = value;
            }
        }
    }

    public float? FontSize { get => _fontSize; set { _fontSize = value; UpdateFontSize(); } }

    /// <summary>
    /// This value is only stored; no Text property changes.
    /// </summary>
    public TextAlignment? TextAlignment { get => _textAlignment; set
        {
            _textAlignment = value;
        }
    }

    public TextAnchor? TextAnchor { get => _textAnchor; set
        {
            _textAnchor = value;

            if (GetTextComponent() != null)
            {
                // A null value resets the Text's alignment to MiddleLeft.
                GetTextComponent().alignment = value ?? UnityEngine.TextAnchor.MiddleLeft;
            }
        }
    }

    public HorizontalWrapMode? HorizontalWrapMode { get => _horizontalWrapMode; set
        {
            _horizontalWrapMode = value;

            // if this can have a text component
            if (GetTextComponent() != null)
            {
                // A null value falls back to Wrap here, and to Truncate for the vertical mode
                // below.
                GetTextComponent().horizontalOverflow = value ?? UnityEngine.HorizontalWrapMode.Wrap;
            }
        }
    }

    public VerticalWrapMode? VerticalWrapMode
    {
        get => _verticalWrapMode; set
        {
            _verticalWrapMode = value;

            // if this can have a text component
            if (GetTextComponent() != null)
            {
                GetTextComponent().verticalOverflow = value ?? UnityEngine.VerticalWrapMode.Truncate;
            }
        }
    }

    public void OnDestroy()
    {
        // Keeps the display controller from resizing an element that no longer exists.
        if (displayController != null && displayController.resizableUIElements.Contains(this))
        {
            displayController.resizableUIElements.Remove(this);
        }   
    }

    public void Init(GameController controller, Vector2 position, Vector2 size, Transform parentTransform, string displayText, float? fontSize, TextAlignment? textAlignment = null, TextAnchor? textAnchor = null, HorizontalWrapMode? horizontalWrapMode = null, VerticalWrapMode? verticalWrapMode = null)
    {
        // The bounds are inclusive, so 0 and 1 pass; anything outside them throws before any field
        // is set.
        if (position.x < 0 || position.y < 0 || position.x > 1 || position.y > 1)
        {
            throw new System.Exception("Values of position must be between 0 and 1");
        }

        if (size.x < 0 || size.y < 0 || size.x > 1 || size.y > 1)
        {
            throw new System.Exception("Values of size must be between 0 and 1");
        }

        this.controller = controller;

        this.displayController = this.controller.displayController;

        this.debugMode = false;

        this.ignoreChildText = false;


        // Each setter applies its value at once, so displayController must already be assigned
        // above.
        Position = position;
        Size = size;
        FontSize = fontSize;
        ParentTransform = parentTransform;

        // Optional settings are applied only when given, so an omitted anchor or wrap mode leaves
        // the Text's own value in place.
        if (displayText != null)
        {
            DisplayText = displayText;
        }
        if (fontSize != null)
        {
            UpdateFontSize();
        }
        if (textAlignment != null)
        {
            TextAlignment = textAlignment;
        }
        if (textAnchor != null)
        {
            TextAnchor = textAnchor;
        }
        if (horizontalWrapMode != null)
        {
            HorizontalWrapMode = horizontalWrapMode;
        }
        if (verticalWrapMode != null)
        {
            VerticalWrapMode = verticalWrapMode;
        }
    }
    /// <summary>
    /// Only wires the controllers; position, size and text are left as they are.
    /// </summary>
    public void Init (GameController controller)
    {
        this.controller = controller;

        this.displayController = this.controller.displayController;
    }

    public Text GetTextComponent()
    {
        if (ignoreChildText)
            return null;

        // Finds the first Text on this object or its active children.
        return gameObject.GetComponentInChildren<Text>();
    }



    // resizing ============================
    public void Resize()
    {
        // resize
        UpdatePosition();
        UpdateSize();
        UpdateFontSize();
    }

    public virtual void UpdatePosition()
    {
        // For example, (0.5, 0.25) on a 1920 by 1080 screen becomes (960, 270).
        Vector2 position = Position * new Vector2(displayController.screenWidth, displayController.screenHeight);
        this.gameObject.transform.position = position;
    }

    public virtual void UpdateSize()
    {
        Vector2 size = Size * new Vector2(displayController.screenWidth, displayController.screenHeight);

        RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();

        // Objects without a RectTransform keep their size.
        if (rectTransform != null)
        {
            rectTransform.sizeDelta = size;
        }
    }

    public void UpdateFontSize()
    {
        // A null size counts as 0. For example, 0.033 on a screen 1080 high gives 35.64, floored
        // to 35.
        float fontSize = (FontSize ?? 0) * displayController.screenHeight;

        // try to update for any text (buttons, etc)
        if (GetTextComponent() != null)
        {
            GetTextComponent().fontSize = Mathf.FloorToInt(fontSize);
        }

        // try to get input field text box
        if (this.gameObject.TryGetComponent(out InputField inputField))
        {
            inputField.textComponent.fontSize = Mathf.FloorToInt(fontSize);
        }
    }
}
