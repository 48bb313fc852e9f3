/// <summary>
/// Holds a text line with a completeness flag, both set at construction.
/// </summary>
public class ReceivedLine {
    public string line;
    public bool isComplete;

    public ReceivedLine(string tempLine, bool tempIsComplete) {
        line = tempLine;
        isComplete = tempIsComplete;
    }
}
