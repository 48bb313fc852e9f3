/*
 * Wraps one setup or settings input, either a text field or a toggle, together with its optional
 * text label. Start finds the display controller and whichever UIElement, InputField and Toggle
 * components exist, and the other methods act only on those found. The class keeps the display
 * controller's tab index in step with the focused field. It also shows and hides the field with
 * its label and switches both between an original and a new position, tracking which one is in
 * use.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupFieldController : MonoBehaviour
{
    public Text associatedText;
    public DisplayController displayController;
    public InputField inputField;
    public UIElement uiElement;
    public UIElement associatedTextUIElement;
    public Toggle toggle;
    public Vector2 originalPosition;
    public Vector2 newPosition;
    public Vector2 originalTextPosition;
    public Vector2 newTextPosition;
    public bool movedFromOriginalPosition;

    // Start is called before the first frame update
    void Start()
    {
        // Hide and Show check this reference and do nothing if no DisplayController was found.
        displayController = FindObjectOfType<DisplayController>();
        if (gameObject.GetComponent<UIElement>())
        {
            uiElement = gameObject.GetComponent<UIElement>();
        }
        if (associatedText != null && associatedText.gameObject.GetComponent<UIElement>())
        {
            associatedTextUIElement = associatedText.gameObject.GetComponent<UIElement>();
            associatedTextUIElement.HorizontalWrapMode = HorizontalWrapMode.Overflow;
        }
        if (gameObject.GetComponent<InputField>())
        {
            inputField = gameObject.GetComponent<InputField>();
        }
        if (gameObject.GetComponent<Toggle>())
        {
            toggle = gameObject.GetComponent<Toggle>();
            // Changing a toggle moves the tab index to it, because Update only checks focus for
            // input fields.
            toggle.onValueChanged.AddListener((bool isOn) => { UpdateTabIndex(); });
        }
        movedFromOriginalPosition = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Only outside active play, a focused input field claims the tab index every frame, so
        // clicking into a field keeps tabbing in step.
        if (!displayController.controller.gameActive)
        {
            if(inputField != null && inputField.isFocused)
            {
                UpdateTabIndex();
            }
        }
    }

    public void UpdateTabIndex()
    {
        // The main input list is checked before the settings list; the index is the position in
        // whichever list holds this field, and a field in neither list leaves tabIndex unchanged.
        if (displayController.tabbableInputs.Contains(this))
        {
            displayController.tabIndex = displayController.tabbableInputs.IndexOf(this);
        }
        else if(displayController.tabbableSettingsInputs.Contains(this))
        {
            displayController.tabIndex = displayController.tabbableSettingsInputs.IndexOf(this);
        }
    }

    public void Hide()
    {
        if (displayController)
        {
            if (associatedText != null)
            {
                displayController.SetUIElementInvisible(associatedText.gameObject);
            }
            displayController.SetUIElementInvisible(gameObject);
        }
    }

    public void Show()
    {
        if (displayController)
        {
            if (associatedText != null)
            {
                displayController.SetUIElementVisible(associatedText.gameObject);
            }
            displayController.SetUIElementVisible(gameObject);
        }
    }

    /// <summary>
    /// Looks the components up again instead of using the cached ones; an input field gets the text
    /// caret and a toggle is selected.
    /// </summary>
    public void SetFocus()
    {
        if (gameObject.GetComponent<InputField>())
        {
            gameObject.GetComponent<InputField>().ActivateInputField();
        }
        else if (gameObject.GetComponent<Toggle>())
        {
            gameObject.GetComponent<Toggle>().Select();
        }
    }

    public void SetTextLabelSize(Vector2 tempSize)
    {
    }

    public void SetFontSize(int tempFontSize)
    {
        // Changes only the label's font, not the field's own.
        associatedText.fontSize = tempFontSize;
    }

    public void InitPositions(Vector2 tempOriginalPosition, Vector2 tempOriginalTextPosition, Vector2 tempNewPosition, Vector2 tempNewTextPosition)
    {
        // The original text position is stored only when a label exists, while both new positions
        // are stored as given.
        originalPosition = tempOriginalPosition;
        if (associatedText != null)
            originalTextPosition = tempOriginalTextPosition;
        newPosition = tempNewPosition;
        newTextPosition = tempNewTextPosition;
    }
    
    public void InitPositions(Vector2 tempNewPosition, Vector2 tempNewTextPosition)
    {
        // Takes the current transform positions of the field and its label as the originals.
        originalPosition = gameObject.transform.position;
        if (associatedText != null)
            originalTextPosition = associatedText.gameObject.transform.position;
        newPosition = tempNewPosition;
        newTextPosition = tempNewTextPosition;
    }

    /// <summary>
    /// Moves only the parts that have a UIElement, and clears the flag in every case.
    /// </summary>
    public void MoveToOriginalPosition()
    {
        if (uiElement != null)
        {
            uiElement.Position = originalPosition;
        }
        if (associatedTextUIElement != null)
        {
            associatedTextUIElement.Position = originalTextPosition;
        }
        movedFromOriginalPosition = false;
    }

    public void MoveToNewPosition()
    {
        if (uiElement != null)
        {
            uiElement.Position = newPosition;
        }
        if (associatedTextUIElement != null)
        {
            associatedTextUIElement.Position = newTextPosition;
        }
        movedFromOriginalPosition = true;
    }

    public void TogglePosition()
    {
        // movedFromOriginalPosition starts false in Start, so the first call moves the field to
        // the new position.
        if (movedFromOriginalPosition)
        {
            MoveToOriginalPosition();
        }
        else
        {
            MoveToNewPosition();
        }
    }
}
