/*
 * Keeps a score and word count for each name and mirrors the top entries into a Unity scroll view.
 * Every change to counts or scores rebuilds the whole view through UpdateLeaderboard, which
 * destroys the existing cells and builds fresh ones from the display controller. Team leaderboards
 * also rewrite their title with the team name and combined word count. The scroll box and title
 * label must be assigned through the setters before any update, because clearing, titling, hiding
 * and showing use them directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;

public class Leaderboard {
    /// <summary>
    /// Keyed by the name exactly as passed in, with no case folding, so "Ann" and "ann" are
    /// separate entries.
    /// </summary>
    private Dictionary<string, LeaderboardEntry> leaderboard;
    public ScrollRect leaderboardBox;
    public Text titleLabel;
    public float titleLabelHeight;
    public int defaultFontSize;
    public string title;
    /// <summary>
    /// entryCount caps how many rows are drawn; combinedCount counts words added across all names
    /// and feeds the team title.
    /// </summary>
    public int entryCount;
    public int combinedCount;
    public bool isTeamLeaderboard;
    public GameController controller;
    public Team team;

    public Leaderboard(int tempEntryCount, GameController tempController, bool tempIsTeamLeaderboard, Team tempTeam) {
        leaderboard = new Dictionary<string, LeaderboardEntry>();
        entryCount = tempEntryCount;
        controller = tempController;
        combinedCount = 0;
        isTeamLeaderboard = tempIsTeamLeaderboard;
        team = tempTeam;
    }

    public void SetLeaderboardBox(ScrollRect tempBox) {
        leaderboardBox = tempBox;
    }

    public void SetTitleLabel(Text tempLabel) {
        titleLabel = tempLabel;
    }

    public void SetTitleLabelHeight(float tempTitleLabelHeight) {
        titleLabelHeight = tempTitleLabelHeight;
    }

    public void SetTitle(string tempTitle) {
        title = tempTitle;
        titleLabel.text = tempTitle;
        // Titles over 8 characters scale the size by 1/(len*0.083), capped at the default, so
        // shrinking only begins past about 12 characters: with a default of 24, 13 characters give
        // (int)(24/1.079)=22 and 24 characters give (int)(24/1.992)=12.
        int len = tempTitle.Length;
        int newFontSize;
        if (len > 8) {
            newFontSize = (int)(defaultFontSize / (len * 0.083));
            if (newFontSize > defaultFontSize) {
                newFontSize = defaultFontSize;
            }
        } else {
            newFontSize = defaultFontSize;
        }
        titleLabel.fontSize = newFontSize;
    }

    /// <summary>
    /// Example: a team named "Red" with 7 combined words gives "Red: 7".
    /// </summary>
    public string GetTeamTitle() {
        return team.name + ": " + combinedCount.ToString();
    }

    /// <summary>
    /// A new name starts with one word and a score of zero; combinedCount rises on every call,
    /// whether or not the name existed.
    /// </summary>
    public void IncrementWordCount(string name) {
        if (HasMember(name)) {
            leaderboard[name].wordCount++;
        } else {
            leaderboard.Add(name, new LeaderboardEntry(1, 0));
        }
        combinedCount++;
        if (isTeamLeaderboard) SetTitle(GetTeamTitle());
        UpdateLeaderboard();
    }

    /// <summary>
    /// Returns false and changes nothing when points is null or the name has no entry yet.
    /// </summary>
    public bool AwardPoints(string name, int? points) {
        if (points == null) {
            return false;
        }
        if (HasMember(name)) {
            leaderboard[name].score += (int)points;
            UpdateLeaderboard();
            if (isTeamLeaderboard) SetTitle(GetTeamTitle());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same checks as AwardPoints but subtracts, so a score can drop below zero.
    /// </summary>
    public bool UnawardPoints(string name, int? points) {
        if (points == null) {
            return false;
        }
        if (HasMember(name)) {
            leaderboard[name].score -= (int)points;
            UpdateLeaderboard();
            if (isTeamLeaderboard) SetTitle(GetTeamTitle());
            return true;
        }
        return false;
    }
    // like awardpoints, but creates the entry if it doesn't already exist
    public bool PermissivelyAwardPoints(string name, int? points) {
        if (points == null) {
            return false;
        }
        if (!HasMember(name)) {
            leaderboard.Add(name, new LeaderboardEntry(0, 0));
        }
        leaderboard[name].score += (int)points;
        UpdateLeaderboard();
        if (isTeamLeaderboard) SetTitle(GetTeamTitle());
        return true;
    }

    public bool HasMember(string name) {
        return leaderboard.ContainsKey(name);
    }

    /// <summary>
    /// Counts a word and adds points in one pass, with a single rebuild; a new name starts at one
    /// word and the given points.
    /// </summary>
    public void AwardPointsAndIncrementWordCount(string name, int points) {
        if (HasMember(name)) {
            leaderboard[name].wordCount++;
            leaderboard[name].score += points;
        } else {
            leaderboard.Add(name, new LeaderboardEntry(1, points));
        }
        combinedCount++;
        if (isTeamLeaderboard) SetTitle(GetTeamTitle());
        UpdateLeaderboard();
    }

    /// <summary>
    /// Sorts with the arguments to CompareTo swapped, so the highest score comes first and more
    /// words break ties; fully equal entries have no fixed order because List.Sort is unstable.
    /// Returns every entry when the board holds fewer than entryCount; the parameter hides the
    /// field of the same name.
    /// </summary>
    public List<KeyValuePair<string, LeaderboardEntry>> GetTopX(int entryCount) {
        List<KeyValuePair<string, LeaderboardEntry>> topX = new List<KeyValuePair<string, LeaderboardEntry>>();
        List<KeyValuePair<string, LeaderboardEntry>> sortedBoard = leaderboard.ToList();
        sortedBoard.Sort((pair1, pair2) => pair2.Value.CompareTo(pair1.Value));

        int i = 0;
        int numEntries = entryCount;
        if (sortedBoard.Count < entryCount) {
            numEntries = sortedBoard.Count;
        }
        for (i = 0; i < numEntries; i++) {
            topX.Add(sortedBoard[i]);
        }
        return topX;
    }

    /// <summary>
    /// Empties the data and the rows, but the title text stays as it was.
    /// </summary>
    public void Reset() {
        leaderboard.Clear();
        combinedCount = 0;
        ClearLeaderboard();
    }

    public void ClearLeaderboard() {
        // Unity's Destroy takes effect at the end of the frame, so removed cells still exist until
        // then.
        foreach (Transform resultText in leaderboardBox.content.transform) {
            MonoBehaviour.Destroy(resultText.gameObject);
        }
    }

    /// <summary>
    /// Rebuilds all rows on every change; the cells come from the display controller and take their
    /// font size and cell size from gameplayDefs.
    /// </summary>
    public void UpdateLeaderboard() {
        ClearLeaderboard();
        List<KeyValuePair<string, LeaderboardEntry>> topX = GetTopX(entryCount);

        LeaderboardEntry le;
        Component resultText;
        UIElement resultTextUIElement;
        UIElement text;
        string displayText;
        foreach (KeyValuePair<string, LeaderboardEntry> entry in topX) {
            le = entry.Value;
            resultText = controller.displayController.GetSubmittedAnswerCell();
            resultTextUIElement = resultText.GetComponent<UIElement>();
            text = resultText.GetComponentInChildren<Text>().GetComponent<UIElement>();
            text.displayController = controller.displayController;

            // Row text is "score - name", for example "12 - ann".
            displayText = le.score.ToString() + " - " + entry.Key;
            resultTextUIElement.DisplayText = displayText;
            resultTextUIElement.HorizontalWrapMode = HorizontalWrapMode.Wrap;
            resultTextUIElement.TextAnchor = TextAnchor.MiddleCenter;
            text.FontSize = controller.displayController.gameplayDefs.leaderboardCellFontSize;
            text.Size = controller.displayController.gameplayDefs.leaderboardCellSize;
            text.displayController.resizableUIElements.Add(text);

            // Rows are parented in ranking order, so the content lists the best entry first.
            resultText.transform.SetParent(leaderboardBox.content.transform);
        }
    }

    public void UpdateLeaderboardLabel() {
    }

    /// <summary>
    /// Returns a 1-based rank and the score, such as (2, 15) for the second-ranked name; a name
    /// that is not on the board gives (0, 0).
    /// </summary>
    public (int, int) FindPositionInLeaderboard(string name) {
        List<KeyValuePair<string, LeaderboardEntry>> sortedBoard = leaderboard.ToList();
        sortedBoard.Sort((pair1, pair2) => pair2.Value.CompareTo(pair1.Value));

        int i = 0;
        int score = 0;
        int position = 0;
        for (i = 0; i < sortedBoard.Count; i ++) {
            KeyValuePair<string, LeaderboardEntry> pair = sortedBoard[i];
            if (pair.Key == name) {
                score = pair.Value.score;
                position = i + 1;
                break;
            }
        }
        return (position, score);
    }

    /// <summary>
    /// Hides or shows the box and title together; the entries themselves are untouched.
    /// </summary>
    public void Hide() {
        leaderboardBox.gameObject.SetActive(false);
        titleLabel.gameObject.SetActive(false);
    }

    public void Show() {
        leaderboardBox.gameObject.SetActive(true);
        titleLabel.gameObject.SetActive(true);
    }
}
