/*
 * Imports word lists through the Manage Word Lists panel and the database controller. It checks
 * the stored words, definitions and probabilities, the refusal of bad input, the trie build after
 * an import, and which list is remembered and may be deleted. SmallList and LongList are shared
 * with the solo and Twitch tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class WordListTests
    {
        /// <summary>
        /// Sixteen lines in three formats: a bare word, a word with a definition, and a word with a
        /// probability and a definition. # and $ are lexicon symbols after the word. CAT appears
        /// twice, so 15 words are stored.
        /// </summary>
        public static readonly string[] SmallList =
        {
            "CAT", "ACT a small deed", "TAC# 5 a tactic", "DOG", "GOD 12 a deity", "TEA", "EAT to consume food", "ATE$", "CAT",
            "STOP", "POTS", "TOPS", "SPOT", "OPTS", "POST", "FAGS",
        };

        /// <summary>Ten thousand four-letter words, enough to keep a build or a load running for a while.</summary>
        public static readonly string[] LongList =
            Enumerable.Range(0, 10000).Select(i => "A" + (char)('A' + i % 26) + (char)('A' + i / 26 % 26) + (char)('A' + i / 676)).ToArray();

        [Fact]
        public void ImportReadsAllThreeFormatsAndShowsTheList()
        {
            using TestGame game = new TestGame();
            game.Import("Small", game.WordList("small.txt", SmallList), "");
            Assert.Equal("Dictionary added successfully! 15 words added.", game.display.dialogText.text);
            Lexicon list = game.controller.dictionaries.Values.Single();
            // Lengths run from 3 (CAT) to 4 (STOP).
            Assert.Equal((15, 3, 4, true), (list.wordCount, list.minLength, list.maxLength, list.isCustom));
            Assert.Equal("Small", game.display.dictionaryDropdown.options.Single().text);
            Assert.Contains("Small", game.Screen());

            // The first list on a fresh database is the current one, so a game starts at once.
            Assert.Same(list, game.controller.currentDictionary);
            // The definition is prefixed with the word and its symbol. A word not in the list
            // gives Word not found.
            Assert.Equal("TAC#: a tactic", game.controller.databaseController.GetWordDefinition("TAC"));
            Assert.Equal("EAT: to consume food", game.controller.databaseController.GetWordDefinition("EAT"));
            Assert.Equal("Word not found", game.controller.databaseController.GetWordDefinition("XYZ"));
            Question tac = game.controller.databaseController.getAlphagramQuestion("ACT");
            Assert.Equal(new[] { "ACT", "CAT", "TAC" }, tac.words.Select(w => w.word).OrderBy(w => w));
            // TAC's probability column holds 5.
            Assert.Equal(5, tac.words.Single(w => w.word == "TAC").probability);

            // Words that streamed play leaves out are flagged once the list is in.
            System.Data.SQLite.SQLiteCommand command = game.controller.databaseController.con.CreateCommand();
            command.CommandText = "SELECT word FROM word WHERE excludeFromTwitch = 1";
            // ExecuteScalar returns the first column of the first row, so the check is that the
            // first flagged row holds that word.
            Assert.Equal("FAGS", command.ExecuteScalar());

            // A list with a probability column may leave off the definition, or the probability too.
            game.Run("click OK");
            // Called on the controller directly rather than through the panel. Its three lines
            // give a bare word, a word with a probability, and a word with a probability and a
            // definition.
            game.controller.databaseController.GenerateDictionary("Probabilities", "", true, game.WordList("probabilities.txt", "TOP", "POT 7", "OPT 3 to choose"), true, new System.Collections.Generic.List<char>());
            game.WaitUntil(() => !game.controller.databaseController.dictionaryGeneratorIsWorking && game.controller.dialogBoxPanel.activeSelf);
            Assert.Equal("Dictionary added successfully! 3 words added.", game.display.dialogText.text);
        }

        [Fact]
        public void ImportRefusesMissingNameAndPathAndLeavesNoRowForAMissingOrMalformedFile()
        {
            using TestGame game = new TestGame();
            game.Run("click Manage Word Lists", "click Add Word List");
            // With no name the add is refused before any path is checked.
            Assert.Equal("Enter a name for this word list", game.display.dialogText.text);
            game.Run("click OK");
            ConsoleDriver.Set(game.display.dictionaryNameBox.gameObject, "Nothing");
            game.Run("click Add Word List");
            Assert.Equal("Enter a path to the word list text file", game.display.dialogText.text);
            game.Run("click OK");

            // A path to a file that does not exist is refused and leaves no list behind.
            game.Import("Missing", game.folder + "/missing.txt");
            Assert.Equal("Dictionary not added.", game.display.dialogText.text);
            Assert.Empty(game.controller.databaseController.GetDictionaries());

            // A line that is only a lexicon symbol holds no word.
            game.Run("click OK");
            // The lone # line makes the whole import fail, so CAT and DOG are not stored either.
            game.Import("Malformed", game.WordList("malformed.txt", "CAT", "#", "DOG"));
            Assert.Equal("Dictionary not added.", game.display.dialogText.text);
            Assert.Empty(game.controller.databaseController.GetDictionaries());
        }

        [Fact]
        public void SwitchingModeWhileTheTriesAreBuiltAfterAnImportBuildsThemOnce()
        {
            // A list this long keeps the build that follows the import running when the mode is switched.
            using TestGame game = new TestGame();
            game.Import("Long", game.WordList("long.txt", LongList));
            // Solo Mode is clicked while the build started by the import is still running.
            game.Run("click OK", "click Close", "click Solo Mode");
            TrieController tries = game.controller.trieController;
            game.WaitUntil(() => tries.triesGenerated);
            Assert.False(tries.trieLoaderWorker.IsBusy);
            // A search for AAAA finds that word alone.
            Assert.Equal(new[] { "AAAA" }, tries.Search("AAAA").wordList);
        }

        [Fact]
        public void TheChosenListIsRememberedAndOnlyAnotherListCanBeDeleted()
        {
            string folder;
            // The first session chooses Second and is then disposed, so the choice must come from
            // the settings saved in the folder.
            using (TestGame game = new TestGame())
            {
                folder = game.folder;
                game.Import("First", game.WordList("first.txt", "CAT", "DOG"));
                game.Run("click OK");
                game.Import("Second", game.WordList("second.txt", "STOP", "POTS"));
                game.Run("click OK", "click Close");
                ConsoleDriver.Set(game.display.dictionaryDropdown.gameObject, "Second");
                Assert.Equal("Second", game.controller.currentDictionary.dictionaryName);
            }
            using (TestGame game = new TestGame(folder))
            {
                Assert.Equal("Second", game.controller.currentDictionary.dictionaryName);
                // Index 1: Second follows First in the dropdown.
                Assert.Equal(1, game.display.dictionaryDropdown.value);
                game.Run("click Manage Word Lists");

                // Rows: First, then Second; the current list refuses to go.
                Button[] deleteButtons = game.display.dictionariesSummaryBox.content.GetComponentsInChildren<Button>();
                // Second is the current list, so deleting it is refused.
                ConsoleDriver.Click(deleteButtons[1].gameObject);
                Assert.Equal("Cannot delete the currently active dictionary", game.display.dialogText.text);
                game.Run("click OK");
                ConsoleDriver.Click(deleteButtons[0].gameObject);
                Assert.Equal("Really delete this word list?", game.display.dialogText.text);
                game.Run("click Yes");
                // After confirming, First is gone from both the database and the dropdown.
                Assert.Equal(new[] { "Second" }, game.controller.databaseController.GetDictionaries().Values.Select(d => d.dictionaryName));
                Assert.Equal(new[] { "Second" }, game.display.dictionaryDropdown.options.Select(o => o.text));
            }
        }
    }
}
