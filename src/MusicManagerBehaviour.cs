/*
 * Plays looping music chosen by the active scene's name from one instance kept across scene loads.
 * Awake makes the first instance the static MusicManager and destroys any later copies. Update
 * polls the active scene every frame. Only when the name differs from the last one handled does it
 * load that scene's clip from Resources, or stop and clear the source.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManagerBehaviour : MonoBehaviour
{
    public static MusicManagerBehaviour MusicManager;

    private AudioSource musicSource;

    private string previousScene;

    private string currentScene;
    // Keeps a single music manager alive across scenes.
    void Awake()
    {
        // The first instance to wake claims the static field and survives scene loads; copies that
        // wake later are destroyed.
        if(MusicManager == null)
        {
            DontDestroyOnLoad(this.gameObject);
            MusicManager = this;
        }
        else if(MusicManager != this)
        {
            Destroy(this.gameObject);
        }
        this.musicSource = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        this.currentScene = SceneManager.GetActiveScene().name;
        // An empty previous name makes the first Update treat the current scene as new and pick
        // its music.
        this.previousScene = string.Empty;
    }

    void Update()
    {
        this.currentScene = SceneManager.GetActiveScene().name;
        // Acting only on a change keeps a looping clip from being reloaded and restarted every
        // frame.
        if (this.previousScene != this.currentScene)
        {
            if (SceneManager.GetActiveScene().name == "Level01")
            {
                this.musicSource.clip = Instantiate(Resources.Load("Sounds/RaceStageMusic01")) as AudioClip;
                this.musicSource.loop = true;
                musicSource.Play();
            }

            else if (SceneManager.GetActiveScene().name == "Level02")
            {
                this.musicSource.clip = Instantiate(Resources.Load("Sounds/RaceStageMusic02")) as AudioClip;
                this.musicSource.loop = true;
                musicSource.Play();
            }

            else if (SceneManager.GetActiveScene().name == "Level03")
            {
                this.musicSource.clip = Instantiate(Resources.Load("Sounds/CombatStageMusic01")) as AudioClip;
                this.musicSource.loop = true;
                musicSource.Play();
            }

            else if (SceneManager.GetActiveScene().name == "Level04")
            {
                this.musicSource.clip = Instantiate(Resources.Load("Sounds/CombatStageMusic02")) as AudioClip;
                this.musicSource.loop = true;
                musicSource.Play();
            }

            else if (SceneManager.GetActiveScene().name == "EndStageLose")
            {
                this.musicSource.clip = Instantiate(Resources.Load("Sounds/EndStageLoseMusic01")) as AudioClip;
                this.musicSource.loop = true;
                musicSource.Play();
            }

            else if (SceneManager.GetActiveScene().name == "EndStageWin")
            {
                this.musicSource.clip = Instantiate(Resources.Load("Sounds/EndStageWinMusic01")) as AudioClip;
                this.musicSource.loop = true;
                musicSource.Play();
            }

            else
            {
                // Any scene not listed above gets silence.
                this.musicSource.Stop();
                this.musicSource.clip = null;
            }

            this.previousScene = this.currentScene;
        }
    }
}
