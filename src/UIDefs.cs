/*
 * Layout constants measured against a screen that is 1 wide and 1 tall, so every size and position
 * is a fraction of it. The constants are grouped by screen or panel: setup, settings, team setup,
 * pregame, dialog boxes, summary and definition boxes, and the dictionary editor. Many values
 * follow from a count given in the same group, such as a column width of one over the column
 * count. Font sizes are fractions in the same style.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UIDefs
{
    /// <summary>
    /// Half, third and quarter follow from 1 as 0.5, 1/3 and 0.25.
    /// </summary>
    public const float SCREEN_WIDTH = 1f;
    public const float SCREEN_HEIGHT = 1f;

    public const float HALF_SCREEN_WIDTH = 0.5f;
    public const float HALF_SCREEN_HEIGHT = 0.5f;

    public const float THIRD_SCREEN_WIDTH = 1/3f;
    public const float THIRD_SCREEN_HEIGHT = 1/3f;

    public const float QUARTER_SCREEN_WIDTH = 0.25f;
    public const float QUARTER_SCREEN_HEIGHT = 0.25f;

    /// <summary>
    /// 50 lies far outside the 0 to 1 range, so a position set to it is well beyond the visible
    /// area.
    /// </summary>
    public const float OFFSCREEN_X = 50f;
    public const float OFFSCREEN_Y = 50f;

    //Save button
    public const float SAVE_BUTTON_WIDTH = 0.125f;
    /// <summary>
    /// The save button is an eighth of the width and a sixteenth of the height, with a font size
    /// half that height (1/32).
    /// </summary>
    public const float SAVE_BUTTON_HEIGHT = 1f/16;

    public const float SAVE_BUTTON_X = 0.916666667f;
    public const float SAVE_BUTTON_Y = 0.0625f;
    
    public const float SAVE_BUTTON_FONT_SIZE = 1f/32;

    //Setup
    public const int SETUP_COLUMN_COUNT = 5;
    public const int SETUP_ALT_COLUMN_COUNT = 7;
    public const int SETUP_ROW_COUNT = 14;

    /// <summary>
    /// Each cell is the reciprocal of its count: 5 columns give 0.2, 7 alternate columns give 1/7,
    /// and 14 rows give 1/14. Halves and quarters divide again, so a row goes 1/14, then 1/28, then
    /// 1/56, and a column goes 0.2, 0.1, 0.05.
    /// </summary>
    public const float SETUP_COLUMN = 0.2f;
    public const float SETUP_ALT_COLUMN = 1f/7;
    public const float SETUP_ROW = 1f/14;

    public const float SETUP_HALF_COLUMN = 0.1f;
    public const float SETUP_HALF_ROW = 1f/28;

    public const float SETUP_QUARTER_COLUMN = 0.05f;
    public const float SETUP_QUARTER_ROW = 1f / 56;

    /// <summary>
    /// The small and large widths keep a 1:2 ratio (1/15 and 2/15), the larger width is 0.2, one
    /// full column, and the medium 0.1 is half a column.
    /// </summary>
    public const float SETUP_SMALL_BUTTON_WIDTH = 1f/15;
    public const float SETUP_MEDIUM_BUTTON_WIDTH = 0.1f;
    public const float SETUP_LARGE_BUTTON_WIDTH = 2f/15;
    public const float SETUP_LARGER_BUTTON_WIDTH = 0.2f;

    /// <summary>
    /// These heights are fractions of one setup row of 1/14: 1/42 is a third of it, 1/28 a half and
    /// 1/21 two thirds.
    /// </summary>
    public const float SETUP_SMALL_BUTTON_HEIGHT = 1f/42;
    public const float SETUP_MEDIUM_BUTTON_HEIGHT = 1f/28;
    public const float SETUP_LARGE_BUTTON_HEIGHT = 1f/21;
    public const float SETUP_LARGER_BUTTON_HEIGHT = 0.064935066f;

    public const float SETUP_BUTTON_FONT_SIZE = 1f/49;
    public const float SETUP_BUTTON_SMALL_FONT_SIZE = 1f/56;
    public const float SETUP_BUTTON_LARGE_FONT_SIZE = 1f/21;

    /// <summary>
    /// Label widths run 0.1, 0.2, 0.22, 0.3 and 0.4, or half a column up to two columns of 0.2.
    /// </summary>
    public const float SETUP_SMALL_TEXT_LABEL_WIDTH = 0.1f;
    public const float SETUP_MEDIUM_TEXT_LABEL_WIDTH = 0.2f;
    public const float SETUP_MEDIUMER_TEXT_LABEL_WIDTH = 0.22000001f;
    public const float SETUP_LARGE_TEXT_LABEL_WIDTH = 0.3f;
    public const float SETUP_LARGER_TEXT_LABEL_WIDTH = 0.4f;

    public const float SETUP_MEDIUM_TEXT_LABEL_HEIGHT = 1f/14;

    public const float SETUP_LABEL_FONT_SIZE = 1f/20;
    public const float SETUP_LABEL_SMALL_FONT_SIZE = 1f/38;

    public const float SETUP_SMALL_FIELD_WIDTH = 0.05f;
    public const float SETUP_LARGE_FIELD_WIDTH = 0.2f;
    public const float SETUP_SMALL_FIELD_HEIGHT = 1f/21;
    public const float SETUP_SMALLEST_FIELD_HEIGHT = 0.029761905f;
    public const float SETUP_LARGE_FIELD_HEIGHT = 1f/14;
    public const float SETUP_FIELD_FONT_SIZE = 1f/35;
    public const float SETUP_FIELD_HALF_FONT_SIZE = 1f/70;

    public const float SETUP_DROPDOWN_OPTION_WIDTH = 0.2f;
    public const float SETUP_DROPDOWN_OPTION_HEIGHT = 1f/21;
    public const float SETUP_DROPDOWN_FONT_SIZE = 1f/35;

    public const float SETUP_TOGGLE_ADJUSTMENT = 1f/42;
    /// <summary>
    /// The half adjustment, 1/84, is half of the 1/42 adjustment above.
    /// </summary>
    public const float SETUP_TOGGLE_HALF_ADJUSTMENT = 1f/84;
    public const float SETUP_TOGGLE_WIDTH = 0.0324675325f;
    public const float SETUP_TOGGLE_HEIGHT = 0.0324675325f;
    public const float SETUP_TOGGLE_ICON_WIDTH = 0.02232143f;
    public const float SETUP_TOGGLE_ICON_HEIGHT = 0.02232143f;

    //Settings
    public const int SETTINGS_COLUMN_COUNT = 5;
    /// <summary>
    /// Eight rows give a row of 0.125, and 16 small rows give 1/16, the same as the half row. Five
    /// columns give 0.2, with a half column of 0.1.
    /// </summary>
    public const int SETTINGS_ROW_COUNT = 8;
    public const int SETTINGS_SMALL_ROW_COUNT = 16;

    public const float SETTINGS_COLUMN = 0.2f;
    public const float SETTINGS_HALF_COLUMN = 0.1f;
    public const float SETTINGS_ROW = 0.125f;
    public const float SETTINGS_HALF_ROW = 1f/16;

    public const float SETTINGS_SMALL_ROW = 1f/16;

    public const float SETTINGS_TOGGLE_CHECKBOX_SIZE = 1f/48;

    public const float SETTINGS_LARGE_BUTTON_WIDTH = 0.16666666f;
    public const float SETTINGS_LARGE_BUTTON_HEIGHT = 1f/12;

    public const float SETTINGS_SMALL_BUTTON_WIDTH = 0.1f;
    public const float SETTINGS_SMALL_BUTTON_HEIGHT = 0.05f;

    public const float SETTINGS_TOGGLE_BUTTON_WIDTH = 0.08f;
    public const float SETTINGS_TOGGLE_BUTTON_HEIGHT = 0.05f;

    public const float SETTINGS_PANEL_BUTTON_WIDTH = 0.17999999f;
    public const float SETTINGS_PANEL_BUTTON_HEIGHT = 1f/16;

    public const float SETTINGS_SCORE_SETTING_TOGGLE_WIDTH = 0.3f;
    public const float SETTINGS_SCORE_SETTING_TOGGLE_HEIGHT = 1f / 16;

    public const float SETTINGS_TEXT_LABEL_WIDTH = 0.2f;
    /// <summary>
    /// Label height 1/8 equals one settings row, and the label width 0.2 equals one column.
    /// </summary>
    public const float SETTINGS_TEXT_LABEL_HEIGHT = 1f/8;

    public const float SETTINGS_SMALL_FIELD_WIDTH = 0.05f;
    public const float SETTINGS_SMALL_FIELD_HEIGHT = 0.052083332f;

    public const float SETTINGS_MEDIUM_FIELD_WIDTH = 1f/15;
    public const float SETTINGS_MEDIUM_FIELD_HEIGHT = 0.052083332f;

    public const float SETTINGS_LABEL_FONT_SIZE = 1f/24;
    public const float SETTINGS_LABEL_SMALL_FONT_SIZE = 1f/50;

    public const float SETTINGS_FIELD_SMALL_FONT_SIZE = 1f/32;
    public const float SETTINGS_FIELD_FONT_SIZE = 0.05f;

    public const float SETTINGS_BUTTON_FONT_SIZE = 1f/28;
    public const float SETTINGS_BUTTON_SMALL_FONT_SIZE = 1f/44;

    public const float SETTINGS_TOGGLE_BUTTON_FONT_SIZE = 0.02840909f;

    public const float SETTINGS_SLIDER_FONT_SIZE = 1f/44;

    public const float SETTINGS_PANEL_TITLE_FONT_SIZE = 1f/16;
    public const float SETTINGS_PANEL_BUTTON_FONT_SIZE = 1f/32;

    public const float TWITCH_FIELD_HEIGHT = 0.06428572f;
    public const float TWITCH_LABEL_FONT_SIZE = 0.035f;

    //Team Setup
    public const float TEAM_SETUP_BOX_WIDTH = 1f/5;
    /// <summary>
    /// A padded box takes 1/4 instead of 1/5, leaving 0.05 per box, and four padded boxes fill the
    /// width.
    /// </summary>
    public const float TEAM_SETUP_BOX_WIDTH_WITH_PADDING = 1f/4;
    public const float TEAM_SETUP_BOX_HEIGHT = 0.33333334f;
    public const float TEAM_SETUP_SMALL_LABEL_FONT_SIZE = 0.03125f;

    //PreGame
    public const float PREGAME_LABEL_FONT_SIZE = 0.03125f;

    //Dialog boxes
    public const float DIALOG_BOX_PANEL_WIDTH = 1/3f;
    /// <summary>
    /// The panel is a third of the screen each way; its half and quarter are 1/6 and 1/12, and each
    /// button matches the quarter.
    /// </summary>
    public const float DIALOG_BOX_PANEL_HEIGHT = 1/3f;

    public const float DIALOG_BOX_PANEL_HALF_WIDTH = 1f/6;
    public const float DIALOG_BOX_PANEL_HALF_HEIGHT = 1f/6;

    public const float DIALOG_BOX_PANEL_QUARTER_WIDTH = 1f/12;
    public const float DIALOG_BOX_PANEL_QUARTER_HEIGHT = 1f/12;

    public const float DIALOG_BOX_BUTTON_WIDTH = 1f/12;
    public const float DIALOG_BOX_BUTTON_HEIGHT = 1f/12;

    public const float DIALOG_BOX_BUTTON_FONT_SIZE = 1f/24;

    public const float DIALOG_BOX_LABEL_WIDTH = 0.3f;
    public const float DIALOG_BOX_LABEL_HEIGHT = 0.18866667f;

    public const float DIALOG_BOX_LABEL_FONT_SIZE = 1f/30;

    //Words Summary Box
    public const float WORDS_SUMMARY_BOX_WIDTH = 1f;
    public const float WORDS_SUMMARY_BOX_HEIGHT = 0.8f;

    public const int WORDS_SUMMARY_BOX_ROWS = 20;
    public const float WORDS_SUMMARY_BOX_CELL_HEIGHT = 0.05f;
    public const float WORDS_SUMMARY_BOX_FONT_SIZE = 0.022222223f;

    public const float WORDS_SUMMARY_BOX_CELL_SPACING_HEIGHT = 0.00083333335f;
    public const float WORDS_SUMMARY_BOX_CELL_SPACING_WIDTH = 0.00083333335f;

    //Definition Box
    public const float DEFINITION_BOX_FONT_SIZE = 0.04f;
    /// <summary>
    /// The 0.01 paddings below sit inside this 0.85 by 0.2 box.
    /// </summary>
    public const float DEFINITION_BOX_WIDTH = 0.85f;
    public const float DEFINITION_BOX_HEIGHT = 0.2f;

    public const float DEFINITION_BOX_HORIZONTAL_PADDING = 0.01f;
    public const float DEFINITION_BOX_VERTICAL_PADDING = 0.01f;

    //Dictionary Editor Panel

    public const float DICTIONARIES_PANEL_COLUMN = 1f/6;
    /// <summary>
    /// A 1/6 column fits six across, the alternate 1/9 fits nine, and the half row 1/12 is half of
    /// the 1/6 row.
    /// </summary>
    public const float DICTIONARIES_PANEL_ALT_COLUMN = 1f/9;
    public const float DICTIONARIES_PANEL_ROW = 1f/6;
    public const float DICTIONARIES_PANEL_HALF_ROW = 1f/12;

    public const float DICTIONARIES_PANEL_FIELD_WIDTH = 0.20000002f;
    public const float DICTIONARIES_PANEL_FIELD_HEIGHT = 0.058333334f;
    
    public const float DICTIONARIES_PANEL_FIELD_FONT_SIZE = 0.037916664f;
    public const float DICTIONARIES_PANEL_FIELD_PLACEHOLDER_FONT_SIZE = 0.014583333f;

    /// <summary>
    /// The large, medium and small label fonts are 0.05, 0.03 and 0.02, written as hundredths.
    /// </summary>
    public const float DICTIONARIES_PANEL_LABEL_LARGE_FONT_SIZE = 5f/100;
    public const float DICTIONARIES_PANEL_LABEL_MEDIUM_FONT_SIZE = 3f/100;
    public const float DICTIONARIES_PANEL_LABEL_SMALL_FONT_SIZE = 2f/100;

    public const float DICTIONARIES_PANEL_BUTTON_WIDTH = 0.15f;
    public const float DICTIONARIES_PANEL_BUTTON_HEIGHT = 0.058333334f;
    
    public const float DICTIONARIES_PANEL_BUTTON_FONT_SIZE = 0.032083333f;

    //Dictionary Editor summary box
    public const float DICTIONARIES_SUMMARY_BOX_WIDTH = 0.66666667f;
    /// <summary>
    /// Five cells 0.133333334 wide sum to about 0.6667, the box width, with the 0.001 spacing kept
    /// separate.
    /// </summary>
    public const float DICTIONARIES_SUMMARY_BOX_HEIGHT = 0.8333334f;

    public const int DICTIONARIES_SUMMARY_BOX_COLUMN_COUNT = 5;
    public const float DICTIONARIES_SUMMARY_BOX_CELL_WIDTH = 0.133333334f;
    public const float DICTIONARIES_SUMMARY_BOX_CELL_HEIGHT = 0.05f;

    public const float DICTIONARIES_SUMMARY_BOX_HORIZONTAL_SPACING = 0.001f;
    public const float DICTIONARIES_SUMMARY_BOX_VERTICAL_SPACING = 0.001f;

    public const float DICTIONARIES_SUMMARY_BOX_FONT_SIZE = 0.030000001f;
}
