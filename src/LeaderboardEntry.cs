/// <summary>
/// Holds one name's word count and score. CompareTo returns 1, 0 or -1, ranking a higher score
/// first and, on equal scores, more words first, so sorting with the arguments swapped gives a
/// descending leaderboard.
/// </summary>
public class LeaderboardEntry {
    public int wordCount;
    public int score;

    public LeaderboardEntry(int tempWordCount, int tempScore) {
        wordCount = tempWordCount;
        score = tempScore;
    }

    public int CompareTo(LeaderboardEntry tempLeaderboardEntry) {
        if (score == tempLeaderboardEntry.score) {
            if (wordCount == tempLeaderboardEntry.wordCount) {
                return 0;
            }
            if (wordCount > tempLeaderboardEntry.wordCount) {
                return 1;
            }
            return -1;
        }
        if (score > tempLeaderboardEntry.score) {
            return 1;
        }
        return -1;
    }
}
