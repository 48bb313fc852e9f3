using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generates blank-tile puzzles and judges answers to them; Init must run before any other member
/// because bag and controller are only set there.
/// </summary>
public class BlanksGameController : MonoBehaviour
{
	public GameController controller;
    public Bag bag;
    
    public void Init(GameController tempController)
    {
        controller = tempController;
        bag = new Bag();
    }
    
    /// <summary>
    /// Returns true as soon as any word of the question is already in foundWords, leaving the set
    /// unchanged; only when none clash are all of its words added, so a rejected question never
    /// reserves words.
    /// </summary>
    public bool CheckWordAlreadyFound(Question tempQuestion, HashSet<string> foundWords)
    {
        // Check through all of the words in the blanks question to see if any
        // of them have already been answered
        List<string> wordsToAdd = new List<string>();
        foreach(Word currentWord in tempQuestion.words)
        {
            string wordText = currentWord.word;
            wordsToAdd.Add(wordText);
            if(foundWords.Contains(wordText))
            {
                return true;
            }
        }
        foundWords.UnionWith(wordsToAdd);
        return false;
    }
    
    /// Drawing tiles and seeing if there's an answer
    /// If there are no answers, then it will return a null question
    /// This question will be discarded
    /// It will also return null if the number of answers is more than the provided max number of answers
    public Question GenerateBlankQuestion(int length, int numBlanks, int? minAnswers, int? maxAnswers)
    {
        // The question object to return
        Question question = null;
        
        // draw some tiles from the bag
        string alphaText = new String(this.bag.DrawTiles(length - numBlanks).ToArray());
        // search the trie for the tiles
        // we want to search for a length of length - numBlanks
        List<Node> nodes = controller.trieController.BlankSearch(alphaText, numBlanks);
        // Stays 0 when the search finds no nodes, so a non-null minAnswers of 1 or more also
        // discards the question.
        int numAnswers = 0;
        if(nodes.Count > 0)
        {
            // we have an answer!
            // create an object
            string blankMarks = "";
            // One "?" per blank is appended after the drawn letters, e.g. 5 tiles with 2 blanks
            // gives "ABCDE??".
            for(int i = 0; i < numBlanks; i++)
            {
                blankMarks += "?";
            }
            // Kept separately as alphaWithoutBlanks so CheckWrongAnswer can match the fixed
            // letters without the "?" marks.
            string alphaWithoutBlanks = controller.GetAlpha(alphaText).ToUpper();
            question = new Question(alphaWithoutBlanks + blankMarks);
            question.CalculatePointValue(controller.gameStateController.currentScoreMode);
            question.isBlankQuestion = true;
            question.numBlanks = numBlanks;
            question.alphaWithoutBlanks = alphaWithoutBlanks;
            // Every word under every matched node counts toward numAnswers, so the count is summed
            // over all nodes.
            foreach(Node node in nodes)
            {
                question.AddWordsFromList(node.words);
                numAnswers += node.words.Count;
            }
        }
        
        // check numAnswers is between min/max
        if((numAnswers > maxAnswers) && maxAnswers != null)
        {
            question = null;
        }
        // Comparisons with a null bound are false in C#, so a null min or max never discards; both
        // bounds are inclusive.
        if((numAnswers < minAnswers) && minAnswers != null)
        {
            question = null;
        }
        
        return question;
    }
    
    /// <summary>
    /// Returns true only for a full-length guess that holds every fixed letter of a blanks
    /// question; anything else returns false, so the caller does not count it as a wrong answer.
    /// </summary>
    public bool CheckWrongAnswer(string tempAlpha, Question tempQuestion)
    {
        bool isWrongAnswer = false;
        if(tempQuestion.numBlanks == 0)
        {
            // this is not a blanks question
            return isWrongAnswer;
        }
        
        // we should have an alphagram without blanks
        string alphaWithoutBlanks = tempQuestion.alphaWithoutBlanks;
        // the entire question alpha is:
        string fullAlpha = tempQuestion.alpha;
        
        // we want to take each letter out of the alphagram
        // if the letter isn't in the question alpha, then we have a wrong answer
        char[] arrayOfLetters = alphaWithoutBlanks.ToCharArray();
        // Letters are removed as they match, so a repeated letter in the alphagram must appear
        // that many times in the guess.
        List<char> leftoverLetters = new List<char>(tempAlpha.ToCharArray());
        foreach(char letter in arrayOfLetters)
        {
            int index = leftoverLetters.IndexOf(letter);
            if(index == -1)
            {
                // A guess missing a fixed letter returns false here rather than being flagged
                // wrong.
                return isWrongAnswer;
            }
            leftoverLetters.RemoveAt(index);
        }
        // we know we have all of the correct letters now
        // so we just have to check if this is a full answer
        if(fullAlpha.Length == tempAlpha.Length)
        {
            // it is a full length alpha now
            // so we have a wrong answer
            isWrongAnswer = true;
        }
        
        return isWrongAnswer;
    }
}
