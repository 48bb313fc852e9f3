/*
 * Animates one question panel with effects that can be combined: spinning, bouncing inside the
 * play area, fading in and out with invisible pauses, hopping to random spots, recolouring, a
 * missing letter, scrambled letters, and an alert that blends the background toward an alert
 * colour. Init must run before any Start method, because it reads the panel size and turns the
 * stored settings into per-second rates and durations. Each Start method sets a flag and
 * randomises that effect's parameters, and Update then advances every flagged effect each frame.
 * The Stop methods clear the flags and put back position, rotation, text or colours, and most
 * changes call UpdateBorder so the border shows only while no moving or fading effect runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestionPanelEffects : MonoBehaviour
{
    /// <summary>
    /// Supplies the display sizes, the settings, the alert time and the alert colour that Init and
    /// Update read.
    /// </summary>
    public GameController controller;
    /// <summary>
    /// The panel's labels and images whose text, colours and alpha the effects change.
    /// </summary>
    public QuestionLabel questionLabel;

    public bool isSpinning;
    /// <summary>
    /// Degrees per second around the z axis; its sign sets the direction of turn.
    /// </summary>
    float spinSpeed;
    float minSpinSpeed;
    float maxSpinSpeed;

    public bool isBouncing;
    /// <summary>
    /// Velocity in world units per second; each component changes sign at the play area edges.
    /// </summary>
    Vector3 bounceVector;
    float minBounceVelocity;
    float maxBounceVelocity;

    public bool isFading;
    /// <summary>
    /// True during the pause at zero alpha between two fade cycles.
    /// </summary>
    bool isInvisible;
    float invisibleDuration;
    float minInvisibleDuration;
    float maxInvisibleDuration;
    float invisibleTimer;
    float fadeSpeed;
    float minFadeSpeed;
    float maxFadeSpeed;

    /// <summary>
    /// Current alpha for every faded label, kept between 0 and 1; random colours also take it so
    /// they match the fade.
    /// </summary>
    public float fadeValue;

    public bool isHopping;
    float hopTimer;
    float hopDuration;
    float minHopDuration;
    float maxHopDuration;

    public bool isMissingLetter;
    /// <summary>
    /// Text saved before the first scramble or letter removal; UnscrambleLetters and
    /// StopMissingLetter restore it.
    /// </summary>
    public string originalAlphagram;

    public bool isScrambled;

    public bool isColorChanging;
    float colorChangeTimer;
    float colorChangeDuration;
    float minColorChangeDuration;
    float maxColorChangeDuration;

    public bool isAlerting;
    float alertTimer;
    float alertDuration;

    /// <summary>
    /// Captured by StartColorChanging, and the background also by StartAlerting, so the stop
    /// methods can restore them.
    /// </summary>
    Color originalBackgroundColor;
    Color originalTextColor;

    Color alertColor;

    /// <summary>
    /// Half the panel size, used to keep the panel centre inside the movement bounds.
    /// </summary>
    float halfQuestionHeight;
    float halfQuestionWidth;

    // Effect types
    public const string EFFECT_TYPE_SPIN = "spin";
    public const string EFFECT_TYPE_FADE = "fade";
    public const string EFFECT_TYPE_BOUNCE = "bounce";
    public const string EFFECT_TYPE_HOP = "hop";
    public const string EFFECT_TYPE_COLOR_CHANGE = "colorchange";

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init()
    {
        // The half sizes are taken once, so if the panel size changes Init has to run again.
        halfQuestionHeight = controller.displayController.questionHeight/2;
        halfQuestionWidth = controller.displayController.questionWidth/2;
        InitSettings();
    }

    public void InitSettings()
    {
        SettingsController settingsController = controller.settingsController;
        // Settings are stored as fractions and scaled here; spin becomes degrees per second, so
        // 0.2 gives 200.
        minSpinSpeed = settingsController.floatSettings["minSpinSpeed"] * 1000;
        maxSpinSpeed = settingsController.floatSettings["maxSpinSpeed"] * 1000;

        // Bounce speed is a fraction of half the screen width per second; on a 1920-wide screen,
        // 0.25 gives 960 × 0.25 = 240.
        minBounceVelocity = settingsController.floatSettings["minBounceVelocity"] * (controller.displayController.screenWidth / 2);
        maxBounceVelocity = settingsController.floatSettings["maxBounceVelocity"] * (controller.displayController.screenWidth / 2);

        // Fade speed is alpha per second; 0.3 gives 3, so a full fade from 1 to 0 takes a third of
        // a second.
        minFadeSpeed = settingsController.floatSettings["minFadeSpeed"] * 10;
        maxFadeSpeed = settingsController.floatSettings["maxFadeSpeed"] * 10;

        // This and the hop and colour-change durations below become seconds by doubling the
        // setting, so 0.5 gives 1 second.
        minInvisibleDuration = settingsController.floatSettings["minInvisibleDuration"] * 2;
        maxInvisibleDuration = settingsController.floatSettings["maxInvisibleDuration"] * 2;

        minHopDuration = settingsController.floatSettings["minHopDuration"] * 2;
        maxHopDuration = settingsController.floatSettings["maxHopDuration"] * 2;

        minColorChangeDuration = settingsController.floatSettings["minColorChangeDuration"] * 2;
        maxColorChangeDuration = settingsController.floatSettings["maxColorChangeDuration"] * 2;

        // Alert length and colour come from the game controller, not the settings, and are read
        // once here.
        alertDuration = controller.skipAlertTime;
        alertColor = controller.alertColor;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSpinning) {
            // Rotation builds up frame by frame; StopSpinning sets it back to zero.
            transform.rotation *= Quaternion.Euler(0, 0, spinSpeed * Time.deltaTime);
        }

        if (isBouncing) {
            Vector3 originalPosition = transform.position;

            // The panel centre stays between the stats panel width plus half a panel width and the
            // screen width minus half a panel width. Each test also checks the direction, so a
            // panel past an edge that is already moving back in is not flipped a second time.
            if (originalPosition.x < controller.displayController.statsPanelWidth + halfQuestionWidth && bounceVector.x < 0) {
                bounceVector.x *= -1;
            }

            if (originalPosition.x > controller.displayController.screenWidth - controller.displayController.questionWidth + halfQuestionWidth && bounceVector.x > 0) {
                bounceVector.x *= -1;
            }

            // Vertically the centre runs from half a panel height up to half a panel height below
            // topBarHeight.
            if (originalPosition.y < controller.displayController.questionHeight - halfQuestionHeight && bounceVector.y < 0) {
                bounceVector.y *= -1;
            }

            if (originalPosition.y > controller.displayController.topBarHeight - halfQuestionHeight && bounceVector.y > 0) {
                bounceVector.y *= -1;
            }

            // The step follows the checks, so a panel can overshoot a bound by one frame's step
            // before it is turned back on the next frame.
            transform.position += bounceVector * Time.deltaTime;
        }

        if (isFading) {
            // While invisible, the alpha stays at 0 and ApplyFade is not called; when the pause
            // ends, a new pause length is drawn for the next cycle.
            if (isInvisible) {
                invisibleTimer += Time.deltaTime;
                if (invisibleTimer > invisibleDuration) {
                    invisibleTimer = 0;
                    isInvisible = false;
                    SetNewInvisibleDuration();
                }
            } else {
                // fadeValue sweeps between 0 and 1; with fadeSpeed 3 and a start of 0.5 it reaches
                // 1 after about 0.17 s, turns round, and reaches 0 a third of a second later,
                // which starts a pause.
                fadeValue += fadeSpeed * Time.deltaTime;
                if (fadeValue > 1) {
                    fadeValue = 1;
                    fadeSpeed *= -1;
                }
                // The speed is already positive after this flip, so the fade rises again once the
                // pause is over.
                if (fadeValue < 0) {
                    fadeValue = 0;
                    fadeSpeed *= -1;
                    isInvisible = true;
                }
                ApplyFade();
            }
        }

        if (isHopping) {
            hopTimer += Time.deltaTime;
            // The panel stays where it is until the first hop duration passes. Each hop then draws
            // a new duration and a random centre inside the same bounds the bounce uses.
            if (hopTimer > hopDuration) {
                hopTimer = 0;
                SetNewHopDuration();
                float x = UnityEngine.Random.Range(controller.displayController.statsPanelWidth + halfQuestionWidth, controller.displayController.screenWidth - controller.displayController.questionWidth + halfQuestionWidth);
                float y = UnityEngine.Random.Range(controller.displayController.questionHeight - halfQuestionHeight, controller.displayController.topBarHeight - halfQuestionHeight);
                transform.position = new Vector2(x, y);
            }

        }

        // Colour changing comes first: while it runs, the alert branch is skipped and the alert
        // timer does not advance.
        if (isColorChanging) {
            colorChangeTimer += Time.deltaTime;
            if (colorChangeTimer > colorChangeDuration) {
                colorChangeTimer = 0;
                SetNewColorChangeDuration();
                // Background and text get separate random bright colours, and both carry the fade
                // alpha while fading.
                var b = GetRandomBrightColor();
                var t = GetRandomBrightColor();
                questionLabel.alphagramBackgroundImage.color = b;
                questionLabel.alphagramLabel.color = t;
            }

        } else if (isAlerting) {
            alertTimer += Time.deltaTime;
            if (alertTimer > alertDuration) {
                StopAlerting();
            } else {
                // amount goes from 0 to 1 over the alert; with alertDuration 2 and alertTimer 0.5,
                // the background is a quarter of the way to the alert colour.
                var amount = alertTimer / alertDuration;
                var newColor = Color.Lerp(originalBackgroundColor, alertColor, amount);
                questionLabel.alphagramBackgroundImage.color = newColor;
            }
        }

    }

    public void MoveToOriginalPosition()
    {
        // Reads the stored position from the QuestionLabel component on this same game object, not
        // from the questionLabel field.
        QuestionLabel scriptRef = gameObject.GetComponent<QuestionLabel>();
        scriptRef.Position = scriptRef.originalPosition;
    }

    /// <summary>
    /// Writes fadeValue as the alpha of the answer-count labels, their background and the alphagram
    /// text, and leaves their RGB as it is.
    /// </summary>
    public void ApplyFade()
    {
        Color bgColor = questionLabel.answersRemainingBackgroundImage.color;
        bgColor.a = fadeValue;
        questionLabel.answersRemainingBackgroundImage.color = bgColor;

        Color totalLabelTextColor = questionLabel.totalAnswersLabel.color;
        totalLabelTextColor.a = fadeValue;
        questionLabel.totalAnswersLabel.color = totalLabelTextColor;

        Color labelTextColor = questionLabel.answersRemainingLabel.color;
        labelTextColor.a = fadeValue;
        questionLabel.answersRemainingLabel.color = labelTextColor;

        // The alphagram background keeps its colour with the fade alpha only while colours change;
        // otherwise it becomes fully transparent white, so a plain panel fades with no background
        // box.
        Color questionBgColor = questionLabel.alphagramBackgroundImage.color;
        if (isColorChanging)
            questionBgColor.a = fadeValue;
        else
            questionBgColor = new Color(1f, 1f, 1f, 0f);
        questionLabel.alphagramBackgroundImage.color = questionBgColor;

        Color questionTextColor = questionLabel.alphagramLabel.color;
        questionTextColor.a = fadeValue;
        questionLabel.alphagramLabel.color = questionTextColor;
    }

    /// <summary>
    /// The border shows unless a spin, fade, hop or bounce is active; the missing letter and colour
    /// changing do not hide it.
    /// </summary>
    public void UpdateBorder()
    {
        questionLabel.ShowBorder();
        if (isSpinning) {
            questionLabel.HideBorder();
        }
        if (isFading) {
            questionLabel.HideBorder();
        }
        if (isHopping) {
            questionLabel.HideBorder();
        }
        if (isBouncing) {
            questionLabel.HideBorder();
        }
    }

    public void StopAllEffects()
    {
        // Scrambling and the alert are not stopped here; UnscrambleLetters and StopAlerting handle
        // those separately.
        StopSpinning();
        StopBouncing();
        StopFading();
        StopHopping();
        StopMissingLetter();
        StopColorChanging();
        questionLabel.ShowBorder();
    }

    public void StartSpinning()
    {
        isSpinning = true;
        // Starts at a random whole-degree angle from 0 to 359, because Range with int arguments
        // excludes 360.
        transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
        // Half the time the speed is negative, so the panel turns the other way.
        if (Random.value > 0.5f)
            spinSpeed = Random.Range(minSpinSpeed, maxSpinSpeed);
        else
            spinSpeed = Random.Range(-minSpinSpeed, -maxSpinSpeed);
        UpdateBorder();
    }

    public void StopSpinning()
    {
        isSpinning = false;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        UpdateBorder();
    }

    public void StartBouncing()
    {
        isBouncing = true;
        // Each axis gets its own random speed and sign, so the panel starts along one of four
        // diagonal quadrants at a varying angle.
        float x = Random.Range(minBounceVelocity, maxBounceVelocity);
        if (Random.value > 0.5f)
            x *= -1;

        float y = Random.Range(minBounceVelocity, maxBounceVelocity);
        if (Random.value > 0.5f)
            y *= -1;

        bounceVector = new Vector3(x, y, 0);
        UpdateBorder();
    }

    public void StopBouncing()
    {
        MoveToOriginalPosition();
        isBouncing = false;
        UpdateBorder();
    }

    public void StartFading()
    {
        // An empty label is never faded, so isFading stays false for it.
        if (questionLabel.isEmpty)
        {
            return;
        }
        isFading = true;
        // Starts at a random alpha strictly inside 0 to 1 with a positive speed, so the first
        // movement is toward fully visible.
        fadeValue = Random.Range(0.01f, 0.99f);
        isInvisible = false;
        fadeSpeed = Random.Range(minFadeSpeed, maxFadeSpeed);
        SetNewInvisibleDuration();
        UpdateBorder();
    }

    public void StopFading()
    {
        // The flag is cleared even for an empty label so Update stops fading it. A label that was
        // not fading keeps its colours.
        bool wasFading = isFading;
        isFading = false;
        if (questionLabel.isEmpty || !wasFading)
        {
            return;
        }
        // At fadeValue 1 the labels become opaque again; the alphagram background, unless colours
        // are changing, is set by ApplyFade to transparent white.
        fadeValue = 1;
        ApplyFade();
        UpdateBorder();
    }

    public void StartHopping()
    {
        SetNewHopDuration();
        isHopping = true;
        UpdateBorder();
    }

    public void StopHopping()
    {
        MoveToOriginalPosition();
        isHopping = false;
        UpdateBorder();
    }

    public void StartMissingLetter()
    {
        // A letter is not taken out of an empty label.
        if (questionLabel.isEmpty)
        {
            return;
        }
        isMissingLetter = true;
        // A scrambled label keeps the unscrambled text, as ScrambleLetters does.
        if (!isScrambled)
            originalAlphagram = questionLabel.alphagramLabel.text;
        var sb = new System.Text.StringBuilder(questionLabel.alphagramLabel.text);
        // Range with int arguments excludes the upper bound, so the last character is never
        // replaced.
        int position = UnityEngine.Random.Range(0, sb.Length - 1);
        // The hyphen replaces a letter in the visible text only; originalAlphagram still holds the
        // full text.
        sb[position] = '-';
        questionLabel.alphagramLabel.text = sb.ToString();
        UpdateBorder();
    }

    public void StopMissingLetter()
    {
        // The text is put back only if a letter was taken out.
        if (isMissingLetter)
            questionLabel.alphagramLabel.text = originalAlphagram;
        isMissingLetter = false;
        UpdateBorder();
    }

    public void ScrambleLetters()
    {
        string currentAlphagram = questionLabel.alphagramLabel.text;
        if (!isScrambled)
            originalAlphagram = currentAlphagram;
        isScrambled = true;
        // Shuffles the current text, which may already be scrambled or hold a hyphen;
        // originalAlphagram keeps the first unscrambled text.
        string scrambledAlphagram = Question.GetRandomAlpha(currentAlphagram);
        questionLabel.alphagramLabel.text = scrambledAlphagram;
    }

    public void UnscrambleLetters()
    {
        // If nothing was scrambled there is no saved text to restore, so the text is left alone.
        if (!isScrambled)
            return;
        isScrambled = false;
        questionLabel.alphagramLabel.text = originalAlphagram;
    }

    public void StartColorChanging()
    {
        if (questionLabel.isEmpty)
        {
            return;
        }
        SetNewColorChangeDuration();
        isColorChanging = true;
        // Captured before Update's first recolour, which only happens once the first duration has
        // passed.
        originalBackgroundColor = questionLabel.alphagramBackgroundImage.color;
        originalTextColor = questionLabel.alphagramLabel.color;
        UpdateBorder();
    }

    public void StopColorChanging()
    {
        // The colours are put back only if StartColorChanging captured them.
        if (isColorChanging)
        {
            questionLabel.alphagramBackgroundImage.color = originalBackgroundColor;
            questionLabel.alphagramLabel.color = originalTextColor;
        }
        isColorChanging = false;
        UpdateBorder();
    }

    public void StartAlerting()
    {
        isAlerting = true;
        // Captures the current background so StopAlerting can restore it; it shares this field
        // with colour changing, so while colours change the one captured before them is kept.
        if (!isColorChanging)
            originalBackgroundColor = questionLabel.alphagramBackgroundImage.color;
    }

    public void StopAlerting()
    {
        alertTimer = 0.0f;
        // Each new question stops the alert, so the background is put back only if one ran.
        if (isAlerting)
            questionLabel.alphagramBackgroundImage.color = originalBackgroundColor;
        isAlerting = false;
    }

    /// <summary>
    /// Draws a new random length between the scaled minimum and maximum from InitSettings, so
    /// pauses, hops and colour changes vary from one to the next.
    /// </summary>
    public void SetNewInvisibleDuration()
    {
        invisibleDuration = Random.Range(minInvisibleDuration, maxInvisibleDuration);
    }

    public void SetNewHopDuration()
    {
        hopDuration = Random.Range(minHopDuration, maxHopDuration);
    }

    public void SetNewColorChangeDuration()
    {
        colorChangeDuration = Random.Range(minColorChangeDuration, maxColorChangeDuration);
    }

    public Color GetRandomColor()
    {
        // Random RGB with alpha 1, or with fadeValue as alpha while fading.
        Color result = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        if (isFading)
        {
            result.a = fadeValue;
        }

        return result;
    }

    public Color GetRandomBrightColor()
    {
        float h = Random.Range(0f, 1f);
        float s = 1;
        float v = 1;
        // Full saturation and value with a random hue give a vivid colour; hue 0, for example, is
        // pure red.
        Color result = Color.HSVToRGB(h, s, v);
        if (isFading)
        {
            result.a = fadeValue;
        }
        return result;
    }
}
