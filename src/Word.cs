/// <summary>
/// One answer word with its definition, probability and optional lexicon symbol, plus per-game
/// state: whether it was solved or skipped, who solved it and the time taken, which
/// Question.HandleCorrect fills in. Every constructor clears solved, skipped and timeTaken. Only
/// the four-argument constructor sets lexiconSymbol, and hasLexiconSymbol becomes true only when
/// that symbol differs from "", otherwise staying false by default.
/// </summary>
public class Word
{
    public string word;
    public string def;
    public int probability;

    public string solver;

    public string lexiconSymbol;
    public bool hasLexiconSymbol;

    public bool solved;
    public bool skipped;

    public float timeTaken;

    public Word(string tempWord)
    {
        word = tempWord;
        def = "";
        probability = 0;
        solved = false;
        skipped = false;
        timeTaken = 0;
    }

    public Word(string tempWord, string tempDefinition)
    {
        word = tempWord;
        def = tempDefinition;
        probability = 0;
        solved = false;
        skipped = false;
        timeTaken = 0;
    }

    public Word(string tempWord, int tempProbability, string tempDefinition)
    {
        word = tempWord;
        probability = tempProbability;
        def = tempDefinition;
        solved = false;
        skipped = false;
        timeTaken = 0;
    }

    public Word(string tempWord, int tempProbability, string tempDefinition, string tempLexiconSymbol)
    {
        word = tempWord;
        probability = tempProbability;
        def = tempDefinition;
        lexiconSymbol = tempLexiconSymbol;

        if(tempLexiconSymbol != "")
        {
            hasLexiconSymbol = true;
        }

        solved = false;
        skipped = false;
        timeTaken = 0;
    }
}
