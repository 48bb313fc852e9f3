/*
 * Builds the setup screen in code under controller.setupPanel and seeds it from controller and
 * controller.wordController. Each control is made through CreateUIElement with a position, a size,
 * optional text and a font size, then wired to a handler elsewhere in DisplayController. Input
 * boxes are linked to their labels through SetupFieldController.associatedText, which the
 * visibility code uses to hide a box and its label together. Editable controls are appended to
 * tabbableInputs in creation order. No list or control is cleared first, so a second call would
 * duplicate every element and list entry.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Rect = UnityEngine.Rect;
using Text = UnityEngine.UI.Text;
using Toggle = UnityEngine.UI.Toggle;

public partial class DisplayController : MonoBehaviour
{
    /// <summary>
    /// Before this is called, controller, its prefabs, logoSprite, twitchController and
    /// wordController must be assigned and screenRatio must be set, because every one of them is
    /// dereferenced here without a null check. The control states (toggle states, dropdown value,
    /// box texts) come from the current settings. The visibility rules applied at the end of each
    /// section depend on those settings too.
    /// </summary>
    public void InitSetupPanel()
    {
        // Every element created below is parented to this transform, so all the positions and
        // sizes passed to CreateUIElement are placed within the setup panel.
        Transform panel = controller.setupPanel.transform;
        // The logo width is fixed. Only the height is derived, at the next lines, so the sprite is
        // not stretched.
        float logoWidth = 0.2857143f;
        float spriteWidth = controller.logoSprite.rect.width;
        // The sprite's height-to-width ratio is multiplied by screenRatio. For example, a 400 by
        // 200 sprite with screenRatio 1.5 gives 200 * 1.5 / 400 = 0.75.
        float spriteAspectRatio = controller.logoSprite.rect.height * screenRatio / spriteWidth;
        // Continuing the example, 0.2857143 * 0.75 gives a logo height of about 0.214.
        float logoHeight = logoWidth * spriteAspectRatio;
        // The logo is created without text. Its sprite is assigned right after creation because
        // CreateUIElement receives only the prefab.
        logo = CreateUIElement<UnityEngine.UI.Image>(
            controller.imagePrefab,
            new Vector2(0.5f, 0.8571429f), new Vector2(logoWidth, logoHeight),
            panel,
            null,
            null, null, null, null, null, false
        );
        logo.sprite = controller.logoSprite;

        dictionaryDropdown = CreateUIElement<UnityEngine.UI.Dropdown>(
            controller.dropdownPrefab,
            new Vector2(0.6f, 0.71428573f), new Vector2(0.2f, 0.04761905f),
            panel,
            "",
            0.02857143f
        );
        // Gives the dropdown's DropdownController a reference back to this DisplayController
        // instance.
        dictionaryDropdown.GetComponent<DropdownController>().displayController = this;
        // Options are loaded before the value is assigned at the end of this block, so the index
        // looked up from controller.dictionaryId refers to an entry that already exists.
        LoadDictionaryDropdownOptions();
        dictionaryDropdown.transform.SetParent(panel);
        dictionaryDropdown.gameObject.AddComponent<DropdownClicker>();
        // The lambda passes the dropdown itself, so ChangeDictionary reads the selection from the
        // control rather than from an event argument.
        dictionaryDropdown.onValueChanged.AddListener(delegate { controller.ChangeDictionary(dictionaryDropdown); });
        // The listener is already attached. Because of that, assigning value fires onValueChanged,
        // and so ChangeDictionary, whenever the looked-up index differs from the dropdown's
        // current value. This differs from the toggles and boxes, which are seeded without
        // notification.
        dictionaryDropdown.value = controller.LookUpDictionaryValue(controller.dictionaryId);

        // The label is kept in a local so it can be attached to the dropdown's
        // SetupFieldController two steps later.
        UnityEngine.UI.Text labelText =  CreateUIElement<UnityEngine.UI.Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.2f, 0.71428573f),
            new Vector2(0.2f, 0.071428575f),
            panel,
            "Word list:",
            0.05f,
            null, null, null, null, true
        );
        // Linking the label through associatedText is the same pairing every input box below uses,
        // so code that hides or moves a field can reach its label.
        dictionaryDropdown.GetComponent<SetupFieldController>().associatedText = labelText;

        showDictionariesPanelButton = CreateUIElement<UnityEngine.UI.Button>(
            controller.buttonPrefab,
            new Vector2(0.8f, 0.71428573f), new Vector2(0.13333334f, 0.04761905f),
            panel,
            "Manage Word Lists",
            0.020408165f
        );
        showDictionariesPanelButton.onClick.AddListener(ShowDictionariesPanel);

        CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.2f, 0.6428572f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Game type:",
            0.05f
        );
        // The arrow markers in the text show the selected game type. Anagrams starts with them and
        // Blanks starts without them.
        anagramsGameButton = CreateUIElement<Button>(
            controller.buttonPrefab,
            new Vector2(0.5714286f, 0.6428572f), new Vector2(0.13333334f, 0.04761905f),
            panel,
            "▶Anagrams◀",
            0.020408165f
        );
        // Both game-type buttons go into gameSelectorButtons. Each click passes its game type
        // together with the clicked button to HandleSetupGameTypeChanged.
        gameSelectorButtons.Add(anagramsGameButton);
        // The lambda reads the anagramsGameButton field when clicked, not when registered, so
        // reassigning that field later changes which button is passed.
        anagramsGameButton.onClick.AddListener(() => {
            HandleSetupGameTypeChanged(GameType.Anagrams, anagramsGameButton);
        });

        blanksGameButton = CreateUIElement<Button>(
            controller.buttonPrefab,
            new Vector2(0.71428573f, 0.6428572f), new Vector2(0.13333334f, 0.04761905f),
            panel,
            "Blanks",
            0.020408165f
        );
        gameSelectorButtons.Add(blanksGameButton);
        blanksGameButton.onClick.AddListener(() => {
            HandleSetupGameTypeChanged(GameType.Blanks, blanksGameButton);
        });

        // Every toggle follows the same sequence: create it, style it through
        // ToggleController.InitToggle, set the starting state without notification, add its
        // dedicated handler, then add the generic handler that records the setting.
        lengthToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.2f, 0.5714286f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Limit by length",
            0.05f,
            null, null, HorizontalWrapMode.Overflow
        );
        SetupFieldController lengthToggleSfc = lengthToggle.GetComponent<SetupFieldController>();
        lengthToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, lengthToggle, "checkbox", "full");
        // SetIsOnWithoutNotify sets the starting state without firing the listeners added next, so
        // building the panel does not write settings back or toggle visibility.
        lengthToggle.SetIsOnWithoutNotify(controller.hasLengthLimit);
        // HandleLengthToggle is added before the generic handler, so it is invoked first when the
        // toggle changes.
        lengthToggle.onValueChanged.AddListener(HandleLengthToggle);
        // The generic handler stores the value under the name "hasLengthLimit". The false third
        // argument pairs with a toggle whose checked state equals the flag directly.
        lengthToggle.onValueChanged.AddListener((a) => {
            HandleSetupBoolValueChanged("hasLengthLimit", lengthToggle, false);
        });
        // The order of the tabbableInputs.Add calls is the order of the list: here the length
        // toggle comes before its min and max boxes.
        tabbableInputs.Add(lengthToggleSfc);

        // The box is created with null text. Its label is created separately on the same row and
        // attached through associatedText in the next statement.
        minWordLengthBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.65000004f, 0.5714286f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        minWordLengthBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.55f, 0.5714286f), new Vector2(0.1f, 0.071428575f),
            panel,
            "Min:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(minWordLengthBox.GetComponent<SetupFieldController>());

        // set initial visibility
        if (!controller.hasLengthLimit) {
            SetUIElementInvisible(minWordLengthBox.gameObject);
            SetUIElementInvisible(minWordLengthBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        }

        // The setting name string passed to HandleSetupIntValueChanged identifies which value the
        // box edits, so it must stay in step with whatever that method accepts.
        minWordLengthBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("minWordLength", minWordLengthBox);
        });

        maxWordLengthBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.85f, 0.5714286f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        maxWordLengthBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.75f, 0.5714286f), new Vector2(0.1f, 0.071428575f),
            panel,
            "Max:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(maxWordLengthBox.GetComponent<SetupFieldController>());

        // set initial visibility
        if (!controller.hasLengthLimit) {
            SetUIElementInvisible(maxWordLengthBox.gameObject);
            SetUIElementInvisible(maxWordLengthBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        }

        maxWordLengthBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("maxWordLength", maxWordLengthBox);
        });

        // The probability controls mirror the length controls one row lower, at y 0.5, with the
        // same toggle, min and max layout.
        probabilityToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.2f, 0.5f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Limit probability",
            0.05f,
            null, null, HorizontalWrapMode.Overflow
        );
        probabilityToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, probabilityToggle, "checkbox", "full");
        probabilityToggle.SetIsOnWithoutNotify(controller.hasProbabilityLimit);
        probabilityToggle.onValueChanged.AddListener(HandleProbabilityToggle);
        probabilityToggle.onValueChanged.AddListener((a) => {
            HandleSetupBoolValueChanged("hasProbabilityLimit", probabilityToggle, false);
        });
        tabbableInputs.Add(probabilityToggle.GetComponent<SetupFieldController>());

        minProbabilityBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.65000004f, 0.5f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        minProbabilityBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.55f, 0.5f), new Vector2(0.1f, 0.071428575f),
            panel,
            "Min:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(minProbabilityBox.GetComponent<SetupFieldController>());

        // set initial visibility
        if (!controller.hasProbabilityLimit) {
            SetUIElementInvisible(minProbabilityBox.gameObject);
            SetUIElementInvisible(minProbabilityBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        }

        minProbabilityBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("minProbability", minProbabilityBox);
        });

        maxProbabilityBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.85f, 0.5f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        maxProbabilityBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.75f, 0.5f), new Vector2(0.1f, 0.071428575f),
            panel,
            "Max:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(maxProbabilityBox.GetComponent<SetupFieldController>());

        // set initial visibility
        if (!controller.hasProbabilityLimit) {
            SetUIElementInvisible(maxProbabilityBox.gameObject);
            SetUIElementInvisible(maxProbabilityBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        }

        maxProbabilityBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("maxProbability", maxProbabilityBox);
        });

        // The blank-count boxes share the y 0.5 row with the probability controls. Their min label
        // sits at (0.2, 0.5), exactly where probabilityToggle is, so the two sets would overlap if
        // both were visible.
        minBlankCountBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.4f, 0.5f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        minBlankCountBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.2f, 0.5f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Min # blanks:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(minBlankCountBox.GetComponent<SetupFieldController>());

        minBlankCountBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("minBlankCount", minBlankCountBox);
        });

        maxBlankCountBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.8f, 0.5f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        // The label text includes WordController.globalMaxBlankCount once, when the string is
        // built. A later change to that value does not update this label.
        maxBlankCountBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.6f, 0.5f), new Vector2(0.3f, 0.071428575f),
            panel,
            "Max # blanks (max " + WordController.globalMaxBlankCount + "):",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(maxBlankCountBox.GetComponent<SetupFieldController>());

        maxBlankCountBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("maxBlankCount", maxBlankCountBox);
        });

        // Unlike the other fields, the blank-count boxes and labels are hidden unconditionally,
        // whatever the current settings.
        SetUIElementInvisible(minBlankCountBox.gameObject);
        SetUIElementInvisible(minBlankCountBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        SetUIElementInvisible(maxBlankCountBox.gameObject);
        SetUIElementInvisible(maxBlankCountBox.GetComponent<SetupFieldController>().associatedText.gameObject);

        // The answer-count boxes share the y 0.42857146 row with the question-count controls. For
        // example, the min-answers box at x 0.2857143 lies near unlimitedQuestionsToggle at x 0.2.
        minAnswersBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.2857143f, 0.42857146f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        minAnswersBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.14285715f, 0.42857146f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Min # answers:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(minAnswersBox.GetComponent<SetupFieldController>());

        minAnswersBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("minAnswers", minAnswersBox);
        });

        maxAnswersBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.5714286f, 0.42857146f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        maxAnswersBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.42857146f, 0.42857146f), new Vector2(0.22000001f, 0.071428575f),
            panel,
            "Max # answers:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(maxAnswersBox.GetComponent<SetupFieldController>());

        maxAnswersBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("maxAnswers", maxAnswersBox);
        });

        // The answer-count boxes and labels also start hidden unconditionally.
        SetUIElementInvisible(minAnswersBox.gameObject);
        SetUIElementInvisible(minAnswersBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        SetUIElementInvisible(maxAnswersBox.gameObject);
        SetUIElementInvisible(maxAnswersBox.GetComponent<SetupFieldController>().associatedText.gameObject);

        // question count
        unlimitedQuestionsToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.2f, 0.42857146f), new Vector2(0.2f, 0.071428575f),
            panel,
            "No question limit",
            0.05f,
            null, null, HorizontalWrapMode.Overflow
        );
        unlimitedQuestionsToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, unlimitedQuestionsToggle, "checkbox", "full");
        // This toggle shows the negation of hasQuestionCount: it is checked when there is no
        // question limit.
        unlimitedQuestionsToggle.SetIsOnWithoutNotify(!controller.hasQuestionCount);
        unlimitedQuestionsToggle.onValueChanged.AddListener(HandleUnlimitedQuestionsToggle);
        unlimitedQuestionsToggle.onValueChanged.AddListener((a) => {
            // The true third argument pairs with the inverted toggle above, as it also does for
            // isNotTimedToggle. Toggles that show their flag directly pass false.
            HandleSetupBoolValueChanged("hasQuestionCount", unlimitedQuestionsToggle, true);
        });
        tabbableInputs.Add(unlimitedQuestionsToggle.GetComponent<SetupFieldController>());

        questionCountBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.8f, 0.42857146f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        questionCountBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.6f, 0.42857146f), new Vector2(0.22000001f, 0.071428575f),
            panel,
            "# Questions:",
            0.05f,
            null, null, null, null, true
        );
        // InitPositions receives the box and label positions just used, followed by a second pair
        // on the same row further right, at x 0.8571429 and 0.71428573.
        SetupFieldController questionCountTextController =
            questionCountBox.GetComponent<SetupFieldController>();
        questionCountTextController.InitPositions(
            new Vector2(0.8f, 0.42857146f),
            new Vector2(0.6f, 0.42857146f),
            new Vector2(0.8571429f, 0.42857146f),
            new Vector2(0.71428573f, 0.42857146f)
        );
        tabbableInputs.Add(questionCountTextController);

        // set initial visibility
        if (!controller.hasQuestionCount) {
            SetUIElementInvisible(questionCountBox.gameObject);
            SetUIElementInvisible(questionCountTextController.associatedText.gameObject);
        }

        questionCountBox.onValueChanged.AddListener((a) => {
            HandleSetupIntValueChanged("questionCount", questionCountBox);
        });

        // time limit
        timeBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.8f, 0.35714287f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        timeBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.6f, 0.35714287f), new Vector2(0.22000001f, 0.071428575f),
            panel,
            "Minutes:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(timeBox.GetComponent<SetupFieldController>());

        // Unlike the generic integer boxes, this listener calls HandleTimeLimitChanged without a
        // setting name.
        timeBox.onValueChanged.AddListener((a) => {
            HandleTimeLimitChanged();
        });

        isNotTimedToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.2f, 0.35714287f), new Vector2(0.2f, 0.071428575f),
            panel,
            "No time limit",
            0.05f,
            null, null, HorizontalWrapMode.Overflow
        );
        isNotTimedToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, isNotTimedToggle, "checkbox", "full");
        // Like unlimitedQuestionsToggle, this toggle shows the negation of its flag: it is checked
        // when hasTimeLimit is false.
        isNotTimedToggle.SetIsOnWithoutNotify(!controller.hasTimeLimit);
        isNotTimedToggle.onValueChanged.AddListener(HandleTimeToggle);
        isNotTimedToggle.onValueChanged.AddListener((a) => {
            HandleSetupBoolValueChanged("hasTimeLimit", isNotTimedToggle, true);
        });
        tabbableInputs.Add(isNotTimedToggle.GetComponent<SetupFieldController>());

        // time increment
        isTimeIncrementToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.2f, 0.2857143f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Increment time",
            0.05f,
            null, null, HorizontalWrapMode.Overflow
        );
        isTimeIncrementToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, isTimeIncrementToggle, "checkbox", "full");
        isTimeIncrementToggle.SetIsOnWithoutNotify(controller.isTimeIncrement);
        isTimeIncrementToggle.onValueChanged.AddListener(HandleTimeIncrementToggle);
        isTimeIncrementToggle.onValueChanged.AddListener((a) => {
            HandleSetupBoolValueChanged("isTimeIncrement", isTimeIncrementToggle, false);
        });
        tabbableInputs.Add(isTimeIncrementToggle.GetComponent<SetupFieldController>());

        timeIncrementBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.8f, 0.2857143f), new Vector2(0.05f, 0.04761905f),
            panel,
            null,
            0.02857143f
        );
        timeIncrementBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.6f, 0.2857143f), new Vector2(0.3f, 0.071428575f),
            panel,
            "Increment in secs:",
            0.05f,
            null, null, null, null, true
        );
        tabbableInputs.Add(timeIncrementBox.GetComponent<SetupFieldController>());

        timeIncrementBox.onValueChanged.AddListener((a) => {
            HandleTimeIncrementChanged();
        });

        // set initial visibility
        if (!controller.hasTimeLimit) {
            SetUIElementInvisible(timeBox.gameObject);
            SetUIElementInvisible(timeBox.GetComponent<SetupFieldController>().associatedText.gameObject);
            isTimeIncrementToggle.GetComponent<ToggleController>().MoveOffscreen();
            SetUIElementInvisible(timeIncrementBox.gameObject);
            SetUIElementInvisible(timeIncrementBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        }

        // Either condition alone hides the increment box. For example, with hasTimeLimit true and
        // isTimeIncrement false, only this block runs: the time box and the increment toggle stay
        // visible and only the increment box and its label are hidden.
        if (!controller.isTimeIncrement) {
            SetUIElementInvisible(timeIncrementBox.gameObject);
            SetUIElementInvisible(timeIncrementBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        }

        // skip questions
        skipMissedQuestionsToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.2f, 0.21428573f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Auto-skip misses",
            0.05f,
            null, null, HorizontalWrapMode.Overflow
        );
        skipMissedQuestionsToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, skipMissedQuestionsToggle, "checkbox", "full");
        skipMissedQuestionsToggle.SetIsOnWithoutNotify(controller.skipMissedQuestions);
        skipMissedQuestionsToggle.onValueChanged.AddListener(HandleSkipMissedQuestionsToggle);
        skipMissedQuestionsToggle.onValueChanged.AddListener((a) => {
            HandleSetupBoolValueChanged("skipMissedQuestions", skipMissedQuestionsToggle, false);
        });
        tabbableInputs.Add(skipMissedQuestionsToggle.GetComponent<SetupFieldController>());

        // This sub-option uses the "half" toggle style and a smaller font. It sits at y 0.25,
        // between the auto-skip row and the row above.
        solveMissedQuestionsToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.6f, 0.25000003f), new Vector2(0.2f, 0.071428575f),
            panel,
            "\"Solve\" skipped words",
            0.02631579f,
            null, null, HorizontalWrapMode.Overflow
        );
        solveMissedQuestionsToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, solveMissedQuestionsToggle, "checkbox", "half");
        // No dedicated handler is added for this toggle; only the generic one that stores
        // "solveMissedQuestions" is attached.
        solveMissedQuestionsToggle.SetIsOnWithoutNotify(controller.skipMissedQuestions);
        solveMissedQuestionsToggle.onValueChanged.AddListener((a) => {
            HandleSetupBoolValueChanged("solveMissedQuestions", solveMissedQuestionsToggle, false);
        });
        // Neither SetIsOnWithoutNotify call notifies listeners, and this later one determines the
        // starting state, so the toggle begins with controller.solveMissedQuestions.
        solveMissedQuestionsToggle.SetIsOnWithoutNotify(controller.solveMissedQuestions);
        tabbableInputs.Add(solveMissedQuestionsToggle.GetComponent<SetupFieldController>());

        // The skip boxes are shorter than the regular ones: height 0.029761905 against 0.04761905,
        // and font 0.014285715, half of 0.02857143.
        skipTimeBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.8f, 0.21428573f), new Vector2(0.05f, 0.029761905f),
            panel,
            null,
            0.014285715f
        );
        skipTimeBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.6f, 0.21428573f), new Vector2(0.1f, 0.071428575f),
            panel,
            "Limit in secs:",
            0.02631579f,
            null, null, null, null, true
        );
        tabbableInputs.Add(skipTimeBox.GetComponent<SetupFieldController>());

        skipTimeBox.onValueChanged.AddListener((a) => {
            HandleSkipTimeChanged();
        });

        skipAlertTimeBox = CreateUIElement<InputField>(
            controller.inputFieldPrefab,
            new Vector2(0.8f, 0.17857145f), new Vector2(0.05f, 0.029761905f),
            panel,
            null,
            0.014285715f
        );
        skipAlertTimeBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.6f, 0.17857145f), new Vector2(0.3f, 0.071428575f),
            panel,
            "Warning countdown in secs:",
            0.02631579f,
            null, null, null, null, true
        );
        tabbableInputs.Add(skipAlertTimeBox.GetComponent<SetupFieldController>());

        skipAlertTimeBox.onValueChanged.AddListener((a) => {
            HandleSkipAlertTimeChanged();
        });

        // When auto-skip is off, the solve toggle, both skip boxes and their labels start hidden,
        // while skipMissedQuestionsToggle itself stays visible.
        if (!controller.skipMissedQuestions) {
            SetUIElementInvisible(solveMissedQuestionsToggle.gameObject);
            SetUIElementInvisible(skipTimeBox.gameObject);
            SetUIElementInvisible(skipTimeBox.GetComponent<SetupFieldController>().associatedText.gameObject);
            SetUIElementInvisible(skipAlertTimeBox.gameObject);
            SetUIElementInvisible(skipAlertTimeBox.GetComponent<SetupFieldController>().associatedText.gameObject);
        }

        // twitch
        showTeamSetupPanelButton = CreateUIElement<UnityEngine.UI.Button>(
            controller.buttonPrefab,
            new Vector2(0.5714286f, 0.14285715f), new Vector2(0.13333334f, 0.04761905f),
            panel,
            "Team Setup",
            0.020408165f
        );
        showTeamSetupPanelButton.onClick.AddListener(ShowTeamSetupPanel);

        showTwitchSetupPanelButton = CreateUIElement<UnityEngine.UI.Button>(
            controller.buttonPrefab,
            new Vector2(0.71428573f, 0.14285715f), new Vector2(0.13333334f, 0.04761905f),
            panel,
            "Twitch Config",
            0.020408165f
        );
        showTwitchSetupPanelButton.onClick.AddListener(ShowTwitchSetupPanel);

        refreshTwitchConnectionButton = CreateUIElement<UnityEngine.UI.Button>(
            controller.buttonPrefab,
            new Vector2(0.8571429f, 0.14285715f), new Vector2(0.13333334f, 0.04761905f),
            panel,
            "Refresh Connection",
            0.017857144f
        );
        // The method group binds to the twitchController instance present at this moment. If
        // controller.twitchController is replaced later, the button still calls the old instance.
        refreshTwitchConnectionButton.onClick.AddListener(controller.twitchController.RefreshTwitchConnection);

        twitchConnectionLabel = CreateUIElement<UnityEngine.UI.Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.2f, 0.071428575f), new Vector2(0.3f, 0.071428575f),
            panel,
            "Twitch status: not connected...",
            0.02631579f
        );
        // The alignment and wrap mode are set after creation, overriding whatever the label prefab
        // or CreateUIElement applied.
        twitchConnectionLabel.alignment = TextAnchor.MiddleLeft;
        twitchConnectionLabel.horizontalOverflow = HorizontalWrapMode.Wrap;
        // In solo mode the team setup, Twitch config and refresh buttons and the status label all
        // start hidden. The two mode toggles below remain visible.
        if (controller.isSolo) {
            SetUIElementInvisible(showTwitchSetupPanelButton.gameObject);
            SetUIElementInvisible(showTeamSetupPanelButton.gameObject);
            SetUIElementInvisible(refreshTwitchConnectionButton.gameObject);
            SetUIElementInvisible(twitchConnectionLabel.gameObject);
        }

        // game mode
        isSoloToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.2f, 0.14285715f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Solo Mode",
            0.05f,
            null, null, HorizontalWrapMode.Overflow
        );
        // Both mode toggles use the "radio" style and begin in complementary states, set from
        // controller.isSolo and its negation.
        isSoloToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, isSoloToggle, "radio", "full");
        isSoloToggle.SetIsOnWithoutNotify(controller.isSolo);
        // HandleModeToggle receives the toggle that changed, so one handler serves both mode
        // toggles.
        isSoloToggle.onValueChanged.AddListener((a) => {
            HandleModeToggle(isSoloToggle);
        });
        tabbableInputs.Add(isSoloToggle.GetComponent<SetupFieldController>());

        // The Twitch toggle gets empty text. Its caption is a separate label attached through
        // associatedText and offset slightly to x 0.42083335.
        isTwitchToggle = CreateUIElement<Toggle>(
            controller.togglePrefab,
            new Vector2(0.4f, 0.14285715f), new Vector2(0.2f, 0.071428575f),
            panel,
            "",
            0.05f,
            null, null, HorizontalWrapMode.Overflow
        );
        isTwitchToggle.GetComponent<SetupFieldController>().associatedText = CreateUIElement<UnityEngine.UI.Text>(
            controller.infoLabelTextPrefab,
            new Vector2(0.42083335f, 0.14285715f), new Vector2(0.2f, 0.071428575f),
            panel,
            "Twitch mode",
            0.05f
        );
        isTwitchToggle.gameObject.GetComponent<ToggleController>()
            .InitToggle(controller, isTwitchToggle, "radio", "full");
        isTwitchToggle.SetIsOnWithoutNotify(!controller.isSolo);
        isTwitchToggle.onValueChanged.AddListener((a) => {
            HandleModeToggle(isTwitchToggle);
        });
        tabbableInputs.Add(isTwitchToggle.GetComponent<SetupFieldController>());

        // start button
        startButtonPosition = new Vector2(0.5f, 0.071428575f);
        // The start button's position is stored in startButtonPosition before the button is
        // created and is passed from that field.
        startButton = CreateUIElement<UnityEngine.UI.Button>(
            controller.buttonPrefab,
            startButtonPosition, new Vector2(0.2f, 0.064935066f),
            panel,
            "Start",
            0.04761905f
        );
        // StartPregame is bound to the controller instance present now, in the same way as the
        // refresh button above.
        startButton.onClick.AddListener(controller.StartPregame);
        // Only the start button is added to importantButtons in this method.
        importantButtons.Add(startButton);

        // quit button
        quitButton = CreateUIElement<UnityEngine.UI.Button>(
            controller.buttonPrefab,
            new Vector2(0.8571429f, 0.92857146f), new Vector2(0.13333334f, 0.04761905f),
            panel,
            "Quit",
            0.020408165f
        );
        quitButton.onClick.AddListener(controller.QuitGame);

        // settings button
        showSettingsPanelButton = CreateUIElement<UnityEngine.UI.Button>(
            controller.buttonPrefab,
            new Vector2(0.8571429f, 0.8571429f), new Vector2(0.13333334f, 0.04761905f),
            panel,
            "Settings",
            0.020408165f
        );
        showSettingsPanelButton.onClick.AddListener(ShowSettingsPanel);

        // set values for all input boxes
        float time = controller.timeLimit / 60f;
        timeBox.SetTextWithoutNotify(Math.Round(time, 1).ToString());
        // Every box has had its listener attached above, so SetTextWithoutNotify is needed to seed
        // the texts without running the change handlers and writing the values straight back.
        questionCountBox.SetTextWithoutNotify(controller.questionCount.ToString());
        minWordLengthBox.SetTextWithoutNotify(controller.wordController.minWordLength.ToString());
        maxWordLengthBox.SetTextWithoutNotify(controller.wordController.maxWordLength.ToString());
        minProbabilityBox.SetTextWithoutNotify(controller.wordController.minProbability.ToString());
        maxProbabilityBox.SetTextWithoutNotify(controller.wordController.maxProbability.ToString());
        minBlankCountBox.SetTextWithoutNotify(controller.wordController.minBlankCount.ToString());
        maxBlankCountBox.SetTextWithoutNotify(controller.wordController.maxBlankCount.ToString());
        minAnswersBox.SetTextWithoutNotify(controller.wordController.minAnswers.ToString());
        maxAnswersBox.SetTextWithoutNotify(controller.wordController.maxAnswers.ToString());
        // The increment, skip and skip-alert values are written as they are stored, with no
        // conversion, unlike the time limit above. Their labels call them seconds.
        timeIncrementBox.SetTextWithoutNotify(controller.timeIncrement.ToString());
        skipTimeBox.SetTextWithoutNotify(controller.skipTime.ToString());
        skipAlertTimeBox.SetTextWithoutNotify(controller.skipAlertTime.ToString());
    }
}
