/*
 * Trie node used by TrieController: each edge is keyed by one letter of a sorted alphagram, and a
 * terminal node stores the alphagram plus its answers. Answers are kept both as plain strings and
 * as Word objects.
 */
using System.Collections.Generic;

public class Node
{
    public string alphagram;
    public List<string> wordList;
    public List<Word> words;

    /// <summary>
    /// Set only on the node reached by an alphagram's last letter, so it may also have child edges;
    /// Search accepts a node only when this is true.
    /// </summary>
    public bool isTerminal;

    public Dictionary<char, Node> edges;

    public Node()
    {
        wordList = new List<string>();
        words = new List<Word>();

        isTerminal = false;
        edges = new Dictionary<char, Node>();
    }

    public override string ToString()
    {
        string output = "";

        if(isTerminal)
        {
            output += "Terminal with " + alphagram + ". ";
        }

        if(wordList.Count > 0)
        {
            output += "Contains words " + string.Join(" ", wordList) + ". ";
        }

        output += "Edges: ";
        foreach (KeyValuePair<char, Node> pair in edges)
        {
            output += pair.Key;
        }

        return output;
    }
}
