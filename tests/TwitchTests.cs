/*
 * Runs the game in Twitch mode against a chat server started as a separate dotnet process, and
 * checks what the game says in chat and shows on screen. ChatStandIn starts that process once for
 * the whole class, points the game at it through environment variables, and collects each line it
 * prints so that tests can count or fetch what the game sent. Lines written to its standard input
 * play chat users. TwitchTests gets a fresh instance per test: the constructor clears the
 * collected lines and captures standard error, and Dispose disconnects and disposes every game,
 * then fails if any exception or warning text was logged. The helpers compare against counts taken
 * beforehand because the collected lines only grow within a test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The chat stand-in as its own process on a free loopback port, once for the Twitch tests; the
    /// game finds it through TWITCH_CHAT_SERVER and trusts its certificate through SSL_CERT_FILE.
    /// </summary>
    public sealed class ChatStandIn : IDisposable
    {
        /// <summary>
        /// The server process: its standard input carries chat lines in and its standard output
        /// carries the game's messages out.
        /// </summary>
        private readonly Process process;
        /// <summary>
        /// Filled by the output callback on another thread, so every read and write takes a lock on
        /// it.
        /// </summary>
        private readonly List<string> said = new List<string>();
        /// <summary>
        /// One certificate path per test process, under the same temp folder TestGame uses.
        /// </summary>
        private readonly string certificate = Path.Combine(Path.GetTempPath(), "wordgame-tests", "chat-" + Environment.ProcessId + ".pem");

        // OpenSSL reads SSL_CERT_FILE from the native environment when .NET first loads the trust store.
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        public ChatStandIn()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped right
            // away so that the server process can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Directory.CreateDirectory(Path.GetDirectoryName(certificate));
            // An overwrite flag of 1 replaces any value already set.
            setenv("SSL_CERT_FILE", certificate, 1);
            Environment.SetEnvironmentVariable("TWITCH_CHAT_SERVER", "localhost:" + port);

            // Error output is read and dropped, so only standard output reaches the collected
            // lines.
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            // ArgumentList passes each argument on its own, so paths need no quoting.
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "ChatServer.dll"), "--port", port.ToString(), "--cert-out", certificate }) start.ArgumentList.Add(arg);
            process = Process.Start(start);
            // Null data marks the end of the stream and is not stored.
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (said) said.Add(e.Data); };
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            DateTime end = DateTime.Now.AddSeconds(20);
            // Polls every 10 ms until the server prints its listening line, and fails after 20
            // seconds.
            while (Count("listening on") == 0) { Assert.True(DateTime.Now < end, "chat stand-in did not start"); System.Threading.Thread.Sleep(10); }
        }

        /// <summary>Types lines into the stand-in at once: "user: message", "ping" or "part".</summary>
        public void Type(params string[] lines)
        {
            // All lines go in one write and one flush, so they arrive together and in the order
            // given.
            process.StandardInput.Write(string.Join("\n", lines) + "\n");
            process.StandardInput.Flush();
        }

        /// <summary>How many lines the stand-in printed (what the game said in chat) contain text.</summary>
        public int Count(string text)
        {
            // Counts matching lines, not occurrences, so a line holding the text twice counts
            // once.
            lock (said) return said.Count(line => line.Contains(text));
        }

        public void Clear()
        {
            lock (said) said.Clear();
        }

        public string Said(string text)
        {
            // Returns the latest matching line. Last throws if no line matches.
            lock (said) return said.Last(line => line.Contains(text));
        }

        public void Dispose()
        {
            // Kill(true) ends the process and any children it started, and WaitForExit returns
            // once they are gone.
            process.Kill(true);
            process.WaitForExit();
            File.Delete(certificate);
        }
    }

    public class TwitchTests : IClassFixture<ChatStandIn>, IDisposable
    {
        private readonly ChatStandIn chat;
        private readonly List<TestGame> games = new List<TestGame>();
        /// <summary>
        /// The real standard error, restored in Dispose.
        /// </summary>
        private readonly TextWriter error = Console.Error;
        private readonly StringWriter log = new StringWriter();

        public TwitchTests(ChatStandIn chat)
        {
            this.chat = chat;
            // The fixture is shared by every test in the class, so its lines are cleared for each
            // new test.
            chat.Clear();
            // The synchronized wrapper serializes writes that come from several threads.
            Console.SetError(TextWriter.Synchronized(log));
        }

        /// <summary>Starts the game in Twitch mode, with the small list as the game's word list.</summary>
        private TestGame Streamed(string folder = null, params string[] extraWords)
        {
            TestGame game = folder == null ? new TestGame() : new TestGame(folder);
            games.Add(game);
            // A restart on an existing folder keeps the saved list and Twitch settings, so the
            // import and setup steps are skipped.
            if (folder != null) return game;
            // extraWords lets a test add lines to the list, such as a word with a long definition.
            game.Import("Small", game.WordList("small.txt", WordListTests.SmallList.Concat(extraWords).ToArray()));
            game.Run("click OK", "click Close");
            ConsoleDriver.Set(game.display.minWordLengthBox.gameObject, "3");
            // Only three-letter words are played: ACT, DGO and AET, eight words in all.
            ConsoleDriver.Set(game.display.maxWordLengthBox.gameObject, "3");
            ConsoleDriver.Click(game.display.isTwitchToggle.gameObject);
            return game;
        }

        private static void Configure(TestGame game, string user, string channel, string oauth)
        {
            game.Run("click Twitch Config");
            ConsoleDriver.Set(game.display.twitchUsernameBox.gameObject, user);
            ConsoleDriver.Set(game.display.twitchChannelNameBox.gameObject, channel);
            ConsoleDriver.Set(game.display.twitchOauthPasswordBox.gameObject, oauth);
            game.Run("click Save/Close");
        }

        /// <summary>Runs the game until the stand-in has printed text count times.</summary>
        private void Said(TestGame game, string text, int count = 1) => game.WaitUntil(() => chat.Count(text) >= count, 5);

        private void Connect(TestGame game, string channel = "streamer")
        {
            // The count is taken before configuring, so the wait is for a new Ready message and
            // not one from an earlier connection.
            int ready = chat.Count("Ready to start!");
            Configure(game, "botuser", channel, "oauth:secret");
            Said(game, "Ready to start!", ready + 1);
        }

        private void StartGame(TestGame game)
        {
            game.Run("click Start");
            game.WaitUntil(() => game.display.readyButton.transform.localScale.x > 0);
            game.Run("key Return");
            Said(game, "Starting game!");
        }

        public void Dispose()
        {
            // Each game is disconnected before disposal, so its connection to the shared server
            // ends with the test.
            foreach (TestGame game in games)
            {
                game.controller.twitchController.DisconnectFromTwitch();
                game.Dispose();
            }
            // Standard error is put back before the asserts, so a failing check does not leave the
            // captured writer in place.
            Console.SetError(error);
            Assert.DoesNotContain("Exception:", log.ToString());
            Assert.DoesNotContain("Warning:", log.ToString());
        }

        [Fact]
        public void TheConnectionFollowsTheSetupPanelTheHandshakeAndAPart()
        {
            TestGame game = Streamed();
            Text connection = game.display.twitchConnectionLabel, status = game.display.twitchStatusLabel;
            Configure(game, "botuser", "", "");
            // With channel and token both empty, the missing token is what gets reported.
            Assert.Equal("Twitch status: Missing OAUTH!", connection.text);
            Configure(game, "", "streamer", "oauth:secret");
            Assert.Equal("Twitch status: Missing username!", connection.text);
            Configure(game, "botuser", "", "oauth:secret");
            Assert.Equal("Twitch status: Missing channel name!", connection.text);

            // The server's replies wait for the player loop.
            Configure(game, "botuser", "streamer", "oauth:secret");
            // A plain sleep runs no frames, so the join reply is not handled yet and the status
            // still shows waiting.
            System.Threading.Thread.Sleep(300);
            Assert.Equal("Waiting to join channel", status.text);
            Said(game, "Ready to start!");
            Assert.Equal("Twitch status: Connected to Twitch...joined streamer!", connection.text);
            Assert.Equal("Connected to Twitch", status.text);

            // The panel disconnects while open, and stays so until it is closed.
            int ready = chat.Count("Ready to start!");
            // 0.3 seconds of frames pass while the panel is open, and no new Ready message
            // appears.
            game.Run("click Twitch Config", "wait 0.3");
            Assert.Equal("Disconnected from Twitch", status.text);
            Assert.Equal(ready, chat.Count("Ready to start!"));
            game.Run("click Save/Close");
            Said(game, "Ready to start!", ready + 1);

            // part makes the server drop the game from the channel.
            chat.Type("part");
            game.WaitUntil(() => status.text == "Disconnected from Twitch", 5);
            game.Run("wait 0.3");
            // After the part the game does not reconnect by itself; Refresh Connection does.
            Assert.Equal(ready + 1, chat.Count("Ready to start!"));
            game.Run("click Refresh Connection");
            Said(game, "Ready to start!", ready + 2);

            // The settings and the connection come back after a restart.
            game.controller.twitchController.DisconnectFromTwitch();
            game.Dispose();
            games.Remove(game);
            game = Streamed(game.folder);
            // The restarted game connects again on its own, from the saved settings.
            Said(game, "Ready to start!", ready + 3);
            game.Run("click Twitch Config");
            Assert.Contains("<botuser>", game.Screen());
            Assert.Contains("<streamer>", game.Screen());
            // The token is shown masked.
            Assert.Contains("<************>", game.Screen());

            // A failed TLS handshake at start is not taken for a dropped connection and retried.
            game.controller.twitchController.DisconnectFromTwitch();
            game.Dispose();
            games.Remove(game);
            TcpListener plain = new TcpListener(IPAddress.Loopback, 0);
            plain.Start();
            int attempts = 0;
            // The background task accepts each plain TCP connection, counts it and closes it at
            // once, so any TLS handshake fails.
            System.Threading.Tasks.Task.Run(() => { while (true) using (plain.AcceptTcpClient()) attempts++; });
            string server = Environment.GetEnvironmentVariable("TWITCH_CHAT_SERVER");
            // Points the game at the plain listener. The finally block restores the server address
            // for the later tests.
            Environment.SetEnvironmentVariable("TWITCH_CHAT_SERVER", "localhost:" + ((IPEndPoint)plain.LocalEndpoint).Port);
            try
            {
                game = Streamed(game.folder);
                // Ten frames leave room for a retry; exactly one connection shows that none was
                // made.
                game.Frames(10);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TWITCH_CHAT_SERVER", server);
                plain.Stop();
            }
            Assert.Equal(1, attempts);
            Assert.Equal("Error securing connection", game.display.twitchStatusLabel.text);
        }

        [Fact]
        public void TwitchModeClickedAgainWhileConnectedReconnectsOnceAndChatIsStillAnswered()
        {
            TestGame game = Streamed();
            Connect(game);
            int ready = chat.Count("Ready to start!");
            // Clicking the toggle while connected reconnects, which the one extra Ready message
            // shows.
            ConsoleDriver.Click(game.display.isTwitchToggle.gameObject);
            Said(game, "Ready to start!", ready + 1);
            chat.Type("x: !infiniwords_about", "x: !infiniwords_help");
            Said(game, "Solve anagrams by typing answers in chat.");
            game.Run("wait 0.3");
            // Each count must be exact: one reconnect and one reply per command, after 0.3 seconds
            // of frames in which any duplicate could appear.
            Assert.Equal((ready + 1, 1, 1), (chat.Count("Ready to start!"), chat.Count("created by Jordan Vale"), chat.Count("Solve anagrams by typing answers in chat.")));
        }

        [Fact]
        public void ChatPlaysAGameAndTheTopThreeShowAtTheEnd()
        {
            TestGame game = Streamed();
            // Turned on before connecting, so the nice command counts during the game.
            ConsoleDriver.Click(game.display.toggleNiceboardButton.gameObject);
            Connect(game);
            StartGame(game);

            // Both answers in one message count. bob's cta is wrong and goes to the nopeboard, and
            // bob gives alice a niceboard point.
            chat.Type("alice: cat act", "bob: cta", "dan: dog", "bob: !nice alice");
            // The nice command is the last line typed, so once alice is on the niceboard, the
            // earlier lines have been handled too.
            game.WaitUntil(() => game.controller.niceLeaderboard.HasMember("alice"), 5);
            string screen = game.Screen();
            foreach (string line in new[] { "alice: ACT (1)", "bob: CTA", "Leaderboard\n  2 - alice\n  1 - dan", "Nopeboard\n  1 - bob", "Niceboard\n  1 - alice" })
            {
                Assert.Contains(line, screen);
            }

            // These five are the words left of the eight in play, so the game ends.
            chat.Type("carol: tac god tea eat ate");
            Said(game, "Game over!");
            screen = game.Screen();
            // Places follow points: carol 5, alice 2, dan 1. bob has no right answer and is not
            // placed.
            Assert.Contains("1st place: carol (5)\n  2nd place: alice (2)\n  3rd place: dan (1)", screen);

            // The stats summary lists each player; a words-solved cell shows that player's words.
            game.Run("click Show Stats");
            Assert.Contains("alice", game.Screen());
            // Picks alice's words-solved cell among the summary cells.
            ConsoleDriver.Click(game.display.playerStatsSummaryBox.content.GetComponentsInChildren<PlayerStatsCellClicker>()
                .First(c => c.playerStats == game.controller.statsController.playerStats["alice"] && c.statsCellType == StatsCellTypes.WordsSolved).gameObject);
            // Her words are listed in the order she solved them.
            Assert.Equal("CAT, ACT", game.display.statsSummaryText.text);
            game.Run("click Show Session Stats");
            Assert.Contains("(Show Quiz Stats)", game.Screen());
        }

        [Fact]
        public void CommandsReplyInTheirStatesAndStreamerCommandsAreRefusedToOthers()
        {
            // 120 repeats of a four-letter word joined by 119 spaces make a 599-character
            // definition.
            string definition = string.Join(" ", Enumerable.Repeat("word", 120));
            // OCEAN has five letters, outside the 3-to-3 range, so it is never a question but can
            // still be defined.
            TestGame game = Streamed(null, "OCEAN " + definition);
            // With capitals in the channel name, chat goes to the joined channel and the streamer
            // is still known.
            Connect(game, "Streamer");
            // Chat goes to the channel name in lower case.
            Assert.Contains("-> #streamer: Ready to start!", chat.Said("Ready to start!"));
            chat.Type("x: !infiniwords_about", "x: !infiniwords_help", "x: !infiniwords_command nice", "x: !infiniwords_commands", "x: !Skip",
                "x: !unknown", "x: !leaderboard", "x: !infiniwords_discord", "x: !infiniwords_website");
            // The website reply answers the last command typed, so once it arrives, all the
            // commands have been handled.
            Said(game, "https://infiniwords.example");
            Assert.Equal(1, chat.Count("created by Jordan Vale"));
            Assert.Equal(1, chat.Count("Solve anagrams by typing answers in chat."));
            Assert.Equal(1, chat.Count("!nice: Give a player one point on the niceboard."));
            Assert.Equal(1, chat.Count("infiniwords_about, infiniwords_help"));
            Assert.Equal(1, chat.Count("Join the Discord"));
            // The leaderboard command gets no reply before a game starts.
            Assert.Equal(0, chat.Count("Leaderboard:"));

            ConsoleDriver.Click(game.display.toggleNiceboardButton.gameObject);
            StartGame(game);
            // x is not the streamer, so its streamer commands must change nothing, and alice
            // cannot nice herself.
            chat.Type("alice: cat act", "bob: cta", "bob: !nice alice", "alice: !nice alice", "x: !startswith dog",
                "x: !skip dog", "x: !solve dog", "x: !givepoints alice 5", "x: !takepoints alice 1", "x: !takenice alice 1",
                "x: !leaderboard", "x: !nopeboard", "x: !niceboard", "x: !define ocean", "streamer: !givepoints zed 5");
            // The streamer's command comes last. zed is not on the board, and the refusal shows
            // that every earlier line was handled.
            Said(game, "Could not give 5 points to zed");
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "Leaderboard: 1. alice (2)", "Nopeboard: 1. bob (1)", "Niceboard: 1. alice (1)", "cannot be awarded to oneself" }.Select(chat.Count));
            Assert.Equal(0, chat.Count("starts with") + chat.Count("Skipped") + chat.Count("Solved"));
            // Item2 is checked as the score: alice keeps her 2 points and 1 nice point, untouched
            // by x's commands.
            Assert.Equal(2, game.controller.correctLeaderboard.FindPositionInLeaderboard("alice").Item2);
            Assert.Equal(1, game.controller.niceLeaderboard.FindPositionInLeaderboard("alice").Item2);

            // A reply over 500 characters is cut to 475 and marked.
            string said = chat.Said("OCEAN: word");
            // OCEAN: plus 599 characters makes 606, over 500. The reply keeps 475 characters from
            // OCEAN on and adds the 20-character marker, 495 in all.
            Assert.Equal(495, said.Length - said.IndexOf("OCEAN: "));
            Assert.EndsWith(" (message truncated)", said);

            // With starts-with turned on, x may use it, and the streamer's skip and solve act on
            // the racks for DOG and TEA.
            ConsoleDriver.Click(game.display.toggleEnableStartsWithCommandButton.gameObject);
            chat.Type("x: !startswith dog", "streamer: !skip dog", "streamer: !solve tea");
            Said(game, "Solved AET");
            // The player names a word, and the game answers with the rack's alphagram, DGO or AET.
            Assert.Equal(1, chat.Count("DGO starts with"));
            Assert.Equal(1, chat.Count("Skipped DGO"));
        }

        [Fact]
        public void TeamsSignUpFromChatAndScoreOnTheirOwnBoards()
        {
            TestGame game = Streamed();
            // Turned on before connecting, so chat may join teams once signup is activated.
            ConsoleDriver.Click(game.display.toggleAllowTeamSignupButton.gameObject);
            Connect(game);
            game.Run("click Team Setup");
            TeamSetupBoxController[] boxes = game.display.teamSetupBoxes.Select(box => box.GetComponent<TeamSetupBoxController>()).ToArray();
            ConsoleDriver.Set(boxes[0].teamNameBox.gameObject, "Red");
            // zed is typed with a trailing space.
            foreach (string member in new[] { "alice", "dan", "zed " })
            {
                ConsoleDriver.Set(boxes[0].newMemberBox.gameObject, member);
                ConsoleDriver.Click(boxes[0].addButton.gameObject);
            }
            // A name typed with a trailing space leaves the team with its cell's X.
            ConsoleDriver.Click(boxes[0].setupBoxCells.Last().GetComponentInChildren<Button>().gameObject);
            Assert.Equal(new[] { "alice", "dan" }, boxes[0].team.members);
            ConsoleDriver.Click(boxes[0].clearButton.gameObject);
            // Yes confirms clearing the team.
            game.Run("click Yes");
            ConsoleDriver.Set(boxes[0].newMemberBox.gameObject, "alice");
            ConsoleDriver.Click(boxes[0].addButton.gameObject);
            ConsoleDriver.Click(boxes[2].isEverybodyTeamToggle.gameObject);
            // No keeps team 3 an ordinary team; the Yes that follows makes it the everybody team.
            game.Run("click No");
            Assert.False(boxes[2].team.isEverybodyTeam);
            ConsoleDriver.Click(boxes[2].isEverybodyTeamToggle.gameObject);
            game.Run("click Yes");

            // eve asks before signup is activated. The website reply, typed after her line, shows
            // her line was handled without her joining.
            chat.Type("eve: !jointeam 2", "x: !infiniwords_website");
            Said(game, "https://infiniwords.example", chat.Count("https://infiniwords.example") + 1);
            game.Run("click Activate");
            // carol and dan leave again, so only bob ends up joining. Team 7 does not exist.
            chat.Type("bob: !jointeam 2", "carol: !jointeam 2", "carol: !leaveteam 2", "dan: !jointeam 1", "dan: !leaveteam 1", "dave: !jointeam 7");
            Said(game, "Error adding dave to team 7; team not found");
            Assert.Equal(new[] { "alice" }, boxes[0].team.members);
            Assert.Equal(new[] { "bob" }, boxes[1].team.members);
            game.Run("click Save/Close");

            game.Run("click Start");
            game.WaitUntil(() => game.display.readyButton.transform.localScale.x > 0);
            // Before the game starts, chat lines show in the test box of the speaker's team, and
            // zed, on no team, goes to the everybody team. The oversized team number must log no
            // exception, which Dispose checks.
            chat.Type("alice: hi", "zed: hello", "x: !whoteam 1", "x: !whoteam 99999999999", "x: !whoteam 3");
            Said(game, "Team 3: Everybody else");
            Assert.Equal(1, chat.Count("Team 1: alice"));
            Assert.EndsWith("alice: hi", boxes[0].team.testBox.text);
            Assert.EndsWith("zed: hello", boxes[2].team.testBox.text);
            Assert.Contains("Team 3: Everybody else", game.Screen());

            game.Run("key Return");
            Said(game, "Starting game!");
            // alice's 1 point plus the streamer's 5 make 6 on Red's board.
            chat.Type("alice: cat", "bob: dog", "zed: tea", "streamer: !givepoints alice 5", "x: !leaderboard 1", "x: !leaderboard 3");
            // The team 3 leaderboard request comes last, so its reply shows both requests were
            // handled.
            Said(game, "Team 3: 1. zed (1)");
            Assert.Equal(1, chat.Count("Red: 1. alice (6)"));
            string screen = game.Screen();
            foreach (string board in new[] { "Red: 1\n  6 - alice", "Team 2: 1\n  1 - bob", "Team 3: 1\n  1 - zed" })
            {
                Assert.Contains(board, screen);
            }
        }
    }
}
