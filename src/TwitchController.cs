/*
 * Connects to Twitch chat over IRC on TLS, reads chat lines, hands chat messages to the command
 * controller and sends replies. ConnectToTwitch opens the socket, sends PASS and NICK, and starts
 * a background thread that queues each incoming line in receivedLines under a lock. Update drains
 * that queue on the main thread through AnalyzeLine, which joins the channel when the server's 001
 * reply arrives, answers PING and moves PRIVMSG lines into messageList for ProcessMessage. The
 * stopThreads flag is shared by both threads: it ends the reader loop and tells Update that a
 * closed connection was intended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class TwitchController : MonoBehaviour {

	public GameController controller;
    public DisplayController displayController;

    /// <summary>
    /// Null until the first ConnectToTwitch, and set back to null when the TLS handshake fails;
    /// Update and SendMessageToTwitch check for that.
    /// </summary>
    TcpClient twitch;
    NetworkStream networkStream;

    StreamWriter writer;

    Thread inputThread;
    bool stopThreads;

    public string twitchUsername = "";
    public string twitchChannelName = "";
    public string twitchOauth = "";

    /// <summary>
    /// Guarded by its own lock; AnalyzeLine fills it and Update drains it.
    /// </summary>
    List<string> messageList;
    /// <summary>
    /// Shared with the reader thread; every access takes a lock on the list itself.
    /// </summary>
    List<ReceivedLine> receivedLines;
    /// <summary>
    /// Written only by the reader thread, holding the line it has just read.
    /// </summary>
    string receivedData;
    const string twitchUrl = "irc.chat.twitch.tv";
    const int twitchPort = 6697;
    /// <summary>
    /// Seconds since the last PING, advanced in Update.
    /// </summary>
    float pingCounter;

    /// <summary>
    /// Set when the server confirms the JOIN; LeaveChannel uses it to choose between sending PART
    /// and closing at once.
    /// </summary>
    bool connectedToChannel = false;

    string[] newLineChars;

    /// <summary>
    /// Needs controller.settingsController to be built already, since LoadTwitchSettings reads the
    /// saved Twitch strings from it.
    /// </summary>
    public void Init(GameController tempController)
    {
        controller = tempController;
        displayController = controller.displayController;
        LoadTwitchSettings();
        messageList = new List<string>();
        receivedLines = new List<ReceivedLine>();
        newLineChars = new string[] { "\r\n", "\r", "\n" };
        stopThreads = false;
    }

	void Update () {
        // Solo play does no Twitch work at all, including the reconnect below.
        if (controller.isSolo)
        {
            return;
        }

        // A connection closed on purpose sets stopThreads, so only an unexpected drop reconnects.
        if (twitch != null && !stopThreads)
        {
            if (twitch.Connected)
            {
                pingCounter += Time.deltaTime;
                // Once more than 60 seconds have passed while connected, a PING is sent and the
                // counter starts again.
                if (pingCounter > 60.0f)
                {
                    PingTwitch();
                    pingCounter = 0.0f;
                }

                // AnalyzeLine runs while this lock is held and may take the messageList lock
                // inside it, so the two locks are taken in the order receivedLines, then
                // messageList.
                lock (receivedLines)
                {
                    if (receivedLines.Count > 0)
                    {
                        for (int i = 0; i < receivedLines.Count; i++)
                        {
                            ReceivedLine receivedLine = receivedLines[i];
                            if (receivedLine.isComplete)
                            {
                                AnalyzeLine(receivedLine.line);
                            }
                        }

                        // The reader adds every line as complete, so this empties the list; a line
                        // not marked complete would stay for a later frame.
                        receivedLines.RemoveAll(receivedLine => receivedLine.isComplete);
                    }
                }


                lock (messageList)
                {
                    if (messageList.Count > 0)
                    {
                        for (int i = 0; i < messageList.Count; i++)
                        {
                            // Messages that AnalyzeLine queued earlier in this same frame are
                            // handled here before the frame ends.
                            ProcessMessage(messageList[i]);
                        }
                        messageList.Clear();
                    }
                }
            } else
            {
                displayController.UpdateTwitchStatusLabel("Unexpectedly disconnected from twitch");
                LogAction("Unexpectedly disconnected from Twitch. Attempting reconnection");
                connectedToChannel = false;
                // stopThreads goes true so the old reader loop stops; ConnectToTwitch sets it back
                // to false when it starts a new reader.
                stopThreads = true;
                ConnectToTwitch();
            }
           
        }
    }

    /// <summary>
    /// Runs from Update on the main thread; PRIVMSG lines are queued for the command handler.
    /// </summary>
    private void AnalyzeLine( string line)
    {
        if (line == " " || line == "\r" || line == "\n")
        {
            return;
        }
        // The checks match substrings and run in this order, so a chat line is handled as PRIVMSG
        // even if its text contains 001 or JOIN.
        if (line.Contains("PRIVMSG"))
        {
            lock (messageList)
            {
                messageList.Add(line);
            }
        }
        else if (line.StartsWith("PING"))
        {
            PongTwitch();

        }
        else if (line.Contains("tmi.twitch.tv") && twitch.Connected)
        {
            // 001 is the server's welcome once PASS and NICK are accepted, and it is the point
            // where JoinChannel sends JOIN.
            if (line.Contains("001"))
            {
                JoinChannel();
            }
            else if (line.Contains("353"))
            {
                LogAction("Received 353 from Twitch after JOIN - why does this happen");
            }
            else if (line.Contains("PART"))
            {
                // LeaveChannel only sends PART and leaves closing the connection to this branch.
                LogAction("Received PART from Twitch - that means we're disconnected?");
                DisconnectFromTwitch();
            }
            else if (line.Contains("JOIN"))
            {
                connectedToChannel = true;
                displayController.UpdateTwitchStatusLabel("Connected to Twitch");
                displayController.UpdateTwitchConnectionLabel("Connected to Twitch...joined " + twitchChannelName.ToLower() + "!");
                LogAction("Received JOIN from Twitch - ready to send messages");
                SendMessageToTwitch("Ready to start!");
            }
        }
        
    }

    private void ProcessMessage(string message)
    {
        // split up the message stuff
        int exPosFirst = message.IndexOf("!", 1);
        // For ":someuser!someuser@host PRIVMSG #chan :hello", the search for "!" starts past the
        // leading ":", the substring up to it is ":someuser", and dropping its first character
        // leaves "someuser"; a line with no "!" after its first character gives -1 here and
        // Substring throws.
        string username = message.Substring(0, exPosFirst);
        username = username.Substring(1);
        // The text starts after the first ":" past position 1, so in that example it is "hello";
        // further colons inside the text are kept.
        int startPosSecond = message.IndexOf(":", 1);
        string userMessage = message.Substring(startPosSecond + 1);

        // Runs on the main thread, inside the messageList lock that Update holds.
        controller.commandController.HandleMessage(username, userMessage);
        
    }

    private void InputProcedure(StreamReader reader)
    {
        // Blocks in ReadLine on the TLS reader, which also hands over lines it has already
        // buffered, until the connection closes. Lines are queued for Update, which handles them
        // on the main thread.
        try
        {
            // stopThreads is only checked between lines; a read that is already waiting is not
            // interrupted by the flag.
            while (!stopThreads && (receivedData = reader.ReadLine()) != null)
            {
                lock (receivedLines)
                {
                    receivedLines.Add(new ReceivedLine(receivedData, true));
                }
            }
        }
        catch (SocketException e)
        {
            LogAction("Socketexception while reading network stream: " + e.Message);
        }
        catch (IOException e)
        {
            // A connection closed on purpose also ends a blocked read with this exception.
            if (!stopThreads) LogAction("IOException while reading network stream: " + e.Message);
        }
    }

    public void LogAction(string message)
    {
        // hh is the 12-hour clock and ffffff adds microseconds, so a line reads like
        // "03.07.12.345678 [TWITCH] ...".
        Debug.Log(DateTime.Now.ToString("hh.mm.ss.ffffff") + " " + "[TWITCH] " + message);
    }

    public void ConnectToTwitch()
    {
        // Reset first, so even an early return leaves the channel marked as not joined.
        connectedToChannel = false;
        if (controller.isSolo)
        {
            return;
        }
        // All three empty counts as not configured and only clears the label; otherwise the first
        // missing value is reported, checked in the order OAuth, username, channel.
        if (twitchOauth == "" && twitchUsername == "" && twitchChannelName == "")
        {
            displayController.UpdateTwitchConnectionLabel("");
            return;
        } else if (twitchOauth == "")
        {
            displayController.UpdateTwitchConnectionLabel("Missing OAUTH!");
            return;
        } else if (twitchUsername == "")
        {
            displayController.UpdateTwitchConnectionLabel("Missing username!");
            return;
        }
        else if (twitchChannelName == "")
        {
            displayController.UpdateTwitchConnectionLabel("Missing channel name!");
            return;
        }

        // TWITCH_CHAT_SERVER=host:port points the connection at another server, such as a local
        // stand-in; by default it goes to Twitch.
        string[] server = (Environment.GetEnvironmentVariable("TWITCH_CHAT_SERVER") ?? twitchUrl + ":" + twitchPort).Split(':');
        string serverUrl = server[0];
        int serverPort = int.Parse(server[1]);
        // A client left from an earlier connection is closed before it is replaced.
        twitch?.Close();
        try
        {
            // This constructor connects synchronously and throws SocketException when the host
            // cannot be reached.
            twitch = new TcpClient(serverUrl, serverPort);
            LogAction("Initializing connection to Twitch");
        }
        catch (SocketException e)
        {
            LogAction("Socket exception: " + e.Message);
            displayController.UpdateTwitchConnectionLabel("Error opening TCP client!");
            displayController.UpdateTwitchStatusLabel("Error opening TCP client");
            return;
        }

        if (twitch.Connected)
        {
            networkStream = twitch.GetStream();
            // With false, closing the TLS stream also closes the network stream beneath it.
            SslStream sslStream = new SslStream(networkStream, false);
            try
            {
                // The server's certificate is checked against serverUrl, so a host given through
                // TWITCH_CHAT_SERVER must match its certificate's name.
                sslStream.AuthenticateAsClient(serverUrl);
            }
            catch (AuthenticationException e)
            {
                LogAction("TLS authentication failed: " + e.Message);
                displayController.UpdateTwitchConnectionLabel("Error securing connection!");
                displayController.UpdateTwitchStatusLabel("Error securing connection");
                twitch.Close();
                twitch = null;
                return;
            }
            catch (IOException e)
            {
                LogAction("IOException during TLS handshake: " + e.Message);
                displayController.UpdateTwitchConnectionLabel("Error securing connection!");
                displayController.UpdateTwitchStatusLabel("Error securing connection");
                twitch.Close();
                twitch = null;
                return;
            }
            StreamReader reader = new StreamReader(sslStream);
            writer = new StreamWriter(sslStream);
            // IRC lines end in CR LF, and this makes every WriteLine on this writer use that
            // ending.
            writer.NewLine = "\r\n";

            if (writer.BaseStream != null)
            {
                // PASS goes before NICK, the order IRC registration expects; the server then
                // answers with 001, which AnalyzeLine turns into a call to JoinChannel.
                writer.WriteLine("PASS " + twitchOauth);
                writer.WriteLine("NICK " + twitchUsername.ToLower());

                writer.Flush();

                displayController.UpdateTwitchConnectionLabel("Connected...waiting to join channel " + twitchChannelName.ToLower());

                displayController.UpdateTwitchStatusLabel("Waiting to join channel");

                // Must be false before the thread starts, because an earlier disconnect or
                // reconnect left it true and the read loop checks it before every line.
                stopThreads = false;
                inputThread = new Thread(() => InputProcedure(reader));
                // A background thread, so a read still waiting does not keep the program running
                // after quitting.
                inputThread.IsBackground = true;

                inputThread.Start();
                LogAction("created input thread: " + inputThread.ToString());
            }
            else
            {
                displayController.UpdateTwitchConnectionLabel("TCP Writer broken!");
                displayController.UpdateTwitchStatusLabel("TCP Writer broken!");
            }

            
        } else
        {
            displayController.UpdateTwitchConnectionLabel("Connection not established!");
            displayController.UpdateTwitchStatusLabel("Twitch connection not established");
            LogAction("Unsuccessful connection attempt to Twitch");
        }
        
    }

    public void JoinChannel()
    {
        LogAction("Received 001 signal from Twitch - Attempting to join channel " + twitchChannelName.ToLower());
        // Called from AnalyzeLine on the 001 reply, so writer already exists from ConnectToTwitch.
        writer.WriteLine("JOIN #" + twitchChannelName.ToLower());
        writer.Flush();
    }

    public void LeaveChannel()
    {
        // Before a JOIN is confirmed there is no channel to leave, so the connection is closed at
        // once; otherwise PART is sent and the server's PART, handled in AnalyzeLine, closes it.
        if (!connectedToChannel)
        {
            DisconnectFromTwitch();
            return;
        }
        LogAction("Leaving channel " + twitchChannelName.ToLower());
        displayController.UpdateTwitchStatusLabel("Leaving Twitch...");
        writer.WriteLine("PART #" + twitchChannelName.ToLower());
        writer.Flush();
    }

    public void DisconnectFromTwitch()
    {
        displayController.UpdateTwitchStatusLabel("Disconnected from Twitch");
        // Set before closing, so the reader's IOException is not logged and Update does not treat
        // the closed client as an unexpected drop.
        stopThreads = true;
        if (twitch == null)
        {
            return;
        }
        // A client that has already dropped is left as it is, and connectedToChannel is not reset
        // here; ConnectToTwitch resets it.
        if (twitch.Connected)
        {
            twitch.Close();
            connectedToChannel = false;
            LogAction("Closed connection to Twitch");
        }        
    }

    public void RefreshTwitchConnection()
    {
        // Disconnect first: it sets stopThreads so the old read loop ends, and ConnectToTwitch
        // clears the flag again when it starts the new reader.
        DisconnectFromTwitch();
        ConnectToTwitch();
    }

    private void PingTwitch()
    {
        
        // Sent from Update once a minute while connected.
        writer.WriteLine("PING irc.chat.twitch.tv");
        writer.Flush();
        LogAction("PINGing Twitch");
    }

    private void PongTwitch()
    {

        // Answers the server's PING.
        writer.WriteLine("PONG irc.chat.twitch.tv");
        writer.Flush();
        LogAction("PONGing Twitch");
    }

    public void SendMessageToTwitch(string message)
    {
        // Without a client or a live connection the message is dropped and nothing is reported.
        if (twitch == null)
        {
            return;
        }
        if (!twitch.Connected)
        {
            return;
        }
        // The channel name is lowercased, as in JOIN and PART.
        var formattedMessage = "PRIVMSG #" + twitchChannelName.ToLower() + " :" + message;
        writer.WriteLine(formattedMessage);
        writer.Flush();
    }

    public void LoadTwitchSettings()
    {
        // These keys always exist, since SettingsController's defaults include all three.
        twitchUsername = controller.settingsController.stringSettings["twitchUsername"];
        twitchChannelName = controller.settingsController.stringSettings["twitchChannelName"];
        twitchOauth = controller.settingsController.stringSettings["twitchOauth"];
    }

    public void SaveTwitchSettings(string tempUsername, string tempChannelName, string tempOauth)
    {
        // The fields change first, so the next ConnectToTwitch uses the new values; nothing here
        // reconnects.
        twitchUsername = tempUsername;
        twitchChannelName = tempChannelName;
        twitchOauth = tempOauth;

        controller.settingsController.SaveSetting("twitchUsername", tempUsername);
        controller.settingsController.SaveSetting("twitchChannelName", tempChannelName);
        controller.settingsController.SaveSetting("twitchOauth", tempOauth);
    }
}
