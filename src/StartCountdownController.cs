using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows READY ?, 3, 2, 1 and GO, one per second, on the StartCountdown text while pulsing its
/// scale. When the sequence ends it starts the stage timer and the drone.
/// </summary>
public class StartCountdownController : MonoBehaviour
{
    private const int maximumNumberOfCycles = 5;

    private const float cycleSeconds = 1f;

    private const float curvePower = 1f;

    private float scaleMultiplier;

    private Vector3 scaleOrigin;

    private Text startCountdownText;

    private GameObject mainPlayer;

    private GameObject gameManager;

    private AudioSource countdownAudio;

    private AudioClip countdownSound;

    private float firstStagePercentage;

    private bool countdownStarted;

    private float secondsPassed;

    private int numberOfCyclesPassed;

    private bool countdownInitialized;

    private float elapsedTime;

    /// <summary>
    /// Defaults are set in Awake so Start can clamp them before the first Update.
    /// </summary>
    void Awake()
    {
        this.countdownStarted = false;
        this.firstStagePercentage = 0.2f;
        this.scaleMultiplier = 2f;
        this.countdownInitialized = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        elapsedTime = 0f;
        this.scaleOrigin = Vector3.one;
        this.startCountdownText = GameObject.FindGameObjectWithTag("StartCountdown").GetComponent<Text>();
        this.mainPlayer = GameObject.FindGameObjectWithTag("Player");
        this.gameManager = GameObject.FindGameObjectWithTag("GameManager");
        this.countdownAudio = GetComponent<AudioSource>();
        this.countdownSound = Instantiate(Resources.Load("Sounds/StartCountdownSound")) as AudioClip;
        this.countdownAudio.clip = this.countdownSound;
        this.countdownStarted = true;
        this.startCountdownText.GetComponent<Transform>().localScale = this.scaleOrigin;
        this.secondsPassed = 0f;
        this.numberOfCyclesPassed = 0;
        this.firstStagePercentage = Mathf.Clamp01(this.firstStagePercentage);
        this.scaleMultiplier = Mathf.Max(this.scaleMultiplier, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        // elapsedTime counts the seconds since the first Update and alone decides which label is
        // shown.
        this.elapsedTime += Time.deltaTime;
        if (this.countdownStarted)
        {
            // countdownStarted is never set back to false, so after 5 s startCountdown runs every
            // frame. It clears the text and calls both start methods again each time.
            startCountdown();
        }

        // The pulse runs only while the text is not empty, for at most five one-second cycles, one
        // per label.
        if (!(startCountdownText.text.Equals(string.Empty)))
        {
            /* Checks if it reached the maximum number of cycles.*/
            if (this.numberOfCyclesPassed < StartCountdownController.maximumNumberOfCycles)
            {
                /* Stores the interpolation time percentage by computing it
                 * through this exact moment until the maximum cycle time.
                 * 
                 * The Clamp01 makes the value be between 0 and 1, so if the
                 * current time is the same as the cycleSeconds, the timePercentage
                 * value will be 1 and it'll stop going upwards.
                 * 
                 * This calculation is quite a normal and common process on tweenning speed
                 * controls, like caching the delta time and adding it to a variable and
                 * clamping it to a range between 0 and 1 as well.
                 */
                this.secondsPassed += Time.deltaTime;
                // secondsPassed is timed separately from elapsedTime and resets to 0 without
                // carrying over any excess. Because of this, pulse boundaries can trail the label
                // changes by a frame.
                float timePercentage = Mathf.Clamp01(this.secondsPassed / StartCountdownController.cycleSeconds);

                /* Stores an animation curve mathematical calculation. It should add some
                 * modifications to the percentage value.
                 * This calculation uses the power of an exponential through the
                 * timePercentage value existent in the [0, 1] intervals.
                 */
                float animationCurveValue = 1f - Mathf.Pow(1f - timePercentage, StartCountdownController.curvePower);

                /* If the animation curve value is still smaller than the first stage
                 * percentage, it should remap its value in order to scale the GameObject
                 * from a normal size to the maximum scale multiplier value.
                 */
                if (animationCurveValue <= this.firstStagePercentage)
                {
                    // With firstStagePercentage 0.2 and multiplier 2, at 0.1 s the scale is 1.5
                    // and at 0.2 s it peaks at 2.0. At 0.6 s it is 2 - 0.5 = 1.5, and at 1 s it is
                    // back to 1.
                    this.startCountdownText.GetComponent<Transform>().localScale = remapValue(animationCurveValue, 0f, this.firstStagePercentage, 1f, this.scaleMultiplier) * this.scaleOrigin;
                }
                // Otherwise it should be a inversely proportional value to return to its original scale.
                else
                {
                    this.startCountdownText.GetComponent<Transform>().localScale = (this.scaleMultiplier - remapValue(animationCurveValue, this.firstStagePercentage, 1f, 0f, this.scaleMultiplier - 1f)) * this.scaleOrigin;
                }

                /* If the total time value that passed since the beginning of the scaling effect
                 * is higher or equal to the cycleSeconds, it means that it can reset it to go for
                 * another cycle.
                 */
                if (animationCurveValue >= 1f)
                {
                    // Once five cycles have completed, the text stays at scaleOrigin until it is
                    // cleared.
                    this.numberOfCyclesPassed += 1;
                    this.secondsPassed = 0f;
                }
            }
        }
        
        else
        {
            // Once the text is empty, the scale and cycle count reset, so a new non-empty text
            // would pulse five times again.
            this.startCountdownText.GetComponent<Transform>().localScale = this.scaleOrigin;
            this.secondsPassed = 0f;
            this.numberOfCyclesPassed = 0;
            this.firstStagePercentage = Mathf.Clamp01(this.firstStagePercentage);
            this.scaleMultiplier = Mathf.Max(this.scaleMultiplier, 1f);
        }       
    }

    private void startCountdown()
    {
        if (this.elapsedTime >= 0f && this.elapsedTime < 1f)
        {
            this.startCountdownText.text = "READY ?";
        }

        else if (this.elapsedTime >= 1f && this.elapsedTime < 2f)
        {
            this.startCountdownText.text = "3";
            // The flag makes the sound start only once during the "3" window, instead of
            // restarting every frame.
            if (!this.countdownInitialized)
            {
                this.countdownAudio.clip = this.countdownSound;
                this.countdownAudio.Play();
                this.countdownInitialized = true;
            }
        }

        else if (this.elapsedTime >= 2f && this.elapsedTime < 3f)
        {
            this.startCountdownText.text = "2";
        }

        else if (this.elapsedTime >= 3f && this.elapsedTime < 4f)
        {
            this.startCountdownText.text = "1";
        }

        else if (this.elapsedTime >= 4f && this.elapsedTime < 5f)
        {
            this.startCountdownText.text = "GO";
        }

        else
        {
            // Clearing the text also stops the pulse in Update.
            this.startCountdownText.text = string.Empty;
            // This starts the time-left countdown in TimeLeftManagerController.
            this.gameManager.GetComponent<TimeLeftManagerController>().setStartGame();
            this.mainPlayer.GetComponent<DroneMovementBehaviour>().setGameStarted();
        }
    }

    /* Returns the remap value of a origin value in a given first interval. It is
     * done by using a simple rule of three, where, for example, if the origin interval
     * is [0, 100], the second interval to convert to is [200, 300] and the origin
     * value is 25, the result will be 225, because:
     *    225 - 200            25 - 0
     *    ---------      ==      --------
     *    300 - 200            100 - 0
     *    
     * This is a commonly used algorithm when manipulating game values by using
     * intervals (such as speed varying over a greater magnitude over the HP).
     */
    private float remapValue(float originValue, float firstIntervalMinimum, float firstIntervalMaximum, float secondIntervalMinimum, float secondIntervalMaximum)
    {
        // firstIntervalMinimum must differ from firstIntervalMaximum, otherwise this divides by
        // zero.
        float originCurrentIntervalValue = (Mathf.Clamp(originValue, firstIntervalMinimum, firstIntervalMaximum) - firstIntervalMinimum) / (firstIntervalMaximum - firstIntervalMinimum);
        return (secondIntervalMinimum + (secondIntervalMaximum - secondIntervalMinimum) * originCurrentIntervalValue);
    }

}
