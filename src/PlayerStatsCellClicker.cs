/*
 * Makes one player-stats cell clickable: Init stores the display, player and cell type, and each
 * pointer click passes the player and type back to that display to fill its summary.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerStatsCellClicker : MonoBehaviour, IPointerClickHandler {
    public DisplayController displayController;
    public PlayerStats playerStats;
    public StatsCellTypes statsCellType;

    public void Init(DisplayController tempDisplayController, PlayerStats tempPlayerStats, StatsCellTypes tempStatsCellType) {
        displayController = tempDisplayController;
        playerStats = tempPlayerStats;
        statsCellType = tempStatsCellType;
    }

    /// <summary>
    /// Clicking shows this player's summary for the cell's type below the grid.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) {
        // The summary follows the cell's type, so cells of one player can show different
        // summaries.
        displayController.PopulatePlayerStatsSummary(playerStats, statsCellType);
    }
}
