using UnityEngine;

/// <summary>
/// The gameplay screen's layout as fractions of the screen: a sidebar on the left, a top bar of
/// five columns above the question grid, and the sidebar shared among SideBarRowCount boards.
/// </summary>
public class GameplayDefs
{
    public GameController controller;

    public int SideBarRowCount;

    public float sideBarWidth;
    public float sideBarRow;

    public float topBarHeight;
    public float topBarColumn;
    public float topBarHalfColumn;
    public float topBarAltRow;
    public float topBarHalfAltRow;
    public float topBarFieldFontSize;

    public float effectButtonRow;
    public float halfEffectButtonRow;
    public Vector2 effectButtonSize;
    public float effectButtonFontSize;
    public Vector2 largeButtonSize;
    public float largeButtonFontSize;
    public Vector2 extraLargeButtonSize;
    public float extraLargeButtonFontSize;

    public float gameplayAreaWidth;
    public float gameplayAreaHeight;

    public float leaderboardWidth;
    public float leaderboardHeight;
    public float leaderboardLabelWidth;
    public float leaderboardLabelHeight;
    public float leaderboardSingleLabelHeight;
    public float leaderboardLabelFontSize;
    public float leaderboardSingleLabelFontSize;
    public Vector2 leaderboardCellSize;
    public Vector2 leaderboardCellSpacing;
    public float leaderboardCellFontSize;
    public float leaderboardCellSmallFontSize;
    public float leaderboardTopPadding;
    public float leaderboardLeftPadding;
    public float leaderboardCellLeftPadding;

    // The grid follows the current column and row counts, which can change between games.
    public float questionWidth { get => gameplayAreaWidth / controller.questionColumnCount; }
    public float questionHeight { get => gameplayAreaHeight / controller.questionRowCount; }

    public GameplayDefs(GameController tempController, DisplayController tempDisplayController)
    {
        controller = tempController;
        // Until UpdateStatsPanel counts the boards, the sidebar holds the submitted answers box and
        // the three leaderboards.
        SideBarRowCount = 4;
        CalculateValues();
    }

    public void CalculateValues()
    {
        // The sidebar is one sixth of the width, as statsPanelWidth is in pixels.
        sideBarWidth = controller.settingsController.boolSettings["showSidebar"] ? 1f / 6f : 0f;
        sideBarRow = 1f / Mathf.Max(SideBarRowCount, 1);

        // The top bar is three of the screen's thirteen rows, as topBarSize is in pixels.
        topBarHeight = 3f / 13f;
        topBarColumn = (1f - sideBarWidth) / 5f;
        topBarHalfColumn = topBarColumn / 2f;
        topBarAltRow = topBarHeight / 4f;
        topBarHalfAltRow = topBarAltRow / 2f;
        topBarFieldFontSize = topBarAltRow * 0.6f;

        effectButtonRow = topBarHeight / 6f;
        halfEffectButtonRow = effectButtonRow / 2f;
        effectButtonSize = new Vector2(topBarColumn * 0.9f, effectButtonRow * 0.9f);
        effectButtonFontSize = effectButtonRow * 0.5f;
        largeButtonSize = new Vector2(topBarColumn * 0.9f, topBarAltRow * 0.9f);
        largeButtonFontSize = topBarAltRow * 0.5f;
        extraLargeButtonSize = new Vector2(0.25f, 0.1f);
        extraLargeButtonFontSize = 0.05f;

        gameplayAreaWidth = 1f - sideBarWidth;
        gameplayAreaHeight = 1f - topBarHeight;

        leaderboardLabelHeight = 0.04f;
        leaderboardSingleLabelHeight = 0.06f;
        leaderboardLabelWidth = sideBarWidth;
        leaderboardWidth = sideBarWidth;
        leaderboardHeight = sideBarRow - leaderboardLabelHeight;
        leaderboardLabelFontSize = 0.025f;
        leaderboardSingleLabelFontSize = 0.035f;
        leaderboardCellSize = new Vector2(sideBarWidth * 0.95f, 0.03f);
        leaderboardCellSpacing = new Vector2(0f, 0.002f);
        leaderboardCellFontSize = 0.022f;
        leaderboardCellSmallFontSize = 0.016f;
        leaderboardTopPadding = 0.003f;
        leaderboardLeftPadding = 0.002f;
        leaderboardCellLeftPadding = 0.004f;
    }
}
