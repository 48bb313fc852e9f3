using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsOnTheSetupPanel()
        {
            using TestGame game = new TestGame();
            string screen = game.Screen();
            Assert.Contains("== setupPanel ==", screen);
            foreach (string label in new[] { "(Manage Word Lists)", "Anagrams", "(Blanks)", "(Start)", "(Quit)", "(Settings)" })
            {
                Assert.Contains(label, screen);
            }
            Assert.True(game.controller.setupPanel.activeSelf);
        }
    }
}
