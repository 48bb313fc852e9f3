/*
 * Builds the settings panel and its five subpanels at runtime, filling each child of
 * controller.settingsPanels by index: 0 gameplay, 1 word effects, 2 graphics/layout, with the
 * resolution and scoring tabs pointing at 3 and 4. InitSettingsPanel runs the subpanel builders
 * first, hides them all and shows subpanel 0. It then adds a title, a row of five tab buttons that
 * each swap the visible subpanel and mark themselves selected, and a Save/Close button. Controls
 * are created through CreateUIElement and the CreateSettings… helpers with position, size and font
 * values between 0 and 1. Initial states are read from controller fields and
 * settingsController.boolSettings, and the text boxes are also recorded in tabbableSettingsInputs.
 */
using System;
using System.Data.SQLite;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SimpleFileBrowser;

public partial class DisplayController : MonoBehaviour
{
  /// <summary>
  /// Instantiates buttonPrefab and sets its position before parenting. Unity's one-argument
  /// SetParent keeps the world position, so tempPosition stays in world space rather than becoming
  /// an offset from targetTransform.
  /// </summary>
  public Button CreateButton(Vector2 tempPosition, Vector2 tempSize, Transform targetTransform, string tempText, int tempFontSize)
  {
    Button newButton = Instantiate(controller.buttonPrefab);
    newButton.transform.position = tempPosition;
    newButton.transform.GetComponent<RectTransform>().sizeDelta = tempSize;
    newButton.transform.SetParent(targetTransform);
    SetButtonText(newButton, tempText);
    SetButtonFontSize(newButton, tempFontSize);
    return newButton;
  }

  /// <summary>
  /// Same steps as CreateButton, but AdjustTogglePosition runs after parenting with the shared
  /// setupRowHeight. Checkbox styling is applied before the label text and font size are set.
  /// </summary>
  public Toggle CreateSetupToggle(Vector2 tempPosition, Vector2 tempSize, Transform targetTransform, string tempText, int tempFontSize, bool isCheckbox)
  {
    Toggle newToggle = Instantiate(controller.togglePrefab);
    newToggle.transform.position = tempPosition;
    newToggle.transform.GetComponent<RectTransform>().sizeDelta = tempSize;
    newToggle.transform.SetParent(targetTransform);
    AdjustTogglePosition(newToggle, setupRowHeight);
    if (isCheckbox)
    {
      SetToggleAsCheckbox(newToggle);
    }
    SetToggleText(newToggle, tempText);
    SetToggleFontSize(newToggle, tempFontSize);
    return newToggle;
  }

  /// <summary>
  /// Sets the font size on the field's textComponent and then parents it, keeping tempPosition as a
  /// world position. No label or placeholder text is set here; any label must be created
  /// separately.
  /// </summary>
  public InputField CreateSetupInputField(Vector2 tempPosition, Vector2 tempSize, Transform targetTransform, int tempLabelFontSize)
  {
    InputField newInputField = Instantiate(controller.inputFieldPrefab);
    newInputField.transform.position = tempPosition;
    newInputField.GetComponent<RectTransform>().sizeDelta = tempSize;
    newInputField.textComponent.fontSize = tempLabelFontSize;
    newInputField.transform.SetParent(targetTransform);
    return newInputField;
  }

