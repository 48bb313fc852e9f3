/*
 * Accumulates one player's results: ProcessAnswer appends a correct answer to wordsSolved and adds
 * its point value, or appends a wrong answer to wrongAnswers. ClearStats empties both lists and
 * zeroes the points, and repeated answers are kept.
 */
using System.Collections.Generic;

public class PlayerStats {
    public List<string> wordsSolved;
    public List<string> wrongAnswers;
    public Dictionary<int, int> solvedLengthCounts;
    public int points;

    public PlayerStats() {
        wordsSolved = new List<string>();
        wrongAnswers = new List<string>();
        points = 0;
    }

    public void ClearStats() {
        wordsSolved.Clear();
        wrongAnswers.Clear();
        points = 0;
    }

    public void ProcessAnswer(string answer, bool correct, int pointValue) {
        if (correct) {
            wordsSolved.Add(answer);
            points += pointValue;
        } else {
            wrongAnswers.Add(answer);
        }
    }
}
