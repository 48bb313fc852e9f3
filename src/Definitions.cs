/*
 * Shared game definitions: an interface for resizable elements, enums for game state, score mode,
 * game type and stats cell kind, and a struct that pairs two string-keyed question maps (current
 * and pending).
 */
using System.Collections.Generic;
using UnityEngine;

public interface IResizable
{
    void Resize();
    void UpdatePosition();
    void UpdateSize();
}

public enum GameState
{
    Setup,
    Settings,
    TeamSetup,
    Pregame,
    Game,
    Postgame
};

public enum ScoreMode
{
    None,
    PointPerWord,
    WordLength,
    DoubleWordLength,
    SquareWordLength
};

public enum GameType
{
    Anagrams,
    Blanks
};

public struct LoadQuestionsResult
{
    public Dictionary<string, Question> currentQuestions;

    public Dictionary<string, Question> pendingQuestions;
}

public enum StatsCellTypes
{
    WordsSolved,
    WrongAnswers,
    Stats
};
