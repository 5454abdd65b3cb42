using UnityEngine;

public class MinimapCameraController : MonoBehaviour
{
    private Vector3 offset;

    private Transform mainPlayer;
    // Start is called before the first frame update
    void Start()
    {
        offset = new Vector3(0f, 100f, 0f);
        mainPlayer = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Only the player's yaw is copied, so the minimap turns with the player's heading and
        // keeps its own tilt and roll.
        this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, mainPlayer.eulerAngles.y, this.transform.eulerAngles.z);
        // Runs in LateUpdate so it follows the player's position after this frame's movement. The
        // camera stays 100 units straight above the player.
        this.transform.position = mainPlayer.position + offset;
    }
}
