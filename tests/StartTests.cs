/*
 * Checks the setup panel the game opens on, that each side panel opens from it and closes again,
 * and that Quit asks the player loop to stop.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsOnTheSetupPanelWhosePanelsOpenAndCloseAndQuitEndsIt()
        {
            using TestGame game = new TestGame();
            string screen = game.Screen();
            Assert.Contains("== setupPanel ==", screen);
            // In the driver's screen text, button labels appear in parentheses, input boxes in
            // angle brackets and a ticked toggle as [x].
            foreach (string label in new[] { "(Manage Word Lists)", "Anagrams", "(Blanks)", "<50>", "[x] Solo Mode", "(Start)", "(Quit)", "(Settings)" })
            {
                Assert.Contains(label, screen);
            }

            // Team Setup appears only once Twitch mode is on, so the toggle is clicked first.
            ConsoleDriver.Click(game.display.isTwitchToggle.gameObject);
            Assert.Contains("(Team Setup)", game.Screen());
            foreach ((string open, GameObject panel) in new[] { ("Settings", game.controller.settingsPanel), ("Team Setup", game.controller.teamSetupPanel),
                ("Twitch Config", game.controller.twitchSetupPanel), ("Manage Word Lists", game.controller.dictionariesPanel) })
            {
                game.Run("click " + open);
                Assert.True(panel.activeSelf, open);
                game.Run("click Close");
                Assert.False(panel.activeSelf, open);
            }

            game.Run("click Quit");
            Assert.True(PlayerLoop.QuitRequested);
        }
    }
}
