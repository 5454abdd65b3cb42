using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Puts in each scene's objects, with the tags and components that the scripts look up, as the
/// scenes that are not written would hold them. Menu scenes get two buttons; Level01 and Level02
/// are races for the DomesticDrone, Level03 and Level04 combats for the CombatDrone.
/// </summary>
public static class Scenes
{
    /* What a player sees and hears of the last built scene. */
    public static readonly List<AudioSource> sounds = new List<AudioSource>();
    public static readonly List<GameMenuButtonsBehaviour> buttons = new List<GameMenuButtonsBehaviour>();
    public static EventSystem eventSystem;
    public static RawImage fadeImage;
    public static GameObject drone;
    public static Transform minimapCamera;
    public static RawImage minimapImage;
    public static Text countdownText, timeText, checkpointText;
    public static CanvasScaler mainCanvas;
    public static TimeLeftManagerController timeLeftManager;
    public static WayPointsManagerBehaviour wayPointsManager;
    public static GameObject[] wayPoints;
    public static Rigidbody[] crates;

    public static void build(string sceneName)
    {
        sounds.Clear();
        buttons.Clear();
        // Every scene holds a music manager; the one made first lives on and the others go.
        GameObject music = make("MusicManager", "Untagged");
        add<AudioSource>(music);
        add<MusicManagerBehaviour>(music);
        GameObject fading = make("FadingManager", "FadingManager");
        fadeImage = add<RawImage>(fading);
        add<SceneFadeInOut>(fading);
        if (sceneName.StartsWith("Level"))
        {
            buildStage(sceneName == "Level01" || sceneName == "Level02");
        }
        else
        {
            eventSystem = add<EventSystem>(make("EventSystem", "EventSystem"));
            for (int i = 1; i <= 2; i++)
            {
                GameObject button = make("Button" + i, "Untagged");
                add<AudioSource>(button);
                buttons.Add(add<GameMenuButtonsBehaviour>(button));
            }
            eventSystem.firstSelectedGameObject = buttons[0].gameObject;
        }
    }

    private static void buildStage(bool race)
    {
        drone = make(race ? "DomesticDrone" : "CombatDrone", "Player");
        add<DroneMovementBehaviour>(drone);
        GameObject gameManager = make("GameManager", "GameManager");
        add<AudioSource>(gameManager);
        timeLeftManager = add<TimeLeftManagerController>(gameManager);
        GameObject countdown = make("Countdown", "Untagged");
        add<AudioSource>(countdown);
        add<StartCountdownController>(countdown);
        countdownText = add<Text>(make("StartCountdown", "StartCountdown"));
        timeText = add<Text>(make("TimeLimit", "TimeLimit"));
        checkpointText = add<Text>(make("CheckpointInformation", "CheckpointInformation"));
        make("ArrowCompleteHUD", "ArrowCompleteHUD");
        make("MinimapOutsideHUD", "MinimapOutsideHUD");
        minimapImage = add<RawImage>(make("MinimapInsideHUD", "MinimapInsideHUD"));
        Texture[] frames = new Texture[45];
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i] = new Texture { name = "minimap" + i };
        }
        add<MinimapImageAnimationBehaviour>(minimapImage.gameObject).textures = frames;
        mainCanvas = add<CanvasScaler>(make("MainCanvas", "MainCanvas"));
        mainCanvas.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        minimapCamera = add<MinimapCameraController>(make("MinimapCamera", "Untagged")).transform;
        minimapCamera.eulerAngles = new Vector3(90f, 0f, 0f);

        // The race's checkpoints lie ahead of the drone, the last one after a turn to the right;
        // the combat's targets stand among crates.
        Vector3[] places = race
            ? new[] { new Vector3(0f, 0f, 40f), new Vector3(0f, 0f, 80f), new Vector3(40f, 0f, 120f) }
            : new[] { new Vector3(0f, 0f, 50f), new Vector3(-60f, 0f, 90f), new Vector3(60f, 0f, 130f) };
        wayPoints = new GameObject[places.Length];
        for (int i = 0; i < places.Length; i++)
        {
            wayPoints[i] = make("WayPoint" + (i + 1), "Untagged");
            wayPoints[i].transform.position = places[i];
            make("Activated", "WayPointActivated").transform.SetParent(wayPoints[i].transform);
            make("Deactivated", "WayPointDeactivated").transform.SetParent(wayPoints[i].transform);
            if (!race)
            {
                add<Collider>(wayPoints[i]);
                add<ShockwaveExplosionForceEffect>(wayPoints[i]);
            }
        }
        GameObject manager = make("WayPointsManager", "Untagged");
        add<AudioSource>(manager);
        wayPointsManager = add<WayPointsManagerBehaviour>(manager);
        wayPointsManager.wayPoints = wayPoints;
        crates = new Rigidbody[0];
        if (!race)
        {
            // A scene sets the combat's shorter time limit on the public field.
            timeLeftManager.timeLeftValue = 15f;
            crates = new[] { crate(new Vector3(20f, 0f, 50f)), crate(new Vector3(0f, 0f, 90f)) };
        }
    }

    /* The sounds that are not looped and play now. The placeholder clips are silent and empty, so
     * each ends in its frame: they are stopped here. */
    public static List<string> takeSounds()
    {
        List<string> clips = sounds.Where(source => source != null && source.isPlaying && !source.loop).Select(source => source.clip.name).Distinct().ToList();
        sounds.ForEach(source => { if (!source.loop) source.Stop(); });
        return clips;
    }

    private static Rigidbody crate(Vector3 place)
    {
        GameObject crate = make("Crate", "Untagged");
        crate.transform.position = place;
        add<Collider>(crate);
        return add<Rigidbody>(crate);
    }

    private static GameObject make(string name, string tag)
    {
        GameObject made = new GameObject(name);
        made.tag = tag;
        return made;
    }

    private static T add<T>(GameObject owner) where T : Component, new()
    {
        T component = owner.AddComponent<T>();
        if (component is AudioSource source)
        {
            sounds.Add(source);
        }
        return component;
    }
}
