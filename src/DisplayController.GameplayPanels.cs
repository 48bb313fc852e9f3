/*
 * Builds and refreshes three panels of the display: the gameplay panel, the pregame panel and the
 * stats panel. Each Init method creates its elements once under the matching panel of
 * `controller`, placing them with fractions of the panel taken from `gameplayDefs`, and wires each
 * button to a controller or display method. Some buttons are also added to the `effectsButtons`,
 * `criticalButtons` or `importantButtons` lists. The Update methods run later and only toggle,
 * move or rebuild elements, so each needs its Init method to have run first. `UpdatePregamePanel`
 * destroys and recreates the per-team boxes and labels on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class DisplayController : MonoBehaviour
{
    public void InitGameplayPanel()
    {
        // Runs before anything below is created or appended to the button lists.
        ClearGameplayPanel();

        // Every element created in this method is parented to this transform.
        Transform panelTransform = this.controller.gameplayPanel.transform;

        // gameplay panel will have 6 columns
        int gameColumnCount = 6;

        // if the side bar is hidden... why did you do that?
        if(controller.settingsController.boolSettings["showSidebar"] == false)
        {
            // Fewer columns make each one wider: with a screenWidth of 1920, six columns give
            // numColumnX 320, while five give 384 (integer division).
            gameColumnCount -= 1;
        }

        // With screenWidth 1920 and six columns, numColumnX is 320, barColumnX is 160 and
        // barColumnY is (int)(320 / 1.5f) = 213.
        int numColumnX = screenWidth / gameColumnCount;
        // have the counter and timer fit into one column
        int barColumnX = numColumnX / 2;
        // The cast truncates toward zero, so 213.33 becomes 213.
        int barColumnY = (int)(numColumnX / 1.5f);
        // scale barRowSize depending on how many buttons you have...
        int barRowSize = Mathf.FloorToInt(topBarSize / 6);
        // If topBarSize is 300, barRowSize is 50, barY is (int)45.0 = 45 and barTextY is about
        // 21.43.
        int barY = (int)(barRowSize*0.9f);
        float barTextY = barY / 2.1f;

        // With numColumnX 320 and topBarSize 300 this gives about 246.15 by 85.71, and a font size
        // of about 50.4.
        Vector2 effectButtonsSize = new Vector2((numColumnX / 1.3f), (topBarSize / 3.5f));
        float effectButtonsFontSize = effectButtonsSize.y / 1.7f;

        // Dividing by 0.8 makes the large buttons 1.25 columns wide, so 400 when numColumnX is
        // 320.
        Vector2 largeButtonSize = new Vector2((numColumnX / .8f), (topBarSize / 2f));
        float largeButtonFontSize = largeButtonSize.y / 1.7f;

        // Two font sizes taken from screen height, so a 1080 screen gives 43 and 27 (integer
        // division).
        int sidebarLabelFontSize = screenHeight/25;
        int sidebarLabelFontSizeSmall = screenHeight/40;

        Vector2 answerBoxSize = new Vector2(numColumnX, (topBarSize / 3.5f));
        Vector2 timerCounterSize = new Vector2(barColumnY, barY);

        // currentBarX and currentBarY track a pixel cursor across the bar, while the elements
        // themselves are placed with the `gameplayDefs` fractions.
        int currentBarX = barColumnX;

        // ANSWER/INPUT FIELD
        this.answerBox = this.CreateUIElement<InputField>(this.controller.inputFieldPrefab, new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn, 1-gameplayDefs.topBarAltRow*3), new Vector2(gameplayDefs.topBarColumn*2*0.95f, gameplayDefs.topBarAltRow), panelTransform, null, gameplayDefs.topBarAltRow/1.5f);
        // Clearing the placeholder leaves the empty input blank. The box starts one column to the
        // right of the sidebar, three alt rows down, and is 0.95 of two columns wide.
        this.answerBox.placeholder.GetComponent<Text>().text = "";

        if(controller.settingsController.boolSettings["showSidebar"])
        {
            // The cursor moves past the sidebar column only when the sidebar is shown, which
            // matches the column count chosen above.
            currentBarX += numColumnX;
        }
        // WORDS COUNTER
        this.wordCountField = this.CreateUIElement<Text>(this.controller.infoLabelTextPrefab, new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarHalfColumn, 1-gameplayDefs.topBarAltRow), new Vector2(gameplayDefs.topBarColumn, gameplayDefs.topBarAltRow), panelTransform, null, gameplayDefs.topBarFieldFontSize, null, TextAnchor.UpperCenter);

        // Sits under the word counter in the same half-column slot, one topBarAltRow lower.
        this.incorrectField = this.CreateUIElement<Text>(this.controller.infoLabelTextPrefab, new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarHalfColumn, 1-gameplayDefs.topBarAltRow*2), new Vector2(gameplayDefs.topBarColumn, gameplayDefs.topBarAltRow), panelTransform, null, gameplayDefs.topBarFieldFontSize, null, TextAnchor.UpperCenter);

        currentBarX += numColumnX;
        // TIMER
        this.timeField = this.CreateUIElement<Text>(this.controller.infoLabelTextPrefab, new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn+gameplayDefs.topBarHalfColumn, 1-gameplayDefs.topBarAltRow), new Vector2(gameplayDefs.topBarColumn, gameplayDefs.topBarAltRow), panelTransform, null, gameplayDefs.topBarFieldFontSize, null, TextAnchor.UpperCenter);

        // Sits under the timer in the same half-column slot, one topBarAltRow lower.
        this.quizDescriptionField = this.CreateUIElement<Text>(this.controller.infoLabelTextPrefab, new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn+gameplayDefs.topBarHalfColumn, 1-gameplayDefs.topBarAltRow*2), new Vector2(gameplayDefs.topBarColumn, gameplayDefs.topBarAltRow), panelTransform, null, gameplayDefs.topBarFieldFontSize, null, TextAnchor.UpperCenter);

        currentBarX += numColumnX;

        // The pixel cursor starts half a bar row below the top of the screen.
        int currentBarY = screenHeight - barRowSize / 2;


        // The effect column is centred 2.5 top-bar columns past the sidebar. Row n sits at 1 +
        // halfEffectButtonRow - n * effectButtonRow, so with a row of 0.05 the six buttons are
        // centred at 0.975, 0.925, 0.875 and so on.
        this.toggleEffectsButtonsButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*2+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.halfEffectButtonRow-gameplayDefs.effectButtonRow),
            gameplayDefs.effectButtonSize, panelTransform,
            "Show Effects", gameplayDefs.effectButtonFontSize);
        // This toggle calls `ToggleEffectsButtons` rather than `ToggleEffect`, and it is not added
        // to `effectsButtons` below.
        this.toggleEffectsButtonsButton.onClick.AddListener(ToggleEffectsButtons);

        currentBarY -= barRowSize;

        this.toggleSpinningButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*2+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.halfEffectButtonRow-gameplayDefs.effectButtonRow*2),
            gameplayDefs.effectButtonSize, panelTransform,
            "Start Spinning", gameplayDefs.effectButtonFontSize);
        // Each listener is a delegate holding a fixed key, so this button always passes "spin" to
        // `ToggleEffect`.
        this.toggleSpinningButton.onClick.AddListener(
            delegate { ToggleEffect("spin"); }
        );


        currentBarY -= barRowSize;

        this.toggleFadingButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*2+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.halfEffectButtonRow-gameplayDefs.effectButtonRow*3),
            gameplayDefs.effectButtonSize, panelTransform,
            "Start Fading", gameplayDefs.effectButtonFontSize);
        this.toggleFadingButton.onClick.AddListener(
            delegate { ToggleEffect("fade"); }
        );

        currentBarY -= barRowSize;

        this.toggleBouncingButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*2+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.halfEffectButtonRow-gameplayDefs.effectButtonRow*4),
            gameplayDefs.effectButtonSize, panelTransform,
            "Start Bouncing", gameplayDefs.effectButtonFontSize);
        this.toggleBouncingButton.onClick.AddListener(
            delegate { ToggleEffect("bounce"); }
        );

        currentBarY -= barRowSize;

        this.toggleHoppingButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*2+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.halfEffectButtonRow-gameplayDefs.effectButtonRow*5),
            gameplayDefs.effectButtonSize, panelTransform,
            "Start Hopping", gameplayDefs.effectButtonFontSize);
        this.toggleHoppingButton.onClick.AddListener(
            delegate { ToggleEffect("hop"); }
        );

        this.toggleColorChangingButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*2+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.halfEffectButtonRow-gameplayDefs.effectButtonRow*6),
            gameplayDefs.effectButtonSize, panelTransform,
            "Start Changing Colors", gameplayDefs.effectButtonFontSize);
        this.toggleColorChangingButton.onClick.AddListener(
            delegate { ToggleEffect("colorchange"); }
        );

                // Only the five effect toggles go into `effectsButtons`; the "Show Effects" button
                // stays out of the list.
                this.effectsButtons.Add(this.toggleSpinningButton);
                this.effectsButtons.Add(this.toggleFadingButton);
                this.effectsButtons.Add(this.toggleBouncingButton);
        this.effectsButtons.Add(this.toggleHoppingButton);
        this.effectsButtons.Add(this.toggleColorChangingButton);

        // The cursor moves to the fourth column, where the large action buttons sit at x =
        // sideBarWidth + 3.5 columns.
        currentBarX += numColumnX;

        // REFRESH BUTTON
        this.refreshButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*3+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.topBarHalfAltRow-gameplayDefs.topBarAltRow),
            gameplayDefs.largeButtonSize, panelTransform,
            "Refresh", gameplayDefs.largeButtonFontSize);
        // Refresh is wired straight to the controller's `RefreshQuestions`.
        this.refreshButton.onClick.AddListener(this.controller.RefreshQuestions);

        // WORD SUMMARY BUTTON
        this.showWordsSummaryButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*3+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.topBarHalfAltRow-gameplayDefs.topBarAltRow),
            gameplayDefs.largeButtonSize, panelTransform,
            "Show Words", gameplayDefs.largeButtonFontSize);
        // This button has exactly the same position and size as `refreshButton`, one alt row down,
        // so the two occupy the same rectangle.
        this.showWordsSummaryButton.onClick.AddListener(this.ShowWordsSummaryPanel);

        // STATS SUMMARY BUTTON
        this.showStatsSummaryButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*3+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.topBarHalfAltRow-gameplayDefs.topBarAltRow*2),
            gameplayDefs.largeButtonSize, panelTransform,
            "Show Stats", gameplayDefs.largeButtonFontSize);
        // This button sits two alt rows down, at the same spot that `scrambleButton` uses below.
        this.showStatsSummaryButton.onClick.AddListener(this.ShowStatsSummaryPanel);

        this.scrambleButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*3+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.topBarHalfAltRow-gameplayDefs.topBarAltRow*2),
            gameplayDefs.largeButtonSize, panelTransform,
            "Shuffle", gameplayDefs.largeButtonFontSize);
        // Shuffle takes the same rectangle as `showStatsSummaryButton`.
        this.scrambleButton.onClick.AddListener(this.ScrambleAlphas);

        this.unscrambleButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*3+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.topBarHalfAltRow-gameplayDefs.topBarAltRow*3),
            gameplayDefs.largeButtonSize, panelTransform,
            "Unshuffle", gameplayDefs.largeButtonFontSize);
        // Unshuffle sits one alt row lower, three alt rows down.
        this.unscrambleButton.onClick.AddListener(this.UnscrambleAlphas);

        currentBarX += numColumnX;

        this.stopButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*4+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.topBarHalfAltRow-gameplayDefs.topBarAltRow),
            gameplayDefs.largeButtonSize, panelTransform,
            "Stop", gameplayDefs.largeButtonFontSize);
        // Stop uses the fifth column, at x = sideBarWidth + 4.5 top-bar columns, in the top row.
        this.stopButton.onClick.AddListener(this.controller.StopGame);

        // Stop is the only button this method adds to `criticalButtons`.
        this.criticalButtons.Add(this.stopButton);

        // The status label starts with no text and uses the large-button rectangle under Stop.
        // `VerticalWrapMode.Overflow` lets extra lines run past the bottom of that box instead of
        // being cut off.
        this.twitchStatusLabel = this.CreateUIElement<Text>(this.controller.infoLabelTextPrefab, new Vector2(gameplayDefs.sideBarWidth+gameplayDefs.topBarColumn*4+gameplayDefs.topBarHalfColumn, 1+gameplayDefs.topBarHalfAltRow-gameplayDefs.topBarAltRow*2), gameplayDefs.largeButtonSize, panelTransform, null, gameplayDefs.largeButtonFontSize, null, null, null, VerticalWrapMode.Overflow);

        // x is centred in the area to the right of the sidebar: with sideBarWidth 0.2 that gives
        // 0.4 + 0.2 = 0.6. The button sits at 0.3 of the height, with Continue below it at 0.15.
        this.playAgainButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2((1f - gameplayDefs.sideBarWidth) / 2f + gameplayDefs.sideBarWidth, 0.3f),
            gameplayDefs.extraLargeButtonSize, panelTransform,
            "Play Again", gameplayDefs.extraLargeButtonFontSize);
        this.playAgainButton.onClick.AddListener(this.controller.ReturnToPregame);

        // Play Again goes into `importantButtons`; Continue is not added to any list.
        this.importantButtons.Add(this.playAgainButton);
        this.continueButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            new Vector2((1f - gameplayDefs.sideBarWidth) / 2f + gameplayDefs.sideBarWidth, 0.15f),
            gameplayDefs.extraLargeButtonSize, panelTransform,
            "Continue", gameplayDefs.extraLargeButtonFontSize);
        this.continueButton.onClick.AddListener(this.controller.ContinueGame);

    }

    /// <summary>
    /// Needs `InitGameplayPanel` to have run, since it uses `answerBox` and `twitchStatusLabel`
    /// directly.
    /// </summary>
    public void UpdateGameplayPanel()
    {
        // In solo mode, typed answers go through `answerBox`, so it is shown and the Twitch label
        // is hidden.
        if (this.controller.isSolo)
        {
            this.answerBox.gameObject.SetActive(true);
            this.twitchStatusLabel.gameObject.SetActive(false);
        }
        else
        {
            // In any mode other than solo the answer box is hidden, and the Twitch label appears
            // only when its bool setting is on.
            this.answerBox.gameObject.SetActive(false);
            if(controller.settingsController.boolSettings["showTwitchStatusLabel"])
            {
                this.twitchStatusLabel.gameObject.SetActive(true);
                // The label text is refreshed only on the branch that makes it visible.
                RefreshTwitchStatusLabel();
            }
            else
            {
                this.twitchStatusLabel.gameObject.SetActive(false);
            }
        }

        // Word counts and the quiz description are updated on every call, whatever the branch.
        this.UpdateWordCounts();
        this.UpdateQuizDescription();
    }

    /// <summary>
    /// Creates the pregame elements once, keeping a primary and a secondary position for the Ready
    /// and Back buttons so that `UpdatePregamePanel` can move them between the two.
    /// </summary>
    public void InitPregamePanel()
    {
        Transform panelTransform = this.controller.pregamePanel.transform;

        // in general, positioning and sizing things via the Editor works better,
        // but these come from the old layout, and I don't want to have to manually
        // do it all over again... bad form, I know

        Vector2 titleTextPosition = new Vector2((screenWidth/2), screenHeight/1.5f);
        // With screenHeight 1080 this gives (1080 / 16) * 3 = 67 * 3 = 201, since the division is
        // integer.
        int titleTextFontSize = (screenHeight/16)*3;

        Vector2 textBoxSize = new Vector2(screenWidth/6, screenHeight/8);
        float textBoxPlaceholderSize = textBoxSize.y/2;

        // Placed at top centre (0.5, 0.9), a third of the width wide, with a font fraction of 4/70
        // (about 0.057). Horizontal overflow keeps the text on one line.
        this.loadQuestionsProgressLabel = this.CreateUIElement<Text>(this.controller.infoLabelTextPrefab, new Vector2(1/2f, 9/10f), new Vector2(3/9f, 1/8f), panelTransform, "Loading questions 0%", 4/70f, null, TextAnchor.MiddleCenter, HorizontalWrapMode.Overflow);
        titleTextPosition.y -= titleTextFontSize;

        this.readyButtonPosition = new Vector2(1/2f, 1/2f);
        // `Vector2` is a struct, so this keeps the value `startButtonPosition` has at this moment;
        // later changes to that field do not reach it.
        this.readyButtonSecondaryPosition = this.startButtonPosition;

        this.readyButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            this.readyButtonPosition,
            gameplayDefs.extraLargeButtonSize,
            panelTransform,
            "Ready!", gameplayDefs.extraLargeButtonFontSize);
        this.readyButton.onClick.AddListener(this.controller.StartGame);

        this.importantButtons.Add(this.readyButton);

        // Ready is created and then hidden straight away; `ShowReadyButton` reveals it later.
        this.HideReadyButton();
        titleTextPosition.y -= titleTextFontSize;

        // Back sits just below Ready, 1.1 button heights lower: with an extraLargeButtonSize.y of
        // 0.15, y is 0.5 - 0.165 = 0.335. Its secondary spot is near the bottom-left corner.
        this.pregameBackButtonPosition = new Vector2(1/2f, 1/2f-gameplayDefs.extraLargeButtonSize.y*1.1f);
        this.pregameBackButtonSecondaryPosition = new Vector2(1/12f, 1/12f);

        this.pregameBackButton = this.CreateUIElement<Button>(this.controller.buttonPrefab,
            this.pregameBackButtonPosition,
            gameplayDefs.extraLargeButtonSize,
            panelTransform,
            "Back", gameplayDefs.extraLargeButtonFontSize);
        // Back is wired to `GoBackToSetupPanel` on this class rather than to the controller.
        this.pregameBackButton.onClick.AddListener(GoBackToSetupPanel);
    }

    /// <summary>
    /// Rebuilds the team area from scratch on every call. Clearing the lists after `Destroy` keeps
    /// them from holding stale references, because Unity only removes the objects at the end of the
    /// frame.
    /// </summary>
    public void UpdatePregamePanel()
    {
        foreach(InputField box in this.teamTestBoxes)
        {
            Destroy(box.gameObject);
        }
        this.teamTestBoxes.Clear();

        foreach(Text label in this.teamTestLabels)
        {
            Destroy(label.gameObject);
        }
        this.teamTestLabels.Clear();

        if(controller.teamController.hasTeams)
        {
            // With teams, Ready and Back move to their secondary positions to make room for the
            // team columns.
            this.readyButton.GetComponent<UIElement>().Position = this.readyButtonSecondaryPosition;
            this.pregameBackButton.GetComponent<UIElement>().Position = this.pregameBackButtonSecondaryPosition;

            Transform panelTransform = this.controller.pregamePanel.transform;

            // numberOfTeams counts only active teams and sets the column index for the next one. A
            // fourth active team would be centred at 1.1667.
            int numberOfTeams = 0;
            foreach(Team team in this.controller.teamController.teams)
            {
                if(team.isActive)
                {
                    numberOfTeams++;
                    // Team columns are a third of the width, centred at (n-1)/3 + 1/6: the first
                    // active team gets 0.1667, the second 0.5, the third 0.8333. Inactive teams are
                    // skipped without using up a column.
                    float xPos = (1f/3f)*(numberOfTeams-1)+(1f/6f);
                    // Each box is about 0.267 wide, a little under the 1/3 column, and sits at y
                    // 0.3. Its initial text tells team members to send test messages in chat.
                    InputField testBox = this.CreateUIElement<InputField>(this.controller.inputFieldPrefab, new Vector2(xPos, 0.3f), new Vector2(0.26666668f, 0.25f), panelTransform, "Team members: enter test messages in chat", 1f/32f, null, TextAnchor.UpperLeft, null, VerticalWrapMode.Overflow);
                    // `MultiLineNewline` makes Enter insert a newline in the box instead of ending
                    // the edit.
                    testBox.lineType = InputField.LineType.MultiLineNewline;
                    this.teamTestBoxes.Add(testBox);
                        // The team keeps a reference to its box, while the list holds the same box
                        // so the next call can destroy it.
                        team.testBox = testBox;

                    // Under each box, at y 0.2, a label shows the team name and its members as
                    // returned by `GetMembersString`.
                    Text label = this.CreateUIElement<Text>(this.controller.infoLabelTextPrefab, new Vector2(xPos, 0.2f), new Vector2(0.26666668f, 0.2f), panelTransform, team.name+": "+team.GetMembersString(), 1f/32f, null, null, null, VerticalWrapMode.Overflow);

                    this.teamTestLabels.Add(label);
                }
            }
        }
        else
        {
            // Without teams, the primary positions are restored, so repeated calls can switch back
            // and forth between the two layouts.
            this.readyButton.GetComponent<UIElement>().Position = this.readyButtonPosition;
            this.pregameBackButton.GetComponent<UIElement>().Position = this.pregameBackButtonPosition;
        }
    }


    public void UpdateLoadQuestionsProgressLabel(int progress)
    {
        // The text is set through the `UIElement` component, so a progress of 42 shows as "Loading
        // questions 42%".
        this.loadQuestionsProgressLabel.GetComponent<UIElement>().DisplayText = "Loading questions "+progress.ToString()+"%";
    }

    public void UpdateDictionaryGenerationProgressLabel(int progress)
    {
        // This works the same way as the questions label, with the prefix "Generating word list:
        // ".
        this.dictionaryGenerationProgressLabel.GetComponent<UIElement>().DisplayText = "Generating word list: "+progress.ToString()+"%";
    }

    public void ShowReadyButton()
    {
        // Acts on the whole GameObject through `SetUIElementVisible`, not on the Button component.
        this.SetUIElementVisible(this.readyButton.gameObject);
    }

    public void HideReadyButton()
    {
        this.SetUIElementInvisible(this.readyButton.gameObject);
    }

    public void InitStatsPanel()
    {
        // Every stats element below is parented to `statsPanel`.
        Transform panelTransform = this.controller.statsPanel.transform;

        // the labels for the leaderboards

        // CORRECT ANSWERS LABEL
        this.submittedAnswersBoxLabel = this.CreateUIElement<Text>(
            this.controller.infoLabelTextPrefab,
            new Vector2(gameplayDefs.sideBarWidth/2, 1),
            new Vector2(gameplayDefs.leaderboardLabelWidth, gameplayDefs.leaderboardLabelHeight),
            panelTransform, "Answers", gameplayDefs.leaderboardLabelFontSize, null, TextAnchor.MiddleCenter);

        // ANSWER BOX
        this.submittedAnswersBox = this.CreateUIElement<ScrollRect>(this.controller.scrollViewPrefab,
            new Vector2(0, 1),
            new Vector2(gameplayDefs.leaderboardWidth, gameplayDefs.leaderboardHeight), panelTransform);
        // The scroll view gets the same cell size, spacing and padding values as the leaderboards.
        this.submittedAnswersBox.GetComponent<ScrollViewController>().InitCellValues(gameplayDefs.leaderboardCellSize, gameplayDefs.leaderboardCellSpacing, gameplayDefs.leaderboardTopPadding,gameplayDefs.leaderboardLeftPadding,gameplayDefs.leaderboardCellLeftPadding);
        // A `ScrollRectDragHandler` is added to the vertical scrollbar and given a reference back
        // to this controller.
        this.submittedAnswersBox.verticalScrollbar.gameObject.AddComponent<ScrollRectDragHandler>().displayController = this;

        // LEADERBOARDS
        // the correct answers leaderboard
        Vector2 cLeaderboardBoxUIPosition = new Vector2(0, (1f-gameplayDefs.sideBarRow));
        // One box size and one label size are shared by all three boards.
        Vector2 cLeaderboardBoxUISize = new Vector2(gameplayDefs.leaderboardWidth, gameplayDefs.leaderboardHeight);
        // Each label is centred half a label-width in from the left edge, at the same height as
        // its board.
        Vector2 cLeaderLabel1UIPosition = new Vector2(gameplayDefs.leaderboardLabelWidth/2, (1f-gameplayDefs.sideBarRow));
        Vector2 cLeaderboardLabelUISize = new Vector2(gameplayDefs.leaderboardLabelWidth, gameplayDefs.leaderboardLabelHeight);
        // Board k sits at 1 - k * sideBarRow, so with a sideBarRow of 0.25 the three boards start
        // at 0.75, 0.5 and 0.25.
        this.CreateLeaderboardBox(this.controller.correctLeaderboard, cLeaderboardBoxUIPosition,
                                  cLeaderboardBoxUISize, cLeaderLabel1UIPosition,
                                  cLeaderboardLabelUISize, gameplayDefs.leaderboardCellSize, gameplayDefs.leaderboardCellSpacing, panelTransform, "Leaderboard");

         // the incorrect answers leaderboard
        Vector2 iLeaderboardBoxUIPosition = new Vector2(0, (1f-gameplayDefs.sideBarRow*2));
        Vector2 iLeaderLabel1UIPosition = new Vector2(gameplayDefs.leaderboardLabelWidth/2, (1f-gameplayDefs.sideBarRow*2));

        // The incorrect-answers board, labelled "Nopeboard", uses the same sizes two rows down.
        this.CreateLeaderboardBox(this.controller.incorrectLeaderboard, iLeaderboardBoxUIPosition, cLeaderboardBoxUISize, iLeaderLabel1UIPosition, cLeaderboardLabelUISize, gameplayDefs.leaderboardCellSize, gameplayDefs.leaderboardCellSpacing, panelTransform, "Nopeboard");

        // the nice leaderboard, one row further down
        Vector2 nLeaderboardBoxUIPosition = new Vector2(0, (1f-gameplayDefs.sideBarRow*3));
        Vector2 nLeaderLabel1UIPosition = new Vector2(gameplayDefs.leaderboardLabelWidth/2, (1f-gameplayDefs.sideBarRow*3));

        // `niceLeaderboard` is labelled "Niceboard" and sits three rows down.
        this.CreateLeaderboardBox(this.controller.niceLeaderboard, nLeaderboardBoxUIPosition, cLeaderboardBoxUISize, nLeaderLabel1UIPosition, cLeaderboardLabelUISize, gameplayDefs.leaderboardCellSize, gameplayDefs.leaderboardCellSpacing, panelTransform, "Niceboard");

    }
}
