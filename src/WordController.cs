/*
 * Builds the question sets for a round on background threads and hands them to the game
 * controller. Init wires two BackgroundWorkers, one drawing Anagrams questions from the database
 * and one generating Blanks questions, and both report progress and completion through the same
 * handlers. Each loader picks questions at random, sends the first questionsOnScreen of them to
 * currentQuestions and the rest to pendingQuestions, and can balance how many words of each length
 * are taken against the controller's target counts. On completion the two dictionaries replace the
 * controller's, the word counts are refreshed and the ready button is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.ComponentModel;
using System.Linq;

public class WordController {
	public GameController controller;
	/// <summary>
	/// Inclusive bounds: LoadQuestions passes the length and probability bounds to the database
	/// queries, and LoadBlankQuestions draws word lengths and blank counts from them with
	/// rand.Next(min, max + 1).
	/// </summary>
	public int minWordLength;
	public int maxWordLength;
	public int maxProbability;
	public int minProbability;
    public int maxAnswers;
    public int minAnswers;
    public int minBlankCount;
    public int maxBlankCount;
    public static int globalMaxWordLength = 15;
    public static int globalMaxBlankCount = 4;
    /// <summary>
    /// Number of rejected draws in a row in either loop after which the target counts are
    /// regenerated.
    /// </summary>
    public static int wordLengthEqualityLoopLimit = 1000;
    /// <summary>
    /// Both workers are created in Init rather than by Unity, and they are hidden from the
    /// Inspector.
    /// </summary>
    [HideInInspector]
    public BackgroundWorker questionLoaderWorker;
    [HideInInspector]
    public BackgroundWorker blanksQuestionLoaderWorker;

    /// <summary>
    /// Must run before either worker is started, since every handler reads controller.
    /// </summary>
    public void Init(GameController tempController) {
        controller = tempController;
        InitQuestionLoaderWorker();
    }

    /// <summary>
    /// Both workers support progress reports and cancellation; only their DoWork handlers differ,
    /// so the progress and completion code is shared.
    /// </summary>
    public void InitQuestionLoaderWorker() {
        questionLoaderWorker = new BackgroundWorker();
        questionLoaderWorker.WorkerReportsProgress = true;
        questionLoaderWorker.WorkerSupportsCancellation = true;
        questionLoaderWorker.DoWork += new DoWorkEventHandler(QuestionLoaderWorkerDoWork);
        questionLoaderWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(QuestionLoaderWorkerCompleted);
        questionLoaderWorker.ProgressChanged += new ProgressChangedEventHandler(QuestionLoaderWorkerProgressChanged);

        blanksQuestionLoaderWorker = new BackgroundWorker();
        blanksQuestionLoaderWorker.WorkerReportsProgress = true;
        blanksQuestionLoaderWorker.WorkerSupportsCancellation = true;
        blanksQuestionLoaderWorker.DoWork += new DoWorkEventHandler(BlanksQuestionLoaderWorkerDoWork);
        blanksQuestionLoaderWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(QuestionLoaderWorkerCompleted);
        blanksQuestionLoaderWorker.ProgressChanged += new ProgressChangedEventHandler(QuestionLoaderWorkerProgressChanged);
    }

    /// <summary>
    /// Runs off the main thread. Setting Cancel after the load makes RunWorkerCompleted report
    /// Cancelled, so a partial result from a cancelled run is never applied.
    /// </summary>
    public void QuestionLoaderWorkerDoWork(object sender, DoWorkEventArgs e) {
        e.Result = LoadQuestions(questionLoaderWorker, e);
        e.Cancel = questionLoaderWorker.CancellationPending;
    }

    public void BlanksQuestionLoaderWorkerDoWork(object sender, DoWorkEventArgs e) {
        e.Result = LoadBlankQuestions(blanksQuestionLoaderWorker, e);
        e.Cancel = blanksQuestionLoaderWorker.CancellationPending;
    }

    /// <summary>
    /// BackgroundWorker raises this through the synchronization context captured when the worker
    /// was started, not on the worker thread.
    /// </summary>
    public void QuestionLoaderWorkerProgressChanged(object sender, ProgressChangedEventArgs e) {
        controller.displayController.UpdateLoadQuestionsProgressLabel(e.ProgressPercentage);
    }

    /// <summary>
    /// An error is only logged: the controller's questions stay as they were and the ready button
    /// is not shown. A cancelled run likewise changes nothing.
    /// </summary>
    public void QuestionLoaderWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
        if (e.Error != null) {
            Debug.Log(e.Error);
            return;
        }

        if (!e.Cancelled) {
            LoadQuestionsResult result = (LoadQuestionsResult)e.Result;
            controller.currentQuestions = result.currentQuestions;
            controller.pendingQuestions = result.pendingQuestions;

            // With length balancing on, ReloadCurrentQuestions runs after the new sets are in
            // place and before the counts are redrawn.
            if (controller.hasEquivalentWordCountsByLength) {
                controller.ReloadCurrentQuestions();
            }

            controller.displayController.UpdateWordCounts();
            // Forces 100, because the truncated float steps can stop short: with 3 questions,
            // three steps of 33.333 add up to about 99.99, which shows as 99.
            controller.displayController.UpdateLoadQuestionsProgressLabel(100);
            controller.displayController.ShowReadyButton();
        }
    }

    public LoadQuestionsResult LoadQuestions(BackgroundWorker worker, DoWorkEventArgs e) {
        // current questions = on screen
        Dictionary<string, Question> questionWords = null;
        Dictionary<string, Question> currentQuestions = new Dictionary<string, Question>();
        Dictionary<string, Question> pendingQuestions = new Dictionary<string, Question>();
        LoadQuestionsResult result = new LoadQuestionsResult();
        int i, curQ, loopCount;
        float increment, progress;
        int length;

        // The pool comes from the narrowest database query the active limits allow; Twitch
        // exclusion is requested unless the game is solo.
        if (controller.gameStateController.currentGameType == GameType.Anagrams) {
            bool excludeFromTwitch = !controller.isSolo;
            if (controller.hasLengthLimit) {
                if (controller.hasProbabilityLimit) {
                    questionWords = controller.databaseController.GetWordsByLengthAndProbability(minWordLength, maxWordLength, minProbability, maxProbability, excludeFromTwitch);
                } else {
                    questionWords = controller.databaseController.GetWordsByLength(minWordLength, maxWordLength, excludeFromTwitch);
                }
            } else if (controller.hasProbabilityLimit) {
                questionWords = controller.databaseController.GetWordsByProbability(minProbability, maxProbability, excludeFromTwitch);
            } else {
                questionWords = controller.databaseController.GetAllWords(controller.dictionaryId, excludeFromTwitch);
            }
        } else {
            questionWords = null;
        }

        i = 0;
        curQ = 0;
        loopCount = controller.questionsOnScreen;

		// Without an explicit count, the round uses every word in the pool.
		if (!controller.hasQuestionCount) {
			controller.questionCount = questionWords.Count;
		}

        // The on-screen slots never exceed the total: questionCount 5 with 8 slots fills only 5.
        if (controller.questionCount < controller.questionsOnScreen){
            loopCount = controller.questionCount;
		}			

		// Each placed question adds 100/questionCount percent, for example 2.5 per question when
		// there are 40.
		increment = 100.0f / (controller.questionCount * 1.0f);
		progress = 0.0f;

        length = 0;
        // Declared once, so a streak of rejections in the on-screen loop carries on into the
        // pending loop.
        int equalityLoopCount = 0;
        List<int> surpassedWordLengths = new List<int>();
        i = 0;
        for(; i < loopCount; i++) {
            // Stops early if the pool runs dry, leaving fewer current questions than slots.
            if (questionWords.Count == 0 || worker.CancellationPending) break;

            // Choose a random question from the totalQuestions and add it to currentQuestions
            KeyValuePair<string, Question> itemToAdd = questionWords.ElementAt(controller.rand.Next(0, questionWords.Count));
            // Balancing here applies only to Anagrams with an explicit count. A word whose length
            // has reached its target is rejected: i-- retries the same slot, and the word stays in
            // the pool to be drawn again.
            if (controller.hasEquivalentWordCountsByLength && controller.gameStateController.currentGameType == GameType.Anagrams 
                    && controller.hasQuestionCount) {

                length = itemToAdd.Key.Length;
                if (controller.wordCountsByLength[length] < controller.targetWordCountsByLength[length]) {
                    equalityLoopCount = 0;
                    controller.wordCountsByLength[length] += 1;
                } else {
                    i--;
                    equalityLoopCount++;
                    // Beyond the limit, each further rejection appends its length again, so
                    // surpassedWordLengths can hold repeats.
                    if (equalityLoopCount > wordLengthEqualityLoopLimit) {
                        surpassedWordLengths.Add(length);
                        controller.RegenerateTargetWordCounts(surpassedWordLengths);
                    }
                    continue;
                }
            }

            // Removing each placed key from the pool keeps every draw distinct, so no key is added
            // twice.
            currentQuestions.Add(itemToAdd.Key, itemToAdd.Value);
            // totalCount adds to whatever the controller already holds; this method never resets
            // it.
            controller.totalCount += itemToAdd.Value.wordCount;
            
            questionWords.Remove(itemToAdd.Key);
			curQ++;
			progress += increment;
			worker.ReportProgress((int)progress);
		}

		// Returns the empty result; DoWork marks the run cancelled, so the completion handler
		// ignores it.
		if (worker.CancellationPending) return result;

        // A count of zero sends the whole remaining pool to pending, without balancing and without
        // progress reports.
        if (controller.questionCount == 0) {
            foreach (KeyValuePair<string, Question> q in questionWords) {
                if (worker.CancellationPending) break;
                pendingQuestions.Add(q.Key, q.Value);
            }
        } else {
            // Pending takes the rest of the count, so 40 in total with 12 on screen leaves 28.
            int numLeft = controller.questionCount - curQ;
            // Choose a random subset out of the remaining questions and add it to pendingQuestions list
            i = 0;
            for (; i < numLeft; i++) {
                if (questionWords.Count == 0 || worker.CancellationPending) break;
                // Gets a random question from the full set of questions and adds it to the next questions
                KeyValuePair<string, Question> item = questionWords.ElementAt(controller.rand.Next(0, questionWords.Count));
                // The rejection counter resets only on an accepted draw. Past the limit, each
                // further rejection adds its length to surpassedWordLengths and regenerates the targets.
                if (controller.hasEquivalentWordCountsByLength && controller.hasQuestionCount) {
                    length = item.Key.Length;
                    if (controller.wordCountsByLength[length] < controller.targetWordCountsByLength[length]) {
                        equalityLoopCount = 0;
                        controller.wordCountsByLength[length] += 1;
                    } else {
                        i--;
                        equalityLoopCount++;
                        if (equalityLoopCount > wordLengthEqualityLoopLimit) {
                            surpassedWordLengths.Add(length);
                            controller.RegenerateTargetWordCounts(surpassedWordLengths);
                        }
                        continue;
                    }
                }
                int ranIndex = controller.rand.Next(0, pendingQuestions.Count);
                pendingQuestions.Add(item.Key, item.Value);
                controller.totalCount += item.Value.wordCount;
                
                // Remove the question from the full set of questions
                questionWords.Remove(item.Key);
                progress += increment;
                worker.ReportProgress((int)progress);
            }
        }
        // Empties the pool dictionary that the database query returned.
        questionWords.Clear();
        // Shuffles pending by ordering on one fresh random number per entry, then builds a new
        // dictionary in that order.
        pendingQuestions = pendingQuestions.OrderBy(x => controller.rand.Next()).ToDictionary(item => item.Key, item => item.Value);

        result.currentQuestions = currentQuestions;
		result.pendingQuestions = pendingQuestions;
		return result;
	}

    /// <summary>
    /// Generates up to questionCount blank questions, then splits them into current and pending as
    /// LoadQuestions does. Generation takes 90% of the progress and placement the other 10%.
    /// </summary>
    public LoadQuestionsResult LoadBlankQuestions(BackgroundWorker worker, DoWorkEventArgs e) {
        Dictionary<string, Question> blankQuestions = new Dictionary<string, Question>();
        Dictionary<string, Question> currentQuestions = new Dictionary<string, Question>();
        Dictionary<string, Question> pendingQuestions = new Dictionary<string, Question>();
        LoadQuestionsResult result = new LoadQuestionsResult();

        // Any other game type gets the fresh result back untouched.
        if (controller.gameStateController.currentGameType != GameType.Blanks) {
            return result;
        }
        BlanksGameController blanksGameController = controller.blanksGameController;

        int totalQuestions = controller.questionCount;
        float progress;
        float increment;
        // Example: 20 questions give 4.5 points of progress for each one generated, reaching 90;
        // placement then adds 0.5 for each, making up the last 10.
        increment = 90.0f / (totalQuestions * 1.0f);
        progress = 0.0f;
        HashSet<string> seenWords = new HashSet<string>();
        int count = 0;
        int loopCount = 0;
        int maxLoop = 50;

        Question newQuestion;
        int length = minWordLength;
        while (count < totalQuestions) {
            if (worker.CancellationPending) {
                break;
            }
            // With balancing, lengths fill in ascending order: length starts at minWordLength and
            // moves up by one once its count reaches its target, but it stays at maxWordLength
            // even when that length is full.
            if (controller.hasEquivalentWordCountsByLength) {
                if (controller.wordCountsByLength[length] >= controller.targetWordCountsByLength[length] && length < maxWordLength) {
                    length++;
                }
            } else {
                // Otherwise every length from minWordLength to maxWordLength is equally likely;
                // the upper bound of Next is exclusive, hence the + 1, and the blank count below
                // is drawn the same way.
                length = controller.rand.Next(minWordLength, maxWordLength + 1);
            }

            int numBlanks = controller.rand.Next(minBlankCount, maxBlankCount + 1);
            newQuestion = blanksGameController.GenerateBlankQuestion(length, numBlanks, minAnswers, maxAnswers);
            // A null means nothing was generated: the loop retries with fresh random choices and
            // count does not grow. A draw that gives no new question counts toward maxLoop; past
            // it in a row, the word list has no more questions of this kind to give.
            if (newQuestion == null) {
                loopCount++;
                if (loopCount > maxLoop) break;
                continue;
            } else {
                // Don't include this question if we've seen it
                if (blanksGameController.CheckWordAlreadyFound(newQuestion, seenWords)) {
                    loopCount++;
                    if (loopCount > maxLoop) break;
                    continue;
                }
                // Only a usable question resets the failure streak.
                loopCount = 0;
            }
            blankQuestions.Add(newQuestion.alpha, newQuestion);
            // The count for each length rises in both modes, not only when balancing.
            controller.wordCountsByLength[length] += 1;
            count++;
            progress += increment;
            worker.ReportProgress((int)progress);
        }

        if (worker.CancellationPending) {
            return result;
        }
        int i = 0;
        int curQ = 0;
        // Generation may have stopped short of questionCount, in which case the on-screen loop
        // ends as soon as the set runs empty.
        loopCount = controller.questionsOnScreen;
        if (controller.questionCount < controller.questionsOnScreen){
            loopCount = controller.questionCount;
        }

        increment = 10.0f / (totalQuestions * 1.0f);

        i = 0;
        for (; i < loopCount; i++) {
            if (blankQuestions.Count == 0 || worker.CancellationPending) break;

            // Choose a random question from the blanksQuestions and add it to currentQuestions
            KeyValuePair<string, Question> itemToAdd = blankQuestions.ElementAt(controller.rand.Next(0, blankQuestions.Count));
            currentQuestions.Add(itemToAdd.Key, itemToAdd.Value);
            controller.totalCount += itemToAdd.Value.wordCount;

            blankQuestions.Remove(itemToAdd.Key);
            curQ++;
            progress += increment;
            worker.ReportProgress((int)progress);
        }

        if (worker.CancellationPending) {
            return result;
        }

        loopCount = blankQuestions.Count;

        // Choose a random subset out of the remaining questions and add it to pendingQuestions list
        while (blankQuestions.Count > 0) {
            if (worker.CancellationPending) break;

            // Gets a random question from the full set of questions and adds it to the next questions
            KeyValuePair<string, Question> item = blankQuestions.ElementAt(controller.rand.Next(0, blankQuestions.Count));
            pendingQuestions.Add(item.Key, item.Value);
            controller.totalCount += item.Value.wordCount;

            // Remove the question from the full set of questions
            blankQuestions.Remove(item.Key);
            progress += increment;
            worker.ReportProgress((int)progress);
        }

        // Cancellation at any stage returns the empty result, which the completion handler ignores
        // because DoWork marks the run cancelled.
        if (worker.CancellationPending) {
            return result;
        }

        blankQuestions.Clear();
        result.currentQuestions = currentQuestions;
        result.pendingQuestions = pendingQuestions;
        return result;
    }
}
