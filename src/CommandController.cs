/*
 * Routes chat messages into the game. A message beginning with "!" is treated as a command, and
 * any other message becomes an answer during a game or is passed on during pregame. Commands are
 * registered in a dictionary that maps each name to its help text. HandleCommand splits a message
 * into a name and up to two parameters, drops names that are not registered, and then runs a
 * switch where each case checks the game state, settings flags, whether parameters are present
 * and, for some commands, whether the sender is the streamer. Every reply goes out through
 * SendMessageToTwitch, which shortens long messages, and Init must run before any message is
 * handled.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class CommandController : MonoBehaviour
{
    public GameController controller;
    public TwitchController twitchController;
    /// <summary>
    /// Maps each command name, without its "!" prefix, to the text shown by the help commands. It
    /// is also the registry that HandleCommand checks, so a command has to be added here before its
    /// switch case can ever run.
    /// </summary>
    public Dictionary<string, string> commandList;
    public List<string> helpMessages;
    public List<string> deniedNiceMessages;
    /// <summary>
    /// Upper limit on reply length in characters. SendMessageToTwitch shortens anything longer than
    /// this.
    /// </summary>
    public static int twitchMaxMessageLength = 500;

    /// <summary>
    /// These names are matched exactly against the first word after "!", using the dictionary's
    /// default case-sensitive comparison. "!Skip", for example, is not recognised as "skip".
    /// </summary>
    public const string COMMAND_INFINIWORDS_ABOUT = "infiniwords_about";
    public const string COMMAND_INFINIWORDS_HELP = "infiniwords_help";
    public const string COMMAND_INFINIWORDS_COMMAND = "infiniwords_command";
    public const string COMMAND_INFINIWORDS_COMMANDS = "infiniwords_commands";
    public const string COMMAND_INFINIWORDS_DISCORD = "infiniwords_discord";
    public const string COMMAND_INFINIWORDS_WEBSITE = "infiniwords_website";
    public const string COMMAND_JOIN_TEAM = "jointeam";
    public const string COMMAND_LEAVE_TEAM = "leaveteam";
    public const string COMMAND_WHO_TEAM = "whoteam";
    public const string COMMAND_LEADERBOARD = "leaderboard";
    public const string COMMAND_NOPEBOARD = "nopeboard";
    public const string COMMAND_NICEBOARD = "niceboard";
    public const string COMMAND_NICE = "nice";
    public const string COMMAND_LEADER = "leader";
    public const string COMMAND_NOPE = "nope";
    public const string COMMAND_WHO_GOT = "whogot";
    public const string COMMAND_WRONG = "wrong";
    public const string COMMAND_SKIP = "skip";
    public const string COMMAND_SOLVE = "solve";
    public const string COMMAND_DEFINE = "define";
    public const string COMMAND_SHUFFLE = "shuffle";
    public const string COMMAND_UNSHUFFLE = "unshuffle";
    public const string COMMAND_STARTS_WITH = "startswith";
    public const string COMMAND_ENDS_WITH = "endswith";
    public const string COMMAND_GIVE_POINTS = "givepoints";
    public const string COMMAND_TAKE_POINTS = "takepoints";
    public const string COMMAND_TAKE_NICE = "takenice";

    /// <summary>
    /// Builds the command registry and the canned text. HandleMessage would fail with a null
    /// commandList if this had not run first.
    /// </summary>
    public void Init(GameController tempController, TwitchController tempTwitchController)
    {
        controller = tempController;
        twitchController = tempTwitchController;
        InitCommandList();
        // The help command appends one of these lines, picked at random, to its fixed instruction.
        helpMessages = new List<string>
        {
            "That's as much help as you're going to get.",
            "There's not much more to say.",
            "Hint: ADGHIKTMRU is KHIDMUTGAR.",
            "No further help is forthcoming."
        };
        deniedNiceMessages = new List<string>
        {
            "!nices cannot be awarded to oneself",
            "Trying to cheat on the niceboard? Pathetic",
            "User has been banned from chat for attempted niceboard manipulation",
            "Wait for somebody else to give you a !nice",
            "If you keep doing that I'm just going to turn off the niceboard"
        };
    }

    /// <summary>
    /// Each name may be added only once. Dictionary.Add throws on a duplicate key, so two constants
    /// that share a value would break Init.
    /// </summary>
    public void InitCommandList()
    {
        // The dictionary is replaced rather than cleared, so calling this again resets the
        // registry to exactly these entries.
        commandList = new Dictionary<string, string>();
        commandList.Add(COMMAND_INFINIWORDS_ABOUT, "Show about text");
        commandList.Add(COMMAND_INFINIWORDS_HELP, "Show help text");
        commandList.Add(COMMAND_INFINIWORDS_COMMAND, "Show help for a specific command");
        commandList.Add(COMMAND_INFINIWORDS_COMMANDS, "List all possible commands");
        commandList.Add(COMMAND_INFINIWORDS_DISCORD, "Show the Discord link");
        commandList.Add(COMMAND_INFINIWORDS_WEBSITE, "Show the link to the official Infiniwords website");
        commandList.Add(COMMAND_JOIN_TEAM, "Join a team e.g. !jointeam 1");
        commandList.Add(COMMAND_LEAVE_TEAM, "Leave a team e.g. !leaveteam 1");
        commandList.Add(COMMAND_WHO_TEAM, "List all players on a team e.g. !whoteam 1");
        commandList.Add(COMMAND_LEADERBOARD, "List the leaderboard. If !leaderboard is invoked with a number and teams are in use, it will show the leaderboard for that team e.g. !leaderboard 1");
        commandList.Add(COMMAND_NOPEBOARD, "List the nopeboard.");
        commandList.Add(COMMAND_NICEBOARD, "List the niceboard.");
        commandList.Add(COMMAND_NICE, "Give a player one point on the niceboard.");
        commandList.Add(COMMAND_LEADER, "Find a player's position on the leaderboard e.g. !leader coolusernamehere. If !leader is invoked without a username, it will use the username of the user invoking the command.");
        commandList.Add(COMMAND_NOPE, "Find a player's position on the nopeboard e.g. !nope coolusernamehere. If !nope is invoked without a username, it will use the username of the user invoking the command.");
        commandList.Add(COMMAND_WHO_GOT, "Find out who got a certain word or alphagram e.g. !whogot HIGHVELD or !whogot DEGHHILV");
        commandList.Add(COMMAND_WRONG, "Show the wrong answers for a certain word/alphagram e.g. !whogot HIGHVELD or !whogot DEGHHILV");
        commandList.Add(COMMAND_SKIP, "Skip an alphagram e.g. !skip DEGHHILV (this command can only be invoked by the streamer)");
        commandList.Add(COMMAND_SOLVE, "Solve an alphagram e.g. !solve DEGHIILV this command can only be invoked by the streamer)");
        commandList.Add(COMMAND_DEFINE, "Define a word e.g. !define HIGHVELD (this command may be disabled by the streamer)");
        commandList.Add(COMMAND_SHUFFLE, "Shuffle an on-screen alphagram e.g. !shuffle DEGHHILV (this command may be disabled by the streamer)");
        commandList.Add(COMMAND_UNSHUFFLE, "Revert a shuffled on-screen alphagram e.g. !unshuffle DEGHHILV (this command may be disabled by the streamer)");
        commandList.Add(COMMAND_STARTS_WITH, "Gives the first letter of every answer remaining in an alphagram e.g. !startswith DEGHHILV (this command may be disabled by the streamer)");
        commandList.Add(COMMAND_ENDS_WITH, "Gives the last letter of every answer remaining in an alphagram e.g. !unshuffle DEGHHILV (this command may be disabled by the streamer)");
        commandList.Add(COMMAND_GIVE_POINTS, "Give points to a username on the leaderboard e.g. !givepoints exampleplayer 5000 (this command can only be invoked by the streamer)");
        commandList.Add(COMMAND_TAKE_POINTS, "Take away points from a username on the leaderboard e.g. !takepoints sampleviewer 5000 (this command can only be invoked by the streamer)");
        commandList.Add(COMMAND_TAKE_NICE, "Take away points from a username on the niceboard e.g. !takenice sampleviewer 5 (this command can only be invoked by the streamer)");
    }

    /// <summary>
    /// Entry point for every chat line. Commands are handled in any game state and each command
    /// checks its own state. Plain text counts only in Game or Pregame and is dropped in every
    /// other state.
    /// </summary>
    public void HandleMessage(string username, string message)
    {
        if (message.StartsWith("!"))
        {
            // The "!" is stripped here, so HandleCommand and the registry keys work with bare
            // names such as "skip".
            string commandMessage = message.Substring(1);
            HandleCommand(username, commandMessage);
            return;
        }
        GameState currentState = controller.gameStateController.currentGameState;
        // if we are in the game state, then non-command messages are answers
        if (currentState == GameState.Game)
        {
            // This is an answer
            HandleAnswer(username, message);
        } else if (currentState == GameState.Pregame)
        {
            controller.HandlePregameMessage(username, message);
        }
    }

    /// <summary>
    /// Each space-separated word is checked as its own guess, so "cat act" submits two answers from
    /// the same user.
    /// </summary>
    public void HandleAnswer(string username, string message)
    {
        // An answer may have multiple words in it so we need to split it on spaces
        string[] answerParts = message.Split(' ');
        // For built-in dictionaries, everything except ASCII letters, spaces and hyphens is
        // removed. "word!" becomes "word" and "don't" becomes "dont".
        Regex rgx = new Regex("[^a-zA-Z -]");
        foreach (string answerPart in answerParts)
        {
            string splitAnswer;
            // Custom dictionaries keep the raw text, so punctuation or non-ASCII letters in their
            // words can still be matched.
            if (controller.currentDictionary.isCustom)
            {
                splitAnswer = answerPart;
            } else
            {
                splitAnswer = rgx.Replace(answerPart, string.Empty);
            }
            splitAnswer.Trim();
            // Parts that end up empty are skipped. These come from double spaces, or from a part
            // like "??" that the filter removes entirely.
            if (splitAnswer.Length > 0)
            {
                controller.CheckAnswer(splitAnswer, username);
            }
        }
    }

    /// <summary>
    /// Parses and runs one command whose "!" is already removed. Words after the third are ignored.
    /// Failing a gate in a case usually produces no reply at all.
    /// </summary>
    public void HandleCommand(string username, string message)
    {
        GameState currentState = controller.gameStateController.currentGameState;
        // Splitting on single spaces means that "!define  word" (two spaces) gives an empty first
        // parameter, not "word".
        string[] commandPartsArray = message.Split(' ');
        // first part will always be the command, second and third part will be defined if they exist
        string commandPart = commandPartsArray[0];
        string commandParameter1 = null;
        string commandParameter2 = null;
        bool hasParameter1 = false;
        bool hasParameter2 = false;
        // hasParameter1 and hasParameter2 record whether a second or third word was present. The
        // switch cases use them to check before reading the parameters.
        if(commandPartsArray.Length > 1)
        {
            hasParameter1 = true;
            commandParameter1 = commandPartsArray[1];
            if(commandPartsArray.Length > 2)
            {
                hasParameter2 = true;
                commandParameter2 = commandPartsArray[2];
            } else
            {
                hasParameter2 = false;
            }
        } else
        {
            hasParameter1 = false;
            hasParameter2 = false;
        }
        // Unregistered names are ignored silently, so a normal chat line that happens to start
        // with "!" gets no reply.
        if (!commandList.ContainsKey(commandPart))
        {
            // The command doesn't exist
            return;
        }
        switch (commandPart)
        {
            case COMMAND_INFINIWORDS_ABOUT:
                SendMessageToTwitch("Infiniwords is a Twitch-powered anagramming game created by Jordan Vale. Find out more, and join the Discord, at infiniwords.example");
                break;
            case COMMAND_INFINIWORDS_HELP:
                // rand.Next(Count) returns an index from 0 to Count - 1. With four lines, any of
                // indexes 0 to 3 can be picked.
                string gibberish = helpMessages[controller.rand.Next(helpMessages.Count)];
                SendMessageToTwitch("Solve anagrams by typing answers in chat. " + gibberish);
                break;
            case COMMAND_INFINIWORDS_COMMAND:
                // The parameter must be a bare registered name. "!infiniwords_command skip" works,
                // but "!infiniwords_command !skip" gets no reply.
                if(hasParameter1 && commandList.ContainsKey(commandParameter1))
                {
                    string response = "!" + commandParameter1 + ": ";
                    response += commandList[commandParameter1];
                    SendMessageToTwitch(response);
                }
                break;
            case COMMAND_INFINIWORDS_COMMANDS:
                // Lists the registered names, without "!", joined by ", ".
                string response2 = "";
                List<string> keys = new List<string>(commandList.Keys);
                response2 = String.Join(", ", keys);
                SendMessageToTwitch(response2);
                break;
            case COMMAND_INFINIWORDS_DISCORD:
                SendMessageToTwitch("Join the Discord: https://discord.infiniwords.example/invite");
                break;
            case COMMAND_INFINIWORDS_WEBSITE:
                SendMessageToTwitch("https://infiniwords.example");
                break;
            case COMMAND_JOIN_TEAM:
                // Joining a team is possible only while the team setup screen is open and signup
                // is active. A non-numeric team parameter is converted to null before the lookup.
                if (currentState == GameState.TeamSetup && controller.teamSignupActive && hasParameter1)
                {
                    int? teamNumber = ConvertParameterToInteger(commandParameter1);
                    TeamSetupBoxController teamBoxController = controller.teamController.FindTeamSetupBoxControllerByNumber(teamNumber);
                    if (teamBoxController != null)
                    {
                        teamBoxController.AddMemberToBox(username);
                    } else
                    {
                        SendMessageToTwitch("Error adding " + username + " to team " + commandParameter1 + "; team not found");
                    }
                }
                break;
            case COMMAND_LEAVE_TEAM:
                if (currentState == GameState.TeamSetup && controller.teamSignupActive && hasParameter1)
                {
                    int? teamNumber = ConvertParameterToInteger(commandParameter1);
                    TeamSetupBoxController teamBoxController = controller.teamController.FindTeamSetupBoxControllerByNumber(teamNumber);
                    if (teamBoxController != null)
                    {
                        teamBoxController.RemoveMemberFromBoxByMemberName(username);
                    }
                    else
                    {
                        SendMessageToTwitch("Error removing " + username + " from team " + commandParameter1 + "; team not found");
                    }
                }
                break;
            case COMMAND_WHO_TEAM:
                // Unlike joining or leaving, this works in any game state as long as teams exist.
                // An unknown team number gets no reply.
                if(hasParameter1 && controller.teamController.hasTeams)
                {
                    int? teamNumber = ConvertParameterToInteger(commandParameter1);
                    TeamSetupBoxController teamBoxController = controller.teamController.FindTeamSetupBoxControllerByNumber(teamNumber);
                    if (teamBoxController != null)
                    {
                        string memberString = teamBoxController.team.GetMembersString();
                        SendMessageToTwitch("Team " + teamNumber + ": " + memberString);
                    }
                }
                break;
            case COMMAND_LEADERBOARD:
                // Board commands answer only during or after a game.
                if (currentState == GameState.Postgame || currentState == GameState.Game)
                {
                    Leaderboard board = controller.correctLeaderboard;
                    string title = "Leaderboard";
                    // With teams, a team number picks that team's board.
                    if (hasParameter1 && controller.teamController.hasTeams)
                    {
                        // A non-numeric or out-of-range team parameter becomes 0 before the
                        // lookup. If the lookup returns a null or inactive team, the error reply
                        // is sent and the break leaves the switch without posting any board.
                        Team team = controller.teamController.FindTeamByNumber(ConvertParameterToInteger(commandParameter1) ?? 0);
                        if (team == null || !team.isActive)
                        {
                            SendMessageToTwitch("Could not find team " + commandParameter1);
                            break;
                        }
                        board = team.leaderboard;
                        title = team.name;
                    }
                    // Without a team parameter, or when teams are off, the overall correct-answer
                    // board is posted under the title "Leaderboard".
                    SendMessageToTwitch(GetTopXString(title, board));
                }
                break;
            case COMMAND_NOPEBOARD:
                if (currentState == GameState.Postgame || currentState == GameState.Game)
                {
                    SendMessageToTwitch(GetTopXString("Nopeboard", controller.incorrectLeaderboard));
                }
                break;
            case COMMAND_NICEBOARD:
                if (currentState == GameState.Postgame || currentState == GameState.Game)
                {
                    SendMessageToTwitch(GetTopXString("Niceboard", controller.niceLeaderboard));
                }
                break;
            case COMMAND_NICE:
                // !nice needs an active game, a target, and the showNiceboard setting to be on.
                if(controller.gameActive && hasParameter1 && controller.settingsController.boolSettings["showNiceboard"])
                {
                    // The target is lowercased before the leaderboard lookup, so "!nice SomeUser"
                    // finds the entry for "someuser".
                    commandParameter1 = commandParameter1.ToLower();
                    string targetPlayer = "";
                    // A name already on the correct-answer leaderboard is taken as the target.
                    // Otherwise the parameter is treated as a solved word, and the nice goes to
                    // whoever answered it.
                    if(controller.correctLeaderboard.HasMember(commandParameter1))
                    {
                        targetPlayer = commandParameter1;
                    } else
                    {
                        // special case:
                        // if we don't have the player on our leaderboard, it's possible
                        // that the !nice was sent as a reply to an answer
                        // we should check if the string corresponds to a word and then find out who answered that word
                        // and award the niceboard to them
                        (bool wordFound, string answererName) = controller.FindAnswererOfWord(commandParameter1);
                        if (wordFound)
                        {
                            targetPlayer = answererName;
                        } else
                        {
                            SendMessageToTwitch("Could not find " + commandParameter1 + " in leaderboard or in list of solved words");
                        }
                    }
                    if(targetPlayer != "")
                    {
                        // A user cannot nice themselves, whether they are named directly or
                        // through a word they answered. Returning here ends the command without
                        // awarding anything.
                        if(targetPlayer == username)
                        {
                            SendMessageToTwitch("!nices cannot be awarded to oneself");
                            return;
                        }
                        // Each !nice adds exactly one point. PermissivelyAwardPoints returns false
                        // when it cannot award the point, and that produces the error reply.
                        bool success = controller.niceLeaderboard.PermissivelyAwardPoints(targetPlayer, 1);
                        if (!success)
                        {
                            SendMessageToTwitch("Could not give nice to " + targetPlayer + " in niceboard");
                        }
                    }
                }
                break;
            case COMMAND_LEADER:
                // This case is gated on the controller's gameActive and postgameActive flags, not
                // on currentState like the nopeboard lookup below.
                if (controller.postgameActive || controller.gameActive)
                {
                    string targetPlayer = username;
                    if (hasParameter1)
                    {
                        targetPlayer = commandParameter1;
                    }
                    // The name is looked up exactly as typed and is not lowercased as in !nice.
                    // With no parameter, the sender's own name is used.
                    var (position, score) = controller.correctLeaderboard.FindPositionInLeaderboard(targetPlayer);
                    if (position == 0)
                    {
                        // this player wasn't found on the leaderboard
                        SendMessageToTwitch("Could not find " + targetPlayer + " in leaderboard");
                    }
                    else
                    {
                        SendMessageToTwitch(targetPlayer + "'s leaderboard position: #" + position + ", with " + score + " points");
                    }
                }
                break;
            case COMMAND_NOPE:
                // The GameState doesn't change between the game ending and the streamer finalizing
                // the game, so we must/should allow lookup on the nopeboard during the postgame
                // state as well
                // In general though, because a user can potentially be in the incorrect leaderboard
                // while the game is still running, we should have this command available even when
                // the game is running
                if (currentState == GameState.Postgame || currentState == GameState.Game)
                {
                    string targetPlayer = username;
                    if (hasParameter1)
                    {
                        targetPlayer = commandParameter1;
                    }
                    var (position, score) = controller.incorrectLeaderboard.FindPositionInLeaderboard(targetPlayer);
                    if (position == 0)
                    {
                        // this player wasn't found on the nopeboard
                        SendMessageToTwitch("Could not find " + targetPlayer + " in nopeboard");
                    }
                    else
                    {
                        SendMessageToTwitch(targetPlayer + "'s nopeboard position: " + position + " with " + score + " nopes");
                    }
                }
                break;
            case COMMAND_WHO_GOT:
                // The parameter can be a word or an alphagram. A null result from the controller
                // means there is nothing to report, so no reply is sent.
                if((currentState == GameState.Postgame || currentState == GameState.Game) && hasParameter1)
                {
                    string winnerMessage = controller.FindAnswererOfQuestion(commandParameter1);
                    if (winnerMessage != null)
                    {
                        SendMessageToTwitch(winnerMessage);
                    }
                }
                break;
            case COMMAND_WRONG:
                if ((currentState == GameState.Postgame || currentState == GameState.Game) && hasParameter1)
                {
                    string wrongMessage = controller.GetWrongGuessesForQuestion(commandParameter1);
                    if (wrongMessage != null)
                    {
                        SendMessageToTwitch(wrongMessage);
                    }
                }
                break;
            case COMMAND_SKIP:
                if (currentState == GameState.Game && hasParameter1 && IsStreamer(username))
                {
                    // The parameter is trimmed, uppercased and passed through GetAlpha, and the
                    // result must match a key of currentQuestions. The reply echoes that key and
                    // not the raw input.
                    string alpha = controller.GetAlpha(commandParameter1.Trim().ToUpper());
                    if (controller.currentQuestions.ContainsKey(alpha))
                    {
                        Question question = controller.currentQuestions[alpha];
                        // Skipping and solving both need the streamer and a running game. Solve
                        // also reveals the answers in its reply, using question.GetString().
                        controller.SkipQuestion(question);
                        SendMessageToTwitch("Skipped " + alpha);
                    } else
                    {
                        SendMessageToTwitch("Could not find " + alpha);
                    }
                }
                break;
            case COMMAND_SOLVE:
                if (currentState == GameState.Game && hasParameter1 && IsStreamer(username))
                {
                    string alpha = controller.GetAlpha(commandParameter1.Trim().ToUpper());
                    if (controller.currentQuestions.ContainsKey(alpha))
                    {
                        Question question = controller.currentQuestions[alpha];
                        controller.SkipAndSolveQuestion(question);
                        SendMessageToTwitch("Solved " + question.GetString());
                    } else
                    {
                        SendMessageToTwitch("Could not find " + alpha);
                    }
                }
                break;
            case COMMAND_DEFINE:
                if (hasParameter1 && controller.enableDefineCommand)
                {
                    // Works in any game state when enabled. The definition text from the database
                    // is sent unchanged.
                    string commandMessage = commandParameter1.Trim().ToUpper();
                    string definitionMessage = controller.databaseController.GetWordDefinition(commandMessage);
                    SendMessageToTwitch(definitionMessage);
                }
                break;
            case COMMAND_SHUFFLE:
                if (currentState == GameState.Game && hasParameter1 && controller.enableShuffleCommand)
                {
                    // Shuffle and unshuffle share one controller call. The flag chooses the
                    // direction: false shuffles the on-screen alphagram, and true restores it.
                    bool isUnshuffling = false;
                    controller.ShuffleQuestionByAlphagram(commandParameter1, isUnshuffling);
                }
                break;
            case COMMAND_UNSHUFFLE:
                if (currentState == GameState.Game && hasParameter1 && controller.enableShuffleCommand)
                {
                    bool isUnshuffling = true;
                    controller.ShuffleQuestionByAlphagram(commandParameter1, isUnshuffling);
                }
                break;
            case COMMAND_STARTS_WITH:
                if ((currentState == GameState.Postgame || currentState == GameState.Game) && hasParameter1 && controller.enableStartsWithCommand)
                {
                    bool endsWith = false;
                    // Starts-with and ends-with are both gated on enableStartsWithCommand. The
                    // endsWith flag chooses first or last letters, and a null result sends no
                    // reply.
                    string startsWithMessage = controller.GetStartsWithForQuestion(commandParameter1, endsWith);
                    if (startsWithMessage != null)
                    {
                        SendMessageToTwitch(startsWithMessage);
                    }
                }
                break;
            case COMMAND_ENDS_WITH:
                if ((currentState == GameState.Postgame || currentState == GameState.Game) && hasParameter1 && controller.enableStartsWithCommand)
                {
                    bool endsWith = true;
                    string endsWithMessage = controller.GetStartsWithForQuestion(commandParameter1, endsWith);
                    if (endsWithMessage != null)
                    {
                        SendMessageToTwitch(endsWithMessage);
                    }
                }
                break;
            case COMMAND_GIVE_POINTS:
                // Needs a running game, a player name, an amount and the streamer. int.Parse
                // accepts a sign, so "!givepoints name -5" passes -5 on.
                if (currentState == GameState.Game && hasParameter1 && hasParameter2 && IsStreamer(username))
                {
                    // A non-numeric amount becomes null and is passed to the leaderboard call as
                    // it is.
                    int? pointsAmount = ConvertParameterToInteger(commandParameter2);
                    bool givenPoints = false;
                    // When teams are active, points go only to the leaderboard of the team that
                    // contains the player, and correctLeaderboard is not touched here. If no team
                    // has the player, givenPoints stays false and the error reply is sent.
                    if(controller.teamController.hasTeams)
                    {
                        // we should check each leaderboard in the team creator to find the player we want
                        Team teamWithPlayer = controller.teamController.FindMemberInTeams(commandParameter1);
                        if(teamWithPlayer != null)
                        {
                            givenPoints = teamWithPlayer.leaderboard.AwardPoints(commandParameter1, pointsAmount);
                        }
                    } else
                    {
                        // Without teams, the overall correct-answer board is changed directly. The
                        // award call's return value decides whether the error reply is sent.
                        givenPoints = controller.correctLeaderboard.AwardPoints(commandParameter1, pointsAmount);
                    }
                    if (!givenPoints)
                    {
                        SendMessageToTwitch("Could not give " + pointsAmount + " points to " + commandParameter1 + "; player not in leaderboard?");
                    }
                }
                break;
            case COMMAND_TAKE_POINTS:
                if (currentState == GameState.Game && hasParameter1 && hasParameter2 && IsStreamer(username))
                {
                    bool tookPoints = false;
                    // Mirrors the give-points case, but calls UnawardPoints, with the same
                    // handling of team and non-team boards and of a null amount.
                    int? pointsAmount = ConvertParameterToInteger(commandParameter2);
                    if (controller.teamController.hasTeams)
                    {
                        // we should check each leaderboard in the team creator to find the player we want
                        Team teamWithPlayer = controller.teamController.FindMemberInTeams(commandParameter1);
                        if (teamWithPlayer != null)
                        {
                            tookPoints = teamWithPlayer.leaderboard.UnawardPoints(commandParameter1, pointsAmount);
                        }
                    }
                    else
                    {
                        // A false result from UnawardPoints, for example when the player is not
                        // found, leads to the "player not in leaderboard?" reply.
                        tookPoints = controller.correctLeaderboard.UnawardPoints(commandParameter1, pointsAmount);
                    }
                    if (!tookPoints)
                    {
                        SendMessageToTwitch("Could not take away " + pointsAmount + " points from " + commandParameter1 + "; player not in leaderboard?");
                    }
                }
                break;
            case COMMAND_TAKE_NICE:
                // All of these nested checks must pass: a running game, a name, an amount, the
                // niceboard being shown, and the streamer as sender. If any fails, nothing is
                // sent.
                if (currentState == GameState.Game)
                {
                    if (hasParameter1)
                    {
                        if(hasParameter2)
                        {
                            if (controller.settingsController.boolSettings["showNiceboard"] && IsStreamer(username))
                            {
                                // The name is lowercased to match how !nice stores niceboard
                                // entries, so "!takenice SomeUser 2" changes the "someuser" entry.
                                commandParameter1 = commandParameter1.ToLower();
                                int? pointsAmount = ConvertParameterToInteger(commandParameter2);
                                bool tookNicePoints = controller.niceLeaderboard.UnawardPoints(commandParameter1, pointsAmount);
                                if (!tookNicePoints)
                                {
                                    SendMessageToTwitch("Could not take away " + pointsAmount + " niceboard points from " + commandParameter1 + "; player not in niceboard?");
                                }
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Lists the board's top entries, as many as it shows, e.g. "Leaderboard: 1. name (7), 2. other
    /// (5)".
    /// </summary>
    public string GetTopXString(string title, Leaderboard board)
    {
        List<string> entries = new List<string>();
        // Asks the board for as many entries as it holds, so the whole board is listed and
        // SendMessageToTwitch may shorten it. An empty board produces just "Title: ".
        foreach (KeyValuePair<string, LeaderboardEntry> entry in board.GetTopX(board.entryCount))
        {
            // Ranks come from the running count, so the first entry is "1." and the second is
            // "2.", in the order GetTopX returns them.
            entries.Add((entries.Count + 1) + ". " + entry.Key + " (" + entry.Value.score + ")");
        }
        return title + ": " + String.Join(", ", entries);
    }

    public void SendMessageToTwitch(string message)
    {
        // Only messages longer than the limit are cut. A message of exactly 500 characters is sent
        // whole.
        if(message.Length > twitchMaxMessageLength)
        {
            // truncate the message
            message = message.Substring(0, twitchMaxMessageLength - 25);
            message += " (message truncated)";
        }
        twitchController.SendMessageToTwitch(message);
    }

    /// <summary>
    /// Returns null for non-numeric text and for values outside the int range.
    /// </summary>
    public int? ConvertParameterToInteger(string parameter)
    {
        int? toReturn = null;
        try
        {
            // int.Parse accepts surrounding whitespace and a leading sign, so " 12" gives 12 and
            // "-3" gives -3. "1.5" and "abc" throw FormatException, and "99999999999" throws
            // OverflowException.
            toReturn = int.Parse(parameter);
        } catch(FormatException)
        {
            // do nothing
        } catch(OverflowException)
        {
            // do nothing
        }
        return toReturn;
    }

    /// <summary>
    /// Chat user names come lowercased, so the channel name is lowercased to match the streamer.
    /// </summary>
    public bool IsStreamer(string name)
    {
        // The comparison is exact and ordinal. Only a chat name identical to the lowercased
        // channel name passes the streamer-only checks in HandleCommand.
        if(name == twitchController.twitchChannelName.ToLower())
        {
            return true;
        }
        return false;
    }
}
