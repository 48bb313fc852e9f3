using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game the way the host does, on a fresh copy of the empty word database and fresh
    /// settings, and drives it through the console driver's commands.
    /// </summary>
    public sealed class TestGame : IDisposable
    {
        public readonly string folder;
        public GameController controller;

        public TestGame() : this(NewFolder()) { }

        /// <summary>Starts (or restarts) the game on the database and settings kept in folder.</summary>
        public TestGame(string folder)
        {
            this.folder = folder;
            Environment.SetEnvironmentVariable("STREAMING_ASSETS_PATH", folder);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(folder, "playerprefs.txt"));
            PlayerPrefs.Reload();
            PlayerLoop.Reset();
            PlayerLoop.Begin();
            controller = Host.Scene.Load();
            Frames(3);
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wordgame-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "words.db"), Path.Combine(folder, "words.db"));
            return folder;
        }

        public DisplayController display => controller.displayController;

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++) PlayerLoop.Frame();
        }

        public void Run(params string[] commands)
        {
            foreach (string command in commands) ConsoleDriver.Execute(command);
        }

        public string Screen() => ConsoleDriver.Screen();

        /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
        public void WaitUntil(Func<bool> condition, float seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                PlayerLoop.Frame();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>Writes a word list file in the folder and returns its path.</summary>
        public string WordList(string name, params string[] lines)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>Imports a word list through the Manage Word Lists panel and waits for it.</summary>
        public void Import(string name, string path, string symbols = "")
        {
            Run("click Manage Word Lists");
            ConsoleDriver.Set(display.dictionaryNameBox.gameObject, name);
            ConsoleDriver.Set(display.dictionaryPathBox.gameObject, path);
            ConsoleDriver.Set(display.additionalLexiconSymbolsBox.gameObject, symbols);
            ConsoleDriver.Click(display.addDictionaryButton.gameObject);
            WaitUntil(() => !controller.databaseController.dictionaryGeneratorIsWorking && controller.dialogBoxPanel.activeSelf);
        }

        public void Dispose()
        {
            controller.databaseController?.con?.Close();
            PlayerLoop.Reset();
        }
    }
}
