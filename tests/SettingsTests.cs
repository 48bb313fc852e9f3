/*
 * Tests for the settings panel, driven through TestGame and ConsoleDriver as a player would use
 * it. The first test changes every kind of setting, saves it, rereads the prefs, then starts a
 * second game on the same folder and checks that the changes took hold. The other two tests check
 * rules the panel keeps between controls: a min slider and its max slider never cross, and only
 * one score mode is checked at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsChangedInThePanelOutlastARestart()
        {
            string folder;
            // The keys of the bool settings, in the same order as the toggle buttons below; each
            // is clicked once, so each must be the opposite of its default after the restart.
            string[] keys = { "equivalentWordCountsByLength", "allowTeamSignup", "showLexiconSymbols", "useConsonantsFirstAlphagrams", "enableDefineCommand",
                "enableShuffleCommand", "enableStartsWithCommand", "darkMode", "showBorders", "showQuestionAlerts", "showOnlyRemainingAnswerCount",
                "showTwitchStatusLabel", "showSidebar", "showSubmittedAnswersBox", "showLeaderboard", "showNopeboard", "showNiceboard", "isFullScreen" };
            SettingsController defaults;
            using (TestGame game = new TestGame())
            {
                folder = game.folder;
                // Read before any clicks, so it holds the values the settings start with for the
                // checks after the restart.
                defaults = new SettingsController();
                DisplayController d = game.display;
                game.Run("click Settings");
                ConsoleDriver.Set(d.columnCountBox.gameObject, "4");
                ConsoleDriver.Set(d.rowCountBox.gameObject, "6");
                ConsoleDriver.Set(d.leaderboardLimitBox.gameObject, "3");
                Button[] toggles = { d.toggleEquivalentWordCountsByLengthButton, d.toggleAllowTeamSignupButton, d.toggleShowLexiconSymbolsButton,
                    d.toggleUseConsonantsFirstAlphagramsButton, d.toggleEnableDefineCommandButton, d.toggleEnableShuffleCommandButton,
                    d.toggleEnableStartsWithCommandButton, d.toggleDarkModeButton, d.toggleBordersButton, d.toggleQuestionAlertsButton,
                    d.toggleShowOnlyRemainingAnswerCountButton, d.toggleTwitchStatusLabelButton, d.toggleSidebarButton, d.toggleSubmittedAnswersBoxButton,
                    d.toggleLeaderboardButton, d.toggleNopeboardButton, d.toggleNiceboardButton, d.toggleFullScreenButton };
                foreach (Button toggle in toggles)
                {
                    // After each click the toggle's knob image must sit on the side that matches
                    // its state.
                    ConsoleDriver.Click(toggle.gameObject);
                    // The square sits at the right end of a switch that is on, at the left end of one that is off.
                    ToggleButtonImageController switched = toggle.GetComponent<ToggleButtonImageController>();
                    Assert.Equal(switched.isOn, switched.sliderImage.transform.position.x > toggle.transform.position.x);
                }
                ConsoleDriver.Set(d.GetMinMaxSettingsSlider("maxHopDuration").slider.gameObject, "0.7");
                ConsoleDriver.Click(d.squareWordLengthScoreToggle.gameObject);
                ConsoleDriver.Set(d.screenWidthBox.gameObject, "1024");
                ConsoleDriver.Set(d.screenHeightBox.gameObject, "768");
                ConsoleDriver.Click(d.applyCustomResolutionButton.gameObject);
                // Two frames run before the checks, so any work the clicks left for the loop is
                // done, and doScreenUpdate must then be false again.
                game.Frames(2);
                Assert.False(d.doScreenUpdate);
                Assert.Equal(128, d.closeSettingsPanelButton.GetComponent<RectTransform>().sizeDelta.x);
                Assert.Equal(game.controller.uiColors[1], game.controller.setupPanel.GetComponent<Image>().color);
            }

            // PlayerPrefs keeps what it read in a static dictionary; Reload drops it, so the
            // SettingsController made next reads the saved file, as a restart would.
            PlayerPrefs.Reload();
            SettingsController settings = new SettingsController();
            // The key is passed as the message, so a failure names the setting that did not
            // survive.
            foreach (string key in keys) Assert.True(settings.boolSettings[key] != defaults.boolSettings[key], key);
            Assert.Equal(new[] { 4, 6, 3 }, new[] { settings.intSettings["columnCount"], settings.intSettings["rowCount"], settings.intSettings["leaderboardLimit"] });
            Assert.Equal(0.7f, settings.floatSettings["maxHopDuration"]);
            Assert.Equal("SquareWordLength", settings.stringSettings["scoreMode"]);

            using TestGame again = new TestGame(folder);
            again.Run("click Settings", "click Resolution");
            Assert.Contains("<1024>", again.Screen());
            again.Run("click Scoring");
            Assert.Contains("[x] Point value is square of length of word", again.Screen());
            // The 4 columns and 6 rows set above, multiplied: 4 × 6 = 24 questions on screen.
            Assert.Equal(4 * 6, again.controller.questionsOnScreen);
        }

        [Fact]
        public void AMinSliderAndItsMaxSliderDoNotCross()
        {
            using TestGame game = new TestGame();
            game.Run("click Settings", "click Word Effects");
            Slider min = game.display.GetMinMaxSettingsSlider("minSpinSpeed").slider, max = game.display.GetMinMaxSettingsSlider("maxSpinSpeed").slider;
            // Asking for 0.9 leaves the min slider at 0.3, so it cannot pass the max.
            ConsoleDriver.Set(min.gameObject, "0.9");
            Assert.Equal(0.3f, min.value);
            ConsoleDriver.Set(min.gameObject, "0.2");
            // Setting max to 0.1, below the min of 0.2, lifts it to 0.2, and the stored
            // maxSpinSpeed follows the slider.
            ConsoleDriver.Set(max.gameObject, "0.1");
            Assert.Equal(0.2f, max.value);
            Assert.Equal(0.2f, game.controller.settingsController.floatSettings["maxSpinSpeed"]);
        }

        [Fact]
        public void OneScoreModeIsCheckedAtATime()
        {
            using TestGame game = new TestGame();
            game.Run("click Settings", "click Scoring");
            DisplayController d = game.display;
            Toggle[] toggles = { d.noScoreToggle, d.pointPerWordScoreToggle, d.wordLengthScoreToggle, d.doubleWordLengthScoreToggle, d.squareWordLengthScoreToggle };
            // Each toggle is clicked twice over, so each is clicked both while another mode is on
            // and after it has been on before; after every click only the toggle just clicked may
            // be on.
            foreach (Toggle toggle in toggles.Concat(toggles))
            {
                ConsoleDriver.Click(toggle.gameObject);
                Assert.Equal(new[] { toggle }, toggles.Where(t => t.isOn));
            }
            // The last toggle clicked is the square-of-length one, so that is the mode the game
            // state must end with.
            Assert.Equal(ScoreMode.SquareWordLength, game.controller.gameStateController.currentScoreMode);
        }
    }
}
