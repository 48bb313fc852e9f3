/// <summary>
/// Pairs a name with an answer string, both fixed at construction.
/// </summary>
public class Guess {
    public string name;
    public string answer;

    public Guess(string tempName, string tempAnswer) {
        name = tempName;
        answer = tempAnswer;
    }
}
