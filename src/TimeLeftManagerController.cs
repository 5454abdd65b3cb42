using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Once started, counts the stage time down and blinks the HUD red and white with a beep under 10
/// s. At zero it ends the stage as lost.
/// </summary>
public class TimeLeftManagerController : MonoBehaviour {

    private Text timeLeft;

    private AudioSource audioWarning;

    private AudioClip timeLimitWarning;

    private GameObject FadingManager;

    private GameObject mainPlayer;

    private string niceTime;

    private int seconds, fractions, minutes;

    public float timeLeftValue = 100f;

    private bool gameStarted;

    private float timer;

	private bool isDeactivatedHUD;

	// Use this for initialization
	void Start ()
	{
	    this.gameStarted = false;
	    this.isDeactivatedHUD = false;
	    this.FadingManager = GameObject.FindGameObjectWithTag("FadingManager");
	    this.mainPlayer = GameObject.FindGameObjectWithTag("Player");
	    this.audioWarning = GetComponent<AudioSource>();
	    this.timeLimitWarning = Instantiate(Resources.Load("Sounds/CountdownLimitWarningSound")) as AudioClip;
	    this.timeLeft = GameObject.FindGameObjectWithTag("TimeLimit").GetComponent<Text>();
	    // Runs once before the game starts so the HUD shows the starting time. This also subtracts
	    // one frame's deltaTime from timeLeftValue.
	    this.updateTimeLeft();
	    this.audioWarning.clip = this.timeLimitWarning;
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (this.gameStarted)
	    {
	        this.updateTimeLeft();
	        this.checkTimeFinish();
	    }
	}

	/* Updates the countdown said to be left.
	 * 
	 * Turns the red countdown effect ON or OFF depending on the current time
	 * left.
	 * 
	 * Plays a warning sound indicating it is too short of time.
	 * 
	 * Updates the HUD accordingly to the current time left. 
	 */
	public void updateTimeLeft()
	{
		// Calculates the delta variation according to elapsed time.
		this.timeLeftValue -= Time.deltaTime;
		// timer measures the time since the last blink toggle.
		this.timer += Time.deltaTime;

		// For 100 s this gives ceil(1.667 - 1) = 1 minute, and for 59.5 s it gives ceil(-0.008) =
		// 0.
		minutes = Mathf.CeilToInt(timeLeftValue / 60.0f - 1f);

		if (!this.gameStarted)
		{
		    // Before the start, 99.98 s shows ceil(39.98) = 40 seconds.
		    this.seconds = Mathf.CeilToInt(timeLeftValue % 60);
		}

        else
		{
		    // Once running, 100.4 s gives ceil(40.4 - 1) = 40 seconds. Fractions are the
		    // fractional part scaled by 99: 0.4 × 99 = 39.6, which shows as 40.
		    this.seconds = Mathf.CeilToInt(timeLeftValue % 60 - 1f);
		    this.fractions = Mathf.CeilToInt((timeLeftValue * 99) % 99);
		}
        /* If the time left is higher than 10s, set the color of the countdown
		     * to the default color - white.
		     */
		if (timeLeftValue > 10f)
		{
		    this.timeLeft.color = Color.white;
		}

        /* If the time left is lower than 10s and at least 1s passed since the last
		     * toggle, then we need to turn ON and OFF the red effect on the countdown. If the UnityEngine.UI Text
		     * color isn't red it needs to be set to red, otherwise it needs to be set to
		     * white.
		     * 
		     * Also, the countdown captioning needs to play the warning sound.
		     */
		if (timeLeftValue >= 0f && timeLeftValue < 10f && this.timer >= 1f)
		{
		    // Toggles at most once per second, so under 10 s the text alternates colour and beeps
		    // about every second.
		    if (this.timeLeft.color == Color.white)
		    {
		        this.timeLeft.color = Color.red;
		    }

		    else
		    {
		        this.timeLeft.color = Color.white;
		    }

		    this.audioWarning.clip = this.timeLimitWarning;
		    this.audioWarning.Play();
		    this.timer = 0f;
		}
        /* Updates the HUD variables. */

		if (minutes < 0 || seconds < 0 || fractions < 0)
		{
			// If any part is negative, all three are shown as zero, so the HUD reads 00:00:00
			// after time runs out.
			minutes = 0;
			seconds = 0;
			fractions = 0;
		}
            

		this.niceTime = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, fractions);

		timeLeft.text = "TIME LEFT: " + this.niceTime; 
	}

	/* Add extra time provided by each checkpoint overpassed. */
	public void addTime()
	{
		// Each call adds 10 s and there is no upper limit.
		this.timeLeftValue += 10f;
	}

	public void checkTimeFinish()
	{
	    // The flag makes this run only once. FindGameObjectWithTag only finds active objects, so a
	    // second pass would get null for the HUD objects hidden here.
	    if (this.timeLeftValue <= 0f && !this.isDeactivatedHUD)
	    {
	        GameObject.FindGameObjectWithTag("ArrowCompleteHUD").SetActive(false);
	        GameObject.FindGameObjectWithTag("MinimapInsideHUD").SetActive(false);
	        GameObject.FindGameObjectWithTag("MinimapOutsideHUD").SetActive(false);
	        GameObject.FindGameObjectWithTag("TimeLimit").SetActive(false);
	        GameObject.FindGameObjectWithTag("StartCountdown").SetActive(false);
	        GameObject.FindGameObjectWithTag("CheckpointInformation").SetActive(false);
	        GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<CanvasScaler>().screenMatchMode =
	            CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
	        // Drone control is turned off before the fade to the lose scene starts.
	        this.mainPlayer.GetComponent<DroneMovementBehaviour>().setValueGamePlayable(false);
	        this.FadingManager.GetComponent<SceneFadeInOut>().EndScene("EndStageLose");
	        this.isDeactivatedHUD = true;
	    }
	}

    public void setStartGame()
    {
        this.gameStarted = true;
    }
}
