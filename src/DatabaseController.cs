/*
 * Manages the SQLite word database in the streaming assets folder: it builds dictionaries from
 * word-list text files, reads dictionary metadata, and loads words grouped by alphagram into
 * Question objects for play. Generation runs in steps. GenerateDictionary inserts the dictionary
 * row on the calling thread, then a BackgroundWorker runs GenerateWords, which parses the file
 * into an alphagram map and inserts the alphagram and word rows in one transaction. The completion
 * handler then either fills in the row's counts or deletes the row. All queries share the one
 * connection opened in the constructor, including those made from the worker thread. The read
 * methods build SQL for the controller's dictionary and pass the reader to ProcessQuestions, which
 * groups rows by alphagram and can reload partly filtered alphagrams in full.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using UnityEngine;

public class DatabaseController
{
    /// <summary>
    /// Owning game controller; it supplies the current dictionary id, score mode, settings, display
    /// and trie controllers used below.
    /// </summary>
    public GameController controller;
    /// <summary>
    /// Runs after every generation with no dictionary filter, so it sets excludeFromTwitch on
    /// matching rows of every dictionary in the database. SQLite's LIKE is case-insensitive for
    /// ASCII letters, so these entries match stored words whatever their case.
    /// </summary>
    public const string EXCLUDE_FROM_TWITCH_UPDATE_SQL = "\r\n" +
    "    UPDATE word\r\n" +
    "    SET excludeFromTwitch = 1\r\n" +
    "    WHERE word LIKE 'FAG'\r\n" +
    "    OR word LIKE 'FAGGOT'\r\n" +
    "    OR word LIKE 'FAGGOTS'\r\n" +
    "    OR word LIKE 'FAGS'\r\n" +
    "    OR word LIKE 'GOOK'\r\n" +
    "    OR word LIKE 'GOOKS'\r\n" +
    "    OR word LIKE 'SNIGGER'\r\n" +
    "    OR word LIKE 'SNIGGERED'\r\n" +
    "    OR word LIKE 'SNIGGERER'\r\n" +
    "    OR word LIKE 'SNIGGERERS'\r\n" +
    "    OR word LIKE 'SNIGGERING'\r\n" +
    "    OR word LIKE 'SNIGGERINGLY'\r\n" +
    "    OR word LIKE 'SNIGGERINGS'\r\n" +
    "    OR word LIKE 'SNIGGERS'\r\n" +
    "    OR word LIKE 'TRANNIES'\r\n" +
    "    OR word LIKE 'TRANNY'\r\n" +
    "    ";
    /// <summary>
    /// Text describing the accepted word-list line formats; GenerateWords parses each line by
    /// splitting on single spaces into at most three fields.
    /// </summary>
    public static string dictionaryFileFormatText = "Word list file should be a .txt file with one word per line, with lines in one of these formats: <word>; <word> <definition>; <word> <probability> <definition>. Lexicon symbols (if any) should be immediately after the word with no spaces between the word and lexicon symbols.";

    /// <summary>
    /// Outcome handed from GenerateWords through e.Result to the completion handler, which writes
    /// the counts into the dictionary row on success and deletes the row otherwise.
    /// </summary>
    public struct DictionaryGenerationResult
    {
        public int dictionaryId;
        public int wordCount;
        public int minWordLength;
        public int maxWordLength;
        public bool success;

        /// <summary>
        /// Success constructor; success is always set to true here.
        /// </summary>
        public DictionaryGenerationResult(int tempDictionaryId, int tempWordCount, int tempMinWordLength, int tempMaxWordLength)
        {
            this.dictionaryId = tempDictionaryId;
            this.wordCount = tempWordCount;
            this.minWordLength = tempMinWordLength;
            this.maxWordLength = tempMaxWordLength;
            this.success = true;
        }
        /// <summary>
        /// Failure constructor: every number is zero, so callers that need the row removed set
        /// dictionaryId afterwards, as the worker code does.
        /// </summary>
        public DictionaryGenerationResult(bool tempSuccess)
        {
            this.dictionaryId = 0;
            this.wordCount = 0;
            this.minWordLength = 0;
            this.maxWordLength = 0;
            this.success = tempSuccess;
        }
    }

    /// <summary>
    /// Argument passed to RunWorkerAsync and cast back from e.Argument in DoWork and GenerateWords,
    /// so the worker must be started with this type.
    /// </summary>
    public struct DictionaryGeneratorParams
    {
        public int dictionaryId;
        public string filePath;
        public bool fileHasProbabilities;
        /// <summary>
        /// Extra trailing symbols recognised on top of lexiconChars; GenerateWords appends them
        /// with AddRange, so this must not be null.
        /// </summary>
        public List<char> additionalLexiconChars;

        public DictionaryGeneratorParams(int tempDictionaryId, string tempFilePath, bool tempFileHasProbabilities, List<char> tempAdditionalLexiconChars)
        {
            this.dictionaryId = tempDictionaryId;
            this.filePath = tempFilePath;
            this.fileHasProbabilities = tempFileHasProbabilities;
            this.additionalLexiconChars = tempAdditionalLexiconChars;
        }
    }

    /// <summary>
    /// Single connection opened in the constructor and used by every query method here, including
    /// GenerateWords on the worker thread.
    /// </summary>
    public SQLiteConnection con;
    private IDataReader reader;

    /// <summary>
    /// Default trailing lexicon symbols stripped from words in the list file.
    /// </summary>
    public char[] lexiconChars;
    public BackgroundWorker dictionaryGeneratorWorker;
    public bool dictionaryGeneratorIsWorking;

    public DatabaseController(GameController tempController)
    {
        controller = tempController;

        lexiconChars = new char[] { '$', '#', '+' };

        // The database file is words.db under Unity's streaming assets path; SQLite errors while
        // connecting or opening are only logged, so the object is still constructed.
        string tempConString = "URI=file:" + Application.streamingAssetsPath + "/words.db";
        try
        {
            con = new SQLiteConnection(tempConString);
        }
        catch (SQLiteException e)
        {
            Debug.Log(e.Message);
        }
        try
        {
            con.Open();
        }
        catch (SQLiteException e)
        {
            Debug.Log(e.Message);
        }
        dictionaryGeneratorIsWorking = false;
    }

    /// <summary>
    /// Binds a named value to a command so it reaches SQLite as a parameter rather than as SQL
    /// text; each call adds a new parameter to the command's collection.
    /// </summary>
    public static void AddParameter(IDbCommand tempCommand, string tempKey, object tempValue)
    {
        IDbDataParameter tempParameter = tempCommand.CreateParameter();
        tempParameter.ParameterName = tempKey;
        tempParameter.Value = tempValue;
        tempCommand.Parameters.Add(tempParameter);
    }

    /// <summary>
    /// A new worker is created and wired on every call, so each generation gets its own worker and
    /// handlers. Progress reporting must be on, or the ReportProgress calls in GenerateWords throw.
    /// </summary>
    public void InitDictionaryGeneratorWorker()
    {
        dictionaryGeneratorWorker = new BackgroundWorker();
        dictionaryGeneratorWorker.WorkerReportsProgress = true;
        dictionaryGeneratorWorker.DoWork += new DoWorkEventHandler(DictionaryGeneratorWorkerDoWork);
        dictionaryGeneratorWorker.ProgressChanged += new ProgressChangedEventHandler(DictionaryGeneratorWorkerProgressChanged);
        dictionaryGeneratorWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DictionaryGeneratorWorkerCompleted);
    }

    /// <summary>
    /// Sets the flag on the worker thread. It stays true until the completion handler runs. A file
    /// that generation throws on, such as one with a malformed line, gives a failure result with
    /// the id, as a missing file does.
    /// </summary>
    public void DictionaryGeneratorWorkerDoWork(object sender, DoWorkEventArgs e)
    {
        dictionaryGeneratorIsWorking = true;
        try
        {
            e.Result = GenerateWords(dictionaryGeneratorWorker, e);
        }
        catch (Exception)
        {
            DictionaryGenerationResult generationResult = new DictionaryGenerationResult(false);
            generationResult.dictionaryId = ((DictionaryGeneratorParams)e.Argument).dictionaryId;
            e.Result = generationResult;
        }
    }

    /// <summary>
    /// Receives the percentages from ReportProgress in GenerateWords: 0 at the start, then one
    /// value after each inserted alphagram.
    /// </summary>
    public void DictionaryGeneratorWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        controller.displayController.UpdateDictionaryGenerationProgressLabel(e.ProgressPercentage);
    }

    /// <summary>
    /// Runs after the worker finishes. On success it writes the counts and lengths into the
    /// dictionary row. Otherwise, as when generation threw, it deletes the row created in
    /// GenerateDictionary. On a cancel, only the working flag is cleared.
    /// </summary>
    public void DictionaryGeneratorWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        dictionaryGeneratorIsWorking = false;
        // The result is read only when the worker neither faulted nor was cancelled, since reading
        // e.Result in those cases throws.
        if ((e.Error == null) && (!e.Cancelled))
        {
            DictionaryGenerationResult generationResult = (DictionaryGenerationResult)e.Result;
            bool tempSuccess = generationResult.success;
            if (tempSuccess)
            {
                UpdateDictionaryAfterGeneration(generationResult);
            }
            else
            {
                DeleteDictionary(generationResult.dictionaryId);
            }
            // On failure the word count passed on is zero, from the failure constructor.
            controller.displayController.HandleDictionaryGenerationSuccess(tempSuccess, generationResult.wordCount);
        }
    }

    /// <summary>
    /// The dictionary row is inserted before the worker starts, so its id exists for the word
    /// inserts and for deletion if generation fails. The row is created active, and its counts are
    /// written only by the completion handler.
    /// </summary>
    public void GenerateDictionary(string dictionaryName, string dictionaryLongName, bool isCustom, string filePath, bool fileHasProbabilities, List<char> additionalLexiconChars)
    {
        InitDictionaryGeneratorWorker();
        int dictionaryId = CreateDictionary(dictionaryName, dictionaryLongName, isCustom);
        DictionaryGeneratorParams tempParams = new DictionaryGeneratorParams(dictionaryId, filePath, fileHasProbabilities, additionalLexiconChars);
        dictionaryGeneratorWorker.RunWorkerAsync(tempParams);
    }

    /// <summary>
    /// Runs on the worker thread. It reads the list file into a map from alphagram to Question,
    /// then writes the alphagram and word rows while reporting progress. It returns the distinct
    /// word count and the shortest and longest word lengths; exceptions are left to DoWork, which
    /// turns them into a failure result.
    /// </summary>
    public DictionaryGenerationResult GenerateWords(BackgroundWorker worker, DoWorkEventArgs e)
    {
        DictionaryGeneratorParams tempParams = (DictionaryGeneratorParams)e.Argument;
        int dictionaryId = tempParams.dictionaryId;
        string filePath = tempParams.filePath;
        bool fileHasProbabilities = tempParams.fileHasProbabilities;
        List<char> additionalLexiconChars = tempParams.additionalLexiconChars;
        bool success = true;
        int wordCount = 0;
        int minWordLength = 0;
        int maxWordLength = 0;
        if (success) {
            worker.ReportProgress(0);
            StreamReader dictionaryList;
            if (File.Exists(filePath))
            {
                dictionaryList = new StreamReader(filePath);
            }
            else {
                // The id goes with the failure, so the completion handler deletes the row made for it.
                DictionaryGenerationResult generationResult = new DictionaryGenerationResult(false);
                generationResult.dictionaryId = dictionaryId;
                return generationResult;
            }

            // Keyed by the alphagram from controller.GetAlpha, so anagrams in the list share one
            // Question and one alphagram row.
            Dictionary<string, Question> alphagramMap = new Dictionary<string, Question>();

            string line;
            char[] delimiterChars = { ' ' };
            // Default symbols come first, then the caller's extra ones; this combined list decides
            // which trailing characters are stripped from a word.
            List<char> allLexiconChars = new List<char>(lexiconChars);
            allLexiconChars.AddRange(additionalLexiconChars);
            while ((line = dictionaryList.ReadLine()) != null)
            {
                // Quote characters are removed from anywhere in the line, so a word or definition
                // containing them is stored without them.
                line = line.Replace("'", "");
                line = line.Replace("\"", "");
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                string gottenWord;
                string gottenAlphagram;
                string lexiconSymbol;
                int probability;
                string definition;
                // Format with probabilities: "<word> <probability> <definition>", where the
                // definition, or the probability and definition, may be left off. Only one
                // trailing lexicon symbol is stripped, and the word keeps its case from the file.
                if (fileHasProbabilities)
                {
                    // A second field that is not an integer makes int.Parse throw, which fails the
                    // whole generation.
                    string[] subs = line.Split(delimiterChars, 3);

                    string rawWord = subs[0];

                    // An empty first field, as from a line starting with a space, makes this index
                    // read throw and fails the generation.
                    char lastChar = rawWord[rawWord.Length - 1];
                    if (allLexiconChars.Contains(lastChar)){
                        gottenWord = rawWord.Substring(0, rawWord.Length-1);
                        lexiconSymbol = lastChar.ToString();
                    }
                    else {
                        gottenWord = rawWord;
                        lexiconSymbol = "";
                    }
                    
                    probability = 0;
                    if (subs.Length > 1)
                    {
                        probability = int.Parse(subs[1]);
                    }
                    if (subs.Length > 2)
                    {
                        definition = subs[2];
                    }
                    else
                    {
                        definition = "";
                    }
                }
                else
                {
                    // In this format the second field counts as a probability only if it parses as
                    // an integer; otherwise it is the start of the definition.
                    string[] subs = line.Split(delimiterChars, 3);

                    bool hasProbability;
                    int parsedProbability;
                    if (subs.Length > 1)
                    {
                        hasProbability = Int32.TryParse(subs[1], out parsedProbability);
                    }
                    else {
                        hasProbability = false;
                    }

                    // Words are upper-cased only in this format.
                    gottenWord = subs[0].ToUpper();
                    lexiconSymbol = "";
                    int lexiconCount = 0;
                    char lastChar = gottenWord[gottenWord.Length - 1];
                    // Strips up to allLexiconChars.Count trailing symbols. They are taken from the
                    // end, so "CAT$#" gives word "CAT" and lexiconSymbol "#$".
                    if (allLexiconChars.Contains(lastChar))
                    {
                        lexiconCount = 0;
                        while (lexiconCount < allLexiconChars.Count)
                        {
                            // If stripping leaves an empty word while fewer than
                            // allLexiconChars.Count symbols have been taken, this read throws and
                            // the generation fails.
                            lastChar = gottenWord[gottenWord.Length - 1];
                            if (!allLexiconChars.Contains(lastChar))
                            {
                                break;
                            }
                            gottenWord = gottenWord.Substring(0, gottenWord.Length - 1);
                            lexiconSymbol += lastChar.ToString();
                            lexiconCount++;
                        }
                    }
                    
                    probability = 0;
                    // Example: "CAT 12 a pet" gives probability 12 and definition "a pet".
                    if (hasProbability)
                    {
                        probability = int.Parse(subs[1]);
                        if (subs.Length > 2)
                        {
                            definition = subs[2];
                        }
                        else
                        {
                            definition = "";
                        }
                    }
                    else if (subs.Length == 1)
                    {
                        definition = "";
                    }
                    else {
                        // With no probability, "CAT a small pet" gives definition "a small pet":
                        // the second and third fields are joined again with the single space the
                        // split removed.
                        if (subs.Length == 2)
                        {
                            definition = subs[1];
                        }
                        else
                        {
                            definition = subs[1] + " " + subs[2];
                        }
                        
                    }
                }

                // Lengths are measured after symbols are stripped. A minWordLength of 0 means no
                // word has been seen yet; lengths 5, 3 and 7 give min 3 and max 7, and a file of
                // blank lines leaves both at 0.
                int len = gottenWord.Length;
                if (len > maxWordLength)
                {
                    maxWordLength = len;
                }
                if (minWordLength == 0)
                {
                    minWordLength = len;
                }
                else if (len < minWordLength)
                {
                    minWordLength = len;
                }

                gottenAlphagram = controller.GetAlpha(gottenWord);
                Question alphagram;
                if (alphagramMap.ContainsKey(gottenAlphagram))
                {
                    alphagram = alphagramMap[gottenAlphagram];
                }
                else
                {
                    alphagram = new Question(gottenAlphagram);
                    // The point value comes from the score mode current at generation time, as in
                    // the read methods.
                    alphagram.CalculatePointValue(controller.gameStateController.currentScoreMode);
                    alphagramMap.Add(gottenAlphagram, alphagram);
                }

                // A word listed twice under the same alphagram is kept once and counted once, so
                // wordCount is the number of distinct words.
                if (!alphagram.ContainsWord(gottenWord))
                {
                    alphagram.words.Add(new Word(gottenWord, probability, definition, lexiconSymbol));
                    wordCount++;
                }
            }

            IDbCommand dbcmd = con.CreateCommand();
            IDbCommand dbcmdWords = con.CreateCommand();

            // All inserts share one transaction, committed only after the loop, so they reach the
            // database together.
            IDbTransaction transaction = con.BeginTransaction();
            // Progress counts one step per alphagram row and one per word row. Example: 2
            // alphagrams with 3 words give 5 steps; after an alphagram with 2 words, 3 of 5 are
            // done and 60 is reported.
            int totalCount = alphagramMap.Count + wordCount;
            int currentCount = 0;
            foreach (KeyValuePair<string, Question> tuple in alphagramMap)
            {
                string alpha = tuple.Key;
                Question question = tuple.Value;

                int alphaLength = alpha.Length;
                // length is the alphagram's length and solutionCount the number of distinct words
                // kept for it; GetWordsByLength filters on this length.
                string cmdstring = ("INSERT INTO alphagram (dictionaryId, alphagram, length, solutionCount)\r\n                VALUES (" + dictionaryId + ", '" + alpha + "', " + alphaLength + ", " + question.words.Count + ")");
                dbcmd.CommandText = cmdstring;
                try
                {
                    dbcmd.ExecuteNonQuery();
                }
                catch (SQLiteException ex)
                {
                    Debug.Log(ex.Message);
                }

                // Id of the alphagram row just inserted, used as the alphagramId of its word rows.
                Int64 alphagramInsertedId = con.LastInsertRowId;
                currentCount++;
                foreach (Word tempWord in question.words)
                {
                    string wordCmdString = ("INSERT INTO word (alphagramId, word, definition, probability, lexiconSymbol)\r\n                    VALUES (" + alphagramInsertedId + ", '" + tempWord.word + "', @definition, " + tempWord.probability + ", '" + tempWord.lexiconSymbol + "')");

                    // The definition, which can hold any text from the file, is passed as the
                    // @definition parameter.
                    AddParameter(dbcmdWords, "@definition", tempWord.def);
                    dbcmdWords.CommandText = wordCmdString;
                    try
                    {
                        dbcmdWords.ExecuteNonQuery();
                    }
                    catch (SQLiteException ex)
                    {
                        Debug.Log(ex.Message);
                    }
                    currentCount++;
                }
                // Cast to float before dividing, so the fraction is not truncated to 0 by integer
                // division.
                float progress = (float)currentCount / totalCount;
                worker.ReportProgress((int)(progress * 100));
            }

            transaction.Commit();
            // Once the list's words are in, the words that streamed play leaves out are flagged.
            dbcmd.CommandText = EXCLUDE_FROM_TWITCH_UPDATE_SQL;
            dbcmd.ExecuteNonQuery();
            dictionaryList.Close();
            return new DictionaryGenerationResult(dictionaryId, wordCount, minWordLength, maxWordLength);
        }
        return new DictionaryGenerationResult(dictionaryId, wordCount, minWordLength, maxWordLength);
    }


    /// <summary>
    /// Loads every dictionary row, keyed by dictionaryId. Numeric columns are read through their
    /// text form with int.Parse, which throws on a NULL column. isActive and isCustom are true only
    /// for the value 1.
    /// </summary>
    public Dictionary<int, Lexicon> GetDictionaries()
    {
        string cmdstring = "SELECT * FROM dictionary ORDER BY dictionaryId ASC";

        SQLiteCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;
        IDataReader reader = dbcmd.ExecuteReader();
        Dictionary<int, Lexicon> result = new Dictionary<int, Lexicon>();
        while (reader.Read())
        {
            int dictionaryId = int.Parse(reader["dictionaryId"].ToString());
            string dictionaryName = reader["dictionaryName"].ToString();
            string dictionaryLongName = reader["dictionaryLongName"].ToString();
            int alphagramCount = int.Parse(reader["alphagramCount"].ToString());
            int wordCount = int.Parse(reader["wordCount"].ToString());
            int minLength = int.Parse(reader["minLength"].ToString());
            int maxLength = int.Parse(reader["maxLength"].ToString());

            bool isActive = int.Parse(reader["isActive"].ToString()) == 1 ? true : false;
            bool isCustom = int.Parse(reader["isCustom"].ToString()) == 1 ? true : false;
            string dateAdded = reader["dateAdded"].ToString();
            Lexicon dictionary = new Lexicon(dictionaryId, dictionaryName, dictionaryLongName, alphagramCount, wordCount, minLength, maxLength, isActive, isCustom, dateAdded);
            result.Add(dictionaryId, dictionary);
        }
        reader.Close();
        return result;
    }

    /// <summary>
    /// Same mapping as GetDictionaries, limited to rows with isActive = 1.
    /// </summary>
    public Dictionary<int, Lexicon> GetActiveDictionaries()
    {
        string cmdstring = "SELECT * FROM dictionary WHERE isActive = 1 ORDER BY dictionaryId ASC";

        SQLiteCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;
        IDataReader reader = dbcmd.ExecuteReader();
        Dictionary<int, Lexicon> result = new Dictionary<int, Lexicon>();
        while (reader.Read())
        {
            int dictionaryId = int.Parse(reader["dictionaryId"].ToString());
            string dictionaryName = reader["dictionaryName"].ToString();
            string dictionaryLongName = reader["dictionaryLongName"].ToString();
            int alphagramCount = int.Parse(reader["alphagramCount"].ToString());
            int wordCount = int.Parse(reader["wordCount"].ToString());
            int minLength = int.Parse(reader["minLength"].ToString());
            int maxLength = int.Parse(reader["maxLength"].ToString());

            bool isActive = int.Parse(reader["isActive"].ToString()) == 1 ? true : false;
            bool isCustom = int.Parse(reader["isCustom"].ToString()) == 1 ? true : false;
            string dateAdded = reader["dateAdded"].ToString();
            Lexicon dictionary = new Lexicon(dictionaryId, dictionaryName, dictionaryLongName, alphagramCount, wordCount, minLength, maxLength, isActive, isCustom, dateAdded);
            result.Add(dictionaryId, dictionary);
        }
        reader.Close();
        return result;
    }


    public void SelectDictionary(int dictionaryId)
    {
        string cmdstring = "SELECT * FROM dictionary WHERE dictionaryId = @dictionaryId";
        IDbCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;

        AddParameter(dbcmd, "@dictionaryId", dictionaryId);
        try
        {
            this.reader = dbcmd.ExecuteReader();
        }
        catch (SQLiteException e)
        {
            Debug.Log(e.Message);
        }
        if (this.reader != null)
        {
            while (this.reader.Read())
            {
            }
        }
    }

    /// <summary>
    /// Inserts an active dictionary row dated with today's local date in yyyy-MM-dd form and
    /// returns its new id. Convert.ToInt32 throws if the row id exceeds the int range.
    /// </summary>
    public int CreateDictionary(string dictionaryName, string dictionaryLongName, bool isCustom)
    {
        string dateAdded = System.DateTime.Now.ToString("yyyy-MM-dd");
        int isCustomInt = isCustom ? 1 : 0;
        SQLiteCommand dbcmd = con.CreateCommand();
        string cmdCreateDictionary = "INSERT INTO dictionary (dictionaryName, dictionaryLongName, isActive, isCustom, dateAdded) VALUES\r\n        (@dictionaryName, @dictionaryLongName, 1, " + isCustomInt + ", '" + dateAdded + "')";
        dbcmd.CommandText = cmdCreateDictionary;
        AddParameter(dbcmd, "@dictionaryName", dictionaryName);
        AddParameter(dbcmd, "@dictionaryLongName", dictionaryLongName);
        dbcmd.ExecuteNonQuery();
        return Convert.ToInt32(con.LastInsertRowId);
    }

    /// <summary>
    /// alphagramCount is counted from the alphagram rows in the database rather than carried in the
    /// result; the other values come from GenerateWords.
    /// </summary>
    public void UpdateDictionaryAfterGeneration(DictionaryGenerationResult generationResult)
    {
        int dictionaryId = generationResult.dictionaryId;
        int wordCount = generationResult.wordCount;
        int minWordLength = generationResult.minWordLength;
        int maxWordLength = generationResult.maxWordLength;
        SQLiteCommand dbcmd = con.CreateCommand();
        string cmdUpdateDictionary = "UPDATE dictionary SET alphagramCount = (SELECT COUNT(*) FROM alphagram WHERE alphagram.dictionaryId = dictionary.dictionaryId), wordCount = " + wordCount + ", minLength = " + minWordLength + ", maxLength = " + maxWordLength + " WHERE dictionaryId = " + dictionaryId;
        dbcmd.CommandText = cmdUpdateDictionary;
        dbcmd.ExecuteNonQuery();
    }

    /// <summary>
    /// The refresh steps run only when DeleteDictionary returns, which it does with true whenever
    /// it doesn't throw. Dictionaries are reloaded on the controller first, then the dropdown, the
    /// panel and the tries, in that order.
    /// </summary>
    public void DoDictionaryDelete(int dictionaryId)
    {
        if (DeleteDictionary(dictionaryId))
        {
            controller.LoadDictionaries();
            controller.displayController.LoadDictionaryDropdownOptions();
            controller.displayController.LoadDictionariesPanel();
            controller.trieController.DeleteAndRegenerateTries();
        }
    }

    /// <summary>
    /// Deletes in child-to-parent order, because word rows are found through their alphagram rows,
    /// which must still exist when the words are deleted. All three deletes share one transaction.
    /// The completion handler also calls this to remove a dictionary whose generation failed.
    /// </summary>
    public bool DeleteDictionary(int dictionaryId)
    {
        SQLiteTransaction transaction = con.BeginTransaction();
        SQLiteCommand dbcmd = con.CreateCommand();

        string wordCmdString = "DELETE FROM word WHERE word.alphagramId IN (SELECT alphagramId FROM alphagram WHERE alphagram.dictionaryId = " + dictionaryId + ")";
        dbcmd.CommandText = wordCmdString;
        dbcmd.ExecuteNonQuery();

        SQLiteCommand alphaDbCmd = con.CreateCommand();

        string alphaCmdString = "DELETE FROM alphagram WHERE dictionaryId = " + dictionaryId;
        alphaDbCmd.CommandText = alphaCmdString;
        alphaDbCmd.ExecuteNonQuery();

        SQLiteCommand dictionaryDbCmd = con.CreateCommand();
        string deleteDictionaryCmdString = "DELETE FROM dictionary WHERE dictionaryId = " + dictionaryId;
        dictionaryDbCmd.CommandText = deleteDictionaryCmdString;
        dictionaryDbCmd.ExecuteNonQuery();

        transaction.Commit();

        return true;
    }

    /// <summary>
    /// Returns words of the controller's current dictionary whose alphagram length is within the
    /// inclusive range. The WHERE conditions on alphagram columns drop rows with no matching
    /// alphagram, so the LEFT JOIN acts as an inner join.
    /// </summary>
    public Dictionary<string, Question> GetWordsByLength(int minWordLength, int maxWordLength, bool excludeFromTwitch)
    {
        string cmdstring = "SELECT word.*, alphagram.alphagram, alphagram.solutionCount FROM word\r\n        LEFT JOIN alphagram ON word.alphagramId = alphagram.alphagramId\r\n        WHERE alphagram.length >= " + minWordLength + " AND alphagram.length <= " + maxWordLength + " AND alphagram.dictionaryId = " + controller.dictionaryId;

        if (excludeFromTwitch){
            // When excludeFromTwitch is true, words flagged by EXCLUDE_FROM_TWITCH_UPDATE_SQL are
            // dropped.
            cmdstring += " AND word.excludeFromTwitch = 0";
        }

        SQLiteCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;
        IDataReader reader = dbcmd.ExecuteReader();

        return ProcessQuestions(reader);
    }

    /// <summary>
    /// Same as GetWordsByLength, but filters on each word's probability, inclusive at both ends, so
    /// an alphagram can come back with only some of its words.
    /// </summary>
    public Dictionary<string, Question> GetWordsByProbability(int minProbability, int maxProbability, bool excludeFromTwitch)
    {
        string cmdstring = "SELECT word.*, alphagram.alphagram, alphagram.solutionCount FROM word\r\n        LEFT JOIN alphagram ON word.alphagramId = alphagram.alphagramId\r\n        WHERE word.probability >= " + minProbability + " AND word.probability <= " + maxProbability + " AND alphagram.dictionaryId = " + controller.dictionaryId;

        if (excludeFromTwitch){
            cmdstring += " AND word.excludeFromTwitch = 0";
        }

        SQLiteCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;
        IDataReader reader = dbcmd.ExecuteReader();
        return ProcessQuestions(reader);
    }

    /// <summary>
    /// A word is returned only if both ranges hold for it.
    /// </summary>
    public Dictionary<string, Question> GetWordsByLengthAndProbability(int minWordLength, int maxWordLength, int minProbability, int maxProbability, bool excludeFromTwitch)
    {
        string cmdstring = "SELECT word.*, alphagram.alphagram, alphagram.solutionCount FROM word\r\n        LEFT JOIN alphagram ON word.alphagramId = alphagram.alphagramId\r\n        WHERE alphagram.length >= " + minWordLength + " AND alphagram.length <= " + maxWordLength + " AND word.probability >= " + minProbability + " AND word.probability <= " + maxProbability + " AND alphagram.dictionaryId = " + controller.dictionaryId;

        if (excludeFromTwitch){
            cmdstring += " AND word.excludeFromTwitch = 0";
        }

        SQLiteCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;
        IDataReader reader = dbcmd.ExecuteReader();
        return ProcessQuestions(reader);
    }

    /// <summary>
    /// Unlike the other loaders, this takes the dictionary id as a parameter instead of using
    /// controller.dictionaryId.
    /// </summary>
    public Dictionary<string, Question> GetAllWords(int dictionaryId, bool excludeFromTwitch)
    {
        string cmdstring = "SELECT word.*, alphagram.alphagram, alphagram.solutionCount FROM word\r\n        LEFT JOIN alphagram ON word.alphagramId = alphagram.alphagramId\r\n        WHERE alphagram.dictionaryId = " + dictionaryId;

        if (excludeFromTwitch){
            cmdstring += " AND word.excludeFromTwitch = 0";
        }

        SQLiteCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;
        IDataReader reader = dbcmd.ExecuteReader();
        return ProcessQuestions(reader);
    }

    /// <summary>
    /// Groups the rows into Questions keyed by alphagram, adding each row's word to its alphagram's
    /// Question, and closes the reader when done. The stored solutionCount is passed into each new
    /// Question.
    /// </summary>
    public Dictionary<string, Question> ProcessQuestions(IDataReader tempReader)
    {
        Dictionary<string, Question> result = new Dictionary<string, Question>();
        while (tempReader.Read())
        {
            string alpha = tempReader["alphagram"].ToString();
            int solutionCount = int.Parse(tempReader["solutionCount"].ToString());
            string word = tempReader["word"].ToString();
            int probability = int.Parse(tempReader["probability"].ToString());
            string definition = tempReader["definition"].ToString();
            string lexiconSymbol = tempReader["lexiconSymbol"].ToString();
            string tempExcludeFromTwitchString = tempReader["excludeFromTwitch"].ToString();
            bool tempExcludeFromTwitch = tempExcludeFromTwitchString == "1";

            Question alphagram;
            if (result.ContainsKey(alpha))
            {
                alphagram = result[alpha];
            }
            else
            {
                alphagram = new Question(alpha, solutionCount);
                alphagram.CalculatePointValue(controller.gameStateController.currentScoreMode);
                result.Add(alpha, alphagram);
            }
            Word tempWord = new Word(word, probability, definition, lexiconSymbol);
            alphagram.AddWord(tempWord);
        }
        tempReader.Close();
        
        // When the controller has a probability limit, each Question whose wordCountFromDB differs
        // from its wordCount is replaced by the full reload from getAlphagramQuestion.
        if (controller.hasProbabilityLimit) {
            // Replacements are collected first because result cannot be changed while it is
            // being enumerated.
            Dictionary<string, Question> toChange = new Dictionary<string, Question>();
            foreach (KeyValuePair<string, Question> tuple in result)
            {
                Question alphagram = tuple.Value;
                if (alphagram.wordCountFromDB != alphagram.wordCount) //then probability filter happened
                {
                    // The reload filters by controller.dictionaryId and controller.isSolo, not by
                    // the arguments the caller passed to the loader.
                    Question newAlphagram = getAlphagramQuestion(tuple.Key);
                    toChange.Add(newAlphagram.alpha, newAlphagram);
                }
            }
            foreach (KeyValuePair<string, Question> tuple in toChange)
            {
                result.Remove(tuple.Key);
                result.Add(tuple.Key, tuple.Value);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns "word: definition", with the stored lexicon symbols after the word when
    /// showLexiconSymbols is on, e.g. "CAT$: a pet". The word is echoed as passed in. LIKE makes
    /// the match case-insensitive for ASCII and treats % and _ in the input as wildcards, and only
    /// the first matching row is used.
    /// </summary>
    public string GetWordDefinition(string word)
    {
        string cmdstring = "SELECT lexiconSymbol, definition FROM word\r\n        LEFT JOIN alphagram ON word.alphagramId = alphagram.alphagramId\r\n        WHERE word LIKE @word AND alphagram.dictionaryId = " + controller.dictionaryId;

        SQLiteCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;
        AddParameter(dbcmd, "@word", word);
        IDataReader reader = dbcmd.ExecuteReader();

        string response = "Word not found";

        if (reader.Read())
        {
            string definition = reader["definition"].ToString();
            string lexiconSymbol = reader["lexiconSymbol"].ToString();

            if (controller.settingsController.boolSettings["showLexiconSymbols"])
            {
                response = (word + lexiconSymbol + ": " + definition);
            }
            else
            {
                response = (word + ": " + definition);
            }

        }
        reader.Close();

        return response;
    }

    /// <summary>
    /// Builds one Question holding the words of the given alphagram in the current dictionary.
    /// Words flagged excludeFromTwitch are skipped unless the controller is in solo mode.
    /// </summary>
    public Question getAlphagramQuestion(string tempAlpha)
    {
        string cmdstring = "SELECT word.*, alphagram.alphagram, alphagram.solutionCount FROM word\r\n        LEFT JOIN alphagram ON word.alphagramId = alphagram.alphagramId\r\n        WHERE alphagram.alphagram LIKE @alphagram AND alphagram.dictionaryId = " + controller.dictionaryId;

        SQLiteCommand dbcmd = con.CreateCommand();
        dbcmd.CommandText = cmdstring;
        AddParameter(dbcmd, "@alphagram", tempAlpha);
        IDataReader reader = dbcmd.ExecuteReader();
        Question alphagram = new Question(tempAlpha);
        alphagram.CalculatePointValue(controller.gameStateController.currentScoreMode);
        while (reader.Read())
        {
            int solutionCount = int.Parse(reader["solutionCount"].ToString());
            string word = reader["word"].ToString();
            int probability = int.Parse(reader["probability"].ToString());
            string definition = reader["definition"].ToString();
            string lexiconSymbol = reader["lexiconSymbol"].ToString();
            string tempExcludeFromTwitchString = reader["excludeFromTwitch"].ToString();
            bool tempExcludeFromTwitch = tempExcludeFromTwitchString == "1";
            if (!controller.isSolo && tempExcludeFromTwitch)
            {
                continue;
            }
            Word tempWord = new Word(word, probability, definition, lexiconSymbol);
            alphagram.AddWord(tempWord);
            // Every row of the alphagram carries the same solutionCount; if no row is read, this
            // method does not set it.
            alphagram.wordCountFromDB = solutionCount;
        }
        reader.Close();
        return alphagram;
    }
}