  /// <summary>
  /// Order matters here: settingsPanelDefs must exist before anything reads it, and all five
  /// subpanels are built before they are hidden and subpanel 0 is shown.
  /// </summary>
  public void InitSettingsPanel()
  {
    // Initialize compactly defined frequent settings used in following function calls that are functions of the screen dimensions
    settingsPanelDefs = new SettingsPanelDefs();
    // settingsColumnWidth, read below for settingsPanelButtonSize, only has a value after this
    // Init call with the current screen size.
    settingsPanelDefs.Init(screenWidth, screenHeight);
    // Note: Uses the screen height/width for the settings panel

    // -- Subpanels --
    // Note: First subpanel in list is default

    InitGameplaySettingsPanel();
    InitEffectsSettingsPanel();
    InitGraphicsSettingsPanel();
    InitResolutionSettingsPanel();
    InitScoringSettingsPanel();
    // Every subpanel is hidden first, so only the gameplay subpanel (index 0) is visible once the
    // panel opens. This matches the gameplay tab being marked selected further down without a
    // click.
    HideSettingsSubpanels();
    ShowSettingsSubpanel(controller.settingsPanels[0].gameObject);

    var settingsPanelTransform = controller.settingsPanel.transform;

    // The width is 95% of a settings column; for a column width of 200 this gives 190. The height
    // is copied from saveButtonSize.y.
    settingsPanelButtonSize = new Vector2(settingsPanelDefs.settingsColumnWidth * 0.95f, saveButtonSize.y);

    // The title sits horizontally centered near the top (x 0.5, y 0.9375). The alignment below
    // also centers the text inside its own box.
    settingsPanelTitle = CreateUIElement<Text>(controller.infoLabelTextPrefab, position: new Vector2(0.5f, 0.9375f), size: new Vector2(0.5f, 0.125f), parentTransform: settingsPanelTransform, displayText: "Settings", fontSize: 0.0625f);
    settingsPanelTitle.alignment = TextAnchor.MiddleCenter;

    // --- Settings subpanel buttons/toggles ---

    // Row 1 buttons
    showGameplaySettingsPanelButton = CreateUIElement<Button>(controller.buttonPrefab, position: new Vector2(0.1f, 0.8125f), size: new Vector2(0.18f, 0.0625f), parentTransform: settingsPanelTransform, displayText: "Gameplay", fontSize: 0.03125f);
    // Each tab gets its SettingsButtonController at runtime rather than from the prefab. Init
    // hands it this DisplayController, the button and its display name.
    SettingsButtonController settingsPanelGameplayButtonController = showGameplaySettingsPanelButton.gameObject.AddComponent<SettingsButtonController>();
    settingsPanelGameplayButtonController.Init(this, showGameplaySettingsPanelButton, "Gameplay");
    // The listener looks up the SettingsButtonController at click time, so the component must
    // already be added (just above) before any click. MakeSelected runs before the subpanel is
    // swapped.
    showGameplaySettingsPanelButton.onClick.AddListener(() => { showGameplaySettingsPanelButton.GetComponent<SettingsButtonController>().MakeSelected(); ShowSettingsSubpanel(controller.settingsPanels[0].gameObject); });
    // Marks the gameplay tab as selected at build time, directly rather than through its click
    // listener, to match subpanel 0 being the one shown.
    settingsPanelGameplayButtonController.MakeSelected();
    // The tab x positions step by 0.2 (0.1, 0.3, 0.5, 0.7, 0.9) while each tab is 0.18 wide. All
    // five share y 0.8125 and the same height.
    showEffectsSettingsPanelButton = CreateUIElement<Button>(controller.buttonPrefab, position: new Vector2(0.3f, 0.8125f), size: new Vector2(0.18f, 0.0625f), parentTransform: settingsPanelTransform, displayText: "Word Effects", fontSize: 0.03125f);
    SettingsButtonController settingsPanelEffectsButtonController = showEffectsSettingsPanelButton.gameObject.AddComponent<SettingsButtonController>();
    settingsPanelEffectsButtonController.Init(this, showEffectsSettingsPanelButton, "Word Effects");
    // The index in each listener ties a tab to its subpanel. Reordering controller.settingsPanels
    // without changing these indices opens the wrong subpanel.
    showEffectsSettingsPanelButton.onClick.AddListener(() => { showEffectsSettingsPanelButton.GetComponent<SettingsButtonController>().MakeSelected(); ShowSettingsSubpanel(controller.settingsPanels[1].gameObject); });
    showGraphicsSettingsPanelButton = CreateUIElement<Button>(controller.buttonPrefab, position: new Vector2(0.5f, 0.8125f), size: new Vector2(0.18f, 0.0625f), parentTransform: settingsPanelTransform, displayText: "Graphics/Layout", fontSize: 0.03125f);
    SettingsButtonController settingsPanelGraphicsButtonController = showGraphicsSettingsPanelButton.gameObject.AddComponent<SettingsButtonController>();
    settingsPanelGraphicsButtonController.Init(this, showGraphicsSettingsPanelButton, "Graphics/Layout");
    // Graphics/Layout opens subpanel 2, the one filled by InitGraphicsSettingsPanel.
    showGraphicsSettingsPanelButton.onClick.AddListener(() => { showGraphicsSettingsPanelButton.GetComponent<SettingsButtonController>().MakeSelected(); ShowSettingsSubpanel(controller.settingsPanels[2].gameObject); });
    showResolutionSettingsPanelButton = CreateUIElement<Button>(controller.buttonPrefab, position: new Vector2(0.7f, 0.8125f), size: new Vector2(0.18f, 0.0625f), parentTransform: settingsPanelTransform, displayText: "Resolution", fontSize: 0.03125f);
    SettingsButtonController settingsPanelResolutionButtonController = showResolutionSettingsPanelButton.gameObject.AddComponent<SettingsButtonController>();
    settingsPanelResolutionButtonController.Init(this, showResolutionSettingsPanelButton, "Resolution");
    // Resolution opens subpanel 3.
    showResolutionSettingsPanelButton.onClick.AddListener(() => { showResolutionSettingsPanelButton.GetComponent<SettingsButtonController>().MakeSelected(); ShowSettingsSubpanel(controller.settingsPanels[3].gameObject); });
    showScoringSettingsPanelButton = CreateUIElement<Button>(controller.buttonPrefab, position: new Vector2(0.9f, 0.8125f), size: new Vector2(0.18f, 0.0625f), parentTransform: settingsPanelTransform, displayText: "Scoring", fontSize: 0.03125f);
    SettingsButtonController settingsPanelScoringButtonController = showScoringSettingsPanelButton.gameObject.AddComponent<SettingsButtonController>();
    settingsPanelScoringButtonController.Init(this, showScoringSettingsPanelButton, "Scoring");
    // Scoring opens subpanel 4, the last tab on the right.
    showScoringSettingsPanelButton.onClick.AddListener(() => { showScoringSettingsPanelButton.GetComponent<SettingsButtonController>().MakeSelected(); ShowSettingsSubpanel(controller.settingsPanels[4].gameObject); });
    // Subpanel buttons for individual updates on other selections
    settingsPanelButtons.Add(showGameplaySettingsPanelButton);
    // The list is filled in left-to-right tab order, so its index matches the settingsPanels index
    // each tab opens.
    settingsPanelButtons.Add(showEffectsSettingsPanelButton);
    settingsPanelButtons.Add(showGraphicsSettingsPanelButton);
    settingsPanelButtons.Add(showResolutionSettingsPanelButton);
    settingsPanelButtons.Add(showScoringSettingsPanelButton);

    // CLOSE/SAVE BUTTON

    closeSettingsPanelButton = this.CreateUIElement<Button>(controller.buttonPrefab, position: new Vector2(0.9166667f, 0.0625f), size: new Vector2(0.125f, 0.0625f), parentTransform: settingsPanelTransform, displayText: "Save/Close", fontSize: 0.03125f);
    closeSettingsPanelButton.onClick.AddListener(HideSettingsPanel);
  }

