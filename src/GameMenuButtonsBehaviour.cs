/*
 * Runs one menu button: keeps the event system's selection from going empty, plays a click sound
 * when the selection changes, and pulses this button's scale while it is selected. Start finds the
 * event system and fading manager by tag and stores the first selected object as the fallback.
 * Update grows the button, then shrinks it, once per cycle, using remapValue. The public methods
 * pass a fixed scene name to the fading manager, except Exit, which quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameMenuButtonsBehaviour : MonoBehaviour
{
    private EventSystem currentEventSystem;
    private AudioSource audioSource;
    private GameObject previousSelectedButton;
    private GameObject FadingManager;
    private GameObject selectedObj;

    private float secondsPassed = 0;

    /* Seconds of the scaling cycle.*/
    public float cycleSeconds = 1f;
    /* Origin scale used in the UnityEngine.UI button.*/
    public Vector3 scaleOrigin = Vector3.one;
    /* First stage percentage of the scaling effect that represents
     * the time percentage until it will use the scaleMultiplier. It 
     * must contain a value between 0 and 1.
     */
    public float firstStagePercentage = 0.2f;
    /* The animation curve power.*/
    public float curvePower = 1f;
    /* Maximum scale multiplier. After the first stage percentage
     * it will scale down until it reaches the scaleOrigin again.
     */
    private float scaleMultiplier = 1.5f;


    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = Instantiate(Resources.Load("Sounds/ClickOnMenuSound")) as AudioClip;
        currentEventSystem = GameObject.FindGameObjectWithTag("EventSystem").GetComponent<EventSystem>();
        FadingManager = GameObject.FindGameObjectWithTag("FadingManager");
        // Initialize values.
        this.transform.localScale = scaleOrigin;
        secondsPassed = 0f;
        firstStagePercentage = Mathf.Clamp01(firstStagePercentage);
        scaleMultiplier = Mathf.Max(scaleMultiplier, 1f);
        selectedObj = currentEventSystem.firstSelectedGameObject;
        previousSelectedButton = selectedObj;
    }

    // Update is called once per frame
    void Update()
    {
        // Putting the fallback back means a selection is present again before the checks below
        // read it.
        if(currentEventSystem.currentSelectedGameObject == null)
        {
            currentEventSystem.SetSelectedGameObject(selectedObj);
        }
        
        // Every instance runs this check, so each one plays its own source whenever the selection
        // moves.
        if (previousSelectedButton != currentEventSystem.currentSelectedGameObject)
        {
            audioSource.Play();
            previousSelectedButton = currentEventSystem.currentSelectedGameObject;
        }

        if (currentEventSystem.currentSelectedGameObject.Equals(this.gameObject))
        {
            secondsPassed += Time.deltaTime;
            float timePercentage = Mathf.Clamp01(secondsPassed / cycleSeconds);
            // Computes 1 − (1 − p)^curvePower: with power 1 it is linear, and larger powers rise
            // fast and then ease into 1.
            float animationCurveValue = 1 - Mathf.Pow(1 - timePercentage, curvePower);
            // With the defaults of 1 s, 0.2 and 1.5, at t = 0.1 the curve is 0.1, which remaps to
            // a scale of 1.25.
            if (animationCurveValue <= firstStagePercentage)
            {
                this.transform.localScale = remapValue(animationCurveValue, 0f, firstStagePercentage, 1f, scaleMultiplier) * scaleOrigin;
            }
            else
            {
                // At a curve of 0.6 the remap gives (0.4 / 0.8) × 0.5 = 0.25, so the scale is
                // 1.25; at 1 the scale is 1.5 − 0.5 = 1.
                this.transform.localScale = (scaleMultiplier - remapValue(animationCurveValue, firstStagePercentage, 1f, 0f, scaleMultiplier - 1f)) * scaleOrigin;
            }
            // Because of the clamp, the curve reaches 1 only once secondsPassed ≥ cycleSeconds, so
            // the pulse restarts each cycle.
            if (animationCurveValue >= 1f)
            {
                secondsPassed = 0f;
            }
        }
        else
        {
            // When it is not selected, the button goes back to its base scale and the next
            // selection starts from 0; clamping here again also catches values edited while the
            // game runs.
            this.transform.localScale = scaleOrigin;
            secondsPassed = 0f;
            firstStagePercentage = Mathf.Clamp01(firstStagePercentage);
            scaleMultiplier = Mathf.Max(scaleMultiplier, 1f);
        }       
    }

    /// <summary>
    /// Each scene method passes its scene name to SceneFadeInOut.EndScene on the FadingManager
    /// object found in Start.
    /// </summary>
    public void Modes()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("Modes");
    }

    public void RaceStages()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("RaceStages");
    }

    public void CombatStages()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("CombatStages");
    }

    public void StartLevel01()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("Level01");
    }

    public void StartLevel02()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("Level02");
    }

    public void StartLevel03()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("Level03");
    }

    public void StartLevel04()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("Level04");
    }

    public void ToMenu()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("MainMenu");
    }

    public void Controls()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("Controls");
    }

    public void Credits()
    {
        FadingManager.GetComponent<SceneFadeInOut>().EndScene("Credits");
    }

    public void Exit()
    {
        Application.Quit();
    }

    private float remapValue(float originValue, float firstIntervalMinimum, float firstIntervalMaximum, float secondIntervalMinimum, float secondIntervalMaximum)
    {
        // Clamps the input into the first interval, turns it into a 0–1 fraction, and maps that
        // fraction linearly into the second interval.
        float originCurrentIntervalValue = (Mathf.Clamp(originValue, firstIntervalMinimum, firstIntervalMaximum) - firstIntervalMinimum) / (firstIntervalMaximum - firstIntervalMinimum);
        return secondIntervalMinimum + (secondIntervalMaximum - secondIntervalMinimum) * originCurrentIntervalValue;
    }   
}
