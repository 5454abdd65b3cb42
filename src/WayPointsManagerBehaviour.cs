using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks progress through the ordered wayPoints. It highlights the current one, shows the count on
/// the HUD, plays a sound on each advance, and ends the stage as won at the last one.
/// </summary>
public class WayPointsManagerBehaviour : MonoBehaviour
{
    /* Array of gameObjects to store all the waypoints to be overpassed. */
    public GameObject[] wayPoints;

    /* Current waypoint index in the wayPoints array. */
    private int currentWp;
    /* Keeps the track of the previous waypoint index, so it can check,
     * when the it's changed, if the previous waypoint and the current 
     * waypoint material must be turned to ON and OF. */
    private int previousWp;

    /* GameObject that represents the main player. */
    private GameObject mainPlayer;

    private GameObject FadingManager;

    private AudioSource checkpointAudio;

    private AudioClip wayPointSoundToPlay;

    private Text checkPointInformation;

    /* Boolean condition used to check if the HUD need to be disabled at the final waypoint. */
    private bool isDeactivatedHUD;

    // Use this for initialization
    void Start()
    {
        this.mainPlayer = GameObject.FindGameObjectWithTag("Player");
        this.FadingManager = GameObject.FindGameObjectWithTag("FadingManager");
        this.checkpointAudio = GetComponent<AudioSource>();
        this.isDeactivatedHUD = false;

        /* Initializes the sound that plays when the waypoint is reached. */
        if (this.mainPlayer.name == "DomesticDrone") {
            // The player object's name selects the sound: "DomesticDrone" gets the checkpoint
            // sound, and any other name gets the explosion sound.
            this.wayPointSoundToPlay = Instantiate(Resources.Load("Sounds/CheckPointSound")) as AudioClip;
        }
        else
        {
            this.wayPointSoundToPlay = Instantiate(Resources.Load("Sounds/ExplosionSound")) as AudioClip;
        }
        this.checkpointAudio.clip = this.wayPointSoundToPlay;

        this.checkPointInformation = GameObject.FindGameObjectWithTag("CheckpointInformation").GetComponent<Text>();

        /* Loop that turns ON the material of all children of the current WayPointActivated.
         * It also iterates through the children of the waypoints and turns OFF the other
         * children and no more permitted WayPointDeactivated.
         */
        for (int i = 0; i < this.wayPoints.Length; i++)
        {
            // currentWp is 0 here, so waypoint 0 shows its WayPointActivated children and every
            // other waypoint shows its WayPointDeactivated children. Children with other tags are
            // left as they are.
            for (int j = 0; j < this.wayPoints[i].transform.childCount; j++)
            {
                if (this.wayPoints[i].transform.GetChild(j).transform.tag == "WayPointActivated")
                {
                    if (i == this.currentWp)
                    {
                        this.wayPoints[i].transform.GetChild(j).gameObject.SetActive(true);
                    }

                    else
                    {
                        this.wayPoints[i].transform.GetChild(j).gameObject.SetActive(false);
                    }
                }

                if (this.wayPoints[i].transform.GetChild(j).transform.tag == "WayPointDeactivated")
                {
                    if (i == this.currentWp)
                    {
                        this.wayPoints[i].transform.GetChild(j).gameObject.SetActive(false);
                    }

                    else
                    {
                        this.wayPoints[i].transform.GetChild(j).gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        /* Actualizes the waypoints information according to the main player's role. */
        if (this.mainPlayer.name == "DomesticDrone")
        {
            // If the player is named neither DomesticDrone nor CombatDrone, the text is never
            // updated.
            this.checkPointInformation.text = "Checkpoints Reached: " + this.currentWp + "/" + this.wayPoints.Length;
        }
        else if (this.mainPlayer.name == "CombatDrone"){
            this.checkPointInformation.text = "Objects Destroyed: " + this.currentWp + "/" + this.wayPoints.Length;
        }
        /* This if condition reads if the the current waypoint increased and said current is inferior 
         * to the wayPoints size.
         */
        if (this.currentWp > this.previousWp && this.currentWp < this.wayPoints.Length)
        {
            /* Turns off all the children of the object related to previous waypoint mentioned
             * on the if condition.
             */
            if (this.wayPoints[this.previousWp] != null)
            {
                // previousWp is below currentWp, which the check above keeps below Length, so this
                // index is in range. Both marker children are hidden, so a passed waypoint shows
                // neither marker.
                for (int i = 0; i < this.wayPoints[this.previousWp].transform.childCount; i++)
                {
                    if (this.wayPoints[this.previousWp].transform.GetChild(i).transform.tag == "WayPointActivated")
                    {
                        this.wayPoints[this.previousWp].transform.GetChild(i).gameObject.SetActive(false);
                    }

                    if (this.wayPoints[this.previousWp].transform.GetChild(i).transform.tag == "WayPointDeactivated")
                    {
                        this.wayPoints[this.previousWp].transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }


            /* Turns on all the children of the new waypoint object mentioned on the first
             * if statement definition.
             */
            for (int j = 0; j < this.wayPoints[this.currentWp].transform.childCount; j++)
            {
                if (this.wayPoints[this.currentWp].transform.GetChild(j).transform.tag == "WayPointActivated")
                {
                    this.wayPoints[this.currentWp].transform.GetChild(j).gameObject.SetActive(true);
                }

                else
                {
                    // Taken together, the two if/else pairs leave every child of the current
                    // waypoint active except those tagged WayPointDeactivated.
                    this.wayPoints[this.currentWp].transform.GetChild(j).gameObject.SetActive(false);
                }

                if (this.wayPoints[this.currentWp].transform.GetChild(j).transform.tag == "WayPointDeactivated")
                {
                    this.wayPoints[this.currentWp].transform.GetChild(j).gameObject.SetActive(false);
                }

                else
                {
                    this.wayPoints[this.currentWp].transform.GetChild(j).gameObject.SetActive(true);
                }
            }
            // If currentWp advances by more than one between frames, only the old previous
            // waypoint is cleared. Skipped waypoints keep their deactivated markers.
            this.previousWp = this.currentWp;
        }
    }

    /* Gets the transform of the current waypoint, so it can be used
     * by other classes.
     */
    public Transform getCurrentWayPointTransform()
    {
        // The same as currentWp < Length. Returns null once the index passes the last waypoint.
        if (this.currentWp + 1 <= this.wayPoints.Length)
        {
            return (this.wayPoints[this.currentWp].transform);
        }

        return (null);

    }

    /* Getter of the current index waypoint. */
    public int getCurrentWp()
    {
        return this.currentWp;
    }

    /* Goes to the next waypoint by incrementing its index.
     * 
     * Also plays the notification sound.
     */
    public void setNextWayPoint()
    {
        // There is no upper bound here. Update and getCurrentWayPointTransform check the index
        // before using it.
        this.currentWp++;
        this.checkpointAudio.Play();
    }

    /* Checks if the drone reached the final waypoint.
     * 
     * If it reached the final waypoint it deactivates the HUD.
     */
    public void checkLastWayPoint()
    {
        // With 5 waypoints this matches when currentWp is 4, i.e. when the last waypoint becomes
        // current. An empty array never matches.
        if (this.currentWp == this.wayPoints.Length - 1 && !this.isDeactivatedHUD)
        {
            GameObject.FindGameObjectWithTag("ArrowCompleteHUD").SetActive(false);
            GameObject.FindGameObjectWithTag("MinimapInsideHUD").SetActive(false);
            GameObject.FindGameObjectWithTag("MinimapOutsideHUD").SetActive(false);
            GameObject.FindGameObjectWithTag("TimeLimit").SetActive(false);
            GameObject.FindGameObjectWithTag("StartCountdown").SetActive(false);
            GameObject.FindGameObjectWithTag("CheckpointInformation").SetActive(false);
            // The flag makes this run only once, because the hidden HUD objects could no longer be
            // found by tag. Drone control is turned off before the fade to the win scene.
            this.mainPlayer.GetComponent<DroneMovementBehaviour>().setValueGamePlayable(false);
            GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<CanvasScaler>().screenMatchMode =
                CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            this.FadingManager.GetComponent<SceneFadeInOut>().EndScene("EndStageWin");
            this.isDeactivatedHUD = true;
        }
    }
}
