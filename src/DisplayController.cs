/*
 * Holds the layout numbers and UI references for every screen and keeps them in step with the
 * window size. Init reads the screen size and settings, derives pixel sizes, creates the lists and
 * records the panels. Start then builds each panel, applies colors and opens the Twitch
 * connection. Each frame, Update looks for a resolution change, either picked from the dropdown or
 * made to the window, and then refreshes the resolution boxes, dynamic panels and every element
 * registered through CreateUIElement. The lists exist only after InitLists, so Init has to run
 * before anything adds to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SimpleFileBrowser;

using System.Data.SQLite;

public partial class DisplayController : MonoBehaviour {

    /// <summary>
    /// Supplies settings, the font, game state and the panel objects; it is assigned in Init and
    /// read by almost every method here.
    /// </summary>
    public GameController controller;

    /// <summary>
    /// Filled in a fixed order by LoadPanelList and emptied by ClearLists.
    /// </summary>
    private List<GameObject> panels;


    /// <summary>
    /// Last known window width; Update compares it with Screen.width to detect a resize.
    /// </summary>
    public int screenWidth;
    public int screenHeight;
    /// <summary>
    /// Width divided by height as floats, set only in InitScreenSize; 1920 by 1080 gives about
    /// 1.778.
    /// </summary>
    public float screenRatio;
    public GameplayDefs gameplayDefs;  
    // Gameplay screen sizing variables
    public int topBarSize;
    /// <summary>
    /// Computed as screenHeight minus topBarSize; at 1080 high, gameplayRowHeight is 83, topBarSize
    /// 249, so this is 831.
    /// </summary>
    public int topBarHeight; // the height of the whole gameplay screen is divided into two sections, top and bottom. This is the height of the top portion
    /// <summary>
    /// Screen width minus one gameplay column; at 1920 wide that is 1920 minus 320, so 1600.
    /// </summary>
    public int topBarWidth;
    /// <summary>
    /// Advance in pixels of the glyph 'a' at font size 20, measured in InitValues.
    /// </summary>
    public float questionCharacterWidth;
    /// <summary>
    /// Font size divided by that advance; an advance of 10 pixels at size 20 gives 2.0.
    /// </summary>
    public float questionCharacterRatio; // One pixel of character width is equal to this many font size units
    public int statsPanelWidth;
    /// <summary>
    /// Set by HandleChangedDimensions from the gameplay area and the controller's row count.
    /// </summary>
    public int questionHeight;
    public int questionWidth;
    public int questionFontSize;
    /// <summary>
    /// Kept equal to questionHeight, so question text is never sized taller than its cell.
    /// </summary>
    public int maxQuestionFontSize;
    /// <summary>
    /// One seventh of questionWidth, set in HandleChangedDimensions.
    /// </summary>
    public int answersRemainingLabelWidth;
    /// <summary>
    /// Screen width minus the sidebar, or the full width when the sidebar is off.
    /// </summary>
    public int gameplayAreaWidth;
    /// <summary>
    /// Screen height minus topBarSize; 1080 minus 249 gives 831.
    /// </summary>
    public int gameplayAreaHeight;

    // Gameplay screen buttons and input fields
    public InputField answerBox;
    public Text wordCountField;
    public Text incorrectField;
    public Text timeField;
    public Text quizDescriptionField;
    public Button refreshButton;
    public Button stopButton;
    public Button playAgainButton;
    public Button continueButton;
    public Button showWordsSummaryButton;
    public Button showStatsSummaryButton;

    // Quiz modifiers
    public Button scrambleButton;
    public Button unscrambleButton;
    public Text twitchStatusLabel;
    /// <summary>
    /// Text held for the Twitch status label.
    /// </summary>
    public string twitchStatusLabelText;

    /// <summary>
    /// Cleared by ClearLists and recreated by InitLists along with the other lists.
    /// </summary>
    public List<Text> topFinisherLabels;

    // Effect toggle buttons
    public Button toggleEffectsButtonsButton;
    public Button toggleSpinningButton;
    public Button toggleFadingButton;
    public Button toggleBouncingButton;
    public Button toggleHoppingButton;
    public Button toggleColorChangingButton;
    public List<Button> effectsButtons; // all effect buttons, one above plus toggleEffectsButtonsButton

    // Pregame screen variables
    public Button readyButton;
    public Button pregameBackButton;
    public Text loadQuestionsProgressLabel;
    public List<InputField> teamTestBoxes;
    public List<Text> teamTestLabels;
    public Vector2 readyButtonPosition;
    public Vector2 pregameBackButtonPosition;
    public Vector2 readyButtonSecondaryPosition; // Relative to normal button position
    public Vector2 pregameBackButtonSecondaryPosition; // Relative to normal button position

    // Words summary panel variables
    public Button closeWordsSummaryPanelButton;
    public Button showAllWordsSummaryPanelButton;
    public ScrollRect wordsSummaryBox;
    public GridLayoutGroup wordsSummaryLayout;
    /// <summary>
    /// Flag for whether the words summary has already been built.
    /// </summary>
    public bool wordSummaryGenerated;
    public ScrollRect definitionBoxScrollView;
    public Text definitionText;

    // Setup screen variables
    public int gameplayColumnWidth; // Used for sizing of UI elements and layout
    /// <summary>
    /// One thirteenth of the screen height, set in InitValues; three of these rows make topBarSize.
    /// </summary>
    public int gameplayRowHeight;
    /// <summary>
    /// Rows of the setup screen grid.
    /// </summary>
    public int setupRowCount = 13;
    public int setupColumnCount = 8; // Two heading columns with 6 options
    public int setupAltColumnCount = 10;
    public int setupRowHeight;
    public int halfSetupRowHeight;
    public int setupColumnWidth;
    public int setupAltColumnWidth;
    public int halfSetupColumnWidth;
    public int quarterSetupColumnWidth;
    /// <summary>
    /// Column positions for the setup screen, matching setupColumnCount.
    /// </summary>
    public List<int> setupColumns;
    public List<int> setupAltColumns; // Alternative for displaying all columns
    public Vector2 startButtonPosition;
    public Button startButton;
    public Button quitButton;
    public Button anagramsGameButton;
    public Button blanksGameButton;
    public List<Button> gameSelectorButtons;

    public Dropdown dictionaryDropdown;
    public Button showDictionariesPanelButton;

    public Toggle unlimitedQuestionsToggle;
    public InputField questionCountBox;
    public InputField minBlankCountBox;
    public InputField maxBlankCountBox;

    public InputField minAnswersBox;
    public InputField maxAnswersBox;

    public Toggle lengthToggle;
    public InputField minWordLengthBox;
    public InputField maxWordLengthBox;

    public Toggle probabilityToggle;
    public InputField minProbabilityBox;
    public InputField maxProbabilityBox;

    public InputField timeBox;
    public InputField timeIncrementBox;
    public Toggle isCountdownToggle;
    public Toggle isNotCountdownToggle;
    public Toggle isTimeIncrementToggle;
    public Toggle isNotTimedToggle;

    public Toggle skipMissedQuestionsToggle;
    public Toggle solveMissedQuestionsToggle;
    public InputField skipTimeBox;
    public InputField skipAlertTimeBox;
    
    public Toggle isSoloToggle;
    public Toggle isTwitchToggle;

    public Button showTeamSetupPanelButton;

    public Button showTwitchSetupPanelButton;
    public Button refreshTwitchConnectionButton;
    public Text twitchConnectionLabel;

    public Button showSettingsPanelButton;

    public Image logo;

    // Settings screen variables
    public SettingsPanelDefs settingsPanelDefs;
    public Text settingsPanelTitle;
    public Vector2 settingsPanelButtonSize;
    public Button closeSettingsPanelButton;
    public Button showEffectsSettingsPanelButton;
    public Button showGameplaySettingsPanelButton;
    public Button showGraphicsSettingsPanelButton;
    public Button showResolutionSettingsPanelButton;
    public Button showScoringSettingsPanelButton;

    public List<Button> settingsPanelButtons;
    public List<Slider> effectSliders;
    public List<Button> settingsToggleButtons;

    public InputField leaderboardLimitBox;
    public InputField columnCountBox;
    public InputField rowCountBox;
    public Button toggleDarkModeButton;
    public Button toggleBordersButton;
    public Button toggleQuestionAlertsButton;
    public Button toggleTwitchStatusLabelButton;
    public Button toggleSidebarButton;
    public Button toggleSubmittedAnswersBoxButton;
    public Button toggleLeaderboardButton;
    public Button toggleNopeboardButton;
    public Button toggleNiceboardButton;

    public Button toggleShowOnlyRemainingAnswerCountButton;
    public Button toggleEquivalentWordCountsByLengthButton;
    public Button toggleAllowTeamSignupButton;

    public Button toggleFullScreenButton;
    public Dropdown resolutionDropdown;
    public Button applyResolutionButton;
    public InputField screenWidthBox;
    public InputField screenHeightBox;
    public Button applyCustomResolutionButton;

    // Gameplay settings
    public Button toggleShowLexiconSymbolsButton;
    public Button toggleUseConsonantsFirstAlphagramsButton;
    public Button toggleEnableDefineCommandButton;
    public Button toggleEnableShuffleCommandButton;
    public Button toggleEnableStartsWithCommandButton;

    public Toggle noScoreToggle;
    public Toggle pointPerWordScoreToggle;
    public Toggle wordLengthScoreToggle;
    public Toggle doubleWordLengthScoreToggle;
    public Toggle squareWordLengthScoreToggle;
    public ToggleGroupController scoreToggles;

    public Text teamSetupPanelTitle;
    public Button closeTeamSetupPanelButton;
    public List<ScrollRect> teamSetupBoxes;
    public Button activateTeamSignupButton;
    public Text teamSignupInstructionsLabel;

    public Text twitchSetupPanelTitle;
    public Button closeTwitchSetupPanelButton;
    public InputField twitchUsernameBox;
    public InputField twitchChannelNameBox;
    public InputField twitchOauthPasswordBox;

    public Button closeStatsSummaryPanelButton;
    public Button toggleStatsSummaryTypeButton;
    public ScrollRect playerStatsSummaryBox;
    public GridLayoutGroup playerStatsSummaryLayout;
    public Text statsSummaryText;
    /// <summary>
    /// Starts true, so the stats summary begins on session stats.
    /// </summary>
    public bool showSessionStats = true;

    public Button closeDictionariesPanelButton;
    public InputField dictionaryNameBox;
    public InputField dictionaryPathBox;
    public Text dictionaryFileFormatLabel;
    public Button showLoadDictionaryFileDialogButton;

    public InputField additionalLexiconSymbolsBox;

    public Button addDictionaryButton;
    public ScrollRect dictionariesSummaryBox;
    public GridLayoutGroup dictionariesSummaryLayout;
    public Text dictionaryGenerationProgressLabel;

    public Button dialogNoButton;
    public Button dialogYesButton;
    public Text dialogText;

    /// <summary>
    /// These three lists describe the on-screen questions together and are cleared and recreated
    /// together.
    /// </summary>
    public List<QuestionLabel> questionLabels;
    public List<GameObject> questionPanels;
    public List<QuestionPanelEffects> questionPanelEffects;

    public Vector2 saveButtonSize;
    public Vector2 saveButtonPosition;
    public int saveButtonFontSize;

    public ScrollRect submittedAnswersBox;
    public Text submittedAnswersBoxLabel;
    /// <summary>
    /// Flag for whether the submitted answers box is being dragged.
    /// </summary>
    public bool isDraggingSubmittedAnswersBox;
    public Vector2 submittedAnswerCellSize;
    public int submittedAnswerFontSize;
    public int smallSubmittedAnswerFontSize;

    public int leaderboardLabelFontSize;
    public int panelTitleFontSize;
    public int normalFontSize;
    public int labelFontSize;

    public int gridLayoutLeftPadding;
    public int gridLayoutTopPadding;
    /// <summary>
    /// Fields reached with Tab on the setup screen, visited in list order by HandleTab.
    /// </summary>
    public List<SetupFieldController> tabbableInputs;
    /// <summary>
    /// Same for the settings screen; tabIndex is shared with the list above.
    /// </summary>
    public List<SetupFieldController> tabbableSettingsInputs;
    /// <summary>
    /// Position in whichever tabbable list is current; HandleTab moves it and wraps it to 0.
    /// </summary>
    public int tabIndex = 0;
    /// <summary>
    /// Cleared by ClearLists and recreated by InitLists.
    /// </summary>
    public List<Button> importantButtons;
    public List<Button> criticalButtons;
    /// <summary>
    /// Filled by CreateUIElement and pruned by RemoveUIElement. Update resizes every entry after a
    /// screen change. InitLists replaces it with an empty list, but ClearLists leaves it as it is.
    /// </summary>
    public List<IResizable> resizableUIElements;

    public bool showingEffectsButtons = true;
    public bool isSpinning;
    public bool isFading;
    public bool isBouncing;
    public bool isHopping;
    public bool isColorChanging;
    public bool isDarkMode = true;
    /// <summary>
    /// Set by Update when the size changes, or by other code to force a layout refresh on the next
    /// frame; cleared once the refresh runs.
    /// </summary>
    public bool doScreenUpdate = false;
    /// <summary>
    /// When true, the next Update applies selectedResolution.
    /// </summary>
    public bool resolutionChangedFromDropdown = false;
    public Resolution selectedResolution;
    /// <summary>
    /// Upper count used with the show-all-words option of the words summary.
    /// </summary>
    public const int SHOW_ALL_WORDS_LIMIT = 1000;

    // Start is called before the first frame update
    void Start()
    {
        // All start-up work runs through DoStart.
        DoStart();
    }

    // Update is called once per frame
    void Update()
    {
        // A resolution chosen in the dropdown is applied with the current full-screen flag. The
        // new size is then read back. If Screen still reports the old size, the else branch
        // catches the change on a later frame.
        if ( resolutionChangedFromDropdown ) {
            Screen.SetResolution(selectedResolution.width, selectedResolution.height, isFullScreen);
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            resolutionChangedFromDropdown = false;
            doScreenUpdate = true;
        } else if (Screen.width != screenWidth || Screen.height != screenHeight ) {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            doScreenUpdate = true;
        }

        // The refresh runs at most once per frame, in this order: resolution boxes, then dynamic
        // panels, then registered elements. The flag is then cleared, so nothing repeats until the
        // next change.
        if ( doScreenUpdate ) {
            UpdateResolutionInputBoxes();
            UpdateDynamicPanels();
            UpdateAllResizableUIElements();
            doScreenUpdate = false;
        }
    }

    // Set caret position to end for team name boxes
    void LateUpdate() {
        // Only on the pregame screen. Each team box has its caret moved to the end without
        // selecting text, and its label is redrawn.
        if ( controller.gameStateController.currentGameState == GameState.Pregame ) {
            foreach ( InputField teamTestBox in teamTestBoxes ) {
                teamTestBox.MoveTextEnd(false);
                teamTestBox.ForceLabelUpdate();
            }
        }
    }

    /// <summary>
    /// Instantiates a copy of the prefab. If the copy has a UIElement, that component gets the
    /// position, size, parent and text options and is added to resizableUIElements. Without a
    /// UIElement, the copy is returned but is not resized on screen changes.
    /// </summary>
    public T CreateUIElement<T> ( T prefab, Vector2 position, Vector2 size, Transform parentTransform, string displayText = null, 
        float? fontSize = null, TextAlignment? textAlignment = null, TextAnchor? textAnchor = null, 
        HorizontalWrapMode? horizontalWrapMode = null, VerticalWrapMode? verticalWrapMode = null, 
        bool? isSetupField = false ) where T : Component {
            T element = UnityEngine.Object.Instantiate(prefab);
            UIElement uiElementScript = element.gameObject.GetComponent<UIElement>();
            if ( uiElementScript != null ) {
                try {
                    uiElementScript.Init ( controller, position, size, parentTransform, displayText, 
                        fontSize, textAlignment, textAnchor, horizontalWrapMode, verticalWrapMode );
                } catch ( Exception exp ) {
                    // A failing Init is only logged as a warning, so creation still returns the
                    // element.
                    Debug.LogWarning ( exp.Message );
                }
                // Registered even when Init threw, so later resizes still reach this element.
                resizableUIElements.Add ( uiElementScript );
            }

            return element;
        }

    /// <summary>
    /// Only removes the element's UIElement from the resize list; the GameObject itself is left as
    /// it is.
    /// </summary>
    public void RemoveUIElement ( GameObject gameObject ) {
        UIElement uiElementScript = gameObject.GetComponent<UIElement>();
        if ( uiElementScript != null ) {
            resizableUIElements.Remove ( uiElementScript );
        }
    }

    public void DoStart() {
        // Panels are built first, so that UpdateUIColors and the Twitch connection find their UI
        // elements already in place.
        InitPanels();
        UpdateUIColors();
        controller.DoInitialTwitchConnect();
    }

    /// <summary>
    /// Builds each panel in a fixed order, setup and settings first and the dialog box last.
    /// </summary>
    public void InitPanels() {
        InitSetupPanel();
        InitSettingsPanel();
        InitTeamSetupPanel();
        InitTwitchSetupPanel();
        InitQuestionsPanel();
        InitGameplayPanel();
        InitPregamePanel();
        InitStatsPanel();
        InitWordsSummaryPanel();
        InitStatsSummaryPanel();
        InitDictionariesPanel();
        InitDialogBoxPanel();
    }

    /// <summary>
    /// With isInitialInit false, the stored screen size kept up by Update is reused instead of
    /// being read again. InitValues needs that size; InitGameplayScreenValues uses the row and
    /// column sizes InitValues sets; and LoadPanelList needs the panels list that InitLists
    /// creates.
    /// </summary>
    public void Init ( GameController tempController, bool isInitialInit ) {
        controller = tempController;
        if ( isInitialInit ) {
            InitScreenSize ();
        }
        InitValues ();
        InitGameplayScreenValues();
        InitLists ();
        InitScreenSettings ();
        InitDisplaySettings ();
        LoadPanelList ();
    }

    /// <summary>
    /// Empties these lists but keeps the same list objects; resizableUIElements and scoreToggles
    /// are not touched.
    /// </summary>
    public void ClearLists () {
        panels.Clear();
        gameSelectorButtons.Clear();
        effectSliders.Clear();
        settingsPanelButtons.Clear();
        settingsToggleButtons.Clear();
        questionLabels.Clear();
        questionPanels.Clear();
        questionPanelEffects.Clear();
        effectsButtons.Clear();
        teamSetupBoxes.Clear();
        teamTestBoxes.Clear();
        teamTestLabels.Clear();
        tabbableInputs.Clear();
        tabbableSettingsInputs.Clear();
        importantButtons.Clear();
        criticalButtons.Clear();
        topFinisherLabels.Clear();
    }

    /// <summary>
    /// Replaces every list with a new empty one, dropping any elements registered earlier.
    /// </summary>
    public void InitLists ( ) {
        resizableUIElements = new List<IResizable>();
        panels = new List<GameObject>();
        gameSelectorButtons = new List<Button>();
        effectSliders = new List<Slider>();
        settingsPanelButtons = new List<Button>();
        settingsToggleButtons = new List<Button>();
        scoreToggles = new ToggleGroupController();
        questionLabels = new List<QuestionLabel>();
        questionPanels = new List<GameObject>();
        questionPanelEffects = new List<QuestionPanelEffects>();
        effectsButtons = new List<Button>();
        teamSetupBoxes = new List<ScrollRect>();
        teamTestBoxes = new List<InputField>();
        teamTestLabels = new List<Text>();
        tabbableInputs = new List<SetupFieldController>();
        tabbableSettingsInputs = new List<SetupFieldController>();

        importantButtons = new List<Button>();
        criticalButtons = new List<Button>();
        topFinisherLabels = new List<Text>();
    }

    public void InitScreenSize() {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        // Both sides are cast so the division keeps its fraction.
        screenRatio = (float)Screen.width / (float)Screen.height;
    }

    public void InitValues ( ) {
        gameplayDefs = new GameplayDefs ( controller, this );
        // Integer division: at 1920 by 1080, a column is 320 and a row is 83.
        gameplayColumnWidth = screenWidth / 6;
        gameplayRowHeight = screenHeight / 13;

        questionFontSize = 20;
        // The glyph is put in the font texture first so GetCharacterInfo has data for it at size
        // 20.
        controller.gameFont.RequestCharactersInTexture ( "a", questionFontSize, FontStyle.Normal );
        controller.gameFont.GetCharacterInfo ( 'a', out CharacterInfo characterInfo, questionFontSize, FontStyle.Normal );
        questionCharacterWidth = characterInfo.advance;
        questionCharacterRatio = (float)questionFontSize / questionCharacterWidth;

        // Copies questionHeight as it stands; HandleChangedDimensions later sets both together.
        maxQuestionFontSize = questionHeight;

        gridLayoutLeftPadding = 3;
        gridLayoutTopPadding = 3;

        // At 1080 high, these come to 67, 33 and 36.
        panelTitleFontSize = screenHeight / 16;
        normalFontSize = screenHeight / 32;
        labelFontSize = screenHeight / 30;

        saveButtonFontSize = screenHeight / 32;
        // At 1920 by 1080, the button is 240 by 67 and sits at x 1760, y 67.
        saveButtonSize = new Vector2 ( screenWidth / 8, screenHeight / 16 );
        saveButtonPosition = new Vector2 ( screenWidth - ( screenWidth / 12 ), screenHeight / 16 );
    }

    public void InitGameplayScreenValues () {
        // With the sidebar hidden, the stats panel takes no width and the gameplay area spans the
        // whole screen.
        if ( controller.settingsController.boolSettings["showSidebar"] ) {
            statsPanelWidth = screenWidth/6;
        } else {
            statsPanelWidth = 0;
        }
        topBarSize = gameplayRowHeight * 3;
        topBarHeight = screenHeight - topBarSize;
        topBarWidth = screenWidth - gameplayColumnWidth;

        // Read from the live Screen values rather than the stored ones.
        gameplayAreaWidth = Screen.width - statsPanelWidth;
        gameplayAreaHeight = Screen.height - topBarSize;
    }

    /// <summary>
    /// Column and row counts come from the controller and must be above zero, since they divide
    /// here. With a 1600 by 831 area, 4 columns and 5 rows give 20 questions on screen, cells of
    /// 400 by 166, and a label width of 57.
    /// </summary>
    public void HandleChangedDimensions () {
        controller.questionsOnScreen = controller.questionColumnCount * controller.questionRowCount;

        questionWidth = gameplayAreaWidth/ controller.questionColumnCount;
        questionHeight = gameplayAreaHeight / controller.questionRowCount;

        maxQuestionFontSize = questionHeight;

        RectTransform questionRectTransform = controller.questionLabelPrefab.GetComponent<RectTransform>();
        // Resizes the shared prefab, so question labels created from it afterwards get the new
        // cell size.
        questionRectTransform.sizeDelta = new Vector2 ( questionWidth, questionHeight );

        answersRemainingLabelWidth = questionWidth/7;
    }

    public void InitScreenSettings () {
        SettingsController settingsController = controller.settingsController;

        // Only the stored flag is updated here; Update passes it to Screen.SetResolution.
        isFullScreen = settingsController.boolSettings["isFullScreen"];
    }

    public void InitDisplaySettings () {
        SettingsController settingsController = controller.settingsController;

        // These values are read from the boolean settings by name.
        isDarkMode = settingsController.boolSettings["darkMode"];
        showBorders = settingsController.boolSettings["showBorders"];
        showQuestionAlerts = settingsController.boolSettings["showQuestionAlerts"];
    }

    /// <summary>
    /// Appends without checking, so a second call without InitLists or ClearLists adds each panel
    /// twice.
    /// </summary>
    public void LoadPanelList () {
        panels.Add( controller.questionsPanel );
        panels.Add( controller.gameplayPanel );
        panels.Add( controller.pregamePanel );
        panels.Add( controller.setupPanel );
        panels.Add( controller.settingsPanel );
        panels.Add( controller.teamSetupPanel );
        panels.Add( controller.twitchSetupPanel );
        panels.Add( controller.statsPanel );
        panels.Add( controller.wordsSummaryPanel );
        panels.Add( controller.statsSummaryPanel );
        panels.Add( controller.dictionariesPanel );
        panels.Add( controller.dialogBoxPanel );
    }

    /// <summary>
    /// Deactivates all twelve panels directly through the controller's fields, not through the
    /// panels list.
    /// </summary>
    public void HidePanels() {
        controller.questionsPanel.SetActive( false );
        controller.gameplayPanel.SetActive( false );
        controller.pregamePanel.SetActive( false );
        controller.setupPanel.SetActive( false );
        controller.settingsPanel.SetActive( false );
        controller.teamSetupPanel.SetActive( false );
        controller.twitchSetupPanel.SetActive( false );
        controller.statsPanel.SetActive( false );
        controller.wordsSummaryPanel.SetActive( false );
        controller.statsSummaryPanel.SetActive( false );
        controller.dictionariesPanel.SetActive( false );
        controller.dialogBoxPanel.SetActive( false );
    }

    public void HideSettingsSubpanels () {
        // Hides every settings subpanel, so the caller can show just one afterwards.
        foreach ( GameObject subpanel in controller.settingsPanels ) {
            subpanel.SetActive ( false );
        }
    }

    /// <summary>
    /// Only on the setup or settings screen. The index advances and wraps, so with three fields,
    /// index 2 goes to 3 and then back to 0. A field that is inactive or scaled to zero is skipped
    /// by calling again for the next one.
    /// </summary>
    public void HandleTab () {
        GameState currentGameState = controller.gameStateController.currentGameState;
        if ( currentGameState == GameState.Setup || currentGameState == GameState.Settings ) {
            tabIndex++;
            List<SetupFieldController> tabbables;
            if ( currentGameState == GameState.Setup ) {
                tabbables = tabbableInputs;
            } else if ( currentGameState == GameState.Settings ) {
                tabbables = tabbableSettingsInputs;
            } else {
                return;
            }
            if ( tabIndex >= tabbables.Count ) {
                tabIndex = 0;
            }

            SetupFieldController tabbableField = tabbables[tabIndex];
            if ( tabbableField.gameObject.activeSelf ) {
                // A zero scale is treated as hidden even though the object is active.
                if ( tabbableField.transform.localScale == new Vector3 ( 0, 0, 0 ) ) {
                    HandleTab();
                    return;
                }
                tabbableField.SetFocus();
            } else {
                HandleTab ();
            }
        }
    }
}
