/*
 * Animates a RawImage by swapping to the next texture in the array every 0.05 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapImageAnimationBehaviour : MonoBehaviour
{
    private float timeToChangeTexture = 0.05f;

    private RawImage currentRawImage;

    public Texture[] textures;

    private float elapsedTime;

    private int counter;
    // Start is called before the first frame update
    void Start()
    {
        elapsedTime = 0;
        counter = 0;
        currentRawImage = GetComponent<RawImage>();
        currentRawImage.texture = textures[0];
        counter++;

    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= timeToChangeTexture)
        {
            currentRawImage.texture = textures[counter];
            counter++;
            // Start already shows index 0, so the first swap shows index 1; the modulo wraps to 0
            // after index 44, so the array needs at least 45 textures.
            counter %= 45;
            elapsedTime = 0;
        }
    }
}
