/*
 * Holds the descriptive data for one word list: its id and names, its alphagram and word counts,
 * its length range, its active and custom flags, and the date it was added as text. The
 * constructor copies each argument into the matching public field without any checks.
 */
using UnityEngine;


// define a Lexicon
public class Lexicon
{
    public int dictionaryId;
    public string dictionaryName;
    public string dictionaryLongName;

    public int alphagramCount;
    public int wordCount;
    public int minLength;
    public int maxLength;

    public bool isActive;
    public bool isCustom;

    public string dateAdded;

    public Lexicon(int tempDictionaryId, string tempDictionaryName, string tempDictionaryLongName, int tempAlphagramCount, int tempWordCount, int tempMinLength, int tempMaxLength, bool tempIsActive, bool tempIsCustom, string tempDateAdded)
    {
        dictionaryId = tempDictionaryId;
        dictionaryName = tempDictionaryName;
        dictionaryLongName = tempDictionaryLongName;

        alphagramCount = tempAlphagramCount;
        wordCount = tempWordCount;
        minLength = tempMinLength;
        maxLength = tempMaxLength;

        isActive = tempIsActive;
        isCustom = tempIsCustom;

        dateAdded = tempDateAdded;
    }
}
