/*
 * Collects Guess records for a single answer: AddGuess copies the set's answer into each new
 * guess, and repeated names are kept as separate entries.
 */
using System.Collections.Generic;

public class GuessSet {
    public List<Guess> guesses;
    public string answer;

    public GuessSet(string tempAnswer) {
        guesses = new List<Guess>();
        answer = tempAnswer;
    }

    public void AddGuess(string tempName) {
        Guess tempGuess = new Guess(tempName, answer);
        guesses.Add(tempGuess);
    }

}
