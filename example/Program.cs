// The start: does the engine's part for the game's scripts. It puts each scene's objects in (Scenes),
// runs frames of 0.1 s, gives the keys and clicks of one fixed walk-through, does the stage's
// checkpoint and target calls that the scripts leave to their callers, and prints what a player
// would see and hear whenever it changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    private const float frameSeconds = 0.1f;

    private static readonly List<(string label, Func<string> value, Func<string> detail)> watches = new List<(string, Func<string>, Func<string>)>();

    private static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    private static float clock;

    private static bool quit;

    /* Set when a scene was put in: its objects start in the next frame, so nothing is shown yet. */
    private static bool sceneJustLoaded;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        SceneManager.sceneLoaded += scene => watchScene(scene.name);
        SceneManager.LoadScene("MainMenu");

        // 1. The selection moves to the second button, which pulses; then three menu clicks.
        runFor(1f);
        Scenes.eventSystem.SetSelectedGameObject(Scenes.buttons[1].gameObject);
        string pulse = string.Empty;
        for (int i = 0; i < 12; i++)
        {
            step();
            pulse += Scenes.buttons[1].transform.localScale.x.ToString(" 0.00");
        }
        say("Button2 pulses:" + pulse);
        click("Modes");
        click("RaceStages");
        click("StartLevel01");

        // 2. Level01: "Vertical" is held from the start, "Horizontal" for one turn after the second
        // checkpoint; the drone flies once the countdown is over.
        Input.SetAxis("Vertical", 1f);
        runUntil(() => Scenes.wayPointsManager.getCurrentWp() == 2);
        Input.SetAxis("Horizontal", 1f);
        runFor(0.5f);
        Input.SetAxis("Horizontal", 0f);
        runUntil(() => SceneManager.GetActiveScene().name == "EndStageWin");
        Input.SetAxis("Vertical", 0f);

        // 3. Back to the menu, then the combat: the first target is hit, then the time runs out.
        click("ToMenu");
        click("CombatStages");
        click("StartLevel03");
        runFor(6f);
        GameObject target = Scenes.wayPoints[0];
        say("the first target is hit");
        target.GetComponent<ShockwaveExplosionForceEffect>().explosionEffect();
        UnityEngine.Object.Destroy(target);
        say("crate velocities: " + string.Join(", ", Scenes.crates.Select(crate => vector(crate.velocity))) + "; target destroyed: " + (target == null));
        passWayPoint();
        runUntil(() => SceneManager.GetActiveScene().name == "EndStageLose");

        // 4. Exit.
        click("Exit");
    }

    /* What a stage's checkpoint trigger or target destroyer calls when the current one is reached. */
    private static void passWayPoint()
    {
        say("waypoint " + (Scenes.wayPointsManager.getCurrentWp() + 1) + " reached: addTime, checkLastWayPoint, setNextWayPoint");
        Scenes.timeLeftManager.addTime();
        Scenes.wayPointsManager.checkLastWayPoint();
        Scenes.wayPointsManager.setNextWayPoint();
    }

    /* A button's OnClick calls its callback by name on the selected button, once the fade-in is over. */
    private static void click(string callback)
    {
        runFor(1.5f);
        string scene = SceneManager.GetActiveScene().name;
        say("click " + callback);
        typeof(GameMenuButtonsBehaviour).GetMethod(callback).Invoke(Scenes.eventSystem.currentSelectedGameObject.GetComponent<GameMenuButtonsBehaviour>(), null);
        runUntil(() => quit || SceneManager.GetActiveScene().name != scene);
        if (quit)
        {
            say("Application.Quit: the program ends");
        }
    }

    private static void watchScene(string sceneName)
    {
        Scenes.build(sceneName);
        sceneJustLoaded = true;
        watches.Clear();
        watches.Add(("scene", () => SceneManager.GetActiveScene().name, null));
        watches.Add(("screen", () => Scenes.fadeImage.color.a == 1f ? "black" : Scenes.fadeImage.color.a == 0f ? "clear" : "fading", null));
        watches.Add(("music", () =>
        {
            AudioSource music = MusicManagerBehaviour.MusicManager.GetComponent<AudioSource>();
            return music.isPlaying ? music.clip.name + (music.loop ? ", looping" : string.Empty) : "silent";
        }, null));
        if (Scenes.drone == null)
        {
            return;
        }
        watches.Add(("countdown", () => Scenes.countdownText.text == string.Empty ? "(empty)" : Scenes.countdownText.text, null));
        // The time and the flight once a second, when the seconds of the TIME LEFT text change.
        watches.Add(("time", () => Scenes.timeText.text.Remove(Math.Max(0, Scenes.timeText.text.Length - 3)), () =>
            Scenes.timeText.text + " | drone " + place(Scenes.drone.transform) + " | minimap camera " + place(Scenes.minimapCamera) + " | minimap " + Scenes.minimapImage.texture.name));
        watches.Add(("time colour", () => Scenes.timeText.color == Color.red ? "red" : "white", null));
        watches.Add(("checkpoint HUD", () => Scenes.checkpointText.text, null));
        watches.Add(("HUD", () => Scenes.timeText.gameObject.activeSelf ? "shown" : "hidden, screenMatchMode " + Scenes.mainCanvas.screenMatchMode, null));
        watches.Add(("waypoint markers", () => string.Join(" ", Scenes.wayPoints.Select(wayPoint =>
            wayPoint == null ? "gone" : wayPoint.transform.GetChild(0).gameObject.activeSelf ? "active" : wayPoint.transform.GetChild(1).gameObject.activeSelf ? "inactive" : "passed")), null));
    }

    private static string place(Transform transform)
    {
        return vector(transform.position) + $" yaw {transform.eulerAngles.y:0}";
    }

    private static string vector(Vector3 value)
    {
        return $"({value.x:0.0}, {value.y:0.0}, {value.z:0.0})";
    }

    private static void runFor(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / frameSeconds); i++)
        {
            step();
        }
    }

    private static void runUntil(Func<bool> done)
    {
        while (!done())
        {
            step();
        }
    }

    private static void step()
    {
        Engine.RunFrame(frameSeconds);
        clock += frameSeconds;
        Transform reached = Scenes.drone != null && Scenes.drone.name == "DomesticDrone" ? Scenes.wayPointsManager.getCurrentWayPointTransform() : null;
        if (reached != null && (reached.position - Scenes.drone.transform.position).magnitude < 5f)
        {
            passWayPoint();
        }
        if (sceneJustLoaded)
        {
            sceneJustLoaded = false;
            return;
        }
        foreach ((string label, Func<string> value, Func<string> detail) in watches)
        {
            string now = value();
            if (!shown.TryGetValue(label, out string before) || before != now)
            {
                shown[label] = now;
                say(detail != null ? detail() : label + ": " + now);
            }
        }
        foreach (string clip in Scenes.takeSounds())
        {
            say("sound: " + clip);
        }
    }

    private static void say(string line)
    {
        Console.WriteLine($"[{clock,5:0.0} s] {line}");
    }
}
