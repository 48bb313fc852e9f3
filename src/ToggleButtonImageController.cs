/*
 * Works the same on/off switch as ToggleButtonController, but keeps the slider's position and size
 * as screen fractions. Resize converts those fractions to pixels, so the switch can be laid out
 * again for a new screen size. MoveSliderImage works from the button's UIElement fractions, stores
 * the new slider fraction and calls Resize to apply it. A click flips isOn, relabels the button,
 * moves the slider and then runs the supplied action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ToggleButtonImageController : MonoBehaviour, IResizable
{
    public DisplayController displayController;

    public Button button;
    public Image sliderImage;
    public Vector2 sliderImagePosition;
    public Vector2 sliderImageSize;
    public bool isOn;
    public Text buttonLabel;
    public string labelText;

    public void Init(DisplayController tempDisplayController, Button tempButton, Image tempSliderImage, Vector2 tempSliderImagePosition, Vector2 tempSliderImageSize, Text tempButtonLabel, string tempLabelText, bool tempIsOn, System.Action tempAction)
    {
        displayController = tempDisplayController;

        button = tempButton;

        sliderImage = tempSliderImage;
        sliderImage.transform.SetParent(button.transform);

        sliderImagePosition = tempSliderImagePosition;
        sliderImageSize = tempSliderImageSize;

        isOn = tempIsOn;

        buttonLabel = tempButtonLabel;
        labelText = tempLabelText;
        buttonLabel.text = labelText;

        // This applies the given fractions first; MoveSliderImage then replaces the x with one
        // derived from the button.
        Resize();

        UpdateLabelText();
        MoveSliderImage();

        // add onclick listeners to move slider
        button.onClick.AddListener(() =>
            {
                HandleButtonClick();
                tempAction.Invoke();
            }
        );
    }

    // resizing 
    public void Resize()
    {
        UpdatePosition();
        UpdateSize();
    }

    public void UpdatePosition()
    {
        // For example, 0.5 by 0.1 on a 1920 by 1080 screen gives a world position of 960 by 108.
        Vector2 position = sliderImagePosition * new Vector2(displayController.screenWidth, displayController.screenHeight);
        sliderImage.transform.position = position;
    }

    public void UpdateSize()
    {
        // Size uses the same per-axis scaling, so a square fraction turns into a wide rectangle on
        // a wide screen.
        Vector2 size = sliderImageSize * new Vector2(displayController.screenWidth, displayController.screenHeight);

        sliderImage.GetComponent<RectTransform>().sizeDelta = size;
    }

    public void HandleButtonClick()
    {
        isOn = !isOn;

        UpdateLabelText();
        MoveSliderImage();
    }

    public void UpdateLabelText()
    {
        string labelText = isOn ? "ON" : "OFF";

        displayController.SetButtonText(button, labelText);
    }

    // sets the slider IMAGE position relative to the button position
    public void MoveSliderImage()
    {
        // The button must carry a UIElement; otherwise GetComponent returns null and the next line
        // throws.
        UIElement buttonUIElement = button.GetComponent<UIElement>();

        Vector2 buttonPosition = buttonUIElement.Position;

        Vector2 buttonSize = buttonUIElement.Size;


        // The x is the button's fraction position shifted by a third of its width: right when on,
        // left when off, as ToggleButtonController does. E.g. at 0.5 and 0.2 wide, on gives
        // 0.566.
        if (isOn)
        {
            float newSliderPositionXFar = buttonPosition.x + (buttonSize.x * 0.33f);

            sliderImagePosition = new Vector2(newSliderPositionXFar, sliderImagePosition.y);
        }
        else
        {
            float newSliderPositionXClose = buttonPosition.x - (buttonSize.x * 0.33f);

            sliderImagePosition = new Vector2(newSliderPositionXClose, sliderImagePosition.y);
        }

        // Resize reapplies the slider's size as well as its moved position.
        Resize();
    }
}
