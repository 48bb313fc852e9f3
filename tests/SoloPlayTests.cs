/*
 * Drives solo games through the console driver on TestGame and checks their scores, screens and
 * states. Setup imports the small word list and sets the length range to 3 to 4, which puts five
 * alphagrams holding fifteen words in play. StartAndPressReady then waits for the tries, presses
 * Start and Ready, and checks that the game has begun. Answer types a word and submits it with
 * Return, and Submitted reads the submitted-answers box back as one space-separated string. Each
 * test builds its own TestGame and disposes it at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SoloPlayTests
    {
        /// <summary>Imports the small list, sets the length range to it and presses Start.</summary>
        private static TestGame Setup(string gameType)
        {
            TestGame game = new TestGame();
            game.Import("Small", game.WordList("small.txt", WordListTests.SmallList));
            // OK closes the import's success dialog and Close shuts the word list panel; only then
            // is the game type chosen on the setup panel.
            game.Run("click OK", "click Close", "click " + gameType);
            ConsoleDriver.Set(game.display.minWordLengthBox.gameObject, "3");
            ConsoleDriver.Set(game.display.maxWordLengthBox.gameObject, "4");
            return game;
        }

        private static void StartAndPressReady(TestGame game)
        {
            // Start is clicked only once the tries are built.
            game.WaitUntil(() => game.controller.trieController.triesGenerated);
            game.Run("click Start");
            // The Ready button is shown by scaling it up, so a non-zero x scale means the
            // questions have loaded.
            game.WaitUntil(() => game.display.readyButton.transform.localScale.x > 0);
            game.Run("key Return");
            Assert.Equal(GameState.Game, game.controller.gameStateController.currentGameState);
        }

        private static void Answer(TestGame game, string answer) => game.Run("type " + answer, "key Return");

        /// <summary>
        /// Reads every Text under the submitted answers box in child order, so the submissions come
        /// back in the order they were made.
        /// </summary>
        private static string Submitted(TestGame game) =>
            string.Join(" ", game.display.submittedAnswersBox.content.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));

        [Fact]
        public void AnAnagramGameCountsRightWrongAndRepeatedAnswersAndEndsWhenAllAreFound()
        {
            using TestGame game = Setup("Anagrams");
            StartAndPressReady(game);
            // With lengths 3 to 4 the small list gives ACT, DGO, AET, OPST and AFGS, one label
            // each.
            Assert.Equal(5, game.display.questionLabels.Count);
            // The repeated cat is listed but counted neither way. cta counts as wrong and is
            // listed. zzz fits no rack and is neither listed nor counted.
            Answer(game, "cat");
            Answer(game, "cat");
            Answer(game, "cta");
            Answer(game, "zzz");
            Assert.Equal((1, 1), (game.controller.correctCount, game.controller.incorrectCount));
            Assert.Equal("CAT CAT CTA", Submitted(game));
            // 15 is the word count of the list once the duplicate CAT is dropped.
            Assert.Contains("1 / 15", game.Screen());

            // These are the fourteen words left, so the last one ends the game.
            foreach (string word in new[] { "act", "tac", "dog", "god", "tea", "eat", "ate", "stop", "pots", "tops", "spot", "opts", "post", "fags" })
            {
                Answer(game, word);
            }
            Assert.Equal(GameState.Postgame, game.controller.gameStateController.currentGameState);
            string screen = game.Screen();
            Assert.Contains("(Show Words)", screen);
            Assert.Contains("(Show Stats)", screen);
            // Continue is absent because no question is left unsolved.
            Assert.DoesNotContain("(Continue)", screen);
            game.Run("click Show Stats");
            Assert.True(game.controller.statsSummaryPanel.activeSelf);
        }

        [Fact]
        public void EqualCountsByLengthStillLoadWhenALengthHasNoWords()
        {
            using TestGame game = new TestGame();
            // Nine words make four alphagrams: ACT (3 letters), OPST and AERT (4) and EILNST (6).
            // No word has 5 letters.
            game.Import("Gaps", game.WordList("gaps.txt", "ACT", "CAT", "TAC", "STOP", "POTS", "RATE", "TEAR", "LISTEN", "SILENT"));
            game.Run("click OK", "click Close");
            ConsoleDriver.Set(game.display.minWordLengthBox.gameObject, "3");
            ConsoleDriver.Set(game.display.maxWordLengthBox.gameObject, "6");
            // Five questions are asked for but only four exist, and length 5 has none, so the load
            // must still finish with all four.
            ConsoleDriver.Set(game.display.questionCountBox.gameObject, "5");
            StartAndPressReady(game);
            Assert.Equal(new[] { "ACT", "AERT", "EILNST", "OPST" }, game.controller.currentQuestions.Keys.OrderBy(k => k));
        }

        [Fact]
        public void TheWordsSummaryShowsTheTimeAWordTookWithoutAutoSkip()
        {
            using TestGame game = Setup("Anagrams");
            StartAndPressReady(game);
            // The 2.2 seconds of waiting pass before the answer, and the summary shows that time
            // as a whole 2s.
            game.Run("wait 2.2");
            Answer(game, "dog");
            game.Run("click Stop", "click Yes", "click Show Words");
            Assert.Contains("DOG\n  0\n  2s", game.Screen());
        }

        [Fact]
        public void ABlanksGameAcceptsEveryFittingWordAndCountsAFullLengthNonWordAsWrong()
        {
            using TestGame game = Setup("Blanks");
            // Two blanks, so nearly every drawn tile fits a word of the small list, and loading
            // does not give up on fifty misses in a row.
            ConsoleDriver.Set(game.display.maxBlankCountBox.gameObject, "2");
            ConsoleDriver.Set(game.display.minBlankCountBox.gameObject, "2");
            StartAndPressReady(game);
            Question rack = game.controller.currentQuestions.Values.First();
            // The blanks show as question marks at the end of the rack.
            Assert.EndsWith("?", rack.alpha);
            // The wrong guess goes first, while the rack is surely still on screen.
            Answer(game, rack.alphaWithoutBlanks + new string('Z', rack.numBlanks));
            // Filling each blank with Z keeps the wrong guess at full length, so it counts as
            // wrong. Then a real word of the rack counts as right, and QQ, shorter than the rack,
            // counts neither way.
            Answer(game, rack.words.Last().word);
            Answer(game, "QQ");
            Assert.Equal((1, 1), (game.controller.correctCount, game.controller.incorrectCount));
            StatsController stats = game.controller.statsController;
            // The per-length stats agree with the counters: one solved and one wrong entry in all.
            Assert.Equal((1, 1), (stats.solvedLengthCounts.Values.Sum(), stats.wrongLengthCounts.Values.Sum()));
            game.Run("click Stop", "click Yes");
            Assert.Equal(GameState.Postgame, game.controller.gameStateController.currentGameState);
            // Stopping early leaves words unsolved, so, unlike a finished game, the postgame
            // screen offers Continue.
            Assert.Contains("(Continue)", game.Screen());
        }

        [Fact]
        public void AWrongSettingGivesItsDialogAndDoesNotStart()
        {
            using TestGame game = Setup("Anagrams");
            // 5 now exceeds the maximum of 4 set by Setup.
            ConsoleDriver.Set(game.display.minWordLengthBox.gameObject, "5");
            game.Run("click Start");
            Assert.Equal("Maximum word length cannot be less than minimum word length", game.display.dialogText.text);
            // A refused setting keeps the game on the setup state.
            Assert.Equal(GameState.Setup, game.controller.gameStateController.currentGameState);
            // Text that is not a number is refused with a dialog too.
            game.Run("click OK");
            // Clicking focuses the box so that the typed x goes into it.
            ConsoleDriver.Click(game.display.minWordLengthBox.gameObject);
            game.Run("type x", "click Start");
            // The entry that is not a number is met with the dialog for the list's minimum length
            // of 3.
            Assert.Equal("Due to the selected dictionary, minimum word length cannot be less than 3", game.display.dialogText.text);
            Assert.True(game.controller.dialogBoxPanel.activeSelf);
        }

        [Fact]
        public void GoingBackWhileQuestionsLoadCancelsTheLoad()
        {
            using TestGame game = new TestGame();
            game.Import("Long", game.WordList("long.txt", WordListTests.LongList));
            game.Run("click OK", "click Close");
            ConsoleDriver.Set(game.display.minWordLengthBox.gameObject, "4");
            ConsoleDriver.Set(game.display.maxWordLengthBox.gameObject, "4");
            // With ten thousand four-letter words in play, the load is still running when Back is
            // clicked.
            ConsoleDriver.Click(game.display.startButton.gameObject);
            ConsoleDriver.Click(game.display.pregameBackButton.gameObject);
            // Waits for the background loader to stop; three more frames then let any late result
            // reach the UI.
            game.WaitUntil(() => !game.controller.wordController.questionLoaderWorker.IsBusy);
            game.Frames(3);
            Assert.NotNull(game.controller.currentQuestions);
            // The Ready button stays at zero scale, so the cancelled load never offers the game.
            Assert.Equal(0, game.display.readyButton.transform.localScale.x);
        }

        [Fact]
        public void ATileKeepsItsColoursWhenTheNextQuestionOrNoneTakesItsPlace()
        {
            using TestGame game = Setup("Anagrams");
            game.Run("click Settings");
            // Two columns and one row leave room for only two tiles, so three of the five
            // questions wait off screen.
            ConsoleDriver.Set(game.display.columnCountBox.gameObject, "2");
            ConsoleDriver.Set(game.display.rowCountBox.gameObject, "1");
            ConsoleDriver.Click(game.display.closeSettingsPanelButton.gameObject);
            StartAndPressReady(game);
            // The untouched second tile supplies the reference colours.
            QuestionLabel first = game.display.questionLabels[0], second = game.display.questionLabels[1];
            (Color, Color) colours = (second.alphagramBackgroundImage.color, second.alphagramLabel.color);
            // Three questions wait for a tile; the fourth solve leaves its tile empty.
            for (int solved = 0; solved < 4; solved++)
            {
                // Solving every word of the first tile's question replaces it. After each
                // replacement the tile must show the same colours as the untouched tile.
                foreach (Word word in first.currentQuestion.words) Answer(game, word.word);
                Assert.Equal(colours, (first.alphagramBackgroundImage.color, first.alphagramLabel.color));
            }
            Assert.True(first.isEmpty);
        }

        [Fact]
        public void AQuestionLeftForTheSkipTimeIsSolvedAndTheGameEnds()
        {
            using TestGame game = Setup("Anagrams");
            game.Run("click Auto-skip misses", "click Solve");
            // Skip and alert times of 1 second let all five questions time out within the 5-second
            // wait below.
            ConsoleDriver.Set(game.display.skipTimeBox.gameObject, "1");
            ConsoleDriver.Set(game.display.skipAlertTimeBox.gameObject, "1");
            StartAndPressReady(game);
            game.WaitUntil(() => game.controller.gameStateController.currentGameState == GameState.Postgame, 5);
            // All fifteen words count as skipped, since none was answered.
            Assert.Equal(15, game.controller.skippedCount);
        }
    }
}
