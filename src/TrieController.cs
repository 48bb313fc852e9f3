using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using UnityEngine;


/// <summary>
/// Holds one letter-sorted trie per dictionary id, built on a background worker, and searches the
/// one selected by the controller.
/// </summary>
public class TrieController
{
    //Root of trie for current dictionary to be played against
    private Node root;

    private Node currentRoot;

    //Root for a given dictionary, so that when dictionary is changed on setup the backend can be changed
    private Dictionary<int, Node> roots;

    public GameController controller;

    /// <summary>
    /// Must be set before BlankSearch is called.
    /// </summary>
    public Bag bag;

    /// <summary>
    /// Only true after the latest worker's completed handler runs with no error; searches before
    /// that see an empty trie.
    /// </summary>
    public bool triesGenerated;

    [HideInInspector]
    public BackgroundWorker trieLoaderWorker;

    public TrieController()
    {
        root = new Node();
        currentRoot = new Node();

        roots = new Dictionary<int, Node>();

        triesGenerated = false;
    }

    /// <summary>
    /// The controller's dictionaryIds must be filled before this, as one root is created per id
    /// before the worker starts.
    /// </summary>
    public void Init(GameController tempController)
    {
        controller = tempController;

        InitDictionaryTries();

        InitTrieLoaderWorker();

        trieLoaderWorker.RunWorkerAsync(roots);
    }

    //Initialises start nodes for each dictionary
    public void InitDictionaryTries()
    {
        foreach (int key in controller.dictionaryIds.Keys)
        {
            roots.Add(key, new Node());
        }
    }

    /// <summary>
    /// A worker still running is cancelled. Each worker builds the roots it was started with, and
    /// fresh roots are created before the new worker starts, so no two builds share tries.
    /// </summary>
    public void DeleteAndRegenerateTries()
    {
        trieLoaderWorker.CancelAsync();
        root = new Node();
        currentRoot = new Node();

        roots.Clear();
        roots = new Dictionary<int, Node>();

        InitDictionaryTries();

        triesGenerated = false;
        trieLoaderWorker.Dispose();
        InitTrieLoaderWorker();
        trieLoaderWorker.RunWorkerAsync(roots);
    }

    //Update current trie to new dictionary start node
    public void UpdateCurrentTrie()
    {
        // Throws if the selected dictionary id has no root.
        currentRoot = roots[controller.dictionaryId];
    }

