/*
 * Shows a settings panel button's text, and marks the selected one by first resetting every
 * settings panel button text and then wrapping its own in arrow marks.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButtonController : MonoBehaviour
{
    public DisplayController displayController;
    public Button button;
    public string buttonText;

    public void Init(DisplayController tempDisplayController, Button tempButton, string tempButtonText)
    {
        displayController = tempDisplayController;
        button = tempButton;
        buttonText = tempButtonText;
        displayController.SetButtonText(button, buttonText);
    }

    public void MakeSelected()
    {
        displayController.ResetSettingsPanelButtonTexts();
        // "Audio" becomes "▶Audio◀"; buttonText keeps the plain text for MakeUnselected.
        string newButtonText = "▶" + buttonText + "◀";
        displayController.SetButtonText(button, newButtonText);
    }

    public void MakeUnselected()
    {
        displayController.SetButtonText(button, buttonText);
    }
}
