using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the full-screen RawImage on the fading manager from black to clear when the scene starts,
/// and back to black when EndScene is called, then loads the scene that it names.
/// </summary>
public class SceneFadeInOut : MonoBehaviour
{
    /* Seconds that one fade, in or out, lasts. */
    public float fadeSeconds = 1f;

    private RawImage fadeImage;

    private float secondsPassed;

    /* The scene loaded once the fade-out ends; null while the scene fades in or plays. */
    private string nextScene;

    // Start is called before the first frame update
    void Start()
    {
        this.fadeImage = GetComponent<RawImage>();
        this.fadeImage.color = Color.black;
        this.secondsPassed = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        this.secondsPassed += Time.deltaTime;
        float timePercentage = Mathf.Clamp01(this.secondsPassed / this.fadeSeconds);
        if (this.nextScene == null)
        {
            this.fadeImage.color = Color.Lerp(Color.black, Color.clear, timePercentage);
        }
        else
        {
            this.fadeImage.color = Color.Lerp(Color.clear, Color.black, timePercentage);
            // The scene changes only behind a black screen.
            if (timePercentage >= 1f)
            {
                SceneManager.LoadScene(this.nextScene);
            }
        }
    }

    /* Fades the screen out, then loads sceneName. */
    public void EndScene(string sceneName)
    {
        this.nextScene = sceneName;
        this.secondsPassed = 0f;
    }
}
