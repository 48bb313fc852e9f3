using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class DisplayController : MonoBehaviour
{
    /// <summary>
    /// Builds the display-resolution controls on settings panel index 3: a full-screen toggle, a
    /// preset dropdown with its own Apply button, and width/height boxes for a custom resolution
    /// with a second Apply button. Positions and sizes are small fractional vectors handed to
    /// CreateUIElement, and each control pairs with a label at x 0.4 while the control itself sits
    /// further right.
    /// </summary>
    public void InitResolutionSettingsPanel()
    {
        Transform tempSettingsPanelTransform = controller.settingsPanels[3].transform;

        Vector2 tempPosition = new Vector2(0.6f, 0.75f), tempTextLabelPosition = new Vector2(0.4f, 0.75f);
        Vector2 tempTextLabelSize = new Vector2(0.2f, 0.0625f);
        Vector2 tempSize = new Vector2(0.08f, 0.05f);
        // The toggle's starting state is read from the stored "isFullScreen" bool setting, and
        // ToggleFullScreen is passed in as its action.
        toggleFullScreenButton = CreateSettingsToggleButtonUIElement(tempPosition, tempSize, tempTextLabelPosition, tempTextLabelSize, tempSettingsPanelTransform, "Full Screen", "Full screen", 0.02840909f, controller.settingsController.boolSettings["isFullScreen"], ToggleFullScreen);

        CreateUIElement<Text>(controller.infoLabelTextPrefab, new Vector2(0.4f, 0.6875f), tempTextLabelSize, tempSettingsPanelTransform, "Resolution", 0.02f);
        resolutionDropdown = CreateUIElement<Dropdown>(controller.dropdownPrefab, new Vector2(0.6f, 0.6875f), new Vector2(0.2f, 0.04761905f), tempSettingsPanelTransform, "", 0.02857143f);
        // The prefab's existing options are cleared first, so the list shows only what the
        // resolution controller supplies.
        resolutionDropdown.ClearOptions();
        resolutionDropdown.AddOptions(controller.resolutionController.GetResolutionOptions());
        
        applyResolutionButton = CreateUIElement<Button>(controller.buttonPrefab, new Vector2(0.8f, 0.6875f), new Vector2(0.1f, 0.05f), tempSettingsPanelTransform, "Apply", 0.022727273f);
        // This Apply button applies the dropdown's current choice and is separate from the
        // custom-resolution Apply button below.
        applyResolutionButton.onClick.AddListener(ApplyResolutionFromDropdown);

        screenWidthBox = CreateUIElement<InputField>(controller.inputFieldPrefab, new Vector2(0.56666666f, 0.625f), new Vector2(0.06666667f, 0.052083332f), tempSettingsPanelTransform, null, 0.03125f);
        // Pre-filled from the current screenWidth so the box starts out matching the active
        // resolution.
        screenWidthBox.text = screenWidth.ToString();
        var screenWidthToggleElementController = screenWidthBox.GetComponent<SetupFieldController>();
        // The "Custom resolution:" label is attached to the width box's SetupFieldController as
        // its associatedText. The height box gets no such link.
        screenWidthToggleElementController.associatedText = CreateUIElement<Text>(controller.infoLabelTextPrefab, new Vector2(0.4f, 0.625f), new Vector2(0.2f, 0.125f), tempSettingsPanelTransform, "Custom resolution:", 0.02f);
        // The two boxes are each 0.0667 wide with centres at 0.5667 and 0.6333, exactly one width
        // apart, so they sit edge to edge as one width-by-height pair.
        screenHeightBox = CreateUIElement<InputField>(controller.inputFieldPrefab, new Vector2(0.6333334f, 0.625f), new Vector2(0.06666667f, 0.052083332f), tempSettingsPanelTransform, null, 0.03125f);
        screenHeightBox.text = screenHeight.ToString();
        applyCustomResolutionButton = CreateUIElement<Button>(controller.buttonPrefab, new Vector2(0.8f, 0.625f), new Vector2(0.1f, 0.05f), tempSettingsPanelTransform, "Apply", 0.022727273f);
        // Applies the values typed into the width and height boxes, not the dropdown selection.
        applyCustomResolutionButton.onClick.AddListener(ApplyResolution);
    }
    /// <summary>
    /// Copies screenWidth and screenHeight back into the two boxes. InitResolutionSettingsPanel
    /// must have run first, because the boxes are only assigned there.
    /// </summary>
    public void UpdateResolutionInputBoxes()
    {
        screenWidthBox.text = screenWidth.ToString();
        screenHeightBox.text = screenHeight.ToString();
    }

    
    /// <summary>
    /// Builds one radio-style toggle for each of the five score modes on settings panel index 4,
    /// and pre-checks the one that matches the game state's current mode.
    /// </summary>
    public void InitScoringSettingsPanel()
    {
        Transform tempSettingsPanelTransform = controller.settingsPanels[4].transform;
        
        // All flags start false. If currentScoreMode matches none of the five branches, every
        // toggle starts unchecked.
        bool noScoreToggleIsOn = false, pointPerWordIsOn = false, wordLengthIsOn = false, doubleWordLengthIsOn = false, squareLengthIsOn = false;
        ScoreMode currentScoreMode = controller.gameStateController.currentScoreMode;

        if (currentScoreMode == ScoreMode.None)
        {
            noScoreToggleIsOn = true;
        }
        else if (currentScoreMode == ScoreMode.PointPerWord)
        {
            pointPerWordIsOn = true;
        }
        else if (currentScoreMode == ScoreMode.WordLength)
        {
            wordLengthIsOn = true;
        }
        else if (currentScoreMode == ScoreMode.DoubleWordLength)
        {
            doubleWordLengthIsOn = true;
        }
        else if (currentScoreMode == ScoreMode.SquareWordLength)
        {
            squareLengthIsOn = true;
        }

        // The rows step down by 0.0625 each, from y 0.75 to y 0.5, and all share one x position
        // and size.
        Vector2 tempPosition = new Vector2(0.4f, 0.75f);
        Vector2 tempSize = new Vector2(0.3f, 0.0625f);

        noScoreToggle = CreateScoreSettingToggleUIElement(tempPosition, tempSize, tempSettingsPanelTransform, "No scoring", 0.02840909f, noScoreToggleIsOn, ScoreMode.None);

        tempPosition = new Vector2(0.4f, 0.6875f);
        pointPerWordScoreToggle = CreateScoreSettingToggleUIElement(tempPosition, tempSize, tempSettingsPanelTransform, "One point per word", 0.02840909f, pointPerWordIsOn, ScoreMode.PointPerWord);
        
        tempPosition = new Vector2(0.4f, 0.625f);
        wordLengthScoreToggle = CreateScoreSettingToggleUIElement(tempPosition, tempSize, tempSettingsPanelTransform, "Point value is length of word", 0.02840909f, wordLengthIsOn, ScoreMode.WordLength);

        tempPosition = new Vector2(0.4f, 0.5625f);
        doubleWordLengthScoreToggle = CreateScoreSettingToggleUIElement(tempPosition, tempSize, tempSettingsPanelTransform, "Point value is double length of word", 0.02840909f, doubleWordLengthIsOn, ScoreMode.DoubleWordLength);

        tempPosition = new Vector2(0.4f, 0.5f);
        squareWordLengthScoreToggle = CreateScoreSettingToggleUIElement(tempPosition, tempSize, tempSettingsPanelTransform, "Point value is square of length of word", 0.02840909f, squareLengthIsOn, ScoreMode.SquareWordLength);
    }
    /// <summary>
    /// Creates a score-mode toggle directly from the prefab using a world position and an integer
    /// font size. The position is set before SetParent, and Unity's default SetParent keeps world
    /// position, so the placement survives reparenting.
    /// </summary>
    public Toggle CreateScoreSettingToggle(Vector2 tempPosition, Vector2 tempSize, Transform targetTransform, string tempText, int tempFontSize, bool isOn, ScoreMode chosenScoreMode)
    {
        Toggle tempToggle = Instantiate(controller.togglePrefab);
        tempToggle.transform.position = tempPosition;
        tempToggle.transform.GetComponent<RectTransform>().sizeDelta = tempSize;
        tempToggle.transform.SetParent(targetTransform);
        // Setting the state without notifying keeps the listener below from firing, so building
        // the panel does not change or save the score mode.
        tempToggle.SetIsOnWithoutNotify(isOn);
        AdjustTogglePosition(tempToggle, settingsPanelDefs.settingsSmallRowHeight);
        SetToggleAsRadioButton(tempToggle);
        SetToggleText(tempToggle, tempText);
        SetToggleFontSize(tempToggle, tempFontSize);

        // The listener ignores the new bool value. It sets the mode, lets the group re-check this
        // toggle, and then saves whatever mode the game state ends up holding under "scoreMode".
        tempToggle.onValueChanged.AddListener(delegate {
            controller.gameStateController.SetScoreMode(chosenScoreMode);
            scoreToggles.UpdateChecked(tempToggle);
            controller.settingsController.SaveSetting("scoreMode", controller.gameStateController.currentScoreMode.ToString());
        });
        // Registering the toggle in scoreToggles makes it part of the group that UpdateChecked
        // works on.
        scoreToggles.toggles.Add(tempToggle);

        return tempToggle;
    }

    /// <summary>
    /// Same behaviour as CreateScoreSettingToggle, but the toggle is laid out by CreateUIElement
    /// with overflowing text. Its ToggleController is also initialised with the "radio" and "half"
    /// options.
    /// </summary>
    public Toggle CreateScoreSettingToggleUIElement(Vector2 tempPosition, Vector2 tempSize, Transform targetTransform, string tempText, float tempFontSize, bool isOn, ScoreMode chosenScoreMode)
    {
        Toggle tempToggle = CreateUIElement<Toggle>(controller.togglePrefab, tempPosition, tempSize, targetTransform, tempText, tempFontSize, horizontalWrapMode: HorizontalWrapMode.Overflow);
        tempToggle.gameObject.GetComponent<ToggleController>().InitToggle(controller, tempToggle, "radio", "half");
        // This is applied after InitToggle, so the saved state is set without triggering the
        // listener attached on the next line.
        tempToggle.SetIsOnWithoutNotify(isOn);
        tempToggle.onValueChanged.AddListener(delegate {
            controller.gameStateController.SetScoreMode(chosenScoreMode);
            scoreToggles.UpdateChecked(tempToggle);
            controller.settingsController.SaveSetting("scoreMode", controller.gameStateController.currentScoreMode.ToString());
        });
        scoreToggles.toggles.Add(tempToggle);

        return tempToggle;
    }


    /// <summary>
    /// Linear search of effectSliders for the first slider whose SettingSliderController has the
    /// given settingKey. With duplicate keys the first match wins, and the method returns null when
    /// nothing matches. Every slider in the list needs a SettingSliderController, which both slider
    /// factories add.
    /// </summary>
    public SettingSliderController GetMinMaxSettingsSlider(string settingKey)
    {
        SettingSliderController setting = null;
        SettingSliderController temp;
        foreach (Slider child in effectSliders)
        {
            temp = child.GetComponent<SettingSliderController>();
            if (temp.settingKey == settingKey)
            {
                setting = temp;
                break;
            }
        }
        return setting;
    }
    // min and max of one setting are linked
    public void InitMinMaxSettingSliderMinMaxes()
    {
        SettingSliderController tempSettingController;
        SettingSliderController correspondingSettingController;
        foreach (Slider child in effectSliders)
        {
            tempSettingController = child.GetComponent<SettingSliderController>();
            correspondingSettingController = GetMinMaxSettingsSlider(tempSettingController.correspondingSettingKey);
            if (correspondingSettingController.isMaxSlider)
            {
                correspondingSettingController.SetSliderMin(child.value);
            }
            else
            {
                correspondingSettingController.SetSliderMax(child.value);
            }
        }
    }

    /// <summary>
    /// Pixel-based variant of the settings toggle button. The label is one column wide and half a
    /// row high, with a font of 16% of the row height, truncated. For example, a row height of 100
    /// gives a 50-high label with font size 16.
    /// </summary>
    public Button CreateSettingsToggleButton(Vector2 tempPosition, Vector2 tempSize, Vector2 tempTextLabelPosition, int settingsRowHeight, int settingsColumnWidth, Transform targetTransform, string tempText, string tempLabelText, int tempFontSize, bool isOn, System.Action tempAction)
    {
        Button tempToggleButton = Instantiate(controller.toggleButtonPrefab);
        var toggleButtonController = tempToggleButton.gameObject.AddComponent<ToggleButtonController>();
        tempToggleButton.transform.position = tempPosition;
        tempToggleButton.transform.GetComponent<RectTransform>().sizeDelta = tempSize;
        tempToggleButton.transform.SetParent(targetTransform);
        // The button's caption shows the starting state as "ON" or "OFF".
        SetButtonText(tempToggleButton, isOn ? "ON" : "OFF");
        SetButtonFontSize(tempToggleButton, tempFontSize);

        Text labelText = Instantiate(controller.infoLabelTextPrefab);
        labelText.transform.position = tempTextLabelPosition;
        labelText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(settingsColumnWidth, settingsRowHeight * 0.5f);
        labelText.verticalOverflow = VerticalWrapMode.Overflow;
        labelText.alignment = TextAnchor.MiddleLeft;
        labelText.transform.SetParent(targetTransform);
        labelText.fontSize = (int) (settingsRowHeight * 0.16f);

        // The indicator square is 80% of the button height on both sides. For example, a height of
        // 40 gives a 32 by 32 square.
        Vector2 tempImageSize = new Vector2(tempSize.y * 0.8f, tempSize.y * 0.8f);
        var images = tempToggleButton.GetComponentsInChildren<Image>();
        // GetComponentsInChildren returns the button's own Image first, so index 1 is the first
        // Image beneath it. The prefab therefore needs at least two Images.
        var toggleSquare = images[1];
        toggleSquare.GetComponent<RectTransform>().sizeDelta = tempImageSize;

        toggleButtonController.Init(this, tempToggleButton, toggleSquare, labelText, tempLabelText, isOn, tempAction);

        // Every settings toggle button built here is recorded in settingsToggleButtons.
        settingsToggleButtons.Add(tempToggleButton);
        return tempToggleButton;
    }


    /// <summary>
    /// Fractional-layout variant. It uses ToggleButtonImageController and registers that controller
    /// in resizableUIElements alongside the button.
    /// </summary>
    public Button CreateSettingsToggleButtonUIElement(Vector2 tempPosition, Vector2 tempSize, Vector2 tempTextLabelPosition, Vector2 tempTextLabelSize, Transform targetTransform, string tempText, string tempLabelText, float tempFontSize, bool isOn, System.Action tempAction)
    {
        Button tempToggleButton = CreateUIElement<Button>(controller.toggleButtonPrefab, tempPosition, tempSize, targetTransform, (isOn ? "ON" : "OFF"), tempFontSize);
        var toggleButtonController = tempToggleButton.gameObject.AddComponent<ToggleButtonImageController>();
        
        // The label is created empty, and the visible label string goes to the controller's Init
        // as tempLabelText.
        Text labelText = CreateUIElement<Text>(controller.infoLabelTextPrefab, tempTextLabelPosition, tempTextLabelSize, targetTransform, "", 0.02f);
        labelText.verticalOverflow = VerticalWrapMode.Overflow;
        labelText.alignment = TextAnchor.MiddleLeft;

        var images = tempToggleButton.GetComponentsInChildren<Image>();
        var toggleSquare = images[1];

        Vector2 tempImagePosition = new Vector2(tempPosition.x, tempPosition.y);
        // The square's width is 45% of the button height, and its height is the same multiplied by
        // screenRatio. For example, a button height of 0.05 gives a width of 0.0225 and a height
        // of 0.0225 times screenRatio.
        Vector2 tempImageSize = new Vector2(tempSize.y * 0.45f, tempSize.y * 0.45f * screenRatio);

        toggleButtonController.Init(this, tempToggleButton, toggleSquare, tempImagePosition, tempImageSize, labelText, tempLabelText, isOn, tempAction);
        settingsToggleButtons.Add(tempToggleButton);
        resizableUIElements.Add(toggleButtonController);

        return tempToggleButton;
    }

    /// <summary>
    /// Pixel-based dropdown with a separate left-aligned label sized like the toggle-button labels.
    /// The dropdown's own size comes from the prefab, and tempFontSize applies to the first Text
    /// found in its children.
    /// </summary>
    public Dropdown CreateDropdown(Vector2 tempPosition, Vector2 tempTextLabelPosition, int settingsRowHeight, int settingsColumnWidth, Transform targetTransform, string tempLabelText, int tempFontSize)
    {
        Dropdown tempDropdown = Instantiate(controller.dropdownPrefab);
        tempDropdown.transform.position = tempPosition;
        tempDropdown.transform.SetParent(targetTransform);
        tempDropdown.GetComponentInChildren<Text>().fontSize = tempFontSize;

        Text labelText = Instantiate(controller.infoLabelTextPrefab);
        labelText.transform.position = tempTextLabelPosition;
        labelText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(settingsColumnWidth, settingsRowHeight * 0.5f);
        labelText.verticalOverflow = VerticalWrapMode.Overflow;
        labelText.alignment = TextAnchor.MiddleLeft;
        labelText.transform.SetParent(targetTransform);
        labelText.fontSize = (int)(settingsRowHeight * 0.16f);
        labelText.text = tempLabelText;
        return tempDropdown;
    }

    /// <summary>
    /// Pixel-based slider for one end of a min/max setting pair. If floatSettings holds a stored
    /// value under settingKey, it is applied without notification; otherwise the prefab's default
    /// value remains.
    /// </summary>
    public Slider CreateMinMaxSettingSlider(Vector2 tempPosition, Vector2 tempSize, int settingsRowHeight, Transform targetTransform, string settingKey, string correspondingSettingKey, bool isMaxSlider, string settingLabel)
    {
        Slider tempSlider = Instantiate(controller.sliderPrefab);
        var tempSliderController = tempSlider.gameObject.AddComponent<SettingSliderController>();
        tempSlider.transform.position = tempPosition;
        tempSlider.transform.GetComponent<RectTransform>().sizeDelta = tempSize;
        tempSlider.transform.SetParent(targetTransform);

        if (controller.settingsController.floatSettings.ContainsKey(settingKey)) // chromatic_intensity_min chromatic_intensity_max
        {
            float tempSettingFloat = controller.settingsController.floatSettings[settingKey];
            tempSlider.SetValueWithoutNotify(tempSettingFloat);
        }
        tempSlider.onValueChanged.AddListener(delegate {
            // Every user change is forwarded to the slider's controller.
            tempSliderController.UpdateSliderValue();
        });

        Text leftHandside = Instantiate(controller.infoLabelTextPrefab);
        leftHandside.verticalOverflow = VerticalWrapMode.Overflow;
        leftHandside.text = settingLabel;

        // The left label sits half a width right and half a height up from the slider's position,
        // and the right label sits 1.35 widths right at the same height. For example, position
        // (100, 50) and size (200, 40) put the labels at (200, 70) and (370, 70). The font is the
        // row height divided by 5.5, truncated, so a row height of 110 gives 20.
        leftHandside.transform.position = tempPosition + new Vector2(tempSize.x / 2.0f, tempSize.y / 2.0f);
        leftHandside.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tempSize.x, tempSize.y / 2.0f);
        leftHandside.fontSize = (int) (settingsRowHeight / 5.5f);

        Text rightHandside = Instantiate(controller.infoLabelTextPrefab);
        rightHandside.verticalOverflow = VerticalWrapMode.Overflow;

        rightHandside.transform.position = tempPosition + new Vector2(tempSize.x * 1.35f, tempSize.y / 2.0f);
        rightHandside.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tempSize.x, tempSize.y / 2.0f);
        rightHandside.fontSize = (int) (settingsRowHeight / 5.5f);

        // The labels are parented only after they are positioned. The right label has no text
        // here, and both labels are handed to the controller's Init.
        leftHandside.transform.SetParent(targetTransform);
        rightHandside.transform.SetParent(targetTransform);
        tempSliderController.Init(tempSlider, leftHandside, rightHandside, settingKey, correspondingSettingKey, isMaxSlider, controller);

        // Adding the slider to effectSliders is what makes it findable by GetMinMaxSettingsSlider
        // and included by InitMinMaxSettingSliderMinMaxes.
        effectSliders.Add(tempSlider);
        return tempSlider;
    }

    /// <summary>
    /// Fractional-layout variant of the min/max slider. Both labels start with tempText and use the
    /// same offsets as the pixel-based version.
    /// </summary>
    public Slider CreateMinMaxSettingSliderUIElement(Vector2 tempPosition, Vector2 tempSize, Transform targetTransform, string settingKey, string correspondingSettingKey, bool isMaxSlider, string tempText, float tempFontSize)
    {
        Slider tempSlider = CreateUIElement<Slider>(controller.sliderPrefab, tempPosition, tempSize, targetTransform);
        var tempSliderController = tempSlider.gameObject.AddComponent<SettingSliderController>();
        if (controller.settingsController.floatSettings.ContainsKey(settingKey)) // chromatic_intensity_min chromatic_intensity_max
        {
            float tempSettingFloat = controller.settingsController.floatSettings[settingKey];
            tempSlider.SetValueWithoutNotify(tempSettingFloat);
        }
        tempSlider.onValueChanged.AddListener(delegate {
            tempSliderController.UpdateSliderValue();
        });
        Text leftHandside = CreateUIElement<Text>(controller.infoLabelTextPrefab, tempPosition + new Vector2(tempSize.x / 2.0f, tempSize.y / 2.0f), new Vector2(tempSize.x, tempSize.y / 2.0f), targetTransform, tempText, tempFontSize);
        leftHandside.verticalOverflow = VerticalWrapMode.Overflow;

        Text rightHandside = CreateUIElement<Text>(controller.infoLabelTextPrefab, tempPosition + new Vector2(tempSize.x * 1.35f, tempSize.y / 2.0f), new Vector2(tempSize.x, tempSize.y / 2.0f), targetTransform, tempText, tempFontSize);
        rightHandside.verticalOverflow = VerticalWrapMode.Overflow;

        tempSliderController.Init(tempSlider, leftHandside, rightHandside, settingKey, correspondingSettingKey, isMaxSlider, controller);

        effectSliders.Add(tempSlider);
        return tempSlider;
    }

    /// <summary>
    /// Calls MakeUnselected on every settings panel button, so each one needs a
    /// SettingsButtonController.
    /// </summary>
    public void ResetSettingsPanelButtonTexts()
    {
        foreach (Button settingsPanelButton in settingsPanelButtons)
        {
            settingsPanelButton.GetComponent<SettingsButtonController>().MakeUnselected();
        }
    }

    /// <summary>
    /// Lays out three team setup boxes across the top, plus a title, chat-signup instructions, a
    /// signup toggle button and a close button.
    /// </summary>
    public void InitTeamSetupPanel()
    {
        Transform teamSetupTransform = controller.teamSetupPanel.transform;
        float teamSetupBoxHeight = 0.33333334f;
        Vector2 tempSize = new Vector2(0.2f, teamSetupBoxHeight);
        Vector2 tempPosition = new Vector2(0.5f, 0.8333333f);
        // The counter is incremented before each box is created, so the boxes are numbered 1 to 3.
        int i = 0;

        // Box centres land at x 0.15, 0.4 and 0.65. Each box is 0.2 wide, which leaves a 0.05 gap
        // between neighbours.
        tempPosition -= new Vector2(0.35000002f, 0.0f);
        i++;
        teamSetupBoxes.Add(CreateTeamSetupBox(i, tempPosition, tempSize, teamSetupTransform));

        tempPosition += new Vector2(0.25f, 0.0f);
        i++;
        teamSetupBoxes.Add(CreateTeamSetupBox(i, tempPosition, tempSize, teamSetupTransform));

        tempPosition += new Vector2(0.25f, 0.0f);
        i++;
        teamSetupBoxes.Add(CreateTeamSetupBox(i, tempPosition, tempSize, teamSetupTransform));

        teamSetupPanelTitle = CreateUIElement<Text>(controller.infoLabelTextPrefab, new Vector2(0.5f, 0.9375f), new Vector2(0.5f, 0.125f), teamSetupTransform, "Team Setup", 0.0625f, null, TextAnchor.MiddleCenter);

        teamSignupInstructionsLabel = CreateUIElement<Text>(controller.infoLabelTextPrefab,
            new Vector2(0.6666667f, 0.125f), new Vector2(0.5f, 0.09375f), teamSetupTransform,
            "Use !jointeam to join a team (e.g. !jointeam 1)\nUse !leaveteam to leave a team (e.g. !leaveteam 3)",
            0.03125f, null, TextAnchor.MiddleLeft);
        activateTeamSignupButton = CreateUIElement<Button>(controller.buttonPrefab, new Vector2(0.14f, 0.125f), new Vector2(0.25f, 0.0625f), teamSetupTransform,
            "Activate \"Join From Chat\"", 0.03125f);
        activateTeamSignupButton.onClick.AddListener(ToggleAllowTeamSignupActivated);
        // The instructions start hidden whatever the setting, and the activate button is also
        // hidden when "allowTeamSignup" is off.
        SetUIElementInvisible(teamSignupInstructionsLabel.gameObject);

        if (!controller.settingsController.boolSettings["allowTeamSignup"])
        {
            SetUIElementInvisible(activateTeamSignupButton.gameObject);
        }
        
        closeTeamSetupPanelButton = CreateUIElement<Button>(controller.buttonPrefab, new Vector2(0.9166667f, 0.0625f), new Vector2(0.125f, 0.0625f), teamSetupTransform, "Save/Close", 0.03125f);

        // Save/Close only hides the panel through HideTeamSetupPanel.
        closeTeamSetupPanelButton.onClick.AddListener(HideTeamSetupPanel);
    }
}