    ///Background workers///
    public void InitTrieLoaderWorker()
    {
        trieLoaderWorker = new BackgroundWorker();
        trieLoaderWorker.WorkerSupportsCancellation = true;
        trieLoaderWorker.DoWork += new DoWorkEventHandler(GenerateTries);
        trieLoaderWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GenerateTriesCompleted);
    }

    /// <summary>
    /// Upper-cases and sorts the letters so any ordering of a word finds the same alphagram node,
    /// e.g. "tea" and "EAT" both walk A-E-T. Returns null when the path ends early or the last node
    /// is not terminal.
    /// </summary>
    public Node Search(string search)
    {
        search = search.ToUpper();

        char[] alphaTemp = search.ToCharArray();
        System.Array.Sort(alphaTemp);
        string alpha = new string(alphaTemp);

        int wordLength = alphaTemp.Length;

        Node searchNode = currentRoot;
        Node foundNode = null;

        char c;
        for (int i = 0; i < wordLength; i++)
        {
            c = alphaTemp[i];

            // On a missed letter TryGetValue sets searchNode to null, so the loop must stop here.
            if (!searchNode.edges.TryGetValue(c, out searchNode))
            {
                break;
            }
            else if (i == wordLength - 1 && searchNode.isTerminal)
            {
                foundNode = searchNode;
            }
        }

        return foundNode;
    }

    /// <summary>
    /// Tries every letter combination the bag gives for the blanks, appends it to the typed letters
    /// and searches each sorted result; returns one node per combination that forms a stored
    /// alphagram, possibly repeated.
    /// </summary>
    public List<Node> BlankSearch(string search, int numBlanks)
    {
        HashSet<string> letterCombos = bag.GenerateLetterCombos(numBlanks);

        if (letterCombos.Count == 0)
        {
            return new List<Node>();
        }

        search = search.ToUpper();

        int wordLength = search.Length + numBlanks;
        List<char> searchChars = new List<char>(search.ToCharArray());

        List<char[]> combinedWords = new List<char[]>();

        List<Node> foundNodes = new List<Node>();

        foreach(string combo in letterCombos)
        {
            List<char> newWord = new List<char>(searchChars);
            newWord.AddRange(combo.ToCharArray());

            newWord.Sort();

            combinedWords.Add(newWord.ToArray());
        }

        foreach(char[] combinedWord in combinedWords)
        {
            Node searchNode = currentRoot;
            Node foundNode = null;

            char c;
            for (int i = 0; i < wordLength; i++)
            {
                c = combinedWord[i];

                if (!searchNode.edges.TryGetValue(c, out searchNode))
                {
                    break;
                }
                else if (i == wordLength - 1 && searchNode.isTerminal)
                {
                    foundNode = searchNode;
                }
            }

            if(foundNode != null)
            {
                foundNodes.Add(foundNode);
            }
        }

        return foundNodes;
    }

    /// <summary>
    /// Runs on the worker thread; currentRoot is switched only after every dictionary is built, and
    /// not at all by a worker that a rebuild has cancelled.
    /// </summary>
    public void GenerateTries(object sender, DoWorkEventArgs e)
    {
        BackgroundWorker worker = (BackgroundWorker)sender;
        Dictionary<int, Node> workerRoots = (Dictionary<int, Node>)e.Argument;
        foreach (int dictionaryId in workerRoots.Keys)
        {
            GenerateTrie(worker, e, dictionaryId);
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
        }

        currentRoot = workerRoots[controller.dictionaryId];

        e.Result = true;
    }

    //Build trie for given dictionary
    public bool GenerateTrie(BackgroundWorker worker, DoWorkEventArgs e, int dictionaryId)
    {
        bool excludeFromTwitch = !controller.isSolo;
        Dictionary<string, Question> questions = controller.databaseController.GetAllWords(dictionaryId, excludeFromTwitch);

        Node header = ((Dictionary<int, Node>)e.Argument)[dictionaryId];

        foreach (KeyValuePair<string, Question> pair in questions)
        {
            Question currentQuestion = pair.Value;

            // Alphagrams with no words are skipped and never become terminal.
            if (currentQuestion.words.Count != 0)
            {
                char[] alpha;

                alpha = pair.Key.ToCharArray();

                char c;

                int alphaLength = alpha.Length;

                Node searchNode = header;

                for (int i = 0; i < alphaLength; i++)
                {
                    //Look for letter
                    c = alpha[i];

                    //If letter already exists in trie, move to that node
                    if (searchNode.edges.ContainsKey(c))
                    {
                        searchNode = searchNode.edges[c];
                    }
                    else
                    {
                        //Create a new node for the letter
                        Node newNode = new Node();

                        searchNode.edges.Add(c, newNode);

                        searchNode = newNode;
                    }

                    //On final letter check, mark node as terminal. This means it can be found in Search method. This doesn't just mean it is a leaf, as leaves aren't always the last letter in an alpha
                    if (i == alphaLength - 1)
                    {
                        searchNode.isTerminal = true;
                        searchNode.alphagram = pair.Key;

                        foreach(Word word in currentQuestion.words)
                        {
                            searchNode.wordList.Add(word.word);
                        }

                        searchNode.words.AddRange(new List<Word>(currentQuestion.words));
                    }
                }
            }
        }

        return true;
    }

    public void GenerateTriesCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A replaced worker's end, or a failed build, leaves the tries marked not generated.
        if (sender == trieLoaderWorker && e.Error == null)
        {
            triesGenerated = true;
        }
    }
}
