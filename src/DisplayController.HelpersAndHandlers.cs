using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class DisplayController : MonoBehaviour
{
    //Update the entire dictionaries panel.  Called when panels are opened and when dictionaries are added or deleted.
    public void LoadDictionariesPanel()
    {
        Transform mainContent = dictionariesSummaryBox.content.transform;
        ClearScrollView(dictionariesSummaryBox);
        // The row height is computed but never read below, so changing it has no effect on the
        // cells in this method.
        int rowHeight = screenHeight / 45;
        foreach (KeyValuePair<int, Lexicon> entry in controller.dictionaries)
        {
            // Copied into a local so each delete listener captures this row's id rather than the
            // loop variable.
            int dictionaryId = entry.Key;
            Lexicon dictionary = entry.Value;
            int dictionaryWordCount = dictionary.wordCount;
            string dictionaryIsActive = (dictionary.isActive) ? "active" : "disabled";
            bool dictionaryIsCustom = dictionary.isCustom;
            string dictionaryIsBuiltIn = (dictionaryIsCustom) ? "custom" : "built-in";
            float fontSize = 0.03f;
            // Every dictionary adds exactly five cells in a fixed order (name, word count, status,
            // origin, action), so the grid only stays aligned if no branch skips or adds a cell.
            GetCell(dictionary.dictionaryName, mainContent, fontSize);
            GetCell(dictionaryWordCount.ToString(), mainContent, fontSize);
            GetCell(dictionaryIsActive, mainContent, fontSize);
            GetCell(dictionaryIsBuiltIn, mainContent, fontSize);
            // The fifth cell is always created, even for built-in lists, so each row still fills
            // its last column when there is no delete button.
            Image cell = GetCell("", mainContent, fontSize);
            if (dictionaryIsCustom)
            {
                Button deleteButton = this.CreateUIElement<Button>( 
                    controller.buttonPrefab, 
                    new Vector2(0f, 0f),
                    new Vector2(0.13333334f, 0.05f), 
                    cell.transform,
                    "Delete",
                    0.03208333333f);
                // The active-dictionary check runs when the button is clicked, not when the panel
                // is built, so switching lists after loading the panel is still respected.
                deleteButton.onClick.AddListener(delegate {
                    //Do not allow the currently active dictionary to be deleted
                    if (controller.dictionaryId != dictionaryId)
                     {
                         // The confirm dialog only calls the delete; the panel itself is refreshed
                         // elsewhere, since this method does not reload after deleting.
                         UpdateDialogBox("Really delete this word list?", "Yes", "No", 
                             () => controller.databaseController.DoDictionaryDelete(dictionaryId), 
                             HideDialogBoxPanel);
                         ShowDialogBoxPanel();
                     } else
                     {
                        UpdateDialogBox("Cannot delete the currently active dictionary", "OK");
                        ShowDialogBoxPanel();
                     }
                 });                
            } else
            {
                // A built-in row keeps its empty action cell in the content transform so the row
                // still has five cells.
                cell.transform.SetParent(mainContent);
            }
        }
    }

    /// <summary>
    /// Must run before either UpdateDialogBox overload, because both write to the buttons and text
    /// created here.
    /// </summary>
    public void InitDialogBoxPanel()
    {
		Transform dialogBoxPanelTransform = controller.dialogBoxPanel.transform;
		UIElement panelElement = controller.dialogBoxPanel.GetComponent<UIElement>();
		panelElement.Init(controller);
		panelElement.Size = new Vector2(0.33333334f, 0.33333334f);
		panelElement.Position = new Vector2(0.5f, 0.5f);
		// Guarded so that calling this method more than once does not register the panel for
		// resizing twice.
		if (!resizableUIElements.Contains(panelElement))
		{
			resizableUIElements.Add(panelElement);
		}
		dialogYesButton = this.CreateUIElement<Button>(controller.buttonPrefab, 
            new Vector2(0.5833333f, 0.41666666f),
            new Vector2(0.083333336f, 0.083333336f), 
            dialogBoxPanelTransform,
            "Yes",
            0.041666668f);
		// Only the Yes button goes into importantButtons; the No button does not.
		importantButtons.Add(dialogYesButton);
        dialogNoButton = this.CreateUIElement<Button>(controller.buttonPrefab, 
            new Vector2(0.41666666f, 0.41666666f), 
            new Vector2(0.083333336f, 0.083333336f),
            dialogBoxPanelTransform,
            "No",
            0.041666668f);
        dialogText = this.CreateUIElement<Text>(controller.infoLabelTextPrefab, 
            new Vector2(0.5f, 0.58333333333f), 
            new Vector2(0.3f, 0.18866667f),
            dialogBoxPanelTransform,
            "",
            0.033333335f,
            null,
            TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// Yes always hides the panel after its own action, because HideDialogBoxPanel is added after
    /// yesFunction; the No action is responsible for closing itself.
    /// </summary>
    public void UpdateDialogBox(string tempDialogText, string tempYesButtonText, string tempNoButtonText, UnityAction yesFunction, UnityAction noFunction)
    {
        //update the text and button of the dialog box
        dialogText.GetComponent<UIElement>().DisplayText = tempDialogText;
        dialogYesButton.GetComponent<UIElement>().DisplayText = tempYesButtonText;
        dialogNoButton.GetComponent<UIElement>().DisplayText = tempNoButtonText;
        //make sure the buttons only have one use
        dialogYesButton.onClick.RemoveAllListeners();
        dialogNoButton.onClick.RemoveAllListeners();
        dialogYesButton.onClick.AddListener(yesFunction);
        dialogYesButton.onClick.AddListener(HideDialogBoxPanel);
        dialogNoButton.onClick.AddListener(noFunction);
        // The one-button overload shrinks No to zero scale, so the two-button form has to restore
        // it each time.
        SetUIElementVisible(dialogNoButton.gameObject);
    }

    /// <summary>
    /// One-button form: the Yes button becomes a plain OK that only closes the panel, and the No
    /// button is hidden by scaling.
    /// </summary>
    public void UpdateDialogBox(string tempDialogText, string tempOKButtonText)
    {
        dialogText.GetComponent<UIElement>().DisplayText = tempDialogText;
        dialogYesButton.GetComponent<UIElement>().DisplayText = tempOKButtonText;
        // Clearing here also drops any earlier action bound by the two-button form, so OK can
        // never trigger a leftover delete or stop.
        dialogYesButton.onClick.RemoveAllListeners();
        dialogYesButton.onClick.AddListener(HideDialogBoxPanel);
        // The No button's old listeners are left in place, but it cannot be clicked while scaled
        // to zero.
        SetUIElementInvisible(dialogNoButton.gameObject);
    }

    //Set a UI element to be visible again after being hidden.
    public void SetUIElementVisible(GameObject tempElement)
    {
        tempElement.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    //Be able to set a UI element between visible and invisible
    public void SetUIElementInvisible(GameObject tempElement)
    {
        // Hiding is done by scaling to zero rather than deactivating, so the object keeps its
        // layout slot and components stay active.
        tempElement.transform.localScale = new Vector3(0f, 0f, 0f);
    }

    public void SetButtonText(Button tempButton, string buttonText)
    {
        tempButton.GetComponentInChildren<Text>().text = buttonText;
    }

    public void SetButtonFontSize(Button tempButton, int tempFontSize)
    {
        tempButton.GetComponentInChildren<Text>().fontSize = tempFontSize;
    }

    public void SetToggleText(Toggle tempToggle, string toggleText)
    {
        tempToggle.GetComponentInChildren<Text>().text = toggleText;
    }

    public void SetToggleFontSize(Toggle tempToggle, int tempFontSize)
    {
        tempToggle.GetComponentInChildren<Text>().fontSize = tempFontSize;
    }

    //checkboxes are squares, radio buttons are circles, so this sets the right images for each type of toggle
    public void SetToggleAsCheckbox(Toggle tempToggle)
    {
        tempToggle.image.sprite = controller.checkboxBorderSprite;
        // Index 1 assumes the toggle's background image is the first Image found and the checkmark
        // the second; a prefab with a different child order would restyle the wrong image.
        Image checkImage = tempToggle.image.GetComponentsInChildren<Image>()[1];
        checkImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(20, 20);
        checkImage.sprite = controller.checkSprite;
    }

    public void SetToggleAsRadioButton(Toggle tempToggle)
    {
        tempToggle.image.sprite = controller.radioButtonBorderSprite;
        Image checkImage = tempToggle.image.GetComponentsInChildren<Image>()[1];
        checkImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(20, 20);
        checkImage.sprite = controller.radioSprite;
    }

    public void AdjustTogglePosition(Toggle tempToggle, int rowHeight)
    {
        Component displayLabel = tempToggle.GetComponentInChildren<Image>();
        Vector2 tempPosition = displayLabel.transform.position;
        // rowHeight / 4 is integer division, so a row height of 30 moves the label down 7 units,
        // not 7.5.
        tempPosition.y = tempPosition.y - rowHeight / 4;
        displayLabel.transform.position = tempPosition;
    }

    //returns an unsized cell, for text cells of a certain font size, use the version generating UIElements
    public Image GetCell()
    {
        return Instantiate(controller.genericCellPrefab);
    }

    //this is for the dictionaries panel, for text of a specific size
    public Image GetCell(string displayText, Transform targetTransform, float fontSize)
    {
        // Passing zero position and size leaves the cell's placement and size to the parent
        // layout.
        return this.CreateUIElement<Image>(controller.submittedAnswerPrefab, new Vector2(), 
                new Vector2(), targetTransform, displayText, fontSize);
    }

    public Image GetSubmittedAnswerCell()
    {
        return this.CreateUIElement<Image>(controller.submittedAnswerPrefab,
            new Vector2(), new Vector2(), controller.statsPanel.transform);
    }

    public Image GetWordsSummaryCell(string displayText, Transform targetTransform)
    {
        return this.CreateUIElement<Image>(controller.submittedAnswerPrefab, new Vector2(), 
                new Vector2(), targetTransform, displayText, 0.022222223f);
    }

    public void SetSubmittedAnswerText(Image tempObject, string tempTextString, int tempFontSize)
    {
        Text submittedAnswerText = tempObject.GetComponentInChildren<Text>();
        submittedAnswerText.text = tempTextString;
        submittedAnswerText.fontSize = tempFontSize;
    }

    public void SetCellText(Image tempCell, string tempTextString, int tempFontSize)
    {
        Text cellText = tempCell.GetComponentInChildren<Text>();
        cellText.text = tempTextString;
        cellText.fontSize = tempFontSize;
    }

    public void SetSubmittedAnswerTextRect(Image tempObject, Vector2 tempSize)
    {
        tempObject.GetComponentInChildren<Text>().transform.GetComponent<RectTransform>().sizeDelta = tempSize;
    }

    public void LoadDictionaryDropdownOptions()
    {
        dictionaryDropdown.ClearOptions();
        List<string> dictionaryNames = new List<string>();
        //weird thing: building dictionaryDropdown.options manually, where I put in a new OptionData with the same name as the
        //current text of dictionaryDropdown, causes there to be double text with a delay.  So:  Use this as a substitute for
        //building the options rather than the documented method, just a list of strings
        foreach (KeyValuePair<int, Lexicon> entry in controller.dictionaries)
        {
            Lexicon dictionary = entry.Value;
            if (dictionary.isActive)
			{
                dictionaryNames.Add(dictionary.dictionaryName);
            }
        }
        dictionaryDropdown.AddOptions(dictionaryNames);
        // The dropdown index is looked up on the controller because the option list leaves out
        // inactive lists, so the id cannot be used as an index.
        dictionaryDropdown.value = controller.LookUpDictionaryValue(controller.dictionaryId);
    }

    public void InitQuestionDisplay()
    {
        int columnCount = 0;
        // The first cell is centred half a question width in from the left edge of the gameplay
        // area and half a question height below its top; for example, an area 0.75 wide with
        // 0.25-wide questions starts at x = 0.375.
        Vector2 currentLocation = new Vector2(1f - gameplayDefs.gameplayAreaWidth + gameplayDefs.questionWidth/2f, gameplayDefs.gameplayAreaHeight - gameplayDefs.questionHeight/2f);
        Vector2 questionSize = new Vector2(gameplayDefs.questionWidth, gameplayDefs.questionHeight);
        foreach (KeyValuePair<string, Question> entry in controller.currentQuestions)
        {
            string currentAlphagram = entry.Key;
            Question question = entry.Value;
            GameObject newPanel = Instantiate(controller.questionPanelPrefabNew);
            QuestionLabel questionLabel = newPanel.GetComponent<QuestionLabel>();
            QuestionPanelEffects effects = newPanel.GetComponent<QuestionPanelEffects>();
            questionLabel.Init(controller, this, currentLocation, questionSize);
            questionLabel.currentQuestion = question; //for calculating word length
            //we normally want to show the alphagram with the question marks in the right order, but for the drill to help out,
            //show a version without the Qs in front.
            string displayAlphagram = (controller.useConsonantsFirstAlphagrams) ? question.consonantsFirstAlpha : currentAlphagram;
            questionLabel.SetAlphagramText(displayAlphagram);
            questionLabel.SetAnswersRemaining(question.answersRemainingCount, question.wordCount);
            question.questionLabel = questionLabel;
            effects.controller = controller;
            effects.questionLabel = questionLabel;
            effects.Init();
            questionLabels.Add(questionLabel);
            questionPanels.Add(newPanel);
            questionPanelEffects.Add(effects);
            currentLocation.x += gameplayDefs.questionWidth;
            //move to next column
            columnCount += 1;
            // Wraps to a new row after questionColumnCount panels, resetting x to the first-column
            // centre and moving down one question height.
            if (columnCount >= controller.questionColumnCount)
            {
                columnCount = 0;
                currentLocation.x = 1f - gameplayDefs.gameplayAreaWidth + gameplayDefs.questionWidth/2f;
                currentLocation.y -= gameplayDefs.questionHeight;
            }
            // Each label is registered for resizing, which ClearQuestionLabels undoes before
            // destroying it.
            resizableUIElements.Add(questionLabel);
        }
    }

    public void ClearQuestionLabels()
    {
        foreach (QuestionLabel label in questionLabels)
        {
            // Removed from the resize list before it is destroyed so later resize passes never
            // touch a destroyed label.
            resizableUIElements.Remove(label);
            Destroy(label);
        }
        foreach (GameObject panel in questionPanels)
        {
            Destroy(panel);
        }
        foreach (QuestionPanelEffects effect in questionPanelEffects)
        {
            Destroy(effect);
        }
        // The three lists are cleared only after every object is destroyed, so the next
        // InitQuestionDisplay starts from empty lists.
        questionLabels.Clear();
        questionPanels.Clear();
        questionPanelEffects.Clear();
    }

    //update the text in the top bar fields when a question is correctly solved or it's determined when the timer goes out
    public void UpdateWordCounts()
    {
        wordCountField.text = controller.correctCount.ToString() + " / " + controller.totalCount.ToString();
        //shrink the text to fit the extra line if we're showing both incorrect and skipped words
        if (controller.skippedCount > 0)
        {
            // Dividing by 1.5 lets the two-line text fit in the same field height; a 24-point size
            // becomes 16.
            incorrectField.GetComponent<UIElement>().FontSize = gameplayDefs.topBarFieldFontSize / 1.5f;
            incorrectField.text = controller.incorrectCount.ToString() + " incorrect\n" + controller.skippedCount.ToString() + " skipped";
        } else
        {
            incorrectField.GetComponent<UIElement>().FontSize = gameplayDefs.topBarFieldFontSize;
            incorrectField.text = controller.incorrectCount.ToString() + " incorrect";
        }
    }

    //update the description of the current options in the upper left corner
    public void UpdateQuizDescription()
    {
        string nameString = controller.lexiconNames[controller.dictionaryId] + " ";
        if (controller.wordController.minWordLength == controller.wordController.maxWordLength)
        {
            nameString = nameString + controller.wordController.minWordLength.ToString() + "'s";
        } else
        {
            nameString = nameString + controller.wordController.minWordLength.ToString() + "'s-" + controller.wordController.maxWordLength.ToString() + "'s";
        }
        quizDescriptionField.text = nameString;
    }

    public void UpdateTimeField(float minutes, float seconds)
    {
        // Formats each value as at least two digits, so 5 minutes and 7 seconds shows as 05:07.
        timeField.text = String.Format("{0:00}:{1:00}", minutes, seconds);
    }

    //focus the answer box for quick typing right when the game starts
    public void FocusAnswerBox()
    {
        answerBox.ActivateInputField();
    }

    //set various UI setup fields
    public void HandleSetupIntValueChanged(string settingKey, InputField changedInput)
    {
        // Text that is not a whole number, such as a cleared field, is not saved, and the last
        // value stays.
        if (int.TryParse(changedInput.text, out int intValue))
        {
            controller.settingsController.SaveSetting(settingKey, intValue);
        }
    }

    public void HandleTimeLimitChanged()
    {
        // The box holds minutes and the saved value is in seconds; 1.5 becomes 90, and the cast
        // drops any fractional second.
        int timeLimit = (int)(float.Parse(timeBox.text) * 60);
        controller.settingsController.SaveSetting("timeLimit", timeLimit);
    }

    public void HandleTimeIncrementChanged()
    {
        // Parsing as a float and then casting cuts off any fraction, so 2.9 is saved as 2; a box
        // that is not numeric throws a FormatException.
        int incrementTime = (int)(float.Parse(timeIncrementBox.text));
        controller.settingsController.SaveSetting("timeIncrement", incrementTime);
    }

    public void HandleSkipTimeChanged()
    {
        int skipTime = (int)(float.Parse(skipTimeBox.text));
        controller.settingsController.SaveSetting("skipTime", skipTime);
    }

    public void HandleSkipAlertTimeChanged()
    {
        int skipAlertTime = (int)(float.Parse(skipAlertTimeBox.text));
        controller.settingsController.SaveSetting("skipAlertTime", skipAlertTime);
    }

    //Do some setup for the UI, since each game type should look slightly different
    public void HandleSetupGameTypeChanged(GameType newGameType, Button clickedButton)
    {
        //reset both buttons to be not selected
        SetButtonText(anagramsGameButton, "Anagrams");
        SetButtonText(blanksGameButton, "Blanks");
        //then select the appropriate one
        string newButtonText = clickedButton.GetComponentInChildren<Text>().text;
        // The arrows mark the selected game type; the two SetButtonText calls above remove the
        // arrows from the other button first.
        newButtonText = "▶" + newButtonText + "◀";
        SetButtonText(clickedButton, newButtonText);
        if (newGameType == GameType.Anagrams)
        {
            //Move the probability toggle back onscreen and depending on whether it's selected, reset both probability boxes back onscreen.
            probabilityToggle.GetComponent<ToggleController>().UnmoveOffscreen();
            // Re-applies the current toggle state so the probability boxes come back only if they
            // were turned on.
            HandleProbabilityToggle(probabilityToggle.isOn);
            //move the unlimited questions toggle back onscreen...
            unlimitedQuestionsToggle.GetComponent<ToggleController>().UnmoveOffscreen();
            //all the blanks game type fields
            minBlankCountBox.GetComponent<SetupFieldController>().Hide();
            maxBlankCountBox.GetComponent<SetupFieldController>().Hide();
            minAnswersBox.GetComponent<SetupFieldController>().Hide();
            maxAnswersBox.GetComponent<SetupFieldController>().Hide();
            //move back to the original location
            questionCountBox.GetComponent<SetupFieldController>().MoveToOriginalPosition();

        } else if (newGameType == GameType.Blanks)
        {
            //move the probability toggle offscreen
            probabilityToggle.GetComponent<ToggleController>().MoveOffscreen();
            //and then hide the probability boxes
            minProbabilityBox.GetComponent<SetupFieldController>().Hide();
            maxProbabilityBox.GetComponent<SetupFieldController>().Hide();
            //and this option just doesn't make sense in the blanks game
            unlimitedQuestionsToggle.isOn = false;
            unlimitedQuestionsToggle.GetComponent<ToggleController>().MoveOffscreen();            
            //probably don't need to mess with the word length boxes, but definitely need to bring in the blank setup stuff
            minBlankCountBox.GetComponent<SetupFieldController>().Show();
            maxBlankCountBox.GetComponent<SetupFieldController>().Show();
            minAnswersBox.GetComponent<SetupFieldController>().Show();
            maxAnswersBox.GetComponent<SetupFieldController>().Show();
            questionCountBox.GetComponent<SetupFieldController>().MoveToNewPosition();
        }
        // The game type is stored only after the layout has been changed.
        controller.gameStateController.SetGameType(newGameType);
    }

    public void HandleSetupBoolValueChanged(string settingKey, Toggle changedToggle, bool isReversed)
    {
        bool settingBoolValue = changedToggle.isOn;
        if (isReversed)
        {
            settingBoolValue = !settingBoolValue;
        }
        controller.settingsController.SaveSetting(settingKey, settingBoolValue);
    }

    public void HandleLengthToggle(bool isOn)
    {
        // Reads the toggle's current state rather than the isOn parameter; the other toggle
        // handlers below do the same.
        if (lengthToggle.isOn)
        {
            minWordLengthBox.GetComponent<SetupFieldController>().Show();
            maxWordLengthBox.GetComponent<SetupFieldController>().Show();
        } else
        {
            minWordLengthBox.GetComponent<SetupFieldController>().Hide();
            maxWordLengthBox.GetComponent<SetupFieldController>().Hide();
        } 
    }

    public void HandleProbabilityToggle(bool isOn)
    {
        if (probabilityToggle.isOn)
        {
            minProbabilityBox.GetComponent<SetupFieldController>().Show();
            maxProbabilityBox.GetComponent<SetupFieldController>().Show();
        } else
        {
            minProbabilityBox.GetComponent<SetupFieldController>().Hide();
            maxProbabilityBox.GetComponent<SetupFieldController>().Hide();
        }
    }

    public void HandleUnlimitedQuestionsToggle(bool isOn)
    {
        if (unlimitedQuestionsToggle.isOn)
        {
            questionCountBox.GetComponent<SetupFieldController>().Hide();
        } else
        {
            questionCountBox.GetComponent<SetupFieldController>().Show();
        }
    }

    public void HandleTimeToggle(bool isOn)
    {
        if (isNotTimedToggle.isOn)
        {
            isTimeIncrementToggle.GetComponent<ToggleController>().MoveOffscreen();
            timeIncrementBox.GetComponent<SetupFieldController>().Hide();
            timeBox.GetComponent<SetupFieldController>().Hide();
        } else
        {
            isTimeIncrementToggle.GetComponent<ToggleController>().UnmoveOffscreen();
            // The increment box returns only if its own toggle is still on, so the nested setting
            // is preserved when timing is turned back on.
            if (isTimeIncrementToggle.isOn)
            {
                timeIncrementBox.GetComponent<SetupFieldController>().Show();
            }
            timeBox.GetComponent<SetupFieldController>().Show();
        }
    }

    public void HandleTimeIncrementToggle(bool isOn)
    {
        if (isTimeIncrementToggle.isOn)
        {
            timeIncrementBox.GetComponent<SetupFieldController>().Show();
        } else
        {
            timeIncrementBox.GetComponent<SetupFieldController>().Hide();
        }
    }

    //fire off the appropriate toggle response when the corresponding toggle is pressed
    public void HandleCountdownToggle(Toggle clickedToggle)
    {
        // The pair acts as a radio group: clicking one turns the other off, and turning off the
        // only active one switches it back on, so exactly one stays on. SetIsOnWithoutNotify
        // avoids calling this handler again.
        if (clickedToggle == isCountdownToggle)
        {
            if (isCountdownToggle.isOn && isNotCountdownToggle.isOn)
            {
                isNotCountdownToggle.SetIsOnWithoutNotify(false);
            } else if (!isCountdownToggle.isOn && !isNotCountdownToggle.isOn)
            {
                isCountdownToggle.SetIsOnWithoutNotify(true);
            }
        } else if (clickedToggle == isNotCountdownToggle)
        {
            if (isCountdownToggle.isOn && isNotCountdownToggle.isOn)
            {
                isCountdownToggle.SetIsOnWithoutNotify(false);
            }
            else if (!isCountdownToggle.isOn && !isNotCountdownToggle.isOn)
            {
                isNotCountdownToggle.SetIsOnWithoutNotify(true);
            }
        }
        // A single boolean is enough because isNotCountdownToggle is always the inverse of
        // isCountdownToggle after the fix-up above.
        HandleSetupBoolValueChanged("isCountdown", isCountdownToggle, false);
    }

	public void HandleSkipMissedQuestionsToggle(bool isOn)
	{
        if (skipMissedQuestionsToggle.isOn)
        {
            solveMissedQuestionsToggle.GetComponent<SetupFieldController>().Show();
            skipTimeBox.GetComponent<SetupFieldController>().Show();
            skipAlertTimeBox.GetComponent<SetupFieldController>().Show();
        } else
        {
            solveMissedQuestionsToggle.GetComponent<SetupFieldController>().Hide();
            skipTimeBox.GetComponent<SetupFieldController>().Hide();
            skipAlertTimeBox.GetComponent<SetupFieldController>().Hide();
        }
	}

    public void HandleModeToggle(Toggle clickedToggle)
    {
        //this is a little verbose, but it saves me from adding a new "mode" setting - one of them is off, one of them is on
        //and they can never both be on or both be off
        if (clickedToggle == isSoloToggle)
        {
            if (isSoloToggle.isOn && isTwitchToggle.isOn)
            {
                isTwitchToggle.SetIsOnWithoutNotify(false);
            } else if (!isSoloToggle.isOn && !isTwitchToggle.isOn)
            {
                isSoloToggle.SetIsOnWithoutNotify(true);
            }
        }
        else if (clickedToggle == isTwitchToggle)
        {
            if (isSoloToggle.isOn && isTwitchToggle.isOn)
            {
                isSoloToggle.SetIsOnWithoutNotify(false);
            }
            else if (!isSoloToggle.isOn && !isTwitchToggle.isOn)
            {
                isTwitchToggle.SetIsOnWithoutNotify(true);
            }
        }
        // Decided from the final toggle state, not from which toggle was clicked, so it holds
        // whichever toggle fired.
        if (isTwitchToggle.isOn)
        {
            controller.isSolo = false;
            SetUIElementVisible(showTeamSetupPanelButton.gameObject);
            SetUIElementVisible(showTwitchSetupPanelButton.gameObject);
            SetUIElementVisible(refreshTwitchConnectionButton.gameObject);
            SetUIElementVisible(twitchConnectionLabel.gameObject);
            isSoloToggle.SetIsOnWithoutNotify(false);
            // Reconnecting and disconnecting happen on every mode click, even when the mode stays
            // the same.
            controller.twitchController.RefreshTwitchConnection();
        } else //never called with isOn == false, which is why I checked for isTwitchToggle instead
        {
            controller.isSolo = true;
            SetUIElementInvisible(showTeamSetupPanelButton.gameObject);
            SetUIElementInvisible(showTwitchSetupPanelButton.gameObject);
            SetUIElementInvisible(refreshTwitchConnectionButton.gameObject);
            SetUIElementInvisible(twitchConnectionLabel.gameObject);
            isTwitchToggle.SetIsOnWithoutNotify(false);
            //since we don't want to check Twitch chat at all in this mode
            controller.twitchController.DisconnectFromTwitch();
        }
        //Regenerate question lists when switching to and from Solo Mode, since the list of questions will definitely change
        controller.trieController.DeleteAndRegenerateTries();
        //On the other hand, the top row of buttons now always checked, so in addition to changing game mode, some saving of settings also needs to happen
        HandleSetupBoolValueChanged("isSolo", isSoloToggle, false);
    }

    //update the visibility and function of the stop button during a game
    public void ToggleStopButton(bool gameStarting)
    {
        // The button is rebound every time, so it never holds both the Stop and the New Game
        // action.
        stopButton.onClick.RemoveAllListeners();
        if (gameStarting)
        {
            SetButtonText(stopButton, "Stop");
            stopButton.onClick.AddListener( () => {
                UpdateDialogBox("Are you sure you want to stop the quiz?", "Yes", "No",
                    controller.StopGame, HideDialogBoxPanel);
                ShowDialogBoxPanel();
            });
        } else
        {
            SetButtonText(stopButton, "New Game");
            stopButton.onClick.AddListener( () => {
                controller.EndGame();
                ShowSetupPanel();
            });
        }
    }

    //nicely add a line to the end of an InputField, in this case the leaderboard and the incorrect answer chat box
    public void AddLineToInputField(InputField targetField, string line)
    {
        // Always starts with a newline, so an empty field ends up with a blank first line.
        targetField.text = targetField.text + "\n" + line;
    }

    public void AddToSubmittedAnswers(string answerType, string name, string word, int pointValue)
    {
        Image cell = GetSubmittedAnswerCell();
        UIElement cellElement = cell.GetComponent<UIElement>();
        UIElement cellText = cell.GetComponentInChildren<Text>().GetComponent<UIElement>();
        //so the texts can be rescaled
        cellText.displayController = this;
        string displayText = "";
        if (!controller.isSolo)
        {
            //if it's an answer for the leaderboard, show who answered
            if (name != "")
            {
                displayText = name + ": " + word;
            }
            else
            {
                displayText = word;
            }
        }
        else
        {
            displayText = word;
        }
        //don't show point list in solo mode
        if (!(pointValue == 0) && !controller.isSolo)
        {
            displayText = displayText + " (" + pointValue.ToString() + ")";
        }
        cellElement.DisplayText = displayText;
        cellElement.HorizontalWrapMode = HorizontalWrapMode.Overflow;
        cellElement.TextAnchor = TextAnchor.MiddleLeft;
        
        //switch to a smaller font if it's a long name
        if (displayText.Length > 30)
        {
            cellText.FontSize = gameplayDefs.leaderboardCellSmallFontSize;
        } else
        {
            cellText.FontSize = gameplayDefs.leaderboardCellFontSize;
        }
        //set the color appropriately
        if (answerType == "correct")
        {
            cell.color = controller.submittedAnswerColors[0];
        } else if (answerType == "incorrect")
        {
            cell.color = controller.submittedAnswerColors[1];
        } else if (answerType == "skipped")
        {
            // Index 4 is used for skipped answers and index 2 for every other type, so
            // submittedAnswerColors needs at least five entries.
            cell.color = controller.submittedAnswerColors[4];
        } else //it's an existing answer
        {
            cell.color = controller.submittedAnswerColors[2];
        } 
        cellText.Size = gameplayDefs.leaderboardCellSize;
        // Registered for resizing, but nothing in this file removes it again.
        resizableUIElements.Add(cellText);
        //put it in the scrollable box
        cell.transform.SetParent(submittedAnswersBox.content.transform);
        //and scroll to the bottom unless the box is being dragged
        if (!isDraggingSubmittedAnswersBox)
        {
            ScrollSubmittedAnswersBoxToBottom();
        }
    }

    public void ScrollSubmittedAnswersBoxToBottom()
    {
        // The layout is rebuilt first so the new cell is counted; otherwise the scroll stops above
        // the newest row.
        Canvas.ForceUpdateCanvases();
        // A normalised y of 0 is the bottom of a vertical ScrollRect.
        submittedAnswersBox.normalizedPosition = new Vector2(0f, 0f);
    }

    public void ClearScrollView(ScrollRect tempScrollView)
    {
        foreach (Transform transform in tempScrollView.content.transform)
        {
            // Destroy is deferred until the end of the frame, so the children are still there when
            // the layout is next rebuilt in the same frame.
            Destroy(transform.gameObject);
        }
    }

    //here's the words summary box now
    public void PopulateWordsSummaryBox()
    {
        //the non-solo mode actually has an extra column compared to the solo mode, so...
        float cellWidth;
        int constraintCount;
        if (controller.isSolo)
        {
            constraintCount = 4;
        } else
        {
            constraintCount = 5;
        }
        //but the cell width depends on the number of columns
        cellWidth = 1f / constraintCount;
        wordsSummaryBox.GetComponent<ScrollViewController>().CellSize = new Vector2(cellWidth, 0.05f);
        wordsSummaryLayout.constraintCount = constraintCount;
        AddListToWordsSummaryBox(controller.solvedQuestions, "solved");
        AddListToWordsSummaryBox(controller.currentQuestions, "current");
        // The button only shows when pendingQuestions has entries.
        if (controller.pendingQuestions.Count == 0) //only show the button if we have more words to look at
        {
            SetUIElementInvisible(showAllWordsSummaryPanelButton.gameObject);
        } else
        {
            SetUIElementVisible(showAllWordsSummaryPanelButton.gameObject);
        }
        wordSummaryGenerated = true;
    }
}
