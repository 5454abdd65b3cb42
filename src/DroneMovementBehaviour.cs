using UnityEngine;

/// <summary>
/// Flies the player's drone by the input axes: "Vertical" moves it forward along its heading and
/// "Horizontal" turns its yaw. It moves only once the countdown has started the game, and no more
/// once the stage has ended.
/// </summary>
public class DroneMovementBehaviour : MonoBehaviour
{
    /* Units per second at a full "Vertical" input. */
    public float forwardSpeed = 20f;
    /* Degrees per second at a full "Horizontal" input. */
    public float turnSpeed = 90f;

    private bool gameStarted;

    /* Kept apart from gameStarted, because the countdown calls setGameStarted every frame after
     * GO, and that must not give the control back once the stage has ended. */
    private bool gamePlayable;

    void Awake()
    {
        this.gameStarted = false;
        this.gamePlayable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.gameStarted && this.gamePlayable)
        {
            this.transform.eulerAngles += new Vector3(0f, Input.GetAxis("Horizontal") * this.turnSpeed * Time.deltaTime, 0f);
            this.transform.position += this.transform.forward * (Input.GetAxis("Vertical") * this.forwardSpeed * Time.deltaTime);
        }
    }

    public void setGameStarted()
    {
        this.gameStarted = true;
    }

    public void setValueGamePlayable(bool value)
    {
        this.gamePlayable = value;
    }
}
