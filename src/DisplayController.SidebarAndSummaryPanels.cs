/*
 * Builds and lays out the sidebar stats panel and three summary panels: words summary, stats
 * summary and dictionaries. UpdateStatsPanel counts sidebar rows from solo mode, settings and
 * teams, stores that count in gameplayDefs and recalculates it, then stacks the submitted-answers
 * box, the correct, nope and nice boards and one new board per active team, one row lower each
 * time. The Init methods build each panel's controls and wire their listeners, mostly through
 * CreateUIElement with fractional sizes, while the stats summary panel uses Instantiate with pixel
 * values. Dictionary generation is started from the dictionaries panel, and
 * HandleDictionaryGenerationSuccess reports the result and refreshes the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DisplayController : MonoBehaviour
{
    /// <summary>
    /// Creates a scroll view and a centred title label under targetTransform, then gives the scroll
    /// view's ScrollViewController the cell size and spacing along with the shared leaderboard
    /// paddings from gameplayDefs. It then hands the box, the label, the label's height
    /// (tempLabelSize.y) and the title to targetLeaderboard, and returns the scroll view.
    /// </summary>
    public ScrollRect CreateLeaderboardBox(Leaderboard targetLeaderboard, Vector2 tempPosition, Vector2 tempSize, Vector2 tempLabelPosition, Vector2 tempLabelSize, Vector2 tempCellSize, Vector2 tempCellSpacing, Transform targetTransform, string tempTitle)
    {
        ScrollRect leaderboardScrollRect = CreateUIElement<ScrollRect>(prefab: controller.scrollViewPrefab, position: tempPosition, size: tempSize, parentTransform: targetTransform);
        // Cell values must be set on this scroll view's own controller, because each leaderboard
        // box gets a separate instance from the prefab.
        leaderboardScrollRect.GetComponent<ScrollViewController>().InitCellValues(tempCellSize: tempCellSize, tempCellSpacing: tempCellSpacing, tempTopPadding: gameplayDefs.leaderboardTopPadding, tempLeftPadding: gameplayDefs.leaderboardLeftPadding, tempCellLeftPadding: gameplayDefs.leaderboardCellLeftPadding);
        Text leaderboardLabel = CreateUIElement<Text>(prefab: controller.infoLabelTextPrefab, position: tempLabelPosition, size: tempLabelSize, parentTransform: targetTransform, fontSize: gameplayDefs.leaderboardLabelFontSize, textAnchor: TextAnchor.MiddleCenter);
        targetLeaderboard.SetLeaderboardBox(tempBox: leaderboardScrollRect);
        targetLeaderboard.SetTitleLabel(tempLabel: leaderboardLabel);
        targetLeaderboard.SetTitleLabelHeight(tempTitleLabelHeight: tempLabelSize.y);
        targetLeaderboard.SetTitle(tempTitle: tempTitle);
        return leaderboardScrollRect;
    }

    public void UpdateStatsPanel()
    {
        // Sidebar visibility is only switched while the game state is Game. In any other state the
        // panel keeps whatever visibility it had, but the row count and layout below are still
        // recalculated.
        if (controller.gameStateController.currentGameState == GameState.Game)
        {
            if (controller.settingsController.boolSettings["showSidebar"])
            {
                ShowStatsPanel();
            }
            else
            {
                HideStatsPanel();
            }
        }
        // Solo mode always uses exactly one row, whatever the settings. Otherwise one row is
        // counted per enabled box or board, plus teamCount rows. For example, with the answers box
        // on, two teams, the leaderboard on, the nopeboard off and the niceboard on, the count is
        // 1 + 2 + 1 + 0 + 1 = 5.
        int rowCount = 0;
        if (controller.isSolo)
        {
            rowCount = 1;
        }
        else
        {
            if (controller.settingsController.boolSettings["showSubmittedAnswersBox"]) {rowCount++;}
            // With teams, each team takes a row as well as the correct, nope and nice boards that
            // are shown below.
            if (controller.teamController.hasTeams)
            {
                rowCount += controller.teamController.teamCount;
            }
            if (controller.settingsController.boolSettings["showLeaderboard"]) {rowCount++;}
            if (controller.settingsController.boolSettings["showNopeboard"]) {rowCount++;}
            if (controller.settingsController.boolSettings["showNiceboard"]) {rowCount++;}
        }
        // The row count is stored before CalculateValues runs. Every gameplayDefs size read from
        // here on, such as sideBarRow and the leaderboard heights, is read after that
        // recalculation.
        gameplayDefs.SideBarRowCount = rowCount;
        gameplayDefs.CalculateValues();
        UIElement statsPanelUIElement = controller.statsPanel.GetComponent<UIElement>();
        statsPanelUIElement.Init(controller);
        statsPanelUIElement.ignoreChildText = true;
        // x is half of sideBarWidth and y is 0.5 while the size is sideBarWidth by 1, which fits
        // an element placed by its centre that spans from x 0 to sideBarWidth over the full
        // height.
        statsPanelUIElement.Position = new Vector2((gameplayDefs.sideBarWidth / 2f), 0.5f);
        statsPanelUIElement.Size = new Vector2(gameplayDefs.sideBarWidth, 1f);
        // UpdateStatsPanel can run many times, and this check stops the same panel from being
        // added to resizableUIElements more than once.
        if (!resizableUIElements.Contains(statsPanelUIElement))
                {
                    resizableUIElements.Add(statsPanelUIElement);
                }
        Transform statsPanelTransform = controller.statsPanel.transform;
        UIElement submittedAnswersBoxUIElement = submittedAnswersBox.GetComponent<UIElement>();
        UIElement submittedAnswersBoxLabelUIElement = submittedAnswersBoxLabel.GetComponent<UIElement>();
        // In solo mode only the submitted-answers box can show, and all three boards are hidden.
        // If that box is also turned off, the method returns early with nothing visible in the
        // sidebar.
        if (controller.isSolo)
        {
            SetUIElementVisible(submittedAnswersBox.gameObject);
            SetUIElementVisible(submittedAnswersBoxLabel.gameObject);
            // The box sits at y = 1 - singleLabelHeight with the same height, so it fills
            // everything below the single label. For example, a singleLabelHeight of 0.05 gives a
            // box at y 0.95 with height 0.95, and a label centred at y 0.975.
            submittedAnswersBoxUIElement.Position = new Vector2(0, 1 - gameplayDefs.leaderboardSingleLabelHeight);
            submittedAnswersBoxUIElement.Size = new Vector2(gameplayDefs.leaderboardWidth, (1 - gameplayDefs.leaderboardSingleLabelHeight) );
            submittedAnswersBoxLabelUIElement.Position = new Vector2(gameplayDefs.leaderboardLabelWidth / 2f, 1 - gameplayDefs.leaderboardSingleLabelHeight / 2f);
            submittedAnswersBoxLabelUIElement.Size = new Vector2(gameplayDefs.leaderboardLabelWidth, gameplayDefs.leaderboardSingleLabelHeight);
            submittedAnswersBoxLabelUIElement.FontSize = gameplayDefs.leaderboardSingleLabelFontSize;
            controller.correctLeaderboard.Hide();
            controller.incorrectLeaderboard.Hide();
            controller.niceLeaderboard.Hide();
            if (!controller.settingsController.boolSettings["showSubmittedAnswersBox"])
            {
                SetUIElementInvisible(submittedAnswersBox.gameObject);
                SetUIElementInvisible(submittedAnswersBoxLabel.gameObject);
                return;
            }
        }
        else
        {
            // The running y starts one row above the top slot (1 - labelHeight + sideBarRow).
            // Every element that is shown subtracts sideBarRow before using the position, so the
            // first one lands at 1 - labelHeight. For example, with labelHeight 0.04 and
            // sideBarRow 0.2, the start is 1.16, the first shown element is at 0.96 and the next
            // is at 0.76.
            Vector2 leaderboardPosition = new Vector2(0, 1 - gameplayDefs.leaderboardLabelHeight + gameplayDefs.sideBarRow);
            Vector2 leaderboardSize = new Vector2(gameplayDefs.sideBarWidth, gameplayDefs.leaderboardHeight);
            // The label's y is offset by half a label height from the same running value, so each
            // label moves down together with its box.
            Vector2 leaderboardLabelPosition = new Vector2(gameplayDefs.sideBarWidth / 2f, 1 - gameplayDefs.leaderboardLabelHeight / 2f + gameplayDefs.sideBarRow);
            Vector2 leaderboardLabelSize = new Vector2(gameplayDefs.leaderboardLabelWidth, gameplayDefs.leaderboardLabelHeight);

            if (controller.settingsController.boolSettings["showSubmittedAnswersBox"])
            {
                SetUIElementVisible(submittedAnswersBox.gameObject);
                SetUIElementVisible(submittedAnswersBoxLabel.gameObject);
                // A row count of 1 here means there are no teams and no boards, so the box takes
                // the full-height single-label layout, the same as in solo mode.
                if (gameplayDefs.SideBarRowCount == 1)
                {
                    submittedAnswersBoxUIElement.Position = new Vector2(0f, 1f - gameplayDefs.leaderboardSingleLabelHeight);
                    submittedAnswersBoxUIElement.Size = new Vector2(gameplayDefs.leaderboardWidth, (1f - gameplayDefs.leaderboardSingleLabelHeight));
                    submittedAnswersBoxLabelUIElement.Position = new Vector2(gameplayDefs.leaderboardLabelWidth / 2f, 1f - gameplayDefs.leaderboardSingleLabelHeight / 2f);
                    submittedAnswersBoxLabelUIElement.Size = new Vector2(gameplayDefs.leaderboardLabelWidth, gameplayDefs.leaderboardSingleLabelHeight);
                    submittedAnswersBoxLabelUIElement.FontSize = gameplayDefs.leaderboardSingleLabelFontSize;
                }
                else
                {
                    // With other rows present, the box takes the first slot and moves the running
                    // positions down one row for the boards after it.
                    leaderboardPosition.y -= gameplayDefs.sideBarRow;
                    leaderboardLabelPosition.y -= gameplayDefs.sideBarRow;
                    submittedAnswersBoxUIElement.Position = leaderboardPosition;
                    submittedAnswersBoxUIElement.Size = leaderboardSize;
                    submittedAnswersBoxLabelUIElement.Position = leaderboardLabelPosition;
                    submittedAnswersBoxLabelUIElement.Size = leaderboardLabelSize;
                    submittedAnswersBoxLabelUIElement.FontSize = gameplayDefs.leaderboardLabelFontSize;
                }
            }
            else
            {
                SetUIElementInvisible(submittedAnswersBox.gameObject);
                SetUIElementInvisible(submittedAnswersBoxLabel.gameObject);
            }
            // Each enabled board takes the next slot below, and a hidden board takes no row, in
            // line with how the row count was built. The order from the top down is answers box,
            // leaderboard, nopeboard, niceboard, then the teams.
            if (controller.settingsController.boolSettings["showLeaderboard"])
            {
                leaderboardPosition.y -= gameplayDefs.sideBarRow;
                leaderboardLabelPosition.y -= gameplayDefs.sideBarRow;
                controller.correctLeaderboard.Show();
                UIElement correctLeaderboardBoxUIElement = controller.correctLeaderboard.leaderboardBox.GetComponent<UIElement>();
                UIElement correctLeaderboardTitleLabelUIElement = controller.correctLeaderboard.titleLabel.GetComponent<UIElement>();
                correctLeaderboardBoxUIElement.Position = leaderboardPosition;
                correctLeaderboardBoxUIElement.Size = leaderboardSize;
                correctLeaderboardTitleLabelUIElement.Position = leaderboardLabelPosition;
                correctLeaderboardTitleLabelUIElement.Size = leaderboardLabelSize;
                correctLeaderboardTitleLabelUIElement.FontSize = gameplayDefs.leaderboardLabelFontSize;
            }
            else
            {
                controller.correctLeaderboard.Hide();
            }
            if (controller.settingsController.boolSettings["showNopeboard"])
            {
                leaderboardPosition.y -= gameplayDefs.sideBarRow;
                leaderboardLabelPosition.y -= gameplayDefs.sideBarRow;
                controller.incorrectLeaderboard.Show();
                UIElement incorrectLeaderboardBoxUIElement = controller.incorrectLeaderboard.leaderboardBox.GetComponent<UIElement>();
                UIElement incorrectLeaderboardTitleLabelUIElement = controller.incorrectLeaderboard.titleLabel.GetComponent<UIElement>();
                incorrectLeaderboardBoxUIElement.Position = leaderboardPosition;
                incorrectLeaderboardBoxUIElement.Size = leaderboardSize;
                incorrectLeaderboardTitleLabelUIElement.Position = leaderboardLabelPosition;
                incorrectLeaderboardTitleLabelUIElement.Size = leaderboardLabelSize;
                incorrectLeaderboardTitleLabelUIElement.FontSize = gameplayDefs.leaderboardLabelFontSize;
            }
            else
            {
                controller.incorrectLeaderboard.Hide();
            }
            if (controller.settingsController.boolSettings["showNiceboard"])
            {
                leaderboardPosition.y -= gameplayDefs.sideBarRow;
                leaderboardLabelPosition.y -= gameplayDefs.sideBarRow;
                controller.niceLeaderboard.Show();
                UIElement niceLeaderboardBoxUIElement = controller.niceLeaderboard.leaderboardBox.GetComponent<UIElement>();
                UIElement niceLeaderboardTitleLabelUIElement = controller.niceLeaderboard.titleLabel.GetComponent<UIElement>();
                niceLeaderboardBoxUIElement.Position = leaderboardPosition;
                niceLeaderboardBoxUIElement.Size = leaderboardSize;
                niceLeaderboardTitleLabelUIElement.Position = leaderboardLabelPosition;
                niceLeaderboardTitleLabelUIElement.Size = leaderboardLabelSize;
                niceLeaderboardTitleLabelUIElement.FontSize = gameplayDefs.leaderboardLabelFontSize;
            }
            else
            {
                controller.niceLeaderboard.Hide();
            }

            // Only active teams get a board. Each one is a new Leaderboard with new UI objects
            // created on this call; it is added to controller.teamLeaderboards and stored on its
            // team, one row below the previous element.
            if (controller.teamController.hasTeams)
            {
                foreach (Team tempTeam in controller.teamController.teams)
                {
                    if (tempTeam.isActive)
                    {
                        leaderboardPosition.y -= gameplayDefs.sideBarRow;
                        leaderboardLabelPosition.y -= gameplayDefs.sideBarRow;
                        // Team boards use the controller's leaderboardEntryCount and are flagged
                        // as team leaderboards, with the team passed in.
                        Leaderboard leaderboard = new Leaderboard(tempEntryCount: controller.leaderboardEntryCount,tempController: controller,tempIsTeamLeaderboard: true,tempTeam: tempTeam);
                        ScrollRect tempTeamLeaderboard = CreateLeaderboardBox(
                            targetLeaderboard: leaderboard,
                            tempPosition: leaderboardPosition,
                            tempSize: leaderboardSize,
                            tempLabelPosition: leaderboardLabelPosition,
                            tempLabelSize: leaderboardLabelSize,
                            tempCellSize: gameplayDefs.leaderboardCellSize,
                            tempCellSpacing: gameplayDefs.leaderboardCellSpacing,
                            targetTransform: statsPanelTransform,
                            tempTitle: tempTeam.name);
                        controller.teamLeaderboards.Add(leaderboard);
                        tempTeam.leaderboard = leaderboard;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the words summary panel: a Show All button and a Close button at the lower right, a
    /// padded scrolling definition box, and a five-column scrolling grid for the words at the top.
    /// </summary>
    public void InitWordsSummaryPanel()
    {
        Transform parentTransform = controller.wordsSummaryPanel.transform;
        showAllWordsSummaryPanelButton = CreateUIElement<Button>(
            prefab: controller.buttonPrefab,
            position: new Vector2(0.9166667f,0.13125f),
            size: new Vector2(0.125f,0.0625f),
            parentTransform: parentTransform,
            displayText: "Show All",
            fontSize: 0.03125f
        );
        showAllWordsSummaryPanelButton.onClick.AddListener(
            () =>
            {
                // Counts the words in the pending questions. At or above SHOW_ALL_WORDS_LIMIT it
                // asks for confirmation first: Yes adds the list and hides the button, while No
                // only closes the dialog. Below the limit it adds the list right away.
                int wordCount = controller.getWordCountFromList(controller.pendingQuestions);
                if (wordCount >= SHOW_ALL_WORDS_LIMIT)
                {
                    UpdateDialogBox("There are " + wordCount.ToString() + " words to show. This might take a while. Proceed?","Yes","No",() => {
                        AddListToWordsSummaryBox(controller.pendingQuestions,"pending");
                        SetUIElementInvisible(showAllWordsSummaryPanelButton.gameObject);
                    },() => {HideDialogBoxPanel();});
                    ShowDialogBoxPanel();
                    // Returning here means nothing is added until Yes is pressed in the dialog.
                    return;
                }
                AddListToWordsSummaryBox(controller.pendingQuestions,"pending");
                // Hiding the button after the list is added keeps it from being pressed again to
                // add the same pending list a second time.
                SetUIElementInvisible(showAllWordsSummaryPanelButton.gameObject);
            }
        );
        closeWordsSummaryPanelButton = CreateUIElement<Button>(
            prefab: controller.buttonPrefab,
            position: new Vector2(0.9166667f,0.0625f),
            size: new Vector2(0.125f,0.0625f),
            parentTransform: parentTransform,
            displayText: "Close",
            fontSize: 0.03125f
        );
        // Close uses the method directly as the listener and passes no arguments.
        closeWordsSummaryPanelButton.onClick.AddListener(HideWordsSummaryPanel);

        definitionBoxScrollView = CreateUIElement<ScrollRect>(
            prefab: controller.scrollableTextPrefab,
            position: new Vector2(0,0.2f),
            size: new Vector2(0.85f,0.2f),
            parentTransform: parentTransform,
            fontSize: 0.04f
        );
        // All scroll views built in this file get a scroll sensitivity of 80.
        definitionBoxScrollView.scrollSensitivity = 80;
        // definitionText is the first Text found in the scroll view's children. The padding is set
        // before ResetDefinitionText fills in the starting text.
        definitionText = definitionBoxScrollView.GetComponentInChildren<Text>();
        FloatPadding definitionPadding = new FloatPadding(0.01f,0.01f,0.01f,0.01f);
        definitionBoxScrollView.GetComponent<ScrollableTextController>().InitPadding(definitionPadding);
        ResetDefinitionText();

        wordsSummaryBox = CreateUIElement<ScrollRect>(
            prefab: controller.scrollViewPrefab,
            position: new Vector2(0,1f),
            size: new Vector2(1f,0.8f),
            parentTransform: parentTransform
        );
        wordsSummaryBox.scrollSensitivity = 80;
        wordsSummaryLayout = wordsSummaryBox.GetComponentInChildren<GridLayoutGroup>();
        // Five columns of 0.2-wide cells fill the box's width of 1. The grid keeps the same
        // paddings as the leaderboards.
        wordsSummaryBox.GetComponent<ScrollViewController>().InitCellValues(tempCellSize: new Vector2(0.2f,0.05f),tempCellSpacing: new Vector2(0.00083333335f,0.00083333335f), tempTopPadding: gameplayDefs.leaderboardTopPadding, tempLeftPadding: gameplayDefs.leaderboardLeftPadding, tempCellLeftPadding: gameplayDefs.leaderboardCellLeftPadding);
        // A fixed column count keeps words five per row, however many are added.
        wordsSummaryLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        wordsSummaryLayout.constraintCount = 5;
    }

    /// <summary>
    /// Unlike the other panels, this one is placed in pixels from screenWidth and screenHeight.
    /// showSessionStats is reset to false, so the panel starts on quiz stats, and the toggle
    /// button's label names the mode a click will switch to.
    /// </summary>
    public void InitStatsSummaryPanel()
    {
        showSessionStats = false;
        Transform parentTransform = controller.statsSummaryPanel.transform;
        closeStatsSummaryPanelButton = Instantiate(controller.buttonPrefab);
        // Position and size are set before SetParent. Unity's SetParent keeps the world position
        // by default, so these pixel coordinates stay as set.
        closeStatsSummaryPanelButton.transform.position = saveButtonPosition;
        closeStatsSummaryPanelButton.GetComponent<RectTransform>().sizeDelta = saveButtonSize;
        closeStatsSummaryPanelButton.transform.SetParent(parentTransform);
        closeStatsSummaryPanelButton.onClick.AddListener(HideStatsSummaryPanel);
        SetButtonText(closeStatsSummaryPanelButton,"Close");
        SetButtonFontSize(closeStatsSummaryPanelButton,saveButtonFontSize);
        toggleStatsSummaryTypeButton = Instantiate(controller.buttonPrefab);
        // The toggle sits 1.1 button widths to the left of Close, which leaves a gap of a tenth of
        // a width. For example, a saveButtonSize.x of 200 places it 220 pixels to the left.
        toggleStatsSummaryTypeButton.transform.position = saveButtonPosition - new Vector2(saveButtonSize.x * 1.1f,0);
        toggleStatsSummaryTypeButton.GetComponent<RectTransform>().sizeDelta = saveButtonSize;
        toggleStatsSummaryTypeButton.transform.SetParent(parentTransform);
        // The label is changed for the current mode before the flag flips. For example, with
        // showSessionStats false, a click sets the label to "Show Quiz Stats", sets the flag to
        // true and redraws with session stats.
        toggleStatsSummaryTypeButton.onClick.AddListener(() => {
            if (showSessionStats)
            {
                SetButtonText(toggleStatsSummaryTypeButton,"Show Session Stats");
            }
            else
            {
                SetButtonText(toggleStatsSummaryTypeButton,"Show Quiz Stats");
            }
            showSessionStats = !showSessionStats;
            ShowStatsSummaryPanel();
        });
        SetButtonText(toggleStatsSummaryTypeButton,"Show Session Stats");
        // Uses 70 percent of the save button's font size, truncated to an int, so a size of 30
        // becomes 21.
        SetButtonFontSize(toggleStatsSummaryTypeButton, (int)(saveButtonFontSize * 0.7f));
        // The player stats box covers the left half at full height, with four columns each a
        // quarter of its width and rows a twentieth of the screen height. For example, at
        // 1920x1080 the box is 960x1080 and each cell is 240x54.
        Vector2 playerStatsSummaryBoxSize = new Vector2(screenWidth / 2, screenHeight);
        playerStatsSummaryBox = Instantiate(controller.scrollViewPrefab);
        playerStatsSummaryBox.scrollSensitivity = 80;
        playerStatsSummaryBox.transform.position = new Vector2(0, screenHeight);
        playerStatsSummaryBox.GetComponent<RectTransform>().sizeDelta = playerStatsSummaryBoxSize;
        playerStatsSummaryBox.GetComponent<Image>().color = new Color(0, 0, 0);
        playerStatsSummaryLayout = playerStatsSummaryBox.GetComponentInChildren<GridLayoutGroup>();
        playerStatsSummaryLayout.cellSize = new Vector2((playerStatsSummaryBoxSize.x / 4f),screenHeight / 20);
        playerStatsSummaryLayout.spacing = new Vector2(1,1);
        playerStatsSummaryLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        playerStatsSummaryLayout.constraintCount = 4;
        playerStatsSummaryBox.transform.SetParent(parentTransform);
        statsSummaryText = Instantiate(controller.infoLabelTextPrefab);
        // The summary text is centred on the right half (x at 0.75 of the width) and raised a
        // tenth of the height above the middle. It is half the screen wide and 0.8 of it tall,
        // with a font 4 percent of the height, so 43 at a height of 1080.
        statsSummaryText.transform.position = new Vector2(screenWidth * 0.75f,screenHeight / 2 + screenHeight / 10);
        statsSummaryText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(screenWidth / 2,screenHeight * 0.8f);
        statsSummaryText.alignment = TextAnchor.UpperLeft;
        statsSummaryText.fontSize = (int)(screenHeight * 0.04f);
        statsSummaryText.transform.SetParent(parentTransform);
    }

    /// <summary>
    /// Builds the word lists panel: a five-column list of dictionaries on the left, and on the
    /// right a form with a name, a path with a file chooser, and lexicon symbols, plus an add
    /// button and labels for the file format and the progress. It ends with LoadDictionariesPanel,
    /// which fills the list.
    /// </summary>
    public void InitDictionariesPanel()
    {
        Transform parentTransform = controller.dictionariesPanel.transform;

        closeDictionariesPanelButton = CreateUIElement<Button>(
            prefab: controller.buttonPrefab,
            position: new Vector2(0.9166667f,0.0625f),
            size: new Vector2(0.125f,0.0625f),
            parentTransform: parentTransform,
            displayText: "Close",
            fontSize: 0.03125f
        );
        closeDictionariesPanelButton.onClick.AddListener(HideDictionariesPanel);
        dictionariesSummaryBox = CreateUIElement<ScrollRect>(
            prefab: controller.scrollViewPrefab,
            position: new Vector2(0,0.9f),
            size: new Vector2(2f/3f,10/12f),
            parentTransform: parentTransform
        );
        dictionariesSummaryLayout = dictionariesSummaryBox.GetComponentInChildren<GridLayoutGroup>();
        dictionariesSummaryBox.scrollSensitivity = 80;
        dictionariesSummaryLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        dictionariesSummaryLayout.constraintCount = 5;
        // Five cells 4/30 wide add up to 2/3, the width of the box.
        dictionariesSummaryBox.GetComponent<ScrollViewController>().InitCellValues(tempCellSize: new Vector2( 4/30f, 0.05f), tempCellSpacing: new Vector2(0.001f, 0.001f), tempTopPadding: gameplayDefs.leaderboardTopPadding, tempLeftPadding: gameplayDefs.leaderboardLeftPadding, tempCellLeftPadding: gameplayDefs.leaderboardCellLeftPadding);
        CreateUIElement<Text>(
            prefab: controller.infoLabelTextPrefab,
            position: new Vector2(0.5f, 0.9375f),
            size: new Vector2(0.5f, 0.125f),
            parentTransform: parentTransform,
            displayText: "Word Lists",
            fontSize: 0.0625f
        );
        CreateUIElement<Text>(
            prefab: controller.infoLabelTextPrefab,
            position: new Vector2(11/12f, 23/24f),
            size: new Vector2(1/3f, 1/6f),
            parentTransform: parentTransform,
            displayText: "Add a word list",
            fontSize: 0.05f
        );
        dictionaryFileFormatLabel = CreateUIElement<Text>(
            prefab: controller.infoLabelTextPrefab,
            position: new Vector2(10/12f, 0.625f),
            size: new Vector2(1/4f, 1/6f),
            parentTransform: parentTransform,
            displayText: DatabaseController.dictionaryFileFormatText,
            fontSize: 0.02f
        );
        // The progress label starts empty, and HandleDictionaryGenerationSuccess clears it again
        // when generation fails.
        dictionaryGenerationProgressLabel = CreateUIElement<Text>(
            prefab: controller.infoLabelTextPrefab,
            position: new Vector2(11/12f, 1/3f),
            size: new Vector2(1/3f,1/6f),
            parentTransform: parentTransform,
            displayText: "",
            fontSize: 0.03f
        );
        dictionaryNameBox = CreateUIElement<InputField>(
            prefab: controller.inputFieldPrefab,
            position: new Vector2(7/9f, 5/6f),
            size: new Vector2(0.2f,49f/840f),
            parentTransform: parentTransform,
            fontSize: 0.037916664f
        );
        dictionaryNameBox.GetComponent<InputFieldController>().InitPlaceholderText(text: "Name for this word list",targetFontSize: 0.014583333f);
        dictionaryPathBox = CreateUIElement<InputField>(
            prefab: controller.inputFieldPrefab,
            position: new Vector2(7/9f, 3/4f),
            size: new Vector2(0.2f,49f/840f),
            parentTransform: parentTransform,
            fontSize: 0.037916664f
        );
        dictionaryPathBox.GetComponent<InputFieldController>().InitPlaceholderText(text: "Full path to word list file",targetFontSize: 0.014583333f);
        showLoadDictionaryFileDialogButton = CreateUIElement<Button>(
            prefab: controller.buttonPrefab,
            position: new Vector2(0.9255555f, 3/4f),
            size: new Vector2(0.105f,49f/840f),
            parentTransform: parentTransform,
            displayText: "Choose File",
            fontSize: 0.032083333f
        );
        // The file browser is reached through the controller. UpdateDictionaryPathBox is the
        // public way to put a path into the path box.
        showLoadDictionaryFileDialogButton.onClick.AddListener(() => controller.fileBrowserController.ShowLoadDictionaryFileDialog());
        additionalLexiconSymbolsBox = CreateUIElement<InputField>(
            prefab: controller.inputFieldPrefab,
            position: new Vector2(7/9f, 1/2f),
            size: new Vector2(0.2f,49f/840f),
            parentTransform: parentTransform,
            fontSize: 0.037916664f
        );
        additionalLexiconSymbolsBox.GetComponent<InputFieldController>().InitPlaceholderText(text: "Lexicon symbols present in file",targetFontSize: 0.014583333f);
        addDictionaryButton = CreateUIElement<Button>(
            prefab: controller.buttonPrefab,
            position: new Vector2(5/6f, 5f/12f),
            size: new Vector2(0.15f,49f/840f),
            parentTransform: parentTransform,
            displayText: "Add Word List",
            fontSize: 0.032083333f
        );
        addDictionaryButton.onClick.AddListener(() => {
            // Clicks are ignored while the generator is working, so no second generation can start
            // during one that is already running, and no message is shown.
            if (!controller.databaseController.dictionaryGeneratorIsWorking)
            {
                string dictionaryName = dictionaryNameBox.text;
                // An empty name shows a dialog and stops. The name isn't trimmed, so a name made
                // only of spaces still passes.
                if (dictionaryName == "") {UpdateDialogBox("Enter a name for this word list","OK");ShowDialogBoxPanel();return;}

                // The lexicon, custom flag and probabilities flag are fixed here rather than taken
                // from the panel.
                string dictionaryLexicon = "";
                bool isCustom = true;
                string path = dictionaryPathBox.text;
                // Removes every double and single quote, so a path pasted with surrounding quotes
                // becomes a bare path. Any apostrophe inside the path is removed as well.
                path = path.Replace("\"",string.Empty);
                path = path.Replace("'",string.Empty);
                // The empty check runs after the quotes are stripped, so a path made only of quote
                // marks counts as empty.
                if (path == "") {UpdateDialogBox("Enter a path to the word list text file","OK");ShowDialogBoxPanel();return;}

                bool fileHasProbabilities = false;
                // Commas and spaces are dropped, and each remaining character becomes one symbol;
                // for example, "é, ñ" gives ['é','ñ']. Repeated characters are kept, and an empty
                // box gives an empty list.
                List<char> additionalDictionaryLexiconSymbols = new List<char>(additionalLexiconSymbolsBox.text.Replace(",",string.Empty).Replace(" ",string.Empty).ToCharArray());
                controller.databaseController.GenerateDictionary(dictionaryName: dictionaryName,dictionaryLongName: dictionaryLexicon,isCustom: isCustom,filePath: path,fileHasProbabilities: fileHasProbabilities,additionalLexiconChars: additionalDictionaryLexiconSymbols);
            }
        });
        LoadDictionariesPanel();
    }

    public void UpdateDictionaryPathBox(string tempPath)
    {
        dictionaryPathBox.text = tempPath;
    }

    /// <summary>
    /// Shows the result, for example "Dictionary added successfully! 5000 words added." for 5000
    /// words. It then reloads the controller's dictionaries before the dropdown and the panel list,
    /// and clears the three inputs on both success and failure.
    /// </summary>
    public void HandleDictionaryGenerationSuccess(bool success, int wordCount)
    {
        string message = success ? "Dictionary added successfully! " + wordCount.ToString() + " words added." : "Dictionary not added.";
        UpdateDialogBox(message,"OK");
        ShowDialogBoxPanel();
        controller.LoadDictionaries();
        LoadDictionaryDropdownOptions();
        LoadDictionariesPanel();
        UpdateDictionaryPathBox("");
        dictionaryNameBox.text = "";
        additionalLexiconSymbolsBox.text = "";
        // Tries are deleted and rebuilt only after a success. The progress label is cleared only
        // after a failure, so after a success it keeps the last text written to it.
        if (success) {controller.trieController.DeleteAndRegenerateTries();}
        if (!success) {dictionaryGenerationProgressLabel.text = "";}
    }
}
