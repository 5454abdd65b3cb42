/*
 * Runs the game's behaviours scene by scene and checks the results. Each test calls open to load
 * and build a scene, then moves time forward with run or Engine.RunFrame. It then reads
 * transforms, texts, colors, the sounds played and the active scene from the objects exposed by
 * Scenes. Sound checks read takeSounds after each step, so the sounds a test expects are tied to
 * the step that caused them. Input axes are reset in open, so a test that needs the drone to move
 * sets them after opening.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, each on a fresh scene put in by the start's scene builder, run by
/// frames through the engine stand-in and read off the objects. The stand-in's state is static,
/// so all tests stay in this one class, which xunit runs one at a time.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Tags of the HUD objects that must all be gone once a stage has ended; assertStageEnded looks
    /// each one up with FindGameObjectWithTag.
    /// </summary>
    private static readonly string[] hudTags = { "ArrowCompleteHUD", "MinimapInsideHUD", "MinimapOutsideHUD", "TimeLimit", "StartCountdown", "CheckpointInformation" };

    [Fact]
    public void menuButtonPulsesWhileSelectedAndClicksOnChange()
    {
        open("MainMenu");
        Transform first = Scenes.buttons[0].transform;
        Transform second = Scenes.buttons[1].transform;
        // The first button starts selected, so after one 0.1 second frame it reads scale 1.25
        // while the other stays at one, and the initial selection plays no click.
        run(0.1f);
        Assert.Equal(1.25f, first.localScale.x, 3);
        Assert.Equal(Vector3.one, second.localScale);
        Assert.Empty(Scenes.takeSounds());

        // Moving the selection resets the old button to scale one within a frame and starts the
        // pulse on the new one, with exactly one click sound.
        Scenes.eventSystem.SetSelectedGameObject(second.gameObject);
        run(0.1f);
        Assert.Equal(Vector3.one, first.localScale);
        Assert.Equal(1.25f, second.localScale.x, 3);
        Assert.Equal(new[] { "ClickOnMenuSound" }, Scenes.takeSounds());
        // The pulse reaches 1.5 after another 0.1 seconds and is back at 1.25 0.4 seconds later,
        // so it rises and falls rather than growing.
        run(0.1f);
        Assert.Equal(1.5f, second.localScale.x, 3);
        run(0.4f);
        Assert.Equal(1.25f, second.localScale.x, 3);

        // Clearing the selection puts the first button back as the selected object within one
        // frame.
        Scenes.eventSystem.SetSelectedGameObject(null);
        run(0.1f);
        Assert.Same(first.gameObject, Scenes.eventSystem.currentSelectedGameObject);
    }

    [Fact]
    public void menuCallbackLoadsItsSceneAndExitQuits()
    {
        open("MainMenu");
        run(0.5f);
        bool quit = false;
        Action onQuit = () => quit = true;
        // Application.quitting is a static event, so the handler is detached right after Exit to
        // leave nothing attached for other tests.
        Application.quitting += onQuit;
        Scenes.buttons[0].Exit();
        Application.quitting -= onQuit;
        Assert.True(quit);

        Scenes.buttons[0].StartLevel01();
        // The load is not immediate: the 1.5 seconds cover the fade out before Level01 becomes the
        // active scene.
        run(1.5f);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void sceneFadesInAtStartAndOutBeforeTheNextLoads()
    {
        open("MainMenu");
        // The fade in takes about a second: alpha is 0.5 after 0.5 seconds and fully clear after
        // 1.1.
        run(0.5f);
        Assert.Equal(0.5f, Scenes.fadeImage.color.a, 3);
        run(0.6f);
        Assert.Equal(Color.clear, Scenes.fadeImage.color);

        // EndScene fades out at the same rate, and the old scene is still active at 0.9 seconds.
        // Credits becomes active, with the image fully black, by 1.1 seconds.
        GameObject.FindGameObjectWithTag("FadingManager").GetComponent<SceneFadeInOut>().EndScene("Credits");
        run(0.5f);
        Assert.Equal(0.5f, Scenes.fadeImage.color.a, 3);
        run(0.4f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        run(0.2f);
        Assert.Equal(Color.black, Scenes.fadeImage.color);
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void countdownShowsEachLabelThenStartsTimeAndDrone()
    {
        open("Level01");
        Input.SetAxis("Vertical", 1f);
        string[] labels = { "READY ?", "3", "2", "1", "GO" };
        // Each label shows at the half second of its own one-second step, enlarged. The countdown
        // sound is expected only in the step showing 3, and the timer stays at 01:40:00
        // throughout.
        for (int second = 0; second < labels.Length; second++)
        {
            run(0.5f);
            Assert.Equal(labels[second], Scenes.countdownText.text);
            Assert.True(Scenes.countdownText.transform.localScale.x > 1f);
            Assert.Equal(second == 1, Scenes.takeSounds().Contains("StartCountdownSound"));
            Assert.Equal("TIME LEFT: 01:40:00", Scenes.timeText.text);
            run(0.5f);
        }
        // Half a second after GO, the label is cleared, the timer has dropped below 01:40 and the
        // drone has moved forward on z.
        run(0.5f);
        Assert.Equal(string.Empty, Scenes.countdownText.text);
        Assert.StartsWith("TIME LEFT: 01:39:", Scenes.timeText.text);
        Assert.True(Scenes.drone.transform.position.z > 0f);
    }

    [Fact]
    public void droneFliesOnlyFromGoToTheEndOfTheStage()
    {
        open("Level03");
        Input.SetAxis("Vertical", 1f);
        Input.SetAxis("Horizontal", 1f);
        Transform drone = Scenes.drone.transform;
        // Both axes are held, yet the drone stays at the origin through 4.9 seconds of countdown;
        // one second later it has moved forward and turned.
        run(4.9f);
        Assert.Equal(default(Vector3), drone.position);
        run(1f);
        Assert.True(drone.position.z > 0f && drone.eulerAngles.y > 0f);

        // The time text is hidden when the stage ends, which here comes when the time limit runs
        // out.
        while (Scenes.timeText.gameObject.activeSelf)
        {
            run(0.1f);
        }
        Vector3 stopped = drone.position;
        // The countdown still calls setGameStarted every frame while the lose scene fades in.
        run(0.5f);
        // The drone keeps its final position even with both axes still set.
        Assert.Equal(stopped, drone.position);
    }

    [Fact]
    public void timeLimitCountsDownBlinksUnderTenSecondsAndEndsLost()
    {
        open("Level03");
        TimeLeftManagerController timeLeft = Scenes.timeLeftManager;
        Text text = Scenes.timeText;
        // After the countdown and half a second of play, Level03's limit reads 00:14 in white.
        run(5.5f);
        Assert.StartsWith("TIME LEFT: 00:14:", text.text);
        Assert.Equal(Color.white, text.color);
        float before = timeLeft.timeLeftValue;
        timeLeft.addTime();
        // addTime adds exactly 10 seconds to timeLeftValue.
        Assert.Equal(before + 10f, timeLeft.timeLeftValue);

        while (timeLeft.timeLeftValue >= 10f)
        {
            run(0.1f);
        }
        // Below 10 seconds the text turns red and the warning sound plays. After 1.1 seconds it is
        // white again and the sound has played again, so the blink repeats about every second.
        Assert.Equal(Color.red, text.color);
        Assert.Contains("CountdownLimitWarningSound", Scenes.takeSounds());
        run(1.1f);
        Assert.Equal(Color.white, text.color);
        Assert.Contains("CountdownLimitWarningSound", Scenes.takeSounds());

        while (text.gameObject.activeSelf)
        {
            run(0.1f);
        }
        // At zero the text shows 00:00:00 before it is hidden, and the stage ends as a loss.
        Assert.Equal("TIME LEFT: 00:00:00", text.text);
        assertStageEnded("EndStageLose");
    }

    [Theory]
    [InlineData("Level01", "Checkpoints Reached", "CheckPointSound")]
    [InlineData("Level03", "Objects Destroyed", "ExplosionSound")]
    public void wayPointsAdvanceToTheLastAndWin(string stage, string progress, string sound)
    {
        open(stage);
        run(0.1f);
        GameObject[] wayPoints = Scenes.wayPoints;
        for (int current = 0; current < wayPoints.Length; current++)
        {
            // The label counts the way points passed out of 3, and the loop walks all of them, so
            // the scene holds three.
            Assert.Equal(progress + ": " + current + "/3", Scenes.checkpointText.text);
            Assert.Same(wayPoints[current].transform, Scenes.wayPointsManager.getCurrentWayPointTransform());
            // The current one shows its activated marker, those ahead their deactivated one,
            // and those passed neither.
            for (int i = 0; i < wayPoints.Length; i++)
            {
                Assert.Equal(i == current, wayPoints[i].transform.GetChild(0).gameObject.activeSelf);
                Assert.Equal(i > current, wayPoints[i].transform.GetChild(1).gameObject.activeSelf);
            }
            // The time limit HUD is still present before each way point is taken.
            Assert.NotNull(GameObject.FindGameObjectWithTag("TimeLimit"));
            Scenes.timeLeftManager.addTime();
            Scenes.wayPointsManager.checkLastWayPoint();
            Scenes.wayPointsManager.setNextWayPoint();
            // Each step plays exactly one sound, which depends on the stage kind.
            Assert.Equal(new[] { sound }, Scenes.takeSounds());
            run(0.1f);
        }
        // After the last way point the current transform is null and the stage ends as a win.
        Assert.Equal(progress + ": 3/3", Scenes.checkpointText.text);
        Assert.Null(Scenes.wayPointsManager.getCurrentWayPointTransform());
        assertStageEnded("EndStageWin");
    }

    [Fact]
    public void minimapCameraStaysAbovePlayerTurnedToItsYaw()
    {
        open("Level01");
        Scenes.drone.transform.position = new Vector3(3f, 4f, 5f);
        Scenes.drone.transform.eulerAngles = new Vector3(0f, 30f, 0f);
        run(0.1f);
        // The minimap camera sits 100 units above the drone and pitches down 90 degrees, taking
        // only the drone's 30 degree yaw.
        Assert.Equal(new Vector3(3f, 104f, 5f), Scenes.minimapCamera.position);
        Assert.Equal(new Vector3(90f, 30f, 0f), Scenes.minimapCamera.eulerAngles);
    }

    [Fact]
    public void minimapImageShowsNextFrameEachTwentiethSecondAndWraps()
    {
        open("Level01");
        Texture[] textures = Scenes.minimapImage.GetComponent<MinimapImageAnimationBehaviour>().textures;
        // A zero-length frame shows the first texture without advancing. Each 0.05 second frame
        // then moves one texture on, so at frame 45 the index wraps back to 0.
        Engine.RunFrame(0f);
        Assert.Same(textures[0], Scenes.minimapImage.texture);
        for (int frame = 1; frame <= 45; frame++)
        {
            Engine.RunFrame(0.05f);
            Assert.Same(textures[frame % 45], Scenes.minimapImage.texture);
        }
    }

    [Fact]
    public void musicLoopsEachStageTrackSilencesOtherScenesAndStaysOne()
    {
        // The manager instance is shared across scene loads, so one left by an earlier test is
        // destroyed to start fresh.
        if (MusicManagerBehaviour.MusicManager != null)
        {
            UnityEngine.Object.Destroy(MusicManagerBehaviour.MusicManager.gameObject);
        }
        open("MainMenu");
        MusicManagerBehaviour manager = MusicManagerBehaviour.MusicManager;
        AudioSource music = manager.GetComponent<AudioSource>();
        run(0.1f);
        // The main menu plays no music.
        Assert.False(music.isPlaying);

        string[,] tracks = { { "Level01", "RaceStageMusic01" }, { "Level02", "RaceStageMusic02" }, { "Level03", "CombatStageMusic01" },
            { "Level04", "CombatStageMusic02" }, { "EndStageWin", "EndStageWinMusic01" }, { "EndStageLose", "EndStageLoseMusic01" } };
        // Every stage and end scene reuses the same manager and AudioSource, and loops its own
        // clip.
        for (int i = 0; i < tracks.GetLength(0); i++)
        {
            open(tracks[i, 0]);
            run(0.1f);
            Assert.Same(manager, MusicManagerBehaviour.MusicManager);
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal(tracks[i, 1], music.clip.name);
        }

        GameObject copy = new GameObject("MusicManager");
        copy.AddComponent<AudioSource>();
        copy.AddComponent<MusicManagerBehaviour>();
        // A second MusicManagerBehaviour destroys its own object, so Unity's overloaded == reports
        // copy as null.
        Assert.True(copy == null);
        open("Credits");
        run(0.1f);
        // Credits stops the music.
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void shockwavePushesRigidbodiesWithinItsRadiusOnly()
    {
        open("Level03");
        run(0.1f);
        // The target itself has a collider and no rigidbody, which is skipped.
        Scenes.wayPoints[0].GetComponent<ShockwaveExplosionForceEffect>().explosionEffect();
        Vector3 near = Scenes.crates[0].velocity;
        // 20 units away along x: 1000 fading over the 35 units, lifted by the modifier 3.
        Assert.Equal(1000f * (1f - 20f / 35f), near.magnitude, 2);
        Assert.Equal(3f / 20f, near.y / near.x, 4);
        // The second crate lies beyond the 35 unit radius and keeps zero velocity.
        Assert.Equal(default(Vector3), Scenes.crates[1].velocity);
    }

    /// <summary>
    /// The HUD is torn down and the canvas set to MatchWidthOrHeight as soon as a stage ends. The
    /// end scene only becomes active after about a second.
    /// </summary>
    private static void assertStageEnded(string endScene)
    {
        foreach (string tag in hudTags)
        {
            Assert.Null(GameObject.FindGameObjectWithTag(tag));
        }
        Assert.Equal(CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, Scenes.mainCanvas.screenMatchMode);
        Assert.NotEqual(endScene, SceneManager.GetActiveScene().name);
        run(1.1f);
        Assert.Equal(endScene, SceneManager.GetActiveScene().name);
    }

    private static void open(string sceneName)
    {
        // Axes are zeroed so that input set by an earlier test does not carry into the new scene.
        Input.SetAxis("Vertical", 0f);
        Input.SetAxis("Horizontal", 0f);
        SceneManager.LoadScene(sceneName);
        Scenes.build(sceneName);
    }

    private static void run(float seconds)
    {
        // Time moves in fixed 0.1 second frames, with the count rounded: run(0.5f) gives 5 frames
        // and run(1.1f) gives 11.
        for (int frame = 0; frame < Math.Round(seconds / 0.1f); frame++)
        {
            Engine.RunFrame(0.1f);
        }
    }
}
