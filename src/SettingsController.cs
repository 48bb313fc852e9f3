/*
 * Keeps the program's settings in four dictionaries, one per value type, keyed by setting name.
 * The constructor first fills every dictionary with built-in defaults, then LoadSettings replaces
 * each default that PlayerPrefs holds under the same key, so after construction each dictionary
 * holds every default key. The SaveSetting overloads write one value both to its dictionary and to
 * PlayerPrefs, where a later LoadSettings finds it. Bools have no PlayerPrefs type of their own
 * and are stored as the ints 1 and 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsController {

    public Dictionary<string, int> intSettings;
    public Dictionary<string, float> floatSettings;
    public Dictionary<string, string> stringSettings;
    public Dictionary<string, bool> boolSettings;


    /// <summary>
    /// Order matters: LoadSettings only walks keys that InitDicts has put in place, so a
    /// PlayerPrefs value whose key has no default here is never read.
    /// </summary>
    public SettingsController()
    {
        InitDicts();
        LoadSettings();

    }

    public void InitDicts()
    {
        // Each min/max pair is two independent entries, so either bound can be saved without
        // touching the other.
        intSettings = new Dictionary<string, int>
        {
            { "minWordLength", 7 },
            { "maxWordLength", 7 },
            { "minProbability", 0 },
            { "maxProbability", 500 },
            { "minBlankCount", 1 },
            { "maxBlankCount", 1 },
            { "minAnswers", 1 },
            { "maxAnswers", 5 },
            { "leaderboardLimit", 5 },
            { "dictionaryId", 1 },
            { "columnCount", 5 },
            { "rowCount", 10 },
            { "questionCount", 50 },
            { "timeLimit", 300 },
            { "timeIncrement", 10 },
            { "skipTime", 300 },
            { "skipAlertTime", 30 }
        };

        floatSettings = new Dictionary<string, float>
        {
            { "minSpinSpeed", 0.1f },
            { "maxSpinSpeed", 0.3f },
            { "minBounceVelocity", 0.25f },
            { "maxBounceVelocity", 0.75f },
            { "minFadeSpeed", 0.15f },
            { "maxFadeSpeed", 0.3f },
            { "minInvisibleDuration", 0.1f },
            { "maxInvisibleDuration", 0.3f },
            { "minHopDuration", 0.1f },
            { "maxHopDuration", 0.4f },
            { "minColorChangeDuration", 0.05f },
            { "maxColorChangeDuration", 0.2f },
        };

        // The three Twitch strings default to empty; TwitchController treats all three being empty
        // as not configured and clears its connection label instead of connecting.
        stringSettings = new Dictionary<string, string>
        {
            { "twitchUsername", "" },
            { "twitchChannelName", "" },
            { "twitchOauth", "" },
            { "scoreMode", "PointPerWord" },
        };

        boolSettings = new Dictionary<string, bool>
        {
            {"hasLengthLimit", true },
            {"hasProbabilityLimit", false },
            {"hasQuestionCount", true },
            {"hasTimeLimit", true },
            {"isCountdown", true },
            {"isTimeIncrement", false },
            {"skipMissedQuestions", false },
            {"solveMissedQuestions", false},
            {"isSolo", true },
            {"allowTeamSignup", false },
            {"darkMode", false },
            {"showBorders", true },
            {"showQuestionAlerts", true},
            {"showOnlyRemainingAnswerCount", false },
            {"showSidebar", true },
            {"showSubmittedAnswersBox", true },
            {"showLeaderboard", true},
            {"showNopeboard", true },
            {"showNiceboard", false },
            {"equivalentWordCountsByLength", true },
            {"showTwitchStatusLabel", false },
            {"isFullScreen", true },
            {"showLexiconSymbols", true },
            {"useConsonantsFirstAlphagrams", false },
            {"enableDefineCommand", true },
            {"enableShuffleCommand", false },
            {"enableStartsWithCommand", false }


        };
    }

    public void LoadSettings()
    {
        // iterate through ints
        List<string> keys = new List<string>(intSettings.Keys);
        // The keys are copied to a list first so the loop can assign through the dictionary's
        // indexer without iterating over the dictionary it is changing; the later loops do the
        // same.
        foreach (string key in keys){
            int value;
            // A stored value wins; without one, the default is written back unchanged.
            if (PlayerPrefs.HasKey(key)) {
                value = PlayerPrefs.GetInt(key);
            } else
            {
                value = intSettings[key];
            }
            intSettings[key] = value;
        }

        // iterate through floats
        keys = new List<string>(floatSettings.Keys);
        foreach (string key in keys)
        {
            float value;
            if (PlayerPrefs.HasKey(key))
            {
                value = PlayerPrefs.GetFloat(key);
            }
            else
            {
                value = floatSettings[key];
            }
            floatSettings[key] = value;
        }

        // iterate through strings
        keys = new List<string>(stringSettings.Keys);
        foreach (string key in keys)
        {
            string value;
            if (PlayerPrefs.HasKey(key))
            {
                value = PlayerPrefs.GetString(key);
            }
            else
            {
                value = stringSettings[key];
            }
            stringSettings[key] = value;
        }

        // iterate through bools
        keys = new List<string>(boolSettings.Keys);
        foreach (string key in keys)
        {
            bool value;
            if (PlayerPrefs.HasKey(key))
            {
                // Only a stored 1 reads as true; 0 or any other int reads as false.
                int valueAsInt = PlayerPrefs.GetInt(key);
                value = false;
                if (valueAsInt == 1)
                {
                    value = true;
                }
            }
            else
            {
                value = boolSettings[key];
            }
            boolSettings[key] = value;
        }
    }


    /// <summary>
    /// The indexer adds a missing key, so saving a name with no default creates a new entry in the
    /// dictionary as well as in PlayerPrefs.
    /// </summary>
    public void SaveSetting(string settingKey, int settingValue)
    {
        intSettings[settingKey] = settingValue;
        PlayerPrefs.SetInt(settingKey, settingValue);
    }

    public void SaveSetting(string settingKey, float settingValue)
    {
        floatSettings[settingKey] = settingValue;
        PlayerPrefs.SetFloat(settingKey, settingValue);
    }

    public void SaveSetting(string settingKey, string settingValue)
    {
        stringSettings[settingKey] = settingValue;
        PlayerPrefs.SetString(settingKey, settingValue);
    }


    public void SaveSetting(string settingKey, bool settingValue)
    {
        boolSettings[settingKey] = settingValue;
        // Stored as 1 for true and 0 for false, the form LoadSettings expects when it reads bools
        // back.
        int valueAsInt = 0;
        if (settingValue)
        {
            valueAsInt = 1;
        }
        PlayerPrefs.SetInt(settingKey, valueAsInt);
    }
}
