/*
 * Computes the settings screen grid and the element and font sizes taken from it, all in pixels
 * from the screen size passed to Init. Row heights and column width divide the screen evenly by
 * the counts from UIDefs. The lists hold the starting offset of each row and column, and every
 * size and font size is a fraction of those cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsPanelDefs
{
    public int settingsRowCount;
    public int settingsSmallRowCount;
    public int settingsColumnCount;
    public int settingsRowHeight;
    public int settingsSmallRowHeight;
    public int settingsColumnWidth;
    public int halfSettingsColumnWidth;
    public List<int> settingsRows;
    public List<int> settingsSmallRows;
    public List<int> settingsColumns;

    // Sizes
    public Vector2 smallFieldSize;
    public Vector2 largeButtonSize;
    public Vector2 textLabelSize;
    public Vector2 toggleButtonSize;
    public Vector2 scoreSettingToggleSize;

    // Text sizes
    public int textFontSize;
    public int smallTextFontSize;
    public int smallFieldFontSize;
    public int fieldFontSize;
    public int buttonFontSize;
    public int smallButtonFontSize;
    public int toggleButtonFontSize;

    public void Init(int screenWidth, int screenHeight)
    {
        // Settings size calculations
        settingsRowCount = UIDefs.SETTINGS_ROW_COUNT;
        settingsSmallRowCount = UIDefs.SETTINGS_SMALL_ROW_COUNT;
        settingsColumnCount = UIDefs.SETTINGS_COLUMN_COUNT;
        // Integer division: with a 1080-high screen and 10 rows, each row is 108 pixels, and any
        // remainder is dropped.
        settingsRowHeight = screenHeight / settingsRowCount;
        settingsSmallRowHeight = screenHeight / settingsSmallRowCount;
        settingsColumnWidth = screenWidth / settingsColumnCount;
        halfSettingsColumnWidth = settingsColumnWidth / 2;

        settingsRows = new List<int>();
        for (int i = 0; i < settingsRowCount; i++)
        {
            // Offsets start at 0, so row i begins at i times the row height, giving 0, 108, 216
            // for 108-pixel rows.
            settingsRows.Add(settingsRowHeight * i);
        }

        settingsSmallRows = new List<int>();
        for (int i = 0; i < settingsSmallRowCount; i++)
        {
            settingsSmallRows.Add(settingsSmallRowHeight * i);
        }

        settingsColumns = new List<int>();
        for (int i = 0; i < settingsColumnCount; i++)
        {
            settingsColumns.Add(settingsColumnWidth * i);
        }

        // Sizes mix the normal and small row heights; with 240-pixel columns the small field is 60
        // pixels wide.
        smallFieldSize = new Vector2(settingsColumnWidth / 4, settingsSmallRowHeight / 1.2f);
        largeButtonSize = new Vector2(settingsColumnWidth / 1.2f, settingsRowHeight / 1.5f);
        textLabelSize = new Vector2(settingsColumnWidth, settingsRowHeight);
        toggleButtonSize = new Vector2(settingsColumnWidth / 2.5f, settingsRowHeight / 2.5f);
        scoreSettingToggleSize = new Vector2(settingsColumnWidth * 1.5f, settingsSmallRowHeight);

        // Font sizes are truncated to whole numbers; with 108-pixel rows the text font is 36 and
        // the button font 30.
        textFontSize = (int)(settingsRowHeight / 3.0f);
        smallTextFontSize = (int)(settingsRowHeight  * 0.16f);
        smallFieldFontSize = (int)(settingsSmallRowHeight / 2.0f);
        fieldFontSize = (int)(settingsRowHeight / 2.5f);
        buttonFontSize = (int)(settingsRowHeight / 3.5f);
        smallButtonFontSize = (int)(settingsRowHeight / 5.5f);
        toggleButtonFontSize = (int)(settingsSmallRowHeight / 2.2f);
    }
}
