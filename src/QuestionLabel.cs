using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The on-screen tile of one question: its alphagram, its answers-remaining count and its own
/// clock, which times each answer and, with auto-skip on, alerts and then skips or solves a question
/// left unsolved for the skip time.
/// </summary>
public class QuestionLabel : UIElement
{
    public Question currentQuestion;
    public QuestionPanelEffects questionPanelEffects;

    public Text alphagramLabel;
    public Image alphagramBackgroundImage;
    public Text answersRemainingLabel;
    public Text totalAnswersLabel;
    public Image answersRemainingBackgroundImage;
    public Image borderImage;

    public Vector2 originalPosition;
    public bool isEmpty = true;
    public float timeElapsed;

    /// <summary>
    /// Places the tile in the questions panel at a screen-fraction centre and size.
    /// </summary>
    public void Init(GameController tempController, DisplayController tempDisplayController, Vector2 position, Vector2 size)
    {
        Init(tempController, position, size, tempController.questionsPanel.transform, null, null);
        displayController = tempDisplayController;
        ignoreChildText = true;
        originalPosition = position;
        questionPanelEffects = gameObject.GetComponent<QuestionPanelEffects>();
        if (displayController.isDarkMode)
        {
            MakeDark();
        }
        else
        {
            MakeLight();
        }
        ShowBorder();
        ResetElapsedTime();
    }

    void Update()
    {
        if (isEmpty || currentQuestion == null || !controller.gameActive)
        {
            return;
        }

        float previousTime = timeElapsed;
        timeElapsed += Time.deltaTime;
        if (!controller.skipMissedQuestions)
        {
            return;
        }

        // The alert starts skipAlertTime seconds before the skip, once per question.
        float alertStart = controller.skipTime - controller.skipAlertTime;
        if (displayController.showQuestionAlerts && previousTime < alertStart && timeElapsed >= alertStart)
        {
            questionPanelEffects.StartAlerting();
        }

        if (timeElapsed >= controller.skipTime)
        {
            Question missedQuestion = currentQuestion;
            ResetElapsedTime();
            if (controller.solveMissedQuestions)
            {
                controller.SkipAndSolveQuestion(missedQuestion);
            }
            else
            {
                controller.SkipQuestion(missedQuestion);
            }
        }
    }

    public void ResetElapsedTime()
    {
        timeElapsed = 0;
    }

    /// <summary>
    /// The font shrinks for long alphagrams so the letters fit the tile's width.
    /// </summary>
    public void SetAlphagramText(string text)
    {
        isEmpty = false;
        alphagramLabel.text = text;
        float widthInPixels = Size.x * displayController.screenWidth * 0.8f;
        float fittedFontSize = widthInPixels / Mathf.Max(text.Length, 1) * displayController.questionCharacterRatio;
        alphagramLabel.fontSize = Mathf.FloorToInt(Mathf.Min(fittedFontSize, displayController.maxQuestionFontSize * 0.6f));
    }

    /// <summary>
    /// The total is left out when only the remaining count is to be shown; a question with more
    /// than one answer left is highlighted with the first colour.
    /// </summary>
    public void SetAnswersRemaining(int remaining, int total)
    {
        answersRemainingLabel.text = remaining.ToString();
        if (controller.settingsController.boolSettings["showOnlyRemainingAnswerCount"])
        {
            totalAnswersLabel.text = "";
        }
        else
        {
            totalAnswersLabel.text = total.ToString();
        }
        answersRemainingBackgroundImage.color = remaining > 1 ? controller.answersRemainingColors[0] : controller.answersRemainingColors[1];
    }

    public void Clear()
    {
        isEmpty = true;
        currentQuestion = null;
        alphagramLabel.text = "";
        answersRemainingLabel.text = "";
        totalAnswersLabel.text = "";
        ResetElapsedTime();
    }

    public void MakeDark()
    {
        alphagramLabel.color = controller.uiColors[0];
        alphagramBackgroundImage.color = controller.uiColors[1];
        answersRemainingLabel.color = controller.uiColors[0];
        totalAnswersLabel.color = controller.uiColors[0];
    }

    public void MakeLight()
    {
        alphagramLabel.color = controller.uiColors[1];
        alphagramBackgroundImage.color = controller.uiColors[0];
        answersRemainingLabel.color = controller.uiColors[1];
        totalAnswersLabel.color = controller.uiColors[1];
    }

    public void ShowBorder()
    {
        borderImage.gameObject.SetActive(displayController.showBorders);
    }

    public void HideBorder()
    {
        borderImage.gameObject.SetActive(false);
    }
}
