/*
 * Links a settings slider to its saved value and to a paired min or max slider. Each call to
 * UpdateSliderValue clamps the value against the bound set by the pair, saves it under settingKey
 * and refreshes the two-decimal label. It then passes its value to the paired slider as that
 * slider's new bound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingSliderController : MonoBehaviour
{
    public GameController controller;
    public Slider slider;
    public float minValue;
    public float maxValue;
    public Text sliderTitleLabel;
    public Text sliderValueLabel;
    public string settingKey;
    public string correspondingSettingKey;
    public bool isMaxSlider;

    public void Init(Slider tempSlider, Text tempSliderTitleLabel, Text tempSliderValueLabel,
                        string tempSettingKey, string tempCorrespondingSettingKey, bool tempIsMaxSlider, GameController tempController)
    {
        controller = tempController;
        slider = tempSlider;
        // Bounds start at 0 and 1 and are narrowed later by the paired slider.
        minValue = 0;
        maxValue = 1;
        sliderTitleLabel = tempSliderTitleLabel;
        sliderValueLabel = tempSliderValueLabel;
        settingKey = tempSettingKey;
        correspondingSettingKey = tempCorrespondingSettingKey;
        isMaxSlider = tempIsMaxSlider;
        SetSliderLabel();
    }

    public void UpdateSliderValue()
    {
        float newSliderValue = slider.value;
        // A max slider cannot go below the min slider's value, and a min slider cannot go above
        // the max's; if the min sits at 0.4 and the max is dragged to 0.3, the max snaps back to
        // 0.4.
        if (isMaxSlider && newSliderValue < minValue)
        {
            newSliderValue = minValue;
            slider.value = newSliderValue;
        }
        else if (!isMaxSlider && newSliderValue > maxValue)
        {
            newSliderValue = maxValue;
            slider.value = newSliderValue;
        }
        controller.settingsController.SaveSetting(settingKey, newSliderValue);
        SetSliderLabel();

        SettingSliderController correspondingSlider = controller.displayController.GetMinMaxSettingsSlider(correspondingSettingKey);
        // With no paired slider found, this slider only saves its own value.
        if (correspondingSlider != null)
        {
            if (isMaxSlider)
                correspondingSlider.SetSliderMax(slider.value);
            else
                correspondingSlider.SetSliderMin(slider.value);
        }
    }

    public void SetSliderLabel()
    {
        float sliderValue = slider.value;
        sliderValueLabel.text = string.Format("{0:0.00}", sliderValue);
    }

    public void SetSliderMax(float newMax)
    {
        maxValue = newMax;
    }

    public void SetSliderMin(float newMin)
    {
        minValue = newMin;
    }
}
