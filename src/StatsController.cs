/*
 * Tallies answers two ways: by word length, split into solved and wrong, and per player through
 * PlayerStats. Each tally exists twice, once for the current game, which ResetGameStats clears,
 * and once for the session, which nothing here clears. Init must run before ProcessAnswer, because
 * it creates every dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsController : MonoBehaviour {

    public GameController controller;

    // for the full stats
    public Dictionary<string, PlayerStats> playerStats;
    public Dictionary<int, int> solvedLengthCounts;
    public Dictionary<int, int> wrongLengthCounts;


    // for just the current session
    public Dictionary<string, PlayerStats> sessionPlayerStats;
    public Dictionary<int, int> sessionSolvedLengthCounts;
    public Dictionary<int, int> sessionWrongLengthCounts;

    public void Init(GameController tempController)
    {
        controller = tempController;
        playerStats = new Dictionary<string, PlayerStats>();
        solvedLengthCounts = new Dictionary<int, int>();
        wrongLengthCounts = new Dictionary<int, int>();
        sessionPlayerStats = new Dictionary<string, PlayerStats>();
        sessionSolvedLengthCounts = new Dictionary<int, int>();
        sessionWrongLengthCounts = new Dictionary<int, int>();
    }

    public void ResetGameStats()
    {
        // Each player's PlayerStats is cleared before the map holding them is emptied.
        foreach (KeyValuePair<string, PlayerStats> stat in playerStats)
        {
            stat.Value.ClearStats();
        }

        playerStats.Clear();
        solvedLengthCounts.Clear();
        wrongLengthCounts.Clear();
    }

    public void ProcessAnswer(string answer, string user, bool correct, int pointValue)
    {
        // The key is the raw string length, so a seven-letter answer is counted under 7.
        int wordLength = answer.Length;

        // A correct answer adds to the solved counts, a wrong one to the wrong counts.
        if (correct)
        {
            // A first correct seven-letter answer adds key 7 with 0 and then increments it to 1,
            // in both the game and the session tallies.
            if (!solvedLengthCounts.ContainsKey(wordLength))
            {
                solvedLengthCounts.Add(wordLength, 0);
            }
            solvedLengthCounts[wordLength]++;

            if (!sessionSolvedLengthCounts.ContainsKey(wordLength))
            {
                sessionSolvedLengthCounts.Add(wordLength, 0);
            }
            sessionSolvedLengthCounts[wordLength]++;
        }
        else
        {
            if (!wrongLengthCounts.ContainsKey(wordLength))
            {
                wrongLengthCounts.Add(wordLength, 0);
            }
            wrongLengthCounts[wordLength]++;

            if (!sessionWrongLengthCounts.ContainsKey(wordLength))
            {
                sessionWrongLengthCounts.Add(wordLength, 0);
            }
            sessionWrongLengthCounts[wordLength]++;
        }

        // The length tallies above count in solo play too; per-player stats are kept only when not
        // solo, or when testingWithNames is set.
        if (controller.isSolo && !controller.testingWithNames)
        {
            return;
        }

        if (!playerStats.ContainsKey(user))
        {
            playerStats.Add(user, new PlayerStats());
        }

        // The game and session maps hold separate PlayerStats objects, so each answer is recorded
        // once in each of them.
        playerStats[user].ProcessAnswer(answer, correct, pointValue);

        // add to the session stats collection
        if (!sessionPlayerStats.ContainsKey(user))
        {
            sessionPlayerStats.Add(user, new PlayerStats());
        }

        sessionPlayerStats[user].ProcessAnswer(answer, correct, pointValue);


    }
}
