/*
 * Drives one word-game session in a Unity scene. Start builds the controllers in dependency order
 * and loads the lexicons and saved settings, Update polls keys and the clock every frame, and the
 * other methods move the game through the setup, pregame, game and postgame states. Questions are
 * kept in three maps keyed by alphagram (pending, current and solved), and the methods here move
 * questions between them as they are drawn, replaced, answered or solved. CheckAnswer normalises a
 * typed answer, finds its question and hands it to HandleCorrect, HandleDuplicate or
 * HandleIncorrect, which update the counters, leaderboards and submitted-answers list. A
 * System.Timers.Timer adds to timeElapsed under a lock, and Update compares timeElapsed with
 * timeLimit to stop the game.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Timers;
using System.Linq;

/// <summary>
/// Runs as a component in the scene. Each controller it creates is handed this instance through
/// Init, so the public fields below are state shared with those controllers as well as inspector
/// configuration.
/// </summary>
public class GameController : MonoBehaviour
{
    [Header("Panels")]
    public GameObject questionsPanel, gameplayPanel, pregamePanel, setupPanel, settingsPanel, teamSetupPanel, twitchSetupPanel, statsPanel, wordsSummaryPanel, 
        statsSummaryPanel, dictionariesPanel, dialogBoxPanel;
    public List<GameObject> settingsPanels;

    public Text debugText;

    [Header("UI Prefabs")]
    public Button buttonPrefab;
    public Text questionLabelTextPrefab, answersRemainingTextPrefab, infoLabelTextPrefab;
    public Image borderPrefab, imagePrefab, textBackgroundPrefab, submittedAnswerPrefab, genericCellPrefab;
    public Toggle togglePrefab;
    public Button toggleButtonPrefab;
    public Dropdown dropdownPrefab;
    public InputField inputFieldPrefab;
    public Slider sliderPrefab;
    public GameObject questionPanelPrefab, questionPanelPrefabNew;
    public ScrollRect scrollViewPrefab, scrollableTextPrefab;

    [Header("Game Prefabs")]
    public QuestionLabel questionLabelPrefab;

    [Header("UI Sprites")]
    public Sprite checkSprite, checkboxBorderSprite, radioSprite, radioButtonBorderSprite, logoSprite;

    [Header("Fonts")]
    public Font gameFont;
    public Font interfaceFont;

    [Header("Colors")]
    public Color[] answersRemainingColors;
    public Color[] submittedAnswerColors;
    public Color[] uiColors;
    public Color[] buttonColors;
    public Color alertColor;

    [HideInInspector]
    public SettingsController settingsController;
    [HideInInspector]
    public GameObject gameStateControllerObj;
    [HideInInspector]
    public GameStateController gameStateController;
    [HideInInspector]
    public WordController wordController;
    [HideInInspector]
    public GameObject displayControllerObj;
    [HideInInspector]
    public DisplayController displayController;
    [HideInInspector]
    public GameObject databaseControllerObj;
    [HideInInspector]
    public DatabaseController databaseController;
    [HideInInspector]
    public GameObject blanksGameControllerObj;
    [HideInInspector]
    public BlanksGameController blanksGameController;
    [HideInInspector]
    public GameObject twitchControllerObj;
    [HideInInspector]
    public TwitchController twitchController;
    [HideInInspector]
    public GameObject commandControllerObj;
    [HideInInspector]
    public CommandController commandController;
    [HideInInspector]
    public GameObject teamControllerObj;
    [HideInInspector]
    public TeamController teamController;
    [HideInInspector]
    public GameObject statsControllerObj;
    [HideInInspector]
    public StatsController statsController;
    [HideInInspector]
    public GameObject resolutionControllerObj;
    [HideInInspector]
    public ResolutionController resolutionController;
    [HideInInspector]
    public GameObject fileBrowserControllerObj;
    [HideInInspector]
    public FileBrowserController fileBrowserController;

    [HideInInspector]
    public TrieController trieController;

    /// <summary>
    /// Each map is keyed by a question's alphagram. For Blanks, that key is in the form
    /// GetBlankAlpha builds. Pending holds questions waiting for a board slot, current holds those
    /// shown on the board, and solved holds finished or auto-solved ones. All three are null until
    /// InitLists runs in StartPregame.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Question> pendingQuestions, currentQuestions, solvedQuestions;

    /// <summary>
    /// Created by InitLeaderboards using leaderboardEntryCount. The correct and incorrect boards
    /// are scored here only when isSolo is false.
    /// </summary>
    [HideInInspector]
    public Leaderboard correctLeaderboard, incorrectLeaderboard, niceLeaderboard;
    /// <summary>
    /// The leaderboards list holds the three global boards. teamLeaderboards holds per-team boards,
    /// whose UI objects RemoveTeamLeaderboards destroys before each pregame.
    /// </summary>
    [HideInInspector]
    public List<Leaderboard> leaderboards, teamLeaderboards;
    /// <summary>
    /// questionsOnScreen is questionColumnCount times questionRowCount, set in LoadSettings; for
    /// example, 5 columns and 10 rows give 50 board slots.
    /// </summary>
    [HideInInspector]
    public int leaderboardEntryCount, questionColumnCount, questionRowCount, questionsOnScreen;

    [HideInInspector]
    public System.Random rand;

    /// <summary>
    /// Key of the selected lexicon in dictionaries, persisted as the dictionaryId setting.
    /// </summary>
    [HideInInspector]
    public int dictionaryId;
    [HideInInspector]
    public Lexicon currentDictionary;
    /// <summary>
    /// lexiconNames maps every lexicon key to its name. dictionaryIds maps only the active
    /// lexicons' keys to their dropdown positions, numbered from 0 in enumeration order, and
    /// LookUpDictionaryId and LookUpDictionaryValue translate between key and position.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, string> lexiconNames;
    [HideInInspector] 
    public Dictionary<int, int> dictionaryIds;
    [HideInInspector]
    public Dictionary<int, Lexicon> dictionaries;

    /// <summary>
    /// correctCount rises for every found word and every auto-solved word, and the game ends when
    /// it equals totalCount. ClearQuestions zeroes these counters except questionCount, which is
    /// the number of questions the player asked for.
    /// </summary>
    [HideInInspector]
    public int totalCount, correctCount, incorrectCount, skippedCount, questionCount;
    /// <summary>
    /// Per-length quotas and tallies. GenerateTargetWordCounts fills both with one entry for each
    /// length from minWordLength to maxWordLength.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, int> targetWordCountsByLength, wordCountsByLength;

    /// <summary>
    /// Created in Start by InitGameTimer. The timer object also serves as the lock for every write
    /// to timeElapsed.
    /// </summary>
    [HideInInspector]
    public System.Timers.Timer gameTimer;
    /// <summary>
    /// Seconds since the game started. It rises by 0.1 on each timer tick and drops by
    /// timeIncrement on each correct answer when time increments are on.
    /// </summary>
    [HideInInspector]
    public float timeElapsed;
    /// <summary>
    /// Limit in whole seconds. LoadGameSettings converts the minutes box, so "1.5" becomes 90.
    /// </summary>
    [HideInInspector]
    public long timeLimit;
    [HideInInspector]
    public bool hasTimeLimit, isCountdown;
    [HideInInspector]
    public int timeIncrement;
    [HideInInspector]
    public bool isTimeIncrement, skipMissedQuestions, solveMissedQuestions;
    [HideInInspector]
    public int skipTime, skipAlertTime;

    [HideInInspector]
    public bool gameActive, pregameActive, postgameActive, teamSetupActive;

    [HideInInspector]
    public bool hasLengthLimit, hasProbabilityLimit, hasQuestionCount, hasEquivalentWordCountsByLength;

    [HideInInspector]
    public bool isSolo, allowTeamSignup, teamSignupActive;

    [HideInInspector]
    public bool showLexiconSymbols, useConsonantsFirstAlphagrams, enableDefineCommand, enableShuffleCommand, enableStartsWithCommand;

    /// <summary>
    /// Set in a game frame when a digit key goes down, so Update strips non-letters from the answer
    /// box in that frame only.
    /// </summary>
    [HideInInspector]
    public bool numericKeyPressed;

    /// <summary>
    /// When true, each solo submission is credited to a random tester name. CheckAnswer then keeps
    /// the name and runs the team lookup instead of blanking it.
    /// </summary>
    [HideInInspector]
    public bool testingWithNames;

    /// <summary>
    /// Answer-type tags passed to displayController.AddToSubmittedAnswers, plus names for the three
    /// question maps.
    /// </summary>
    public const string ANSWER_TYPE_CORRECT = "correct", ANSWER_TYPE_INCORRECT = "incorrect", ANSWER_TYPE_DUPLICATE = "duplicate", ANSWER_TYPE_SKIPPED = "skipped",
        QUESTIONS_SUBSET_SOLVED = "solved", QUESTIONS_SUBSET_CURRENT = "current", QUESTIONS_SUBSET_PENDING = "pending";
    
    /// <summary>
    /// Unity calls this once before the first Update. Order matters here: LoadDictionaries needs
    /// the two maps created just before it, LoadSettings writes into wordController and
    /// gameStateController so both must exist first, and InitLeaderboards reads the entry count
    /// that LoadSettings sets. trieController copies blanksGameController.bag, and
    /// commandController is given twitchController, so each one follows the controller it uses.
    /// </summary>
    void Start()
    {    
        rand = new System.Random();

        // A failing database constructor is only logged, and startup carries on with
        // databaseController unset.
        try
        {
            databaseController = new DatabaseController(this);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

        lexiconNames = new Dictionary<int, string>();
        dictionaryIds = new Dictionary<int, int>();
        // settingsController is still null at this point, so the fallback in LoadDictionaries that
        // saves a new dictionaryId is skipped; LoadSettings applies its own fallback afterwards.
        LoadDictionaries();

        InitGameTimer();

        settingsController = new SettingsController();

        wordController = new WordController();
        wordController.Init(this);

        // Each MonoBehaviour controller gets a new GameObject of its own to host it, because
        // AddComponent needs an object to attach to.
        gameStateControllerObj = new GameObject();
        gameStateController = gameStateControllerObj.AddComponent<GameStateController>();
        gameStateController.Init(this);

        LoadSettings();

        InitLeaderboards();

        displayControllerObj = new GameObject();
        displayController = displayControllerObj.AddComponent<DisplayController>();
        displayController.Init(this, true);
        displayController.ShowSetupPanel();

        blanksGameControllerObj = new GameObject();
        blanksGameController = blanksGameControllerObj.AddComponent<BlanksGameController>();
        blanksGameController.Init(this);
        
        twitchControllerObj = new GameObject();
        twitchController = twitchControllerObj.AddComponent<TwitchController>();
        twitchController.Init(this);

        commandControllerObj = new GameObject();
        commandController = commandControllerObj.AddComponent<CommandController>();
        commandController.Init(this, twitchController);

        teamControllerObj = new GameObject();
        teamController = teamControllerObj.AddComponent<TeamController>();
        teamController.Init(this);

        statsControllerObj = new GameObject();
        statsController = statsControllerObj.AddComponent<StatsController>();
        statsController.Init(this);

        resolutionControllerObj = new GameObject();
        resolutionController = resolutionControllerObj.AddComponent<ResolutionController>();
        resolutionController.Init(this);

        trieController = new TrieController();
        trieController.Init(this);
        trieController.bag = blanksGameController.bag;

        fileBrowserControllerObj = new GameObject();
        fileBrowserController = fileBrowserControllerObj.AddComponent<FileBrowserController>();
        fileBrowserController.Init(this);

        testingWithNames = false;
    }

    /// <summary>
    /// Called by Unity every frame. Key handling for the game, setup and pregame panels runs before
    /// the clock check, so an answer submitted in the frame the time runs out is still checked
    /// before StopGame.
    /// </summary>
    void Update()
    {
        if (gameStateController.currentGameState == GameState.Game)
        {
            // Cleared at the start of every game frame, so the strip further down runs only in
            // frames where a digit key went down.
            numericKeyPressed = false;

            // pressing shift + backspace will clear the answer box
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // Uses GetKey rather than GetKeyDown, so the box is cleared again on every frame
                // while both keys are held.
                if (Input.GetKey(KeyCode.Backspace))
                {
                    displayController.answerBox.text = "";
                }
            }

            // checking for the enter/space key press (there are multiple keypad variations which need to be checked)
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
            {
                // Only solo games take answers from the answer box; in other games this key press
                // does nothing here.
                if(isSolo)
                {   
                    string answer = displayController.answerBox.text;

                    // An empty name means the answer is credited to no player.
                    string plr = "";

                    // testing with names

                    if(testingWithNames)
                    {
                        string[] names = { "TesterOne", "TesterTwo", "TesterThree", "TesterFour", "TesterFive", "TesterSix", "TesterSeven" };
                        plr = names[rand.Next(names.Length)];
                    }
                    
                    // The box is cleared and refocused after every submission, whatever
                    // CheckAnswer decided.
                    CheckAnswer(answer, plr);
                    displayController.answerBox.text = "";
                    displayController.FocusAnswerBox();
                }
            }
            // use number keys to order/unorder blank alphagrams
            if(Input.GetKeyDown(KeyCode.Alpha1))
            {
                numericKeyPressed = true;
                displayController.ScrambleAlphas();
            }
            else if(Input.GetKeyDown(KeyCode.Alpha2))
            {
                numericKeyPressed = true;
                displayController.UnscrambleAlphas();
            }
            else if(Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Alpha9) || 
            Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Keypad5) || Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.Keypad7) || Input.GetKeyDown(KeyCode.Keypad8) || Input.GetKeyDown(KeyCode.Keypad9))
            {
                // Any other digit on the top row or the keypad only sets the flag, so its
                // character is stripped below.
                numericKeyPressed = true;
            }

            // avoids putting a number key in the answer box if a number key is pressed
            if(numericKeyPressed)
            {
                string input = displayController.answerBox.text;
                // Keeps letters only, so any other non-letter typed into the box is removed along
                // with the digit.
                displayController.answerBox.text = new string(input.Where(char.IsLetter).ToArray());
            }
            
        }

        // Tab on the setup panel is passed to displayController.HandleTab.
        if (setupPanel.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                if (setupPanel.activeSelf)
                {
                    displayController.HandleTab();
                }
            }
        }

        if (pregamePanel.activeSelf)
        {
            // Space or Enter on the pregame panel acts as a click on the ready button.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
            {
                displayController.readyButton.onClick.Invoke();
            }
        }

        if (gameStateController.currentGameState == GameState.Game)
        {
            float timeToDisplay;
            if (isCountdown)
            {
                // A countdown adds 0.99 before flooring, so a full second stays on screen until it
                // is used up. With timeLimit 120, elapsed 0.5 gives 120.49, shown as 2:00; elapsed
                // 1.0 gives 119.99, shown as 1:59.
                timeToDisplay = timeLimit - timeElapsed + 0.99f;
            }
            else
            {
                timeToDisplay = timeElapsed;
            }

            // The game stops on time only when there is a time limit. A countdown stops once
            // elapsed passes the limit: at elapsed 120.0 of 120 it keeps running, and at 120.1 it
            // stops.
            if (hasTimeLimit)
            {
                if (isCountdown)
                {
                    if (timeLimit - timeElapsed < 0)
                    {
                        StopGame();
                    }
                }
                else
                {
                    if (timeElapsed > timeLimit)
                    {
                        StopGame();
                    }
                }
            }

            float minutes = Mathf.FloorToInt(timeToDisplay / 60);
            float seconds = Mathf.FloorToInt(timeToDisplay % 60);
            // Clamped because elapsed can pass the limit before StopGame takes effect, and C#
            // remainder on a negative value is negative.
            if (minutes < 0) minutes = 0;
            if (seconds < 0) seconds = 0;
            displayController.UpdateTimeField(minutes, seconds);
        }
    }

    /// <summary>
    /// Reloads the lexicons from the database and rebuilds both lookup maps. For example, keys 1
    /// (active), 2 (inactive) and 3 (active) put all three names in lexiconNames and give
    /// dictionaryIds {1: 0, 3: 1}, so dropdown position 1 means key 3.
    /// </summary>
    public void LoadDictionaries()
    {
        dictionaries = databaseController.GetDictionaries();
        lexiconNames.Clear();
        dictionaryIds.Clear();

        int i = 0;

        // the dropdown value is based on how many active lexicons are ahead
        // of a lexicon in the dictionaries dictionary
        foreach (KeyValuePair<int, Lexicon> entry in dictionaries)
        {
            lexiconNames.Add(entry.Key, entry.Value.dictionaryName);

            if(entry.Value.isActive)
            {
                dictionaryIds.Add(entry.Key, i);
                i++;
            }
        }

        // A list imported while the game runs becomes the current one when the current id names no
        // list, as the dropdown then shows it first.
        if (!dictionaries.ContainsKey(dictionaryId) && settingsController != null && dictionaryIds.Count > 0)
        {
            dictionaryId = LookUpDictionaryId(0);
            settingsController.SaveSetting("dictionaryId", dictionaryId);
        }
        // currentDictionary stays as it was when the id is still unknown, for instance when no
        // lexicon is active.
        if (dictionaries.ContainsKey(dictionaryId))
        {
            currentDictionary = dictionaries[dictionaryId];
        }
    }

    /// <summary>
    /// Creates the timer without starting it. Elapsed fires about every 100 ms on a thread-pool
    /// thread, and each tick adds a tenth of a second.
    /// </summary>
    public void InitGameTimer()
    {
        gameTimer = new System.Timers.Timer();
        gameTimer.Interval = 100;
        gameTimer.Elapsed += new ElapsedEventHandler(DoGameTimer);
    }

    public void StartGameTimer()
    {
        gameTimer.Start();
    }

    public void DoGameTimer(System.Object sourceTimer, ElapsedEventArgs e)
    {
        // Written from the timer thread while the main thread resets it and HandleCorrect subtracts
        // from it, so every write takes the timer's lock.
        lock (gameTimer) timeElapsed += 0.1f;
    }

    public void StopGameTimer()
    {
        // Stopping keeps timeElapsed as it is, so a later StartGame resumes from there unless
        // ContinueGame or EndGame has zeroed it.
        gameTimer.Stop();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Connects only for non-solo games.
    /// </summary>
    public void DoInitialTwitchConnect()
    {
        if (!isSolo)
        {
            twitchController.ConnectToTwitch();
        }
    }

    /// <summary>
    /// Copies the saved settings into fields here and into wordController and gameStateController.
    /// It needs the dictionaries loaded and both controllers created, which Start arranges.
    /// </summary>
    public void LoadSettings()
    {
        leaderboardEntryCount = settingsController.intSettings["leaderboardLimit"];
        hasEquivalentWordCountsByLength = settingsController.boolSettings["equivalentWordCountsByLength"];
        dictionaryId = settingsController.intSettings["dictionaryId"];

        // even after changing dictionaries
        if (!dictionaries.ContainsKey(dictionaryId))
        {
            // Falls back to the lexicon at dropdown position 0 and saves it, so the stored id
            // names a lexicon that exists.
            dictionaryId = LookUpDictionaryId(0);
            settingsController.SaveSetting("dictionaryId", dictionaryId);
        }

        // Left unset when there are no lexicons at all.
        if(dictionaries.Count > 0)
        {
            currentDictionary = dictionaries[dictionaryId];
        }

        questionColumnCount = settingsController.intSettings["columnCount"];
        questionRowCount = settingsController.intSettings["rowCount"];
        questionsOnScreen = questionColumnCount * questionRowCount;

        wordController.minWordLength = settingsController.intSettings["minWordLength"];
        wordController.maxWordLength = settingsController.intSettings["maxWordLength"];

        questionCount = settingsController.intSettings["questionCount"];

        showLexiconSymbols = settingsController.boolSettings["showLexiconSymbols"];
        useConsonantsFirstAlphagrams = settingsController.boolSettings["useConsonantsFirstAlphagrams"];

        enableDefineCommand = settingsController.boolSettings["enableDefineCommand"];
        enableShuffleCommand = settingsController.boolSettings["enableShuffleCommand"];
        enableStartsWithCommand = settingsController.boolSettings["enableStartsWithCommand"];

        timeLimit = settingsController.intSettings["timeLimit"];
        timeIncrement = settingsController.intSettings["timeIncrement"];
        skipTime = settingsController.intSettings["skipTime"];
        skipAlertTime = settingsController.intSettings["skipAlertTime"];

        wordController.minProbability = settingsController.intSettings["minProbability"];
        wordController.maxProbability = settingsController.intSettings["maxProbability"];

        wordController.minBlankCount = settingsController.intSettings["minBlankCount"];
        wordController.maxBlankCount = settingsController.intSettings["maxBlankCount"];

        wordController.minAnswers = settingsController.intSettings["minAnswers"];
        wordController.maxAnswers = settingsController.intSettings["maxAnswers"];

        // Enum.TryParse leaves scoreMode at the enum's default value when the saved text names no
        // member, and that default is then applied.
        ScoreMode scoreMode;
        Enum.TryParse<ScoreMode>(settingsController.stringSettings["scoreMode"], out scoreMode);
        gameStateController.SetScoreMode(scoreMode);

        hasLengthLimit = settingsController.boolSettings["hasLengthLimit"];
        hasProbabilityLimit = settingsController.boolSettings["hasProbabilityLimit"];
        hasQuestionCount = settingsController.boolSettings["hasQuestionCount"];

        hasTimeLimit = settingsController.boolSettings["hasTimeLimit"];
        isTimeIncrement = settingsController.boolSettings["isTimeIncrement"];
        // Countdown is always switched on at load; only LoadGameSettings switches it off, for
        // untimed games.
        isCountdown = true;
        skipMissedQuestions = settingsController.boolSettings["skipMissedQuestions"];
        solveMissedQuestions = settingsController.boolSettings["solveMissedQuestions"];

        isSolo = settingsController.boolSettings["isSolo"];
        allowTeamSignup = settingsController.boolSettings["allowTeamSignup"];
        // Team signup starts closed on every load.
        teamSignupActive = false;
    }

    /// <summary>
    /// A column count of 0 becomes 5, and 5 is the value that gets saved before the board is laid
    /// out again.
    /// </summary>
    public void UpdateColumnCount(int newColumnCount)
    {
        if (newColumnCount == 0) newColumnCount = 5;
        questionColumnCount = newColumnCount;
        settingsController.SaveSetting("columnCount", newColumnCount);
        displayController.HandleChangedDimensions();
    }

    /// <summary>
    /// A row count of 0 becomes 10, which is saved before the board is laid out again.
    /// </summary>
    public void UpdateRowCount(int newRowCount)
    {
        if (newRowCount == 0) newRowCount = 10;
        questionRowCount = newRowCount;
        settingsController.SaveSetting("rowCount", newRowCount);
        displayController.HandleChangedDimensions();
    }

    // this happens when the player presses the "start" button
    // it triggers question retrieval and displays each question
    public void StartPregame()
    {
        // this validation doesn't include team names
        if (!ValidateGameSettings())
        {
            return;
        }

        // Blanks questions depend on the tries, so the start is refused with a dialog until
        // trieController reports them built.
        if (gameStateController.currentGameType == GameType.Blanks)
        {
            if(!trieController.triesGenerated)
            {
                displayController.UpdateDialogBox("Data structures not yet generated. Please wait a few seconds and then try again.", "OK");
                displayController.ShowDialogBoxPanel();
                return;
            }
        }

        // The state and panels switch first. Then InitLists gives fresh empty maps,
        // GenerateTargetWordCounts sets the per-length quotas, and only then does the loader
        // worker for the chosen game type start.
        pregameActive = true;
        gameStateController.SetGameState(GameState.Pregame);

        // Team boards from the previous game are destroyed before the teams are audited.
        RemoveTeamLeaderboards();

        if (!isSolo)
        {
            teamController.AuditTeams();
        }

        displayController.HandleStartedPregame();

        // Must come before GenerateTargetWordCounts, which clears and fills the maps created here.
        InitLists();

        GenerateTargetWordCounts();

        if (gameStateController.currentGameType == GameType.Anagrams)
        {
            wordController.questionLoaderWorker.RunWorkerAsync();
        }
        else if (gameStateController.currentGameType == GameType.Blanks)
        {
            wordController.blanksQuestionLoaderWorker.RunWorkerAsync();
        }
    }

    /// <summary>
    /// EndGame clears the board and returns to setup, StopPregame cancels the current type's
    /// loader, and StartPregame validates and loads a new set. If validation fails, the game stays
    /// in setup.
    /// </summary>
    public void ReturnToPregame()
    {
        EndGame();
        StopPregame();
        StartPregame();
    }

    public void StopPregame()
    {
        if (gameStateController.currentGameType == GameType.Anagrams)
        {
            wordController.questionLoaderWorker.CancelAsync();
        }
        else if (gameStateController.currentGameType == GameType.Blanks)
        {
            wordController.blanksQuestionLoaderWorker.CancelAsync();
        }
        ClearQuestions();
    }

    /// <summary>
    /// Echoes a chat line, formatted as "name: message", into the sender's team test box during
    /// pregame. Players in no team go to the everybody team's box, and the line is dropped when
    /// that team does not exist.
    /// </summary>
    public void HandlePregameMessage(string name, string message)
    {
        Team tempTeam = teamController.FindMemberInTeams(name);

        string tempLine = name + ": " + message;

        if (tempTeam != null)
        {
            displayController.AddLineToInputField(tempTeam.testBox, tempLine);
        }
        else
        {
            Team everybodyTeam = teamController.GetEverybodyTeam();
            if (everybodyTeam != null)
            {
                displayController.AddLineToInputField(everybodyTeam.testBox, tempLine);
            }
        }
    }

    /// <summary>
    /// Zeroes the clock under the timer lock before StartGame, which does not reset it itself.
    /// </summary>
    public void ContinueGame()
    {
        lock (gameTimer) timeElapsed = 0;
        StartGame();
    }

    /// <summary>
    /// Resets the per-game stats, starts the timer and sets the Game state, which is what lets
    /// Update read answer keys and check the clock.
    /// </summary>
    public void StartGame()
    {
        displayController.HandleStartedGame();
        statsController.ResetGameStats();

        gameActive = true;
        pregameActive = false;
        StartGameTimer();
        gameStateController.SetGameState(GameState.Game);
        twitchController.SendMessageToTwitch("Starting game!");
    }

    /// <summary>
    /// Checks the setup boxes against the selected lexicon and the blank limits. Each failing check
    /// overwrites message, so only the last failure is shown. Under a lexicon allowing lengths 2 to
    /// 15, minimum 9 and maximum 3 fails only the first check. Minimum 1 and maximum 20 fails the
    /// last two checks and shows the maximum-length message.
    /// </summary>
    public bool ValidateGameSettings()
    {
        int minWordLength = 0, maxWordLength = 0, 
            minBlankCount = 0, maxBlankCount = 0, 
            minAnswers = 0, maxAnswers = 0;
        bool result = true;
        string message = "";

        if (displayController.lengthToggle.isOn)
        {
            // Empty or non-numeric text reads as 0, which the checks below refuse.
            int.TryParse(displayController.minWordLengthBox.text, out minWordLength);
            int.TryParse(displayController.maxWordLengthBox.text, out maxWordLength);

            if (minWordLength > maxWordLength)
            {
                message = "Maximum word length cannot be less than minimum word length";
                result = false;
            }

            if (minWordLength < currentDictionary.minLength)
            {
                message = "Due to the selected dictionary, minimum word length cannot be less than " + currentDictionary.minLength;
                result = false;
            }

            if (maxWordLength > currentDictionary.maxLength)
            {
                message = "Due to the selected dictionary, maximum word length cannot be more than " + currentDictionary.maxLength;
                result = false;
            }
        }

        // Blank and answer-count limits are checked in every Blanks game, whether or not the
        // length toggle is on; both minimums must be at least 1.
        if (gameStateController.currentGameType == GameType.Blanks)
        {
            int.TryParse(displayController.minBlankCountBox.text, out minBlankCount);
            int.TryParse(displayController.maxBlankCountBox.text, out maxBlankCount);

            if(minBlankCount > maxBlankCount)
            {
                message = "Maximum blank count cannot be less than minimum blank count";
                result = false;
            }

            if (minBlankCount <= 0)
            {
                message = "Minimum blank count cannot be less than zero";
                result = false;
            }

            if (maxBlankCount > WordController.globalMaxBlankCount)
            {
                message = "Maximum blank count cannot be more than " + WordController.globalMaxBlankCount;
                result = false;
            }

            int.TryParse(displayController.minAnswersBox.text, out minAnswers);
            int.TryParse(displayController.maxAnswersBox.text, out maxAnswers);

            if(minAnswers > maxAnswers)
            {
                message = "Maximum amount of answers cannot be less than minimum amount of answers";
                result = false;
            }

            if(minAnswers <= 0)
            {
                message = "Minimum amount of answers cannot be less than zero";
                result = false;
            }
        }

        // All failures share a single dialog.
        if (!result)
        {
            displayController.UpdateDialogBox(message, "OK");
            displayController.ShowDialogBoxPanel();
        }

        return result;
    }

    /// <summary>
    /// Reads the setup panel into the game fields. The question count uses TryParse, but the
    /// length, probability, blank, answer and time boxes go through Convert.ToInt32, float.Parse
    /// and int.Parse, which throw on empty or non-numeric text instead of yielding 0.
    /// </summary>
    public void LoadGameSettings()
    {
        if (displayController.unlimitedQuestionsToggle.isOn)
        {
            hasQuestionCount = false;
        }
        else
        {
            hasQuestionCount = true;
            int.TryParse(displayController.questionCountBox.text, out int tempQuestionCount);

            // A question count of 0, or text that is not a number, means "one screen's worth".
            if (tempQuestionCount == 0)
            {
                // With 5 columns and 10 rows, an empty box gives 50 questions.
                tempQuestionCount = questionsOnScreen;
            }

            questionCount = tempQuestionCount;
        }

        if (displayController.lengthToggle.isOn)
        {
            hasLengthLimit = true;
            wordController.minWordLength = Convert.ToInt32(displayController.minWordLengthBox.text);
            wordController.maxWordLength = Convert.ToInt32(displayController.maxWordLengthBox.text);
        }
        else
        {
            // Without a length limit, the lexicon's whole length range is used.
            hasLengthLimit = false;
            wordController.minWordLength = currentDictionary.minLength;
            wordController.maxWordLength = currentDictionary.maxLength;
        }

        if (displayController.probabilityToggle.isOn)
        {
            hasProbabilityLimit = true;
            wordController.minProbability = Convert.ToInt32(displayController.minProbabilityBox.text);
            wordController.maxProbability = Convert.ToInt32(displayController.maxProbabilityBox.text);
        }
        else
        {
            hasProbabilityLimit = false;
            wordController.minProbability = 0;
            wordController.maxProbability = 0;
        }

        if (gameStateController.currentGameType == GameType.Blanks)
        {
            wordController.minBlankCount = Convert.ToInt32(displayController.minBlankCountBox.text);
            wordController.maxBlankCount = Convert.ToInt32(displayController.maxBlankCountBox.text);

            wordController.minAnswers = Convert.ToInt32(displayController.minAnswersBox.text);
            wordController.maxAnswers = Convert.ToInt32(displayController.maxAnswersBox.text);
        }

        // The isTimeIncrement flag is settled again below in both the timed and the untimed
        // branch; the lasting effect of this block is reading timeIncrement from its box.
        if(displayController.isTimeIncrementToggle.isOn)
        {
            isTimeIncrement = true;
            timeIncrement = Convert.ToInt32(displayController.timeIncrementBox.text);
        }

        // Untimed games count up from zero: isCountdown false makes Update show elapsed time, and
        // hasTimeLimit false means the game never stops on time.
        if (displayController.isNotTimedToggle.isOn)
        {
            hasTimeLimit = false;
            isCountdown = false;
            isTimeIncrement = false;
        }
        else
        {
            hasTimeLimit = true;

            float tempTimeLimit = float.Parse(displayController.timeBox.text);
            // Converts minutes to whole seconds, truncating: "1.5" gives 90 and "0.75" gives 45.
            // float.Parse reads the text in the current culture's number format.
            timeLimit = (int)(tempTimeLimit * 60);

            isCountdown = true;

            if(displayController.isTimeIncrementToggle.isOn)
            {
                isTimeIncrement = true;
            }
            else
            {
                isTimeIncrement = false;
            }
        }

        // The skip times are read only when skipping is on; otherwise the previous values stay.
        if (displayController.skipMissedQuestionsToggle.isOn)
        {
            skipMissedQuestions = true;
            skipTime = int.Parse(displayController.skipTimeBox.text);
            skipAlertTime = int.Parse(displayController.skipAlertTimeBox.text);
        }
        else
        {
            skipMissedQuestions = false;
        }

        if (displayController.solveMissedQuestionsToggle.isOn)
        {
            solveMissedQuestions = true;
        }
        else
        {
            solveMissedQuestions = false;
        }

        if (displayController.isSoloToggle.isOn)
        {
            isSolo = true;
        }
        else
        {
            isSolo = false;
        }
    }

    /// <summary>
    /// Ends play but keeps the questions and counts; EndGame is the separate step that clears them
    /// and returns to setup. Update calls this on timeout, and HandleCorrect and SolveQuestion call
    /// it once every word is found.
    /// </summary>
    public void StopGame()
    {
        gameActive = false;
        postgameActive = true;

        
        gameStateController.SetGameState(GameState.Postgame);
        StopGameTimer();

        displayController.HandleStoppedGame();

        if (!isSolo)
        {
            twitchController.SendMessageToTwitch("Game over!");
        }
    }

    /// <summary>
    /// Clears the question maps and counts, zeroes the clock and returns to the Setup state. The
    /// three global leaderboards are reset only in non-solo games.
    /// </summary>
    public void EndGame()
    {
        ClearQuestions();

        lock (gameTimer) timeElapsed = 0;

        gameActive = false;
        postgameActive = false;

        StopGameTimer();
        gameStateController.SetGameState(GameState.Setup);

        displayController.ClearScrollView(displayController.submittedAnswersBox);

        if (!isSolo) 
        {
            correctLeaderboard.Reset(); 
            incorrectLeaderboard.Reset();
            niceLeaderboard.Reset();
        }
    }

    /// <summary>
    /// Needs InitLists to have run, because the maps are null before that. In Blanks games, solver
    /// info is cleared on current and solved questions before the maps are emptied; pending
    /// questions are not touched.
    /// </summary>
    public void ClearQuestions()
    {
        if (gameStateController.currentGameType == GameType.Blanks)
        {
            foreach (KeyValuePair<string, Question> entry in currentQuestions)
            {
                entry.Value.ClearSolverInfo();
            }
            foreach (KeyValuePair<string, Question> entry in solvedQuestions)
            {
                entry.Value.ClearSolverInfo();
            }
        }

        pendingQuestions.Clear();
        currentQuestions.Clear();
        solvedQuestions.Clear();

        correctCount = 0;
        incorrectCount = 0;
        skippedCount = 0;
        totalCount = 0;
    }

    /// <summary>
    /// Builds the three global boards with the current leaderboardEntryCount, so LoadSettings must
    /// run first; teamLeaderboards starts empty.
    /// </summary>
    public void InitLeaderboards()
    {
        leaderboards = new List<Leaderboard>();
        teamLeaderboards = new List<Leaderboard>();

        correctLeaderboard = new Leaderboard(leaderboardEntryCount, this, false, null);
        incorrectLeaderboard = new Leaderboard(leaderboardEntryCount, this, false, null);
        niceLeaderboard = new Leaderboard(leaderboardEntryCount, this, false, null);

        leaderboards.Add(correctLeaderboard);
        leaderboards.Add(incorrectLeaderboard);
        leaderboards.Add(niceLeaderboard);
    }

    /// <summary>
    /// Ignores zero or negative counts. Otherwise it saves the new limit and applies it to the
    /// global boards and every team board.
    /// </summary>
    public void UpdateLeaderboardEntryCounts(int newEntryCount)
    {
        if (newEntryCount <= 0) return;

        settingsController.SaveSetting("leaderboardLimit", newEntryCount);

        leaderboardEntryCount = newEntryCount;
        correctLeaderboard.entryCount = leaderboardEntryCount;
        incorrectLeaderboard.entryCount = leaderboardEntryCount;
        niceLeaderboard.entryCount = leaderboardEntryCount;
        foreach (Leaderboard entry in teamLeaderboards)
        {
            entry.entryCount = leaderboardEntryCount;
        }
    }

    /// <summary>
    /// Destroys each team board's box and title objects, then empties the list. Unity carries out
    /// Destroy at the end of the frame, so the objects remain for the rest of the current one.
    /// </summary>
    public void RemoveTeamLeaderboards()
    {
        foreach (Leaderboard entry in teamLeaderboards)
        {
            Destroy(entry.leaderboardBox.gameObject);
            Destroy(entry.titleLabel.gameObject);
        }
        teamLeaderboards.Clear();
    }

    /// <summary>
    /// Gives fresh empty maps for each pregame; ClearQuestions, GenerateTargetWordCounts and the
    /// question methods all expect these maps to exist.
    /// </summary>
    public void InitLists()
    {
        pendingQuestions = new Dictionary<string, Question>();
        currentQuestions = new Dictionary<string, Question>();
        solvedQuestions = new Dictionary<string, Question>();

        targetWordCountsByLength = new Dictionary<int, int>();
        wordCountsByLength = new Dictionary<int, int>();
    }



    // used to display what lexicon the dictionary actually is
    public void ChangeDictionary(Dropdown dictionaryDropdown)
    {
        // Maps the dropdown position to a lexicon key, makes that lexicon current, saves the
        // choice and then has trieController switch over. The key must be in dictionaries, or the
        // indexer throws.
        dictionaryId = LookUpDictionaryId(dictionaryDropdown.value);

        currentDictionary = dictionaries[dictionaryId];
        settingsController.SaveSetting("dictionaryId", dictionaryId);

        trieController.UpdateCurrentTrie();
    }

    /// <summary>
    /// Linear reverse lookup in dictionaryIds: with {1: 0, 3: 1}, position 1 gives key 3.
    /// </summary>
    public int LookUpDictionaryId(int dictionaryValue)
    {
        foreach (KeyValuePair<int, int> entry in dictionaryIds)
        {
            if(entry.Value == dictionaryValue)
            {
                return entry.Key;
            }
        }
        // Returns 1 when no active lexicon has that dropdown position.
        return 1;
    }

    /// <summary>
    /// Inverse of LookUpDictionaryId: with {1: 0, 3: 1}, key 3 gives position 1. A key that is
    /// missing or inactive gives 1, the same fallback value.
    /// </summary>
    public int LookUpDictionaryValue(int dictionaryId)
    {
        foreach (KeyValuePair<int, int> entry in dictionaryIds)
        {
            if (entry.Key == dictionaryId)
            {
                return entry.Value;
            }
        }

        return 1;
    }

    // this function determines the maximum number of questions that can be created
    // of a given length, in order to keep an even distribution across lengths
    public void GenerateTargetWordCounts()
    {
        targetWordCountsByLength.Clear();
        wordCountsByLength.Clear();

        // Worked example: lengths 4 to 7 give wordRange 4. A questionCount of 10 gives 10 / 4 = 2
        // per length, because integer division happens before FloorToInt, so tracker reaches 8.
        // The 2 left over go one each to lengths 4 and 5, ending with 4: 3, 5: 3, 6: 2, 7: 2.
        int wordRange = wordController.maxWordLength - wordController.minWordLength + 1;
        int targetWordCount = 0;
        int trackerCount = 0;
        // Without a question count, both maps stay empty and no quotas apply.
        if (hasQuestionCount)
        {
            targetWordCount = Mathf.FloorToInt(questionCount / wordRange);
        }
        else
        {
            return;
        }
        int wordLength = 0;

        for (wordLength = wordController.minWordLength; wordLength <= wordController.maxWordLength; wordLength++)
        {
            trackerCount += targetWordCount;
            targetWordCountsByLength.Add(wordLength, targetWordCount);
            wordCountsByLength.Add(wordLength, 0);
        }

        if (trackerCount < questionCount)
        {
            int countDifference = questionCount - trackerCount;
            wordLength = wordController.minWordLength;
            // Hands out the remainder one per length, starting from the shortest and wrapping back
            // to it. The remainder is below wordRange, so no length gets more than one.
            for (var i = countDifference; i > 0; i--)
            {
                targetWordCountsByLength[wordLength] += 1;
                wordLength++;
                if (wordLength > wordController.maxWordLength)
                {
                    wordLength = wordController.minWordLength;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the quotas for lengths listed in surpassedWordLengths. Unlisted lengths keep
    /// their quota and count toward the total. Each listed length in range is set to questionCount
    /// divided by the number of listed lengths, so at least one listed length must lie in range,
    /// since that number is the divisor.
    /// </summary>
    public void RegenerateTargetWordCounts(List<int> surpassedWordLengths)
    {
        int wordLength = 0;

        List<int> incompleteWordLengths = new List<int>();
        int trackerCount = 0;

        for (wordLength = wordController.minWordLength; wordLength <= wordController.maxWordLength; wordLength++)
        {
            if (surpassedWordLengths.Contains(wordLength))
            {
                incompleteWordLengths.Add(wordLength);
            }
            else
            {
                trackerCount += targetWordCountsByLength[wordLength];
            }
        }

        // Example: lengths 4 to 6 with quotas 4: 4, 5: 3, 6: 3, questionCount 10 and listed [4].
        // Lengths 5 and 6 keep 3 each (tracker 6), length 4 gets 10 / 1 = 10, and tracker reaches
        // 16, so no remainder is handed out.
        int incompleteWordLengthsCount = incompleteWordLengths.Count;
        int targetWordCount = Mathf.FloorToInt(questionCount / incompleteWordLengthsCount);
        foreach (int tempWordLength in incompleteWordLengths)
        {
            targetWordCountsByLength[tempWordLength] = targetWordCount;
            trackerCount += targetWordCount;
        }

        // Any remainder goes one per step to unlisted lengths in the same wrapping order. Steps
        // that land on a listed length are used up without adding anything, so fewer than
        // countDifference may be added.
        if (trackerCount < questionCount)
        {
            int countDifference = questionCount - trackerCount;
            wordLength = wordController.minWordLength;
            for (var i = countDifference; i > 0; i--)
            {
                if (!surpassedWordLengths.Contains(wordLength))
                {
                    targetWordCountsByLength[wordLength] += 1;
                }
                wordLength++;
                if (wordLength > wordController.maxWordLength)
                {
                    wordLength = wordController.minWordLength;
                }
            }
        }
    }

    // move the current questions back into the pending questions
    public void ReloadCurrentQuestions()
    {
        // Does nothing for unlimited games or when the board is empty.
        if (!hasQuestionCount) return;
        if (currentQuestions == null) return;
        if (currentQuestions.Count == 0) return;

        

        // Every shown question goes back to pending first, so the redraw below can pick any of
        // them again.
        foreach (KeyValuePair<string, Question> entry in currentQuestions)
        {
            pendingQuestions.Add(entry.Key, entry.Value);
        }

        currentQuestions.Clear();

        int i;
        // Draws the smaller of questionsOnScreen and questionCount at random, stopping early if
        // pending runs out: with 50 slots and questionCount 20, 20 are drawn. Labels are not
        // reassigned here.
        int numberOfQuestions = questionsOnScreen;
        if (questionCount < questionsOnScreen)
        {
            numberOfQuestions = questionCount;
        }

        for (i = 0; i < numberOfQuestions && pendingQuestions.Count > 0; i++)
        {
            // ElementAt walks the map up to the index, so each draw takes time in proportion to
            // the map's size.
            var randomKVP = pendingQuestions.ElementAt(rand.Next(0, pendingQuestions.Count));
            currentQuestions.Add(randomKVP.Key, randomKVP.Value);
            pendingQuestions.Remove(randomKVP.Key);
        }
    }

    // shuffle the current questions and retrieve a new set of questions in their place
    public void RefreshQuestions()
    {
        Dictionary<string, Question> tempMap = new Dictionary<string, Question>();
        List<string> tempList = new List<string>();

        // Only as many current questions as there are pending ones are swapped, taken in the map's
        // enumeration order. With 3 current and 1 pending, just the first is swapped.
        int count = pendingQuestions.Count;
        foreach (KeyValuePair<string, Question> entry in currentQuestions)
        {
            if(count > 0)
            {
                string tempAlpha = entry.Key;
                Question tempQuestion = entry.Value;
                tempMap.Add(tempAlpha, tempQuestion);
                tempList.Add(tempAlpha);
                count--;
            }
        }
        // Replaced questions wait in tempMap and go back to pending only after all swaps, so none
        // can be drawn back onto the board in the same refresh.
        foreach (KeyValuePair<string, Question> entry in tempMap)
        {
            string tempAlpha = entry.Key;
            Question tempQuestion = entry.Value;

            var randomKVP = pendingQuestions.ElementAt(rand.Next(0, pendingQuestions.Count));
            string randomAlpha = randomKVP.Key;
            Question randomQuestion = randomKVP.Value;

            // The new question takes over the old one's on-screen label, and the old question's
            // reference is cleared.
            randomQuestion.questionLabel = tempQuestion.questionLabel;
            randomQuestion.UpdateDisplay();
            tempQuestion.questionLabel = null;

            pendingQuestions.Remove(randomAlpha);
            currentQuestions.Remove(tempAlpha);
            currentQuestions.Add(randomAlpha, randomQuestion);
        }
        
        foreach (KeyValuePair<string, Question> entry in tempMap)
        {
            pendingQuestions.Add(entry.Key, entry.Value);
        }
    }

    // this function retrieves a single (pending) question and displays it
    public void GetQuestion(QuestionLabel targetQuestionLabel)
    {
        if (pendingQuestions.Count > 0)
        {
            targetQuestionLabel.Clear();

            // Takes the first pending entry in enumeration order, not a random one as
            // ReplaceQuestion and ReloadCurrentQuestions do.
            var kvp = pendingQuestions.ElementAt(0);
            Question tempQuestion = kvp.Value;
            string tempAlpha = kvp.Key;

            currentQuestions.Add(tempAlpha, tempQuestion);
            pendingQuestions.Remove(tempAlpha);
            
            tempQuestion.questionLabel = targetQuestionLabel;
            tempQuestion.UpdateDisplay();
        }
        else
        {
            // With nothing pending, the slot's effects are stopped and the label is emptied,
            // leaving a blank slot.
            targetQuestionLabel.GetComponent<QuestionPanelEffects>().StopAllEffects();
            targetQuestionLabel.Clear();
        }
    }

    /// <summary>
    /// Normalises the answer, works out the player's team, then looks the answer up among the
    /// board's questions and routes it; for example, " stop? " becomes "STOP" with alpha "OPST". In
    /// Anagrams games the alpha picks the question directly. In Blanks games each current question
    /// is asked whether the word is one of its answers.
    /// </summary>
    public void CheckAnswer(string answer, string name)
    {
        answer = answer.Trim();
        // Question marks are removed before sorting, so they never reach the alpha.
        answer = answer.Replace("?", string.Empty);
        answer = answer.ToUpper();

        string alpha = GetAlpha(answer);
        Team tempTeam = null;

        // Solo answers are credited to nobody unless testingWithNames is set.
        if(isSolo && !testingWithNames)
        {
            name = "";
        }
        else
        {
            // if there are teams
            if (teamController.hasTeams)
            {
                // find the team of the player who typed the answer
                Team tempSearchedTeam = teamController.FindMemberInTeams(name);
                if (tempSearchedTeam != null)
                {
                    tempTeam = tempSearchedTeam;
                }
                else
                {
                    // A player outside every team falls into the everybody team. When there is no
                    // such team, the answer is ignored entirely, with no count, stat or display.
                    Team everybodyTeam = teamController.GetEverybodyTeam();
                    if (everybodyTeam != null)
                    {
                        tempTeam = everybodyTeam;
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        if (gameStateController.currentGameType == GameType.Anagrams)
        {
            if (currentQuestions.ContainsKey(alpha))
            {
                Question answeredQuestion = currentQuestions[alpha];
                Word foundWord = answeredQuestion.CheckWord(answer);
                if (foundWord != null)
                {
                    if (!foundWord.solved)
                    {
                        // The point value is read before HandleCorrect runs, and this value is the
                        // one statsController receives.
                        int pointValue = answeredQuestion.pointValue;
                        HandleCorrect(foundWord, answeredQuestion, answer, alpha, name, tempTeam);
                        statsController.ProcessAnswer(answer, name, true, pointValue);
                    }
                    else
                    {
                        HandleDuplicate(answer, alpha, name, tempTeam);
                    }
                }
                else
                {
                    // A wrong word for a rack on the board counts as incorrect and is also
                    // recorded in that question's wrong guesses.
                    int pointValue = 0;
                    HandleIncorrect(answer, alpha, name, tempTeam);
                    HandleIncorrectQuestion(answeredQuestion, name, answer);
                    statsController.ProcessAnswer(answer, name, false, pointValue);
                }
            }
            else if (solvedQuestions.ContainsKey(alpha))
            {
                HandleDuplicate(answer, alpha, name, tempTeam);
            }
            else
            {
                // Racks not on the board go to HandleInvalid, which does nothing.
                HandleInvalid(answer, alpha, name, tempTeam);
            }
        }
        else if (gameStateController.currentGameType == GameType.Blanks)
        {
            bool foundQuestion = false;
            // The first current question that accepts the word wins, and the scan stops there.
            foreach (KeyValuePair<string, Question> entry in currentQuestions)
            {
                Question answeredQuestion = entry.Value;
                Word foundWord = answeredQuestion.CheckWord(answer);
                if (foundWord != null)
                {
                    if (!foundWord.solved)
                    {
                        int pointValue = answeredQuestion.pointValue;
                        HandleCorrect(foundWord, answeredQuestion, answer, alpha, name, tempTeam);
                        statsController.ProcessAnswer(answer, name, true, pointValue);
                    }
                    else
                    {
                        HandleDuplicate(answer, alpha, name, tempTeam);
                    }
                    foundQuestion = true;
                    break;
                }
            }

            if (!foundQuestion)
            {
                // No question accepts the word. Each current question for which
                // blanksGameController.CheckWrongAnswer holds records the wrong guess, but the
                // incorrect count and display are applied once however many questions match. A
                // word that matches no question either way produces nothing.
                bool foundWrongAnswer = false;
                foreach (KeyValuePair<string, Question> entry in currentQuestions)
                {
                    Question answeredQuestion = entry.Value;

                    // this function will also update the wordCorrect property of an incorrectly answered question, in order to show proper results at the end
                    if (blanksGameController.CheckWrongAnswer(alpha, answeredQuestion))
                    {
                        foundWrongAnswer = true;
                        HandleIncorrectQuestion(answeredQuestion, name, answer);
                    }
                }

                if (foundWrongAnswer)
                {
                    int pointValue = 0;
                    HandleIncorrect(answer, alpha, name, tempTeam);
                    statsController.ProcessAnswer(answer, name, false, pointValue);
                }
            }
        }
    }

    // skip a question and replace it with a new one
    public void SkipQuestion(Question skippedQuestion)
    {
        // Swaps the question for a random pending one. The question goes back into pending
        // unsolved and is not counted as skipped.
        ReplaceQuestion(skippedQuestion);
    }

    /// <summary>
    /// Solves the question by revealing its remaining words, which SolveQuestion counts toward
    /// correctCount.
    /// </summary>
    public void SkipAndSolveQuestion(Question skippedQuestion)
    {
        bool isSkip = true;
        SolveQuestion(skippedQuestion, isSkip);
    }

    /// <summary>
    /// Sorts characters by ordinal value, so "STOP" gives "OPST". Case matters, which is why
    /// callers uppercase first.
    /// </summary>
    public string GetAlpha(string answer)
    {
        char[] chars = answer.ToCharArray();
        Array.Sort(chars);

        return new string(chars);
    }

    /// <summary>
    /// Sorts the letters and moves every '?' to the end, so "S?AT" gives "AST?". A plain ordinal
    /// sort would put '?' first, because it sorts before the capital letters.
    /// </summary>
    public string GetBlankAlpha(string answer)
    {
        List<char> initialChars = new List<char>(answer.ToCharArray());
        List<char> workingChars = new List<char>();

        int blankCount = 0;
        foreach(char character in initialChars)
        {
            if(character != '?')
            {
                workingChars.Add(character);
            }
            else
            {
                blankCount++;
            }
        }

        workingChars.Sort();

        int i;
        for (i = 0; i < blankCount; i++)
        {
            workingChars.Add('?');
        }

        return new string(workingChars.ToArray());
    }

    // add a correct answer to the word list and give the player the appropriate score
    public void HandleCorrect(Word foundWord, Question answeredQuestion, string answer, string alpha, string name, Team tempTeam)
    {
        int pointValue = answeredQuestion.pointValue;

        string tempAnswer = answer;
        // When enabled, the word's lexicon symbol is appended, with a space before '$' only:
        // "STOP" with "#" shows as "STOP#", and with "$" as "STOP $".
        if (showLexiconSymbols && foundWord.hasLexiconSymbol)
        {
            if(foundWord.lexiconSymbol == "$")
            {
                tempAnswer += " ";
            }
            tempAnswer += foundWord.lexiconSymbol;
        }

        displayController.AddToSubmittedAnswers(ANSWER_TYPE_CORRECT, name, tempAnswer, pointValue);

        answeredQuestion.HandleCorrect(foundWord, name);

        correctCount++;

        displayController.UpdateWordCounts();

        if (answeredQuestion.answersRemainingCount == 0)
        {
            bool isSkip = false;
            SolveQuestion(answeredQuestion, isSkip);
        }

        // Only non-solo games score. When the player has a team, the team board gets the same
        // points as the global board.
        if (!isSolo)
        {
            correctLeaderboard.AwardPointsAndIncrementWordCount(name, pointValue);
            if (tempTeam != null)
            {
                tempTeam.leaderboard.AwardPointsAndIncrementWordCount(name, pointValue);
            }
        }

        // Ends the game once every word counted in totalCount has been found or auto-solved.
        if (correctCount == totalCount)
        {
            StopGame();
        }

        // if we're using downtime, subtract some seconds from the clock
        if (isTimeIncrement)
        {
            // Lowering elapsed time adds time to a countdown: elapsed 30 with an increment of 5
            // becomes 25, so 5 more seconds remain.
            lock (gameTimer) timeElapsed -= timeIncrement;
        }
    }

    /// <summary>
    /// Moves the question from current to solved and refills its label from pending. For a skip,
    /// every word still unsolved is revealed, marked skipped and credited to "Auto-solve", and
    /// counts toward both correctCount and skippedCount, so the game can end here too. If any word
    /// was already found, the question is flagged partiallySkipped.
    /// </summary>
    public void SolveQuestion(Question solvedQuestion, bool isSkip)
    {
        solvedQuestions.Add(solvedQuestion.alpha, solvedQuestion);
        currentQuestions.Remove(solvedQuestion.alpha);
        // The solved question keeps its label reference, and that label now shows the next pending
        // question.
        GetQuestion(solvedQuestion.questionLabel);

        if (isSkip)
        {
            solvedQuestion.skipped = true;
            solvedQuestion.answersRemainingCount = 0;

            foreach (Word word in solvedQuestion.words)
            {
                if (!word.solved)
                {
                    word.skipped = true;
                    word.solver = "Auto-solve";
                    string tempAnswer = word.word;
                    if (word.hasLexiconSymbol)
                    {
                        if (word.lexiconSymbol == "$")
                        {
                            tempAnswer += " ";
                        }
                        tempAnswer += word.lexiconSymbol;
                    }

                    displayController.AddToSubmittedAnswers(ANSWER_TYPE_SKIPPED, "", tempAnswer, 0);
                    correctCount++;
                    skippedCount++;
                }
                else
                {
                    solvedQuestion.partiallySkipped = true;
                }
            }
            displayController.UpdateWordCounts();

            if (correctCount == totalCount)
            {
                StopGame();
            }
        }
    }

    /// <summary>
    /// Swaps a shown question for a random pending one and hands over its label; nothing happens
    /// when pending is empty. The old question joins pending only after the draw, so it cannot
    /// replace itself.
    /// </summary>
    public void ReplaceQuestion(Question replacedQuestion)
    {
        if (pendingQuestions.Count == 0) return;
        var randomKVP = pendingQuestions.ElementAt(rand.Next(0, pendingQuestions.Count));
        string randomAlpha = randomKVP.Key;
        string tempAlpha = replacedQuestion.alpha;
        Question randomQuestion = randomKVP.Value;

        randomQuestion.questionLabel = replacedQuestion.questionLabel;
        randomQuestion.UpdateDisplay();
        replacedQuestion.questionLabel = null;

        pendingQuestions.Remove(randomAlpha);
        currentQuestions.Remove(tempAlpha);
        currentQuestions.Add(randomAlpha, randomQuestion);
        pendingQuestions.Add(tempAlpha, replacedQuestion);
    }

    // add an incorrect answer to the word list
    public void HandleIncorrect(string answer, string alpha, string name, Team tempTeam)
    {
        // In non-solo games, each wrong answer adds 1 to the player's entry on the incorrect
        // board; team boards are not touched.
        if (!isSolo)
        {
            incorrectLeaderboard.AwardPointsAndIncrementWordCount(name, 1);
        }

        incorrectCount++;
        displayController.UpdateWordCounts();

        displayController.AddToSubmittedAnswers(ANSWER_TYPE_INCORRECT, name, answer, 0);
    }

    public void HandleIncorrectQuestion(Question answeredQuestion, string name, string answer)
    {
        // The mark and the guess stay on the question; GetWrongGuessesForQuestion later asks the
        // question for its wrong-guess string.
        answeredQuestion.guessedWrong = true;
        answeredQuestion.AddWrongGuess(name, answer);
    }

    // add a duplicate answer to the word list
    public void HandleDuplicate(string answer, string alpha, string name, Team tempTeam)
    {
        // Duplicates are only displayed; no counter, leaderboard or stat changes.
        displayController.AddToSubmittedAnswers(ANSWER_TYPE_DUPLICATE, name, answer, 0);
    }

    /// <summary>
    /// Invalid answers get no handling at all.
    /// </summary>
    public void HandleInvalid(string answer, string alpha, string name, Team tempTeam)
    {
    }

    // gets the number of words in a given word list that have not been found
    public int getWordCountFromList(Dictionary<string, Question> tempList)
    {
        // Counts words that are neither solved nor skipped, across every question in the map
        // passed in.
        int wordCount = 0;

        foreach (KeyValuePair<string, Question> entry in tempList)
        {
            foreach (Word word in entry.Value.words)
            {
                if (!word.solved && !word.skipped)
                {
                    wordCount++;
                }
            }
        }

        return wordCount;
    }

    // used to display the words a person guessed incorrectly for a particular alpha (requests an alpha, returns strings that the panel will display as a tooltip)
    public string GetWrongGuessesForQuestion(string search)
    {
        string answer = "";
        Question foundQuestion = null;

        search = search.Trim();
        search = search.ToUpper();

        // The search is turned into the same key form the game type uses. A solved match overrides
        // a current one, and an empty string comes back when neither map has the rack.
        string alpha = "";
        if (gameStateController.currentGameType == GameType.Anagrams)
        {
            alpha = GetAlpha(search);
        }
        else if (gameStateController.currentGameType == GameType.Blanks)
        {
            alpha = GetBlankAlpha(search);
        }

        if (currentQuestions.ContainsKey(alpha))
        {
            foundQuestion = currentQuestions[alpha];
        }
        if (solvedQuestions.ContainsKey(alpha))
        {
            foundQuestion = solvedQuestions[alpha];
        }

        if (foundQuestion != null)
        {
            answer = foundQuestion.GetWrongGuessesString();
        }

        return answer;
    }

    /// <summary>
    /// Reports who solved words of a rack. Returns an empty string for any other game type and null
    /// when nothing is found.
    /// </summary>
    public string FindAnswererOfQuestion(string search)
    {
        search = search.Trim();
        search = search.ToUpper();

        string message = null;

        string alpha;
        if(gameStateController.currentGameType == GameType.Anagrams)
        {
            alpha = GetAlpha(search);
        }
        else if(gameStateController.currentGameType == GameType.Blanks)
        {
            alpha = GetBlankAlpha(search);
        }
        else
        {
            return "";
        }

        Question foundQuestion = null;

        if (currentQuestions.ContainsKey(alpha))
        {
            foundQuestion = currentQuestions[alpha];
        }
        if (solvedQuestions.ContainsKey(alpha))
        {
            foundQuestion = solvedQuestions[alpha];
        }

        // if the question is null, it may be because the user typed in an answer, and we need to check that instead

        if(foundQuestion == null)
        {
            // Blanks only: the search is treated as an answer. The first question, current before
            // solved, in which that word is solved gives "WORD: solver. Rack: alpha."
            if(gameStateController.currentGameType == GameType.Blanks)
            {
                Question tempQuestion;
                Word searchedWord = null;
                foreach (KeyValuePair<string, Question> entry in currentQuestions)
                {
                    tempQuestion = entry.Value;
                    searchedWord = tempQuestion.CheckWord(search);
                    if (searchedWord != null)
                    {
                        if (searchedWord.solved)
                        {
                            foundQuestion = tempQuestion;
                            break;
                        }
                    }
                }

                if (foundQuestion == null)
                {
                    foreach (KeyValuePair<string, Question> entry in solvedQuestions)
                    {
                        tempQuestion = entry.Value;
                        searchedWord = tempQuestion.CheckWord(search);
                        if (searchedWord != null)
                        {
                            if (searchedWord.solved)
                            {
                                foundQuestion = tempQuestion;
                                break;
                            }
                        }
                    }
                }

                // Both must be set, because searchedWord can still hold an unsolved match from the
                // last loop step.
                if(searchedWord != null && foundQuestion != null)
                {
                    message = searchedWord.word + ": " + searchedWord.solver + ".";
                    message += " Rack: " + foundQuestion.alpha + ".";
                }
                
            }

            return message;
        }

        if (foundQuestion != null)
        {
            message = "";
            // Builds " WORD: solver." for each solved word. If the search is itself a solved word,
            // the message restarts with just that word. For example, rack OPST with POTS solved by
            // p1 and STOP by p2, searched as "STOP", gives " STOP: p2."
            foreach (Word word in foundQuestion.words)
            {
                if (word.solved)
                {
                    if(word.word == search)
                    {
                        message = " " + word.word + ": " + word.solver + ".";
                        break;
                    }
                    else
                    {
                        message += " " + word.word + ": " + word.solver + ".";
                    }
                }
            }

            if(gameStateController.currentGameType == GameType.Blanks)
            {
                // For Blanks the rack is echoed as typed, not in its sorted key form.
                message += " Rack: " + search + ".";
            }

            // The remaining count is added only while answers are left.
            if(foundQuestion.answersRemainingCount > 0)
            {
                if (gameStateController.currentGameType == GameType.Blanks)
                {
                    message += " Answers remaining: " + foundQuestion.answersRemainingCount + ".";
                }
                else
                {
                    message += " Answers remaining in " + alpha + ": " + foundQuestion.answersRemainingCount + ".";
                }
            }
            
        }

        return message;
    }

    /// <summary>
    /// Returns (true, solver) only when the exact word is a solved answer of a question holding its
    /// alpha. The alpha comes from GetAlpha in both game types. When more than one map matches,
    /// pending beats solved and solved beats current.
    /// </summary>
    public (bool, string) FindAnswererOfWord(string search)
    {
        string message = "";
        bool wasFound = false;

        search = search.Trim();
        search = search.ToUpper();

        string alpha = GetAlpha(search);

        Question foundQuestion = null;

        if (currentQuestions.ContainsKey(alpha))
        {
            foundQuestion = currentQuestions[alpha];
        }
        if (solvedQuestions.ContainsKey(alpha))
        {
            foundQuestion = solvedQuestions[alpha];
        }
        if (pendingQuestions.ContainsKey(alpha))
        {
            foundQuestion = pendingQuestions[alpha];
        }

        if (foundQuestion != null)
        {
            foreach (Word word in foundQuestion.words)
            {
                if (word.word == search)
                {
                    if (word.solved)
                    {
                        wasFound = true;
                        message = word.solver;
                        break;
                    }
                }
                
            }
        }

        return (wasFound, message);
    }

    /// <summary>
    /// Only questions on the board give an answer. message starts null and += with a string yields
    /// that string, so the result is null when the rack is not current.
    /// </summary>
    public string GetStartsWithForQuestion(string search, bool isEndsWith)
    {
        string message = null;

        search = search.Trim();
        search = search.ToUpper();

        string alpha;
        if (gameStateController.currentGameType == GameType.Anagrams)
            alpha = GetAlpha(search);
        else if (gameStateController.currentGameType == GameType.Blanks)
            alpha = GetBlankAlpha(search);
        else
            return null;

        if (currentQuestions.ContainsKey(alpha))
        {
            Question foundQuestion = currentQuestions[alpha];
            message += foundQuestion.GetStartsWithString(isEndsWith);
        }

        return message;
    }

    /// <summary>
    /// Scrambles or unscrambles a shown rack's letters through its label's effects. Returns false
    /// when the rack is not on the board or the game type is neither of the two.
    /// </summary>
    public bool ShuffleQuestionByAlphagram(string search, bool isUnshuffle)
    {
        bool success = false;

        search = search.Trim();
        search = search.ToUpper();

        string alpha;
        if (gameStateController.currentGameType == GameType.Anagrams)
            alpha = GetAlpha(search);
        else if (gameStateController.currentGameType == GameType.Blanks)
            alpha = GetBlankAlpha(search);
        else
            return false;

        if (currentQuestions.ContainsKey(alpha))
        {
            Question foundQuestion = currentQuestions[alpha];
            success = true;
            if (isUnshuffle)
                foundQuestion.questionLabel.questionPanelEffects.UnscrambleLetters();
            else
                foundQuestion.questionLabel.questionPanelEffects.ScrambleLetters();
        }

        return success;
    }
}
