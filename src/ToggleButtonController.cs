/*
 * Drives an on/off switch made of a Button and a slider Image. Init parents the slider to the
 * button, shows the starting state and hooks up a click listener. On a click the listener flips
 * isOn, relabels the button ON or OFF and slides the image to the matching end. Only then does it
 * call the supplied action, so the action sees the new state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;



public class ToggleButtonController : MonoBehaviour
{
    public DisplayController displayController;

    public Button button;
    public Image sliderImage;
    public bool isOn;
    public Text buttonLabel;
    public string labelText;

    public void Init(DisplayController tempDisplayController, Button tempButton, Image tempSliderImage, Text tempButtonLabel, string tempLabelText, bool tempIsOn, System.Action tempAction)
    {
        displayController = tempDisplayController;

        button = tempButton;

        sliderImage = tempSliderImage;
        // SetParent keeps the slider's world position, so from here on the slider moves with the
        // button.
        sliderImage.transform.SetParent(button.transform);

        isOn = tempIsOn;

        buttonLabel = tempButtonLabel;
        labelText = tempLabelText;
        buttonLabel.text = labelText;

        UpdateLabelText();
        MoveSliderImage();

        // add onclick listeners to move slider
        button.onClick.AddListener (() =>
            {
                HandleButtonClick();
                tempAction.Invoke();
            }
            );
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

    public void MoveSliderImage()
    {
        // Widths come from sizeDelta, and the button's world position serves as the reference
        // point.
        float toggleButtonWidth = button.GetComponent<RectTransform>().sizeDelta.x;

        float sliderImageWidth = sliderImage.GetComponent<RectTransform>().sizeDelta.x;

        float toggleButtonHalfWidth = toggleButtonWidth / 2;

        float sliderImageHalfWidth = sliderImageWidth / 2;

        float sliderImagePadding = sliderImageWidth * 0.1f;


        Vector2 toggleButtonPosition = button.transform.position;

        float sliderImageXPosition;

        // The slider sits against the right edge when on and the left edge when off, inset by 10%
        // of its own width. For a button at x 500 that is 200 wide, with a slider 40 wide, this
        // gives 576 when on and 424 when off.
        if (isOn)
            sliderImageXPosition = toggleButtonPosition.x + toggleButtonHalfWidth - sliderImageHalfWidth - sliderImagePadding;
        else
            sliderImageXPosition = toggleButtonPosition.x - toggleButtonHalfWidth + sliderImageHalfWidth + sliderImagePadding;

        // Only x changes; y keeps the slider's current height.
        Vector2 newSliderImagePosition = new Vector2(sliderImageXPosition, sliderImage.transform.position.y);

        sliderImage.transform.position = newSliderImagePosition;
    }
}
