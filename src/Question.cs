/*
 * Groups the words sharing one alphagram and tracks play on them: total and remaining answer
 * counts, wrong guesses per answer, and solver details kept on each Word. AddWord and
 * AddWordsFromList keep wordCount and answersRemainingCount in step. CheckWord finds a match, and
 * HandleCorrect then marks it solved and pushes the new counts to the attached questionLabel,
 * which must be set before HandleCorrect or UpdateDisplay runs. Static helpers reorder alphagram
 * letters for display.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Question
{
    public List<Word> words;

    public int wordCount;
    /// <summary>
    /// Set only by the constructor; AddWord never changes it, so it can differ from wordCount.
    /// </summary>
    public int wordCountFromDB;
    /// <summary>
    /// Rises with each added word and falls by one per solve in HandleCorrect; ResetSolvedWords and
    /// ClearSolverInfo leave it unchanged.
    /// </summary>
    public int answersRemainingCount;

    public string alpha;
    public string alphaWithoutBlanks;
    public string consonantsFirstAlpha;

    public QuestionLabel questionLabel;

    public bool guessedWrong;
    public bool skipped;
    public bool partiallySkipped;

    /// <summary>
    /// Keyed by the wrong answer text; each GuessSet gathers the users who gave that answer.
    /// </summary>
    public Dictionary<string, GuessSet> wrongGuesses;

    public bool isBlankQuestion;
    public int numBlanks;
    public int pointValue;

    public Question(string tempAlpha)
    {
        Init();

        alpha = tempAlpha;
        alphaWithoutBlanks = tempAlpha;
        consonantsFirstAlpha = GetConsonantsFirstAlpha(tempAlpha);
        wordCountFromDB = 0;
    }

    public Question(string tempAlpha, int tempWordCountFromDB)
    {
        Init();

        alpha = tempAlpha;
        alphaWithoutBlanks = tempAlpha;
        consonantsFirstAlpha = GetConsonantsFirstAlpha(tempAlpha);
        wordCountFromDB = tempWordCountFromDB;
    }

    /// <summary>
    /// Both constructors call this first; calling it again would drop all words and wrong guesses.
    /// </summary>
    public void Init()
    {
        words = new List<Word>();

        wordCount = 0;
        answersRemainingCount = 0;

        guessedWrong = false;
        skipped = false;
        partiallySkipped = false;

        wrongGuesses = new Dictionary<string, GuessSet>();

        isBlankQuestion = false;
        numBlanks = 0;

        pointValue = 1;
    }

    /// <summary>
    /// Worked values for a 7-letter alpha: WordLength gives 7, DoubleWordLength 14 and
    /// SquareWordLength 49. An unmatched mode keeps the previous pointValue, which is 1 after Init.
    /// </summary>
    public void CalculatePointValue(ScoreMode currentScoreMode)
    {
        switch (currentScoreMode)
        {
            case ScoreMode.None:
                {
                    pointValue = 0;
                    break;
                }
            case ScoreMode.PointPerWord:
                {
                    pointValue = 1;
                    break;
                }
            case ScoreMode.WordLength:
                {
                    pointValue = alpha.Length;
                    break;
                }
            case ScoreMode.DoubleWordLength:
                {
                    pointValue = alpha.Length * 2;
                    break;
                }
            case ScoreMode.SquareWordLength:
                {
                    pointValue = alpha.Length * alpha.Length;
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Both counts rise by one, so adding the same word twice counts it twice.
    /// </summary>
    public void AddWord(Word tempWord)
    {
        words.Add(tempWord);
        wordCount++;
        answersRemainingCount++;
    }

    /// <summary>
    /// Matches on word text rather than object identity; the first match is enough.
    /// </summary>
    public bool ContainsWord(Word searchWord)
    {
        bool containsWord = false;

        Word anagram = words.FirstOrDefault(tempWord => tempWord.word == searchWord.word);

        if(anagram != null)
        {
            containsWord = true;
        }

        return containsWord;
    }

    public bool ContainsWord(string searchWord)
    {
        bool containsWord = false;

        Word anagram = words.FirstOrDefault(tempWord => tempWord.word == searchWord);

        if (anagram != null)
        {
            containsWord = true;
        }

        return containsWord;
    }

    public void AddWordsFromList(List<Word> tempWords)
    {
        words.AddRange(tempWords);
        wordCount += tempWords.Count;
        answersRemainingCount += tempWords.Count;
    }

    public void ResetSolvedWords()
    {
        foreach (Word word in words)
        {
            word.solved = false;
        }
    }

    /// <summary>
    /// The first wrong guess of an answer creates its GuessSet, and repeats add users to that same
    /// set, which is how GetWrongGuessesString counts them.
    /// </summary>
    public void AddWrongGuess(string user, string answer)
    {
        if (wrongGuesses.ContainsKey(answer))
        {
            wrongGuesses[answer].AddGuess(user);
        }
        else
        {
            GuessSet newGuessSet = new GuessSet(answer);
            newGuessSet.AddGuess(user);
            wrongGuesses.Add(answer, newGuessSet);
        }
    }

    /// <summary>
    /// Comparison is exact and case-sensitive; the method returns null when no word matches.
    /// </summary>
    public Word CheckWord(string answer)
    {
        Word correctWord = null;

        foreach (Word word in words)
        {
            if (word.word == answer)
            {
                correctWord = word;
                break;
            }
        }

        return correctWord;
    }

    /// <summary>
    /// Every unsolved word with matching text is marked, and each one lowers the remaining count
    /// once. Already-solved words are skipped, so a repeat answer changes nothing.
    /// </summary>
    public void HandleCorrect(Word foundWord, string name)
    {
        foreach (Word tempWord in words)
        {
            if (tempWord.word == foundWord.word && !tempWord.solved)
            {
                tempWord.solved = true;
                tempWord.solver = name;
                tempWord.timeTaken = questionLabel.timeElapsed;
                answersRemainingCount--;
                questionLabel.SetAnswersRemaining(answersRemainingCount, wordCount);
            }
        }
    }

    /// <summary>
    /// Stops alerting and restarts the label timer, then binds the label to this question. Next it
    /// shows the consonants-first form or the plain alpha, depending on the controller setting, and
    /// finally refreshes the counts and the border.
    /// </summary>
    public void UpdateDisplay()
    {
        questionLabel.questionPanelEffects.StopAlerting();

        questionLabel.ResetElapsedTime();

        questionLabel.currentQuestion = this;

        string displayAlpha = questionLabel.controller.useConsonantsFirstAlphagrams ? consonantsFirstAlpha : alpha;

        questionLabel.SetAlphagramText(displayAlpha);

        questionLabel.SetAnswersRemaining(answersRemainingCount, wordCount);

        questionLabel.questionPanelEffects.UpdateBorder();
    }

    /// <summary>
    /// Unlike ResetSolvedWords, this also clears solver. Neither method resets timeTaken or
    /// answersRemainingCount.
    /// </summary>
    public void ClearSolverInfo()
    {
        foreach (Word word in words)
        {
            word.solved = false;
            word.solver = null;
        }
    }

    //Results output functions
    public string GetString()
    {
        // Example: alpha AET with two words gives "AET (2): ATE EAT ", including the trailing
        // space.
        string outputString = alpha + " (" + wordCount + "): ";

        foreach (Word word in words)
        {
            outputString += word.word + " ";
        }

        return outputString;
    }

    public string GetWrongGuessesString()
    {
        string outputString = "";

        if (wrongGuesses.Count > 0)
        {
            List<KeyValuePair<string, GuessSet>> guessSetsList = wrongGuesses.ToList();

            // Orders entries by guess count, most first, with ties broken by answer text. Example:
            // X guessed 3 times comes before B and C guessed once each, and B comes before C.
            guessSetsList.Sort(
                delegate (KeyValuePair<string, GuessSet> tempPair1,
                KeyValuePair<string, GuessSet> tempPair2)
                {
                    if (tempPair1.Value.guesses.Count == tempPair2.Value.guesses.Count)
                    {
                        return tempPair1.Value.answer.CompareTo(tempPair2.Value.answer);
                    }
                    else
                    {
                        return tempPair2.Value.guesses.Count.CompareTo(tempPair1.Value.guesses.Count); ;
                    }
                }
                );

            outputString = "Wrong answers for " + alpha + ": ";

            List<string> wrongAnswerStrings = new List<string>();

            foreach (KeyValuePair<string, GuessSet> pair in guessSetsList)
            {
                string key = pair.Key;
                GuessSet guessSet = pair.Value;

                // The multiplier appears only above one, giving output such as "ABC (x3), DEF".
                if (guessSet.guesses.Count > 1)
                {
                    wrongAnswerStrings.Add(key + " (x" + guessSet.guesses.Count + ")");
                }
                else
                {
                    wrongAnswerStrings.Add(key);
                }
            }

            outputString += string.Join(", ", wrongAnswerStrings);
        }
        else
        {
            outputString = "No wrong answers for " + alpha + ".";
        }

        return outputString;
    }

    /// <summary>
    /// Collects the first or last letter of each word that is neither solved nor skipped. When no
    /// answers remain, it returns an empty string. Example: with ATE and TEA unsolved under alpha
    /// AET, ends-with gives "AET ends with E, A".
    /// </summary>
    public string GetStartsWithString(bool isEndsWith)
    {
        string outputString = "";

        string searchStringLocation = isEndsWith ? "ends with" : "starts with";

        if (answersRemainingCount > 0)
        {
            List<string> answerStrings = new List<string>();

            foreach (Word word in words)
            {
                string letter = "";

                if (!word.solved && !word.skipped)
                {
                    if (isEndsWith)
                    {
                        letter = word.word.Substring(word.word.Length - 1);
                    }
                    else
                    {
                        letter = word.word.Substring(0, 1);
                    }
                    answerStrings.Add(letter);
                }

                if (answerStrings.Count > 0)
                {
                    outputString = alpha + " " + searchStringLocation + " ";

                    outputString += string.Join(", ", answerStrings);
                }
            }
        }

        return outputString;
    }

    /// <summary>
    /// Only uppercase A, E, I, O and U count as vowels; every other character goes with the
    /// consonants. Each group keeps its input order, so "AEINRST" becomes "NRSTAEI".
    /// </summary>
    public static string GetConsonantsFirstAlpha(string alpha)
    {
        List<char> vowels = new List<char>() { 'A', 'E', 'I', 'O', 'U' };

        List<char> letters = new List<char>(alpha.ToCharArray());

        List<char> vowelsInAlpha = new List<char>();
        List<char> consonantsInAlpha = new List<char>();

        foreach (char letter in letters)
        {
            if (vowels.Contains(letter))
            {
                vowelsInAlpha.Add(letter);
            }
            else
            {
                consonantsInAlpha.Add(letter);
            }
        }

        return new string(consonantsInAlpha.Concat(vowelsInAlpha).ToArray());
    }

    /// <summary>
    /// Draws letters without replacement. Remove deletes one occurrence of the drawn character, so
    /// repeated letters come out exactly as often as they go in, and the result is a permutation of
    /// the input.
    /// </summary>
    public static string GetRandomAlpha(string alpha)
    {
        System.Random random = new System.Random();

        List<char> lettersLeft = new List<char>(alpha.ToCharArray());
        List<char> randomLetters = new List<char>();

        for (int i = 0; i < alpha.Length; i++)
        {
            char letter = lettersLeft.ElementAt(random.Next(lettersLeft.Count));
            randomLetters.Add(letter);
            lettersLeft.Remove(letter);
        }

        return new string(randomLetters.ToArray());
    }
}
