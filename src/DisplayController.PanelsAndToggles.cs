/*
 * Builds and refreshes the game's screens for one partial part of DisplayController. It fills the
 * words summary grid and the player stats grid with cells, and it shows or hides panels in a set
 * order when the pregame, game start and game stop happen. It also switches the question animation
 * effects and persists on/off settings through controller.settingsController. Most methods read or
 * write state held on controller, such as game state, color tables and flags, plus shared fields
 * of this class such as isDarkMode, showingEffectsButtons and topFinisherLabels. UpdateUIColors
 * applies the current light or dark palette to every registered panel, so callers run it after
 * panels or modes change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using SimpleFileBrowser;

public partial class DisplayController : MonoBehaviour
{
    /// <summary>
    /// Appends grid cells for each question in tempList, in insertion order. Each question gets an
    /// alphagram cell, then one row per word made of a word cell, a probability cell, a solve-time
    /// cell and, when not solo, a solver cell. Because the grid fills cells in order, each word row
    /// after the first begins with a blank spacer cell so its columns line up under the alphagram
    /// column. A questionSubset of "pending" colors unanswered items with index 2 instead of index
    /// 1.
    /// </summary>
    public void AddListToWordsSummaryBox(Dictionary<string, Question> tempList, string questionSubset)
    {
        Transform contentPanel = wordsSummaryBox.content.transform;
        int fontSize = screenHeight / 45;
        Vector2 cellSize = wordsSummaryBox.content.GetComponent<GridLayoutGroup>().cellSize;
        foreach (var item in tempList)
        {
            string alphagram = item.Key;
            Question tempQuestion = item.Value;
            List<Word> tempWords = tempQuestion.words;
            // The alphagram cell is created before its words so that it takes the first column of
            // the question's first row.
            Image alphagramCell = GetWordsSummaryCell(alphagram, contentPanel);
            Color startingColor;
            // Picks the question color. Guessed wrong with answers left gives index 1. Guessed
            // wrong with none left gives index 4 if it was skipped but not partially skipped, and
            // index 3 otherwise. Not guessed wrong with answers left gives index 2 for "pending"
            // and index 1 otherwise. Fully answered gives index 4 if skipped and index 0
            // otherwise.
            if (tempQuestion.guessedWrong)
            {
                if (tempQuestion.answersRemainingCount != 0)
                {
                    startingColor = controller.submittedAnswerColors[1];
                }
                else if (tempQuestion.skipped && !tempQuestion.partiallySkipped)
                {
                    startingColor = controller.submittedAnswerColors[4];
                }
                else
                {
                    startingColor = controller.submittedAnswerColors[3];
                }
            }
            else if (tempQuestion.answersRemainingCount != 0)
            {
                // Unanswered
                if (questionSubset == "pending")
                {
                    startingColor = controller.submittedAnswerColors[2];
                }
                else
                {
                    startingColor = controller.submittedAnswerColors[1];
                }
            }
            else
            {
                if (tempQuestion.skipped)
                {
                    startingColor = controller.submittedAnswerColors[4];
                }
                else
                {
                    startingColor = controller.submittedAnswerColors[0];
                }
            }
            alphagramCell.color = startingColor;

            // The first word shares its row with the alphagram cell, so only later words need a
            // spacer in front of them.
            bool firstRow = true;
            foreach (Word word in tempWords)
            {
                if (firstRow)
                {
                    firstRow = false;
                }
                else
                {
                    // Row spacer
                    Image rowSpacer = GetWordsSummaryCell("", contentPanel);
                    rowSpacer.color = startingColor;
                }

                string solverText;
                Color color;
                // Word color follows its own state. A solved word gets index 3 when its question
                // was guessed wrong and index 0 otherwise. A skipped word shows "Auto-solve" with
                // index 4. An unsolved word gets the pending or non-pending color and an empty
                // solver.
                if (word.solved)
                {
                    solverText = word.solver;
                    if (tempQuestion.guessedWrong)
                    {
                        color = controller.submittedAnswerColors[3];
                    }
                    else
                    {
                        color = controller.submittedAnswerColors[0];
                    }

                }
                else if (word.skipped)
                {
                    solverText = "Auto-solve";
                    color = controller.submittedAnswerColors[4];
                }
                else
                {
                    // Unanswered
                    if (questionSubset == "pending")
                    {
                        color = controller.submittedAnswerColors[2];
                    }
                    else
                    {
                        color = controller.submittedAnswerColors[1];
                    }

                    solverText = "";
                }
                
                string wordText = word.word;
                // A "$" symbol gets a space before it and any other symbol is appended directly.
                // For example, with "$" the word "QI" shows as "QI $". The same rule is repeated
                // below for the definition clicker so that the clicked label matches the cell
                // text.
                if (controller.showLexiconSymbols && word.hasLexiconSymbol)
                {
                    if (word.lexiconSymbol == "$")
                    {
                        wordText += " ";
                    }
                    wordText += word.lexiconSymbol;
                }

                string wordProbability = word.probability.ToString();

                Image wordCell = GetWordsSummaryCell(wordText, contentPanel);
                Image probabilityCell = GetWordsSummaryCell(wordProbability, contentPanel);
                wordCell.color = color;
                probabilityCell.color = color;
                // Clicking the word cell hands its word and definition to this controller.
                // PopulateDefinitionText then shows them in the definition label.
                DefinitionClicker definitionClicker = wordCell.gameObject.AddComponent<DefinitionClicker>();
                definitionClicker.word = word.word;
                if (controller.showLexiconSymbols && word.hasLexiconSymbol)
                {
                    if (word.lexiconSymbol == "$")
                    {
                        definitionClicker.word += " ";
                    }
                    definitionClicker.word += word.lexiconSymbol;
                }
                definitionClicker.def = word.def;
                definitionClicker.displayController = this;

                // This runs once for each word, so the alphagram cell receives one
                // AlphagramClicker for each word in the question, all pointing at the same
                // question.
                AlphagramClicker alphagramClicker = alphagramCell.gameObject.AddComponent<AlphagramClicker>();
                alphagramClicker.question = tempQuestion;
                alphagramClicker.displayController = this;

                string solveTimeText;
                // Splits timeTaken in seconds into whole minutes and seconds. 125.7 gives 2 and 5,
                // shown as "2m 5s". 120 gives "2m". 45.9 gives "45s". Negative parts are clamped
                // to 0, so a negative time shows "0s".
                if (word.solved)
                {
                    float minutes = Mathf.FloorToInt(word.timeTaken / 60f);
                    float seconds = Mathf.FloorToInt(word.timeTaken % 60f);
                    if (minutes < 0)
                    {
                        minutes = 0;
                    }
                    if (seconds < 0)
                    {
                        seconds = 0;
                    }
                    if (minutes > 0)
                    {
                        if (seconds > 0)
                        {
                            solveTimeText = minutes.ToString() + "m " + seconds.ToString() + "s";
                        }
                        else
                        {
                            solveTimeText = minutes.ToString() + "m";
                        }
                    }
                    else
                    {
                        solveTimeText = seconds.ToString() + "s";
                    }
                }
                else
                {
                    // Unsolved, no time.
                    solveTimeText = "";
                }
                Image solveTimeCell = GetWordsSummaryCell(solveTimeText, contentPanel);
                solveTimeCell.color = color;
                // The solver column exists only in multiplayer. In solo mode each word row has one
                // cell fewer, so the grid's column setup has to match this mode.
                if (!controller.isSolo)
                {
                    // Show solver of the word, if multiple players
                    Image solverCell = GetWordsSummaryCell(solverText, contentPanel);
                    solverCell.color = color;
                }
            }
        }
    }
    
    /// <summary>
    /// definitionText is shared by the definition, wrong-guess and hint texts. Whichever of these
    /// three methods ran last decides what it shows.
    /// </summary>
    public void PopulateDefinitionText(string tempWord, string tempDef)
    {
        definitionText.GetComponent<UIElement>().DisplayText = tempWord + " - " + tempDef;
    }
    
    public void PopulateWrongAnswersBox(Question tempQuestion)
    {
        // The text comes from the question's own list of wrong guesses. This runs when an
        // alphagram cell is clicked.
        definitionText.GetComponent<UIElement>().DisplayText = tempQuestion.GetWrongGuessesString();
    }

    public void ResetDefinitionText()
    {
        definitionText.GetComponent<UIElement>().DisplayText = "Click a word to show its definition. Click an alphagram to see wrong answers.";
    }

    /// <summary>
    /// Rebuilds the stats grid from scratch. It uses either session stats or the other player stats
    /// table, depending on showSessionStats. Players are sorted by points from highest to lowest,
    /// and each gets four cells: name, points, words solved (clickable) and "View Stats"
    /// (clickable).
    /// </summary>
    public void PopulateStatsSummaryPanel()
    {
        ClearScrollView(playerStatsSummaryBox);
        List<KeyValuePair<string, PlayerStats>> sortedPlayerStats;
        if (showSessionStats)
        {
            sortedPlayerStats = controller.statsController.sessionPlayerStats.ToList();
        }
        else
        {
            sortedPlayerStats = controller.statsController.playerStats.ToList();
        }

        // Arguments are swapped (pair2 against pair1) to sort in descending order. List.Sort is
        // not stable, so players tied on points may appear in any order.
        sortedPlayerStats.Sort((pair1, pair2) => pair2.Value.points.CompareTo(pair1.Value.points));

        int fontSize = screenHeight / 45;
        Vector2 cellSize = playerStatsSummaryBox.content.GetComponent<GridLayoutGroup>().cellSize;

        Transform contentPanel = playerStatsSummaryBox.content.transform;
        foreach (var item in sortedPlayerStats)
        {
            string name = item.Key;
            PlayerStats playerStats = item.Value;
            int points = playerStats.points;
            int wordCount = playerStats.wordsSolved.Count();

            // Each cell follows the same steps: take a cell, set its text and font size, size its
            // text rect to the grid cell, then parent it to the content panel so the grid places
            // it.
            Image nameCell = GetSubmittedAnswerCell();
            SetSubmittedAnswerText(nameCell, name, fontSize);
            SetSubmittedAnswerTextRect(nameCell, cellSize);
            nameCell.transform.SetParent(contentPanel);

            Image pointsCell = GetSubmittedAnswerCell();
            SetSubmittedAnswerText(pointsCell, points.ToString(), fontSize);
            SetSubmittedAnswerTextRect(pointsCell, cellSize);
            pointsCell.transform.SetParent(contentPanel);

            Image wordsSolvedCell = GetSubmittedAnswerCell();
            SetSubmittedAnswerText(wordsSolvedCell, wordCount.ToString(), fontSize);
            SetSubmittedAnswerTextRect(wordsSolvedCell, cellSize);
            wordsSolvedCell.transform.SetParent(contentPanel);
            PlayerStatsCellClicker wordsSolvedClicker = wordsSolvedCell.gameObject.AddComponent<PlayerStatsCellClicker>();
            wordsSolvedClicker.Init(this, playerStats, StatsCellTypes.WordsSolved);

            Image viewStatsCell = GetSubmittedAnswerCell();
            SetSubmittedAnswerText(viewStatsCell, "View Stats", fontSize);
            SetSubmittedAnswerTextRect(viewStatsCell, cellSize);
            viewStatsCell.transform.SetParent(contentPanel);
            PlayerStatsCellClicker playerStatsClicker = viewStatsCell.gameObject.AddComponent<PlayerStatsCellClicker>();
            playerStatsClicker.Init(this, playerStats, StatsCellTypes.Stats);
        }

        // Clears any detail text left from a previous player click, since the grid it referred to
        // was just rebuilt.
        statsSummaryText.text = "";
    }

    /// <summary>
    /// Fills the detail text with a comma-separated list for the clicked cell type. For example,
    /// words solved of ["CAT","DOG"] gives "CAT, DOG". Any other cell type, such as Stats, leaves
    /// the text as it was.
    /// </summary>
    public void PopulatePlayerStatsSummary(PlayerStats playerStats, StatsCellTypes statsCellType)
    {
        if (statsCellType == StatsCellTypes.WordsSolved)
        {
            statsSummaryText.text = string.Join(", ", playerStats.wordsSolved);
        }
        else if (statsCellType == StatsCellTypes.WrongAnswers)
        {
            statsSummaryText.text = string.Join(", ", playerStats.wrongAnswers);
        }
    }

    /// <summary>
    /// Hides every panel first so only gameplay panels stay visible. The stats sidebar appears only
    /// when the "showSidebar" setting is on.
    /// </summary>
    public void ShowGameplayRelatedPanels()
    {
        HidePanels();
        ShowGameplayPanel();
        if (controller.settingsController.boolSettings["showSidebar"])
        {
            ShowStatsPanel();
        }
        ShowQuestionsPanel();
    }

    public void ShowQuestionsPanel()
    {
        controller.questionsPanel.SetActive(true);
    }

    public void HideQuestionsPanel()
    {
        controller.questionsPanel.SetActive(false);
    }

    public void ShowGameplayPanel()
    {
        controller.gameplayPanel.SetActive(true);
    }

    public void ShowPregamePanel()
    {
        // Game settings are loaded before the panels are swapped.
        controller.LoadGameSettings();
        HidePanels();
        controller.pregamePanel.SetActive(true);
    }

    public void ShowSettingsPanel()
    {
        // Resets tabIndex so tab navigation starts again from the first field of the settings
        // panel.
        tabIndex = 0;
        controller.settingsPanel.SetActive(true);
        // Opening settings switches the game state to Settings, and hiding it switches back to
        // Setup. The two calls are meant to be used as a pair.
        controller.gameStateController.SetGameState(GameState.Settings);
    }

    public void HideSettingsPanel()
    {
        controller.settingsPanel.SetActive(false);
        controller.gameStateController.SetGameState(GameState.Setup);
    }

    /// <summary>
    /// Hides all settings subpanels before showing the requested one, so only one subpanel is open
    /// at a time.
    /// </summary>
    public void ShowSettingsSubpanel(GameObject tempPanel)
    {
        HideSettingsSubpanels();
        tempPanel.SetActive(true);
    }

    public void ShowTeamSetupPanel()
    {
        // teamSetupActive and the TeamSetup game state are set together here and cleared together
        // in HideTeamSetupPanel.
        controller.teamSetupActive = true;
        controller.gameStateController.SetGameState(GameState.TeamSetup);
        controller.teamSetupPanel.SetActive(true);
    }

    public void HideTeamSetupPanel()
    {
        controller.teamSetupActive = false;
        controller.gameStateController.SetGameState(GameState.Setup);
        // If "Join from chat" signup is still active when the panel closes, it is switched off
        // through the toggle so its button text and instructions label are reset as well.
        if (controller.teamSignupActive)
        {
            ToggleAllowTeamSignupActivated();
        }
        controller.teamSetupPanel.SetActive(false);
    }

    public void ShowTwitchSetupPanel()
    {
        // Disconnects before showing the setup fields. HideTwitchSetupPanel saves the edited
        // values and connects again.
        controller.twitchController.DisconnectFromTwitch();
        controller.twitchSetupPanel.SetActive(true);
    }

    public void HideTwitchSetupPanel()
    {
        // The field values are read before the panel is deactivated, then saved, and only then
        // used for the new connection.
        string twitchUsername = twitchUsernameBox.text;
        string twitchChannelName = twitchChannelNameBox.text;
        string twitchOauthPassword = twitchOauthPasswordBox.text;
        controller.twitchSetupPanel.SetActive(false);
        controller.twitchController.SaveTwitchSettings(twitchUsername, twitchChannelName, twitchOauthPassword);
        controller.twitchController.ConnectToTwitch();
    }

    public void PopulateTwitchSetupPanel()
    {
        // Copies the values stored on the controller into the input boxes, so the panel opens
        // showing the current connection settings.
        twitchUsernameBox.text = controller.twitchController.twitchUsername;
        twitchChannelNameBox.text = controller.twitchController.twitchChannelName;
        twitchOauthPasswordBox.text = controller.twitchController.twitchOauth;
    }

    public void GoBackToSetupPanel()
    {
        // The pregame is stopped before the setup panel is shown, so pregameActive and the game
        // state end up as Setup.
        controller.StopPregame();
        ShowSetupPanel();
    }

    public void ShowSetupPanel()
    {
        // Besides switching panels, this clears pregameActive and sets the Setup game state, so
        // any path back to setup leaves the same state.
        tabIndex = 0;
        HidePanels();
        controller.setupPanel.SetActive(true);
        controller.pregameActive = false;
        controller.gameStateController.SetGameState(GameState.Setup);
    }

    public void ShowStatsPanel()
    {
        controller.statsPanel.SetActive(true);
    }

    public void HideStatsPanel()
    {
        controller.statsPanel.SetActive(false);
    }

    public void ShowWordsSummaryPanel()
    {
        // The summary is rebuilt only while wordSummaryGenerated is false. HandleStartedGame
        // clears that flag, so each new game forces a rebuild the next time the panel opens.
        if (!wordSummaryGenerated)
        {
            ClearScrollView(wordsSummaryBox);
            PopulateWordsSummaryBox();
        }
        controller.wordsSummaryPanel.SetActive(true);
    }

    public void HideWordsSummaryPanel()
    {
        controller.wordsSummaryPanel.SetActive(false);
    }

    public void ShowStatsSummaryPanel()
    {
        // Unlike the words summary, the stats grid is rebuilt every time the panel opens.
        controller.statsSummaryPanel.SetActive(true);
        PopulateStatsSummaryPanel();
    }

    public void HideStatsSummaryPanel()
    {
        controller.statsSummaryPanel.SetActive(false);
    }

    public void ShowDictionariesPanel()
    {
        // Dictionary entries are loaded before the panel becomes visible.
        LoadDictionariesPanel();
        controller.dictionariesPanel.SetActive(true);
    }

    public void HideDictionariesPanel()
    {
        controller.dictionariesPanel.SetActive(false);
    }

    public void ShowDialogBoxPanel()
    {
        controller.dialogBoxPanel.SetActive(true);
    }

    public void HideDialogBoxPanel()
    {
        controller.dialogBoxPanel.SetActive(false);
    }

    /// <summary>
    /// Prepares the pregame screen with progress at 0 and the ready button hidden, applies colors,
    /// and then shows it. ShowPregamePanel hides all other panels.
    /// </summary>
    public void HandleStartedPregame()
    {
        UpdateLoadQuestionsProgressLabel(0);
        HideReadyButton();
        UpdatePregamePanel();
        UpdateUIColors();
        ShowPregamePanel();
    }

    /// <summary>
    /// Sets up the gameplay screen for a new game. It initializes sizes and panels, shows the
    /// gameplay panels, shows the in-game buttons and hides the end-of-game ones, collapses the
    /// effects buttons, marks the words summary for rebuild, and focuses the answer box last.
    /// </summary>
    public void HandleStartedGame()
    {
        InitGameplayScreenValues();
        HandleChangedDimensions();
        InitGameplayPanel();
        UpdateGameplayPanel();
        UpdateStatsPanel();
        InitQuestionsPanel();
        InitQuestionDisplay();
        ShowGameplayRelatedPanels();
        ToggleStopButton(true);
        SetUIElementInvisible(showWordsSummaryButton.gameObject);
        SetUIElementInvisible(showStatsSummaryButton.gameObject);
        SetUIElementInvisible(playAgainButton.gameObject);
        SetUIElementInvisible(continueButton.gameObject);
        SetUIElementVisible(refreshButton.gameObject);
        SetUIElementVisible(scrambleButton.gameObject);
        SetUIElementVisible(unscrambleButton.gameObject);
        showingEffectsButtons = false;
        foreach (var item in effectsButtons)
        {
            item.gameObject.SetActive(false); 
        }
        UpdateUIColors();
        wordSummaryGenerated = false;
        ResetDefinitionText();
        FocusAnswerBox();
    }

    /// <summary>
    /// Reverses the gameplay setup when a game ends. It shows the end-of-game buttons, clears and
    /// hides the answer box and question labels, turns off every running effect, and hides the
    /// questions panel.
    /// </summary>
    public void HandleStoppedGame()
    {
        ToggleStopButton(false);
        // Old labels are destroyed before new ones are drawn, so repeated stops do not stack
        // finisher labels.
        HideTopFinishers();
        if (!controller.isSolo)
        {
            ShowTopFinishers();
        }
        SetUIElementVisible(showWordsSummaryButton.gameObject);
        SetUIElementVisible(showStatsSummaryButton.gameObject);
        SetUIElementVisible(playAgainButton.gameObject);
        // Continue is offered only when some answers are still unsolved, that is, when totalCount
        // differs from correctCount.
        if (controller.totalCount != controller.correctCount)
        {
            SetUIElementVisible(continueButton.gameObject);
        }
        SetUIElementInvisible(refreshButton.gameObject);
        SetUIElementInvisible(scrambleButton.gameObject);
        SetUIElementInvisible(unscrambleButton.gameObject);
        answerBox.text = "";
        answerBox.gameObject.SetActive(false);
        ClearQuestionLabels();
        // Each running effect is switched off through ToggleEffect, which also resets its button
        // text to the "Start" form for the next game.
        if (isSpinning)
        {
            ToggleEffect("spin");
        }
        if (isFading)
        {
            ToggleEffect("fade");
        }
        if (isBouncing)
        {
            ToggleEffect("bounce");
        }
        if (isHopping)
        {
            ToggleEffect("hop");
        }
        if (isColorChanging)
        {
            ToggleEffect("colorchange");
        }
        showingEffectsButtons = false;
        SetToggleEffectsButtonsButtonText();
        foreach (var item in effectsButtons)
        {
            item.gameObject.SetActive(false);
        }
        HideQuestionsPanel();
    }

    /// <summary>
    /// Draws up to three labels for the top entries of correctLeaderboard, one below another, on
    /// the gameplay panel. Each label shows the place, the player and the score. Nothing is drawn
    /// in solo mode.
    /// </summary>
    public void ShowTopFinishers()
    {
        if (controller.isSolo)
        {
            return;
        }
        List<KeyValuePair<string, LeaderboardEntry>> entries = controller.correctLeaderboard.GetTopX(3);
        int placeCounter = 0;
        Text topFinisherText;
        Transform contentPanel = controller.gameplayPanel.transform;
        // x is the center of the area to the right of the stats panel. For example, screenWidth
        // 1920 and statsPanelWidth 400 give 760 + 400 = 1160. y starts at two thirds of the screen
        // height.
        Vector2 basePosition = new Vector2((screenWidth - statsPanelWidth) / 2 + statsPanelWidth, screenHeight * 0.66f);
        Vector2 baseSizeDelta = new Vector2(gameplayAreaWidth, screenHeight / 8);
        // The font starts at 75% of the label height and shrinks by 75% before each label is
        // drawn. With screenHeight 1080 the height is 135, giving a start of 101 and label sizes
        // of 75, 56 and 42.
        int fontSize = (int)(baseSizeDelta.y * 0.75f);
        Color textColor;
        if (isDarkMode)
        {
            textColor = controller.uiColors[0];
        }
        else
        {
            textColor = controller.uiColors[1];
        }
        foreach (var entry in entries)
        {
            placeCounter++;
            string player = entry.Key;
            LeaderboardEntry leaderboardEntry = entry.Value;
            int wordCount = leaderboardEntry.wordCount;
            int score = leaderboardEntry.score;
            string place;
            string labelText;
            if (placeCounter == 1)
            {
                place = placeCounter.ToString() + "st";
            }
            else if (placeCounter == 2)
            {
                place = placeCounter.ToString() + "nd";
            }
            else if (placeCounter == 3)
            {
                place = placeCounter.ToString() + "rd";
            }
            else
            {
                place = placeCounter.ToString() + "th";
            }
            labelText = place + " place: " + player + " (" + score.ToString() + ")";

            topFinisherText = Instantiate(controller.infoLabelTextPrefab);
            topFinisherText.text = labelText;
            topFinisherText.GetComponent<RectTransform>().sizeDelta = baseSizeDelta;
            topFinisherText.transform.position = basePosition;
            topFinisherText.transform.SetParent(contentPanel);
            fontSize = (int)(fontSize * 0.75f);
            topFinisherText.fontSize = fontSize;
            topFinisherText.alignment = TextAnchor.MiddleCenter;
            topFinisherText.color = textColor;
            // Labels are kept in topFinisherLabels so HideTopFinishers can destroy them later.
            topFinisherLabels.Add(topFinisherText);
            // Moves the next label down by one label height, so the labels stack without
            // overlapping.
            basePosition.y -= baseSizeDelta.y;
        }
    }

    public void HideTopFinishers()
    {
        foreach (var label in topFinisherLabels)
        {
            Destroy(label.gameObject);
        }
        // The list is cleared after destroying the labels, so the next hide does not touch objects
        // that were already destroyed.
        topFinisherLabels.Clear();
    }

    public void ToggleEffectsButtons()
    {
        // A single flag controls whether every effects button is shown. The button text is then
        // updated to match it.
        showingEffectsButtons = !showingEffectsButtons;
        foreach (var item in effectsButtons)
        {
            item.gameObject.SetActive(showingEffectsButtons);
        }
        SetToggleEffectsButtonsButtonText();
    }

    public void SetToggleEffectsButtonsButtonText()
    {
        if (showingEffectsButtons)
        {
            SetButtonText(toggleEffectsButtonsButton, "Hide Effects");
        }
        else
        {
            SetButtonText(toggleEffectsButtonsButton, "Show Effects");
        }
    }

    /// <summary>
    /// Toggles one named effect on every question panel. The flag is read first to choose Start or
    /// Stop and to set the button text to the opposite action, and it is flipped only after that,
    /// so the flip must stay last in each branch. An unknown name changes nothing except focusing
    /// the answer box.
    /// </summary>
    public void ToggleEffect(string effectName)
    {
        if (effectName == "spin")
        {
            foreach (var item in questionPanelEffects)
            {
                if (isSpinning)
                {
                    item.StopSpinning();
                }
                else
                {
                    item.StartSpinning();
                }
            }
            if (isSpinning)
            {
                SetButtonText(toggleSpinningButton, "Start Spinning");
            }
            else
            {
                SetButtonText(toggleSpinningButton, "Stop Spinning");
            }
            isSpinning = !isSpinning;
        }
        else if (effectName == "fade")
        {
            foreach (var item in questionPanelEffects)
            {
                if (isFading)
                {
                    item.StopFading();
                }
                else
                {
                    item.StartFading();
                }
            }
            if (isFading)
            {
                SetButtonText(toggleFadingButton, "Start Fading");
            }
            else
            {
                SetButtonText(toggleFadingButton, "Stop Fading");
            }
            isFading = !isFading;
        }
        else if (effectName == "bounce")
        {
            foreach (var item in questionPanelEffects)
            {
                if (isBouncing)
                {
                    item.StopBouncing();
                }
                else
                {
                    item.StartBouncing();
                }
            }
            if (isBouncing)
            {
                SetButtonText(toggleBouncingButton, "Start Bouncing");
            }
            else
            {
                SetButtonText(toggleBouncingButton, "Stop Bouncing");
            }
            isBouncing = !isBouncing;
        }
        else if (effectName == "hop")
        {
            foreach (var item in questionPanelEffects)
            {
                if (isHopping)
                {
                    item.StopHopping();
                }
                else
                {
                    item.StartHopping();
                }
            }
            if (isHopping)
            {
                SetButtonText(toggleHoppingButton, "Start Hopping");
            }
            else
            {
                SetButtonText(toggleHoppingButton, "Stop Hopping");
            }
            isHopping = !isHopping;
        }
        else if (effectName == "colorchange")
        {
            foreach (var item in questionPanelEffects)
            {
                if (isColorChanging)
                {
                    item.StopColorChanging();
                }
                else
                {
                    item.StartColorChanging();
                }
            }
            if (isColorChanging)
            {
                SetButtonText(toggleColorChangingButton, "Start Changing Colors");
            }
            else
            {
                SetButtonText(toggleColorChangingButton, "Stop Changing Colors");
            }
            isColorChanging = !isColorChanging;
        }
        // Focus goes back to the answer box so clicking an effect button does not take input away
        // from typing answers.
        FocusAnswerBox();
    }

    public void ScrambleAlphas()
    {
        // Scrambling and unscrambling are passed to each question panel's effects component, which
        // does the actual letter work.
        foreach (QuestionPanelEffects item in questionPanelEffects)
        {
            item.ScrambleLetters();
        }
    }

    public void UnscrambleAlphas()
    {
        foreach (QuestionPanelEffects item in questionPanelEffects)
        {
            item.UnscrambleLetters();
        }
    }

    public void UpdateTwitchConnectionLabel(string message)
    {
        twitchConnectionLabel.text = "Twitch status: " + message;
    }

    public void UpdateTwitchStatusLabel(string message)
    {
        // The message is stored as well as shown, so RefreshTwitchStatusLabel can restore it later
        // after the label's text has been replaced.
        twitchStatusLabelText = message;
        twitchStatusLabel.text = message;
    }

    public void RefreshTwitchStatusLabel()
    {
        twitchStatusLabel.text = twitchStatusLabelText;
    }

    public void ToggleBorders()
    {
        // The local flag is flipped and then saved, so the saved value always matches the one in
        // use.
        showBorders = !showBorders;
        controller.settingsController.SaveSetting("showBorders", showBorders);
    }

    public void ToggleDarkMode()
    {
        isDarkMode = !isDarkMode;
        controller.settingsController.SaveSetting("darkMode", isDarkMode);
        // Colors are applied right away so the new mode shows without waiting for another refresh.
        UpdateUIColors();
    }

    public void ToggleQuestionAlerts()
    {
        showQuestionAlerts = !showQuestionAlerts;
        controller.settingsController.SaveSetting("showQuestionAlerts", showQuestionAlerts);
    }

    public void ToggleShowOnlyRemainingAnswerCount()
    {
        // Settings toggles like this one read the current value from boolSettings, negate it, and
        // save the result. Some also copy the new value onto a controller field. Those that don't
        // leave other code to read boolSettings.
        bool newValue = !controller.settingsController.boolSettings["showOnlyRemainingAnswerCount"];
        controller.settingsController.SaveSetting("showOnlyRemainingAnswerCount", newValue);
    }

    public void ToggleEquivalentWordCountsByLength()
    {
        bool newValue = !controller.settingsController.boolSettings["equivalentWordCountsByLength"];
        controller.settingsController.SaveSetting("equivalentWordCountsByLength", newValue);
        controller.hasEquivalentWordCountsByLength = newValue;
    }

    public void ToggleShowLexiconSymbols()
    {
        bool newValue = !controller.settingsController.boolSettings["showLexiconSymbols"];
        controller.settingsController.SaveSetting("showLexiconSymbols", newValue);
        controller.showLexiconSymbols = newValue;
    }

    public void ToggleUseConsonantsFirstAlphagrams()
    {
        bool newValue = !controller.settingsController.boolSettings["useConsonantsFirstAlphagrams"];
        controller.settingsController.SaveSetting("useConsonantsFirstAlphagrams", newValue);
        controller.useConsonantsFirstAlphagrams = newValue;
    }

    public void ToggleEnableDefineCommand()
    {
        bool newValue = !controller.settingsController.boolSettings["enableDefineCommand"];
        controller.settingsController.SaveSetting("enableDefineCommand", newValue);
        controller.enableDefineCommand = newValue;
    }


    public void ToggleEnableShuffleCommand()
    {
        bool newValue = !controller.settingsController.boolSettings["enableShuffleCommand"];
        controller.settingsController.SaveSetting("enableShuffleCommand", newValue);
        controller.enableShuffleCommand = newValue;
    }

    public void ToggleEnableStartsWithCommand()
    {
        bool newValue = !controller.settingsController.boolSettings["enableStartsWithCommand"];
        controller.settingsController.SaveSetting("enableStartsWithCommand", newValue);
        controller.enableStartsWithCommand = newValue;
    }

    public void ToggleTwitchStatusLabel()
    {
        bool newValue = !controller.settingsController.boolSettings["showTwitchStatusLabel"];
        controller.settingsController.SaveSetting("showTwitchStatusLabel", newValue);
    }

    public void ToggleSidebar()
    {
        bool newValue = !controller.settingsController.boolSettings["showSidebar"];
        controller.settingsController.SaveSetting("showSidebar", newValue);
    }

    public void ToggleSubmittedAnswersBox()
    {
        bool newValue = !controller.settingsController.boolSettings["showSubmittedAnswersBox"];
        controller.settingsController.SaveSetting("showSubmittedAnswersBox", newValue);
    }

    public void ToggleLeaderboard()
    {
        bool newValue = !controller.settingsController.boolSettings["showLeaderboard"];
        controller.settingsController.SaveSetting("showLeaderboard", newValue);
    }

    public void ToggleNopeboard()
    {
       bool newValue = !controller.settingsController.boolSettings["showNopeboard"];
       controller.settingsController.SaveSetting("showNopeboard", newValue);
    }

    public void ToggleNiceboard()
    {
        bool newValue = !controller.settingsController.boolSettings["showNiceboard"];
        controller.settingsController.SaveSetting("showNiceboard", newValue);
    }

    /// <summary>
    /// The button for switching chat signup on is visible only while team signup is allowed.
    /// </summary>
    public void ToggleAllowTeamSignup()
    {
        bool newValue = !controller.settingsController.boolSettings["allowTeamSignup"];
        controller.settingsController.SaveSetting("allowTeamSignup", newValue);
        if (newValue)
        {
            SetUIElementVisible(activateTeamSignupButton.gameObject);
        }
        else
        {
            SetUIElementInvisible(activateTeamSignupButton.gameObject);
        }
    }

    public void ToggleAllowTeamSignupActivated()
    {
        // teamSignupActive, the instructions label and the button text are always changed
        // together, so the label text always names the action that a click would take next.
        controller.teamSignupActive = !controller.teamSignupActive;
        if (controller.teamSignupActive)
        {
            SetUIElementVisible(teamSignupInstructionsLabel.gameObject);
            SetButtonText(activateTeamSignupButton, "Deactivate \"Join from chat\"");
        }
        else
        {
            SetUIElementInvisible(teamSignupInstructionsLabel.gameObject);
            SetButtonText(activateTeamSignupButton, "Activate \"Join from chat\"");
        }
    }

    /// <summary>
    /// Applies the light or dark palette to every panel in panels and in controller.settingsPanels.
    /// Text color depends on the text's parent: important buttons get betterColor, critical buttons
    /// cautionColor, other buttons labelHintColor, and plain text textFg. Text whose parent is a
    /// ScrollRect is left as it is.
    /// </summary>
    public void UpdateUIColors()
    {
        Color textBg;
        Color textFg; 
        Color inputBg;
        Color buttonColor;
        Color buttonDarkColor;
        Color labelHintColor;
        Color cautionColor;
        Color betterColor;
        // Dark mode swaps indices 0 and 1 of uiColors for background and foreground and uses the
        // odd button color indices. It also writes into answersRemainingColors[1], so other code
        // reading that table sees the change.
        if (isDarkMode)
        {
            textBg = controller.uiColors[1];
            textFg = controller.uiColors[0];
            inputBg = controller.buttonColors[1];
            buttonColor = controller.buttonColors[3];
            buttonDarkColor = controller.buttonColors[5];
            labelHintColor = controller.uiColors[4];
            cautionColor = controller.uiColors[6];
            betterColor = controller.uiColors[8];
            controller.answersRemainingColors[1] = controller.uiColors[1];
        }
        else
        {
            textBg = controller.uiColors[0];
            textFg = controller.uiColors[1];
            inputBg = controller.buttonColors[0];
            buttonColor = controller.buttonColors[2];
            buttonDarkColor = controller.buttonColors[4];
            labelHintColor = controller.uiColors[5];
            cautionColor = controller.uiColors[7];
            betterColor = controller.uiColors[9];
            controller.answersRemainingColors[1] = controller.uiColors[0];
        }
        // Question labels switch mode through their own methods rather than through the generic
        // coloring below.
        foreach (QuestionLabel item in controller.questionsPanel.GetComponentsInChildren<QuestionLabel>())
        {
            if (isDarkMode)
            {
                item.MakeDark();
            }
            else
            {
                item.MakeLight();
            }
        }
        List<GameObject> allPanels = new List<GameObject>();
        allPanels.AddRange(panels);
        allPanels.AddRange(controller.settingsPanels);
        foreach (GameObject panel in allPanels)
        {
            Image image = panel.GetComponent<Image>();
            image.color = textBg;
            Text[] texts = panel.gameObject.GetComponentsInChildren<Text>();
            // Only the Button search passes true, so inactive buttons are recolored too. The other
            // searches cover active objects only.
            Button[] buttons = panel.gameObject.GetComponentsInChildren<Button>(true);
            Toggle[] toggles = panel.gameObject.GetComponentsInChildren<Toggle>();
            InputField[] inputFields = panel.gameObject.GetComponentsInChildren<InputField>();
            Dropdown[] dropdowns = panel.gameObject.GetComponentsInChildren<Dropdown>();
            ScrollRect[] scrollRects = panel.gameObject.GetComponentsInChildren<ScrollRect>();
            foreach (Text text in texts)
            {
                Button associatedButton = text.transform.parent.gameObject.GetComponent<Button>();
                ScrollRect associatedScrollRect = text.transform.parent.gameObject.GetComponent<ScrollRect>();
                if (associatedButton)
                {
                    if (importantButtons.Contains(associatedButton))
                    {
                        text.color = betterColor;
                    }
                    else if (criticalButtons.Contains(associatedButton))
                    {
                       text.color = cautionColor;
                    }
                    else
                    {
                        text.color = labelHintColor;
                    }
                }
                else if (!associatedScrollRect)
                {
                    text.color = textFg;
                }
            }
            foreach (Button button in buttons)
            {
                if (importantButtons.Contains(button))
                {
                    button.GetComponent<Image>().color = buttonDarkColor;
                }
                else if (criticalButtons.Contains(button))
                {
                    button.GetComponent<Image>().color = buttonColor;
                }
                else
                {
                    button.GetComponent<Image>().color = inputBg;
                }
            }
            foreach (Toggle toggle in toggles)
            {
                Image[] toggleImages = toggle.gameObject.GetComponentsInChildren<Image>();
                foreach (Image toggleImage in toggleImages)
                {
                    toggleImage.color = inputBg;
                }
            }
            foreach (InputField inputField in inputFields)
            {
                inputField.GetComponent<Image>().color = inputBg;
            }
            foreach (Dropdown dropdown in dropdowns)
            {
                dropdown.GetComponent<Image>().color = inputBg;
                Image[] dropdownImages = dropdown.gameObject.GetComponentsInChildren<Image>();
                foreach (Image dropdownImage in dropdownImages)
                {
                    dropdownImage.color = inputBg;
                }
            }
            foreach (ScrollRect scrollRect in scrollRects)
            {
                scrollRect.GetComponent<Image>().color = inputBg;
                GridLayoutGroup contentGrid = scrollRect.GetComponentInChildren<GridLayoutGroup>();
                if (contentGrid)
                {
                    Image[] gridImages = contentGrid.GetComponentsInChildren<Image>();
                    foreach (Image gridImage in gridImages)
                    {
                        // Grid cells in scroll views take the panel background, except in
                        // submittedAnswersBox. There the cell background is kept and only its text
                        // is set, always to uiColors[1] whatever the mode.
                        if (scrollRect != submittedAnswersBox)
                        {
                            gridImage.color = textBg;
                        }
                        else
                        {
                            gridImage.GetComponentInChildren<Text>().color = controller.uiColors[1];
                        }
                    }
                }
            }
            // This loop sits inside the panel loop, so it runs once for each panel and sets the
            // same colors each time. Index 1 skips the first Image returned, which Unity takes
            // from the button's own object when it has one.
            foreach (Button button in settingsToggleButtons)
            {
                button.GetComponentsInChildren<Image>()[1].color = inputBg;
            }
        }
    }
}
