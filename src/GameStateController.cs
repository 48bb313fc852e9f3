/*
 * Holds the current game state, game type and score mode behind plain setters; Init stores the
 * controller and resets the type to Anagrams and the state to Setup, but leaves the score mode
 * unchanged.
 */
using UnityEngine;

public class GameStateController : MonoBehaviour {

    public GameController controller;
    public GameState currentGameState;
    public GameType currentGameType;
    public ScoreMode currentScoreMode;

    public void Init(GameController tempController)
    {
        controller = tempController;
        currentGameType = GameType.Anagrams;
        currentGameState = GameState.Setup;
    }

    public void SetGameType(GameType tempGameType)
    {
        currentGameType = tempGameType;
    }

    public void SetGameState(GameState tempGameState)
    {
        currentGameState = tempGameState;
    }

    public void SetScoreMode(ScoreMode tempScoreMode)
    {
        currentScoreMode = tempScoreMode;
    }
}