  /// <summary>
  /// Fills subpanel 0 with three whole-number boxes and seven on/off toggles. The number boxes sit
  /// at x 0.6 with their labels at x 0.4, in rows that step down by 0.0625 from y 0.75.
  /// </summary>
  public void InitGameplaySettingsPanel()
  {
    var settingsPanelTransform = controller.settingsPanels[0].transform;

    columnCountBox = CreateUIElement<InputField>(controller.inputFieldPrefab, position: new Vector2(0.6f, 0.75f), size: new Vector2(0.05f, 0.052083332f), parentTransform: settingsPanelTransform, displayText: null, fontSize: 0.03125f);
    // The text is assigned before the listener is added, so filling in the current column count
    // does not call UpdateColumnCount.
    columnCountBox.text = controller.questionColumnCount.ToString();
    // The input field prefab must carry a SetupFieldController. GetComponent returns null
    // otherwise, and this assignment would throw.
    columnCountBox.GetComponent<SetupFieldController>().associatedText = this.CreateUIElement<Text>(controller.infoLabelTextPrefab, position: new Vector2(0.4f, 0.75f), size: new Vector2(0.2f, 0.125f), parentTransform: settingsPanelTransform, displayText: "# Onscreen columns (default 5):", fontSize: 0.02f);
    columnCountBox.onValueChanged.AddListener(delegate { 
      // Text that is not a whole number, such as a cleared field or a lone "-", is skipped and the
      // last value stays in effect.
      if (int.TryParse(columnCountBox.text, out int columnCount))
      {
        // Any whole number reaches UpdateColumnCount unchanged, including 0 or a negative value
        // such as -3. The listener fires on every edit, so typing 12 calls it with 1 and then with
        // 12.
        controller.UpdateColumnCount(columnCount);
      }
      return;
    });
    // Controllers are appended in creation order: column, row, then leaderboard limit.
    tabbableSettingsInputs.Add(columnCountBox.GetComponent<SetupFieldController>());

    // One row below the column box (y 0.6875), built the same way.
    rowCountBox = CreateUIElement<InputField>(controller.inputFieldPrefab, position: new Vector2(0.6f, 0.6875f), size: new Vector2(0.05f, 0.052083332f), parentTransform: settingsPanelTransform, displayText: null, fontSize: 0.03125f);
    rowCountBox.text = controller.questionRowCount.ToString();
    rowCountBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(controller.infoLabelTextPrefab, position: new Vector2(0.4f, 0.6875f), size: new Vector2(0.2f, 0.125f), parentTransform: settingsPanelTransform, displayText: "# Onscreen rows (default 10):", fontSize: 0.02f);
    rowCountBox.onValueChanged.AddListener(delegate {
    // Text that is not a whole number is skipped, as for the column box.
    if (int.TryParse(rowCountBox.text, out int rowCount))
      {
        // As with columns, each keystroke that leaves a whole number calls UpdateRowCount with
        // that value.
        controller.UpdateRowCount(rowCount);
      }
      return;
    });
    tabbableSettingsInputs.Add(rowCountBox.GetComponent<SetupFieldController>());

    leaderboardLimitBox = CreateUIElement<InputField>(controller.inputFieldPrefab, position: new Vector2(0.6f, 0.625f), size: new Vector2(0.05f, 0.052083332f), parentTransform: settingsPanelTransform, displayText: null, fontSize: 0.03125f);
    // Seeded from leaderboardEntryCount before the listener exists, so filling in the value does
    // not call the update.
    leaderboardLimitBox.text = controller.leaderboardEntryCount.ToString();
    leaderboardLimitBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement<Text>(controller.infoLabelTextPrefab, position: new Vector2(0.4f, 0.625f), size: new Vector2(0.2f, 0.125f), parentTransform: settingsPanelTransform, displayText: "# Places to show in leaderboards (default 5):", fontSize: 0.02f);
    leaderboardLimitBox.onValueChanged.AddListener(delegate {
    // Text that is not a whole number is skipped; any other text is converted on each keystroke.
    if (int.TryParse(leaderboardLimitBox.text, out int entryCount))
    {
      // Typing 10 passes 1 and then 10 to UpdateLeaderboardEntryCounts.
      controller.UpdateLeaderboardEntryCounts(entryCount);
    }
    return;
  });
    tabbableSettingsInputs.Add(leaderboardLimitBox.GetComponent<SetupFieldController>());

    // The first size is used for each toggle's text label and the second for the toggle itself.
    Vector2 settingsToggleSize = new Vector2(0.2f, 0.0625f);
    Vector2 settingsToggleToggleSize = new Vector2(0.08f, 0.05f);

    // -- Settings panel gameplay/in-game buttons/toggles --
    // Col 1
    toggleEquivalentWordCountsByLengthButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.6f, 0.5f), tempPosition: new Vector2(0.4f, 0.5f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Equivalent Word Counts by Length", tempLabelText: "Use equivalent word counts when quizzing on a range of word lengths", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["equivalentWordCountsByLength"], tempAction: ToggleEquivalentWordCountsByLength);
    // Each initial state is read once from boolSettings when the panel is built. Later changes to
    // boolSettings do not move these toggles unless other code updates them.
    toggleAllowTeamSignupButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.6f, 0.5625f), tempPosition: new Vector2(0.4f, 0.5625f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle allowing team signups", tempLabelText: "Allow team signups via chat", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["allowTeamSignup"], tempAction: ToggleAllowTeamSignup);
    toggleShowLexiconSymbolsButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.6f, 0.375f), tempPosition: new Vector2(0.4f, 0.375f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle lexicon symbols", tempLabelText: "Show lexicon symbols", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["showLexiconSymbols"], tempAction: ToggleShowLexiconSymbols);
    toggleUseConsonantsFirstAlphagramsButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.6f, 0.4375f), tempPosition: new Vector2(0.4f, 0.4375f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle consonants-first alphagrams", tempLabelText: "Use consonants-first alphagrams", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["useConsonantsFirstAlphagrams"], tempAction: ToggleUseConsonantsFirstAlphagrams);
    toggleEnableDefineCommandButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.6f, 0.3125f), tempPosition: new Vector2(0.4f, 0.3125f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle !define command", tempLabelText: "Enable !define command", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["enableDefineCommand"], tempAction: ToggleEnableDefineCommand);
    toggleEnableShuffleCommandButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.6f, 0.25f), tempPosition: new Vector2(0.4f, 0.25f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle !shuffle command", tempLabelText: "Enable !shuffle command", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["enableShuffleCommand"], tempAction: ToggleEnableShuffleCommand);
    toggleEnableStartsWithCommandButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.6f, 0.1875f), tempPosition: new Vector2(0.4f, 0.1875f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle !startswith/!endswith commands", tempLabelText: "Enable !startswith/!endswith commands", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["enableStartsWithCommand"], tempAction: ToggleEnableStartsWithCommand);
  }
    
  /// <summary>
  /// Fills subpanel 1 with six min/max slider pairs: spin speed, bounce velocity, fade speed,
  /// invisible duration, hop duration and color change duration. Min sliders sit at x 0.3 and max
  /// sliders at x 0.5, in rows stepping down by 0.0625 from y 0.75 to 0.4375.
  /// </summary>
  public void InitEffectsSettingsPanel()
  {
    Vector2 settingsLabelSize = new Vector2(0.19f, 0.03125f);
    Transform settingsPanelTransform = controller.settingsPanels[1].transform;

    // -- Settings panel effects/word feedback effects buttons/toggles --
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.3f, 0.75f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "minSpinSpeed", correspondingSettingKey: "maxSpinSpeed", isMaxSlider: false, tempText: "Min Spin Speed", tempFontSize: 0.022727273f);
    // The setting keys are swapped and isMaxSlider is true, so this slider edits the max
    // setting and treats the min setting as the partner it is compared against.
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.5f, 0.75f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "maxSpinSpeed", correspondingSettingKey: "minSpinSpeed", isMaxSlider: true, tempText: "Max Spin Speed", tempFontSize: 0.022727273f);

    // Same pairing as spin speed: the min slider names the max key as its partner, and the max
    // slider below swaps the two keys.
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.3f, 0.6875f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "minBounceVelocity", correspondingSettingKey: "maxBounceVelocity", isMaxSlider: false, tempText: "Min Bounce Velocity", tempFontSize: 0.022727273f);
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.5f, 0.6875f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "maxBounceVelocity", correspondingSettingKey: "minBounceVelocity", isMaxSlider: true, tempText: "Max Bounce Velocity", tempFontSize: 0.022727273f);

    // Fade speed pair, one row lower at y 0.625.
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.3f, 0.625f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "minFadeSpeed", correspondingSettingKey: "maxFadeSpeed", isMaxSlider: false, tempText: "Min Fade Speed", tempFontSize: 0.022727273f);
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.5f, 0.625f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "maxFadeSpeed", correspondingSettingKey: "minFadeSpeed", isMaxSlider: true, tempText: "Max Fade Speed", tempFontSize: 0.022727273f);

    // Invisible duration pair at y 0.5625.
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.3f, 0.5625f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "minInvisibleDuration", correspondingSettingKey: "maxInvisibleDuration", isMaxSlider: false, tempText: "Min Invisible Duration", tempFontSize: 0.022727273f);
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.5f, 0.5625f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "maxInvisibleDuration", correspondingSettingKey: "minInvisibleDuration", isMaxSlider: true, tempText: "Max Invisible Duration", tempFontSize: 0.022727273f);

    // Hop duration pair at y 0.5.
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.3f, 0.5f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "minHopDuration", correspondingSettingKey: "maxHopDuration", isMaxSlider: false, tempText: "Min Hop Duration", tempFontSize: 0.022727273f);
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.5f, 0.5f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "maxHopDuration", correspondingSettingKey: "minHopDuration", isMaxSlider: true, tempText: "Max Hop Duration", tempFontSize: 0.022727273f);

    // Color change duration pair, the last row at y 0.4375.
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.3f, 0.4375f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "minColorChangeDuration", correspondingSettingKey: "maxColorChangeDuration", isMaxSlider: false, tempText: "Min Color Change Duration", tempFontSize: 0.022727273f);
    CreateMinMaxSettingSliderUIElement(tempPosition: new Vector2(0.5f, 0.4375f), tempSize: settingsLabelSize, targetTransform: settingsPanelTransform, settingKey: "maxColorChangeDuration", correspondingSettingKey: "minColorChangeDuration", isMaxSlider: true, tempText: "Max Color Change Duration", tempFontSize: 0.022727273f);
    // Called once, only after all twelve sliders have been created.
    InitMinMaxSettingSliderMinMaxes();
  }

  /// <summary>
  /// Fills subpanel 2 with ten toggles in two columns. The left column has toggles at x 0.2 with
  /// labels at x 0.4; the right column has toggles at x 0.6 with labels at x 0.8. Each column has
  /// five rows from y 0.75 down to 0.5.
  /// </summary>
  public void InitGraphicsSettingsPanel()
  {
    Transform settingsPanelTransform = controller.settingsPanels[2].transform;

    Vector2 settingsToggleSize = new Vector2(0.2f, 0.0625f);
    Vector2 settingsToggleToggleSize = new Vector2(0.08f, 0.05f);

    // -- Settings panel graphics/layout buttons/toggles --
    toggleDarkModeButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.4f, 0.5f), tempPosition: new Vector2(0.2f, 0.5f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Dark Mode", tempLabelText: "Dark Mode", tempFontSize: 0.02840909f, isOn: isDarkMode, tempAction: ToggleDarkMode);
    toggleBordersButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.4f, 0.5625f), tempPosition: new Vector2(0.2f, 0.5625f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Question Borders", tempLabelText: "Show question borders", tempFontSize: 0.02840909f, isOn: showBorders, tempAction: ToggleBorders);
    toggleQuestionAlertsButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.4f, 0.625f), tempPosition: new Vector2(0.2f, 0.625f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Question Alerts Before Skip", tempLabelText: "Show warning (fade to red) on question before skip", tempFontSize: 0.02840909f, isOn: showQuestionAlerts, tempAction: ToggleQuestionAlerts);
    // The state is inverted: this toggle is labelled as showing the total answer count, so it
    // starts on when showOnlyRemainingAnswerCount is false. Changing it calls
    // ToggleShowOnlyRemainingAnswerCount.
    toggleShowOnlyRemainingAnswerCountButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.4f, 0.6875f), tempPosition: new Vector2(0.2f, 0.6875f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Display of Total Answer Count", tempLabelText: "Show total answer count on questions", tempFontSize: 0.02840909f, isOn: !controller.settingsController.boolSettings["showOnlyRemainingAnswerCount"], tempAction: ToggleShowOnlyRemainingAnswerCount);
    toggleTwitchStatusLabelButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.4f, 0.75f), tempPosition: new Vector2(0.2f, 0.75f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Twitch Status Display", tempLabelText: "Show twitch status display", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["showTwitchStatusLabel"], tempAction: ToggleTwitchStatusLabel);
    // First of the right-hand column, level with the Twitch status toggle at y 0.75.
    toggleSidebarButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.8f, 0.75f), tempPosition: new Vector2(0.6f, 0.75f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Sidebar", tempLabelText: "Show sidebar", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["showSidebar"], tempAction: ToggleSidebar);
    toggleSubmittedAnswersBoxButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.8f, 0.6875f), tempPosition: new Vector2(0.6f, 0.6875f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Submitted Answers Box", tempLabelText: "Show submitted answers box", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["showSubmittedAnswersBox"], tempAction: ToggleSubmittedAnswersBox);
    toggleLeaderboardButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.8f, 0.625f), tempPosition: new Vector2(0.6f, 0.625f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Leaderboard", tempLabelText: "Show leaderboard", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["showLeaderboard"], tempAction: ToggleLeaderboard);
    toggleNopeboardButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.8f, 0.5625f), tempPosition: new Vector2(0.6f, 0.5625f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Nopeboard", tempLabelText: "Show nopeboard", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["showNopeboard"], tempAction: ToggleNopeboard);
    // Niceboard sits at y 0.5, the bottom of the right column, level with dark mode on the left.
    toggleNiceboardButton = CreateSettingsToggleButtonUIElement(tempTextLabelPosition: new Vector2(0.8f, 0.5f), tempPosition: new Vector2(0.6f, 0.5f), tempTextLabelSize: settingsToggleSize, tempSize: settingsToggleToggleSize, targetTransform: settingsPanelTransform, tempText: "Toggle Niceboard", tempLabelText: "Show niceboard", tempFontSize: 0.02840909f, isOn: controller.settingsController.boolSettings["showNiceboard"], tempAction: ToggleNiceboard);
  }
}
