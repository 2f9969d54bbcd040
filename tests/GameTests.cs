/*
 * Plays the example game's scenes through Host's frame loop with named keys held, then checks
 * scenes, components, private fields and logged sound lines after set frame counts. The
 * constructor sends Host's log into a list for each test and starts play from Example.Scenes, so
 * each test begins at the title with an empty log. Helpers find live objects, read fields by
 * reflection, count log lines by ending, and step frames until a condition holds. Most tests reach
 * the stage through Stage and then hold keys. Assertions rest on fixed frame counts, so changing a
 * timing in the scenes shifts them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// The engine stand-in is one world, as Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes through the frame loop with keys, as a player would.
public class GameTests
{
    /// <summary>
    /// Holds every line Host reports, in order; Heard counts lines in it.
    /// </summary>
    readonly List<string> log = new List<string>();

    public GameTests()
    {
        // Host.Log is static, so each new test instance points it at its own list.
        Host.Log = log.Add;
        Host.Play(Example.Scenes);
    }

    /// <summary>
    /// Tests index the result with [0], so if no object of that type is live the test throws
    /// instead of failing an assertion.
    /// </summary>
    static T[] All<T>() => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>
    /// Reads public or private instance fields by name; a misspelt name makes GetField return null
    /// and GetValue then throws, and a wrong T throws InvalidCastException.
    /// </summary>
    static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// Matches by ending, so any prefix Host adds is ignored; Heard("Ring1 plays RingChime") counts
    /// each chime logged for that object.
    /// </summary>
    int Heard(string line) => log.Count(l => l.EndsWith(line));

    static void RunUntil(Func<bool> done, params string[] keys)
    {
        // Checks done before each frame and holds the keys for at most 1200 frames.
        for (int frame = 0; frame < 1200 && !done(); frame++)
            Host.Run(1, keys);
        // Fails here if the limit runs out, so a condition that never holds can't pass.
        Assert.True(done());
    }

    // Loads the stage from the title and waits out the splash lock.
    static ShitSonicController Stage()
    {
        Host.Run(1, "return");
        // The next test shows the lock still holds after 55 frames, so 61 frames gets the player
        // past it before any key is held.
        Host.Run(61);
        return All<ShitSonicController>()[0];
    }

    [Fact]
    public void StartKeyLoadsTheStage()
    {
        // Space on the title loads nothing; only Return does, in one frame.
        Host.Run(30, "space");
        Assert.Empty(All<ShitSonicController>());
        Host.Run(1, "return");
        Assert.Single(All<ShitSonicController>());
    }

    [Fact]
    public void SplashLockHoldsThePlayerForItsDuration()
    {
        Host.Run(1, "return");
        ShitSonicController player = All<ShitSonicController>()[0];
        Host.Run(55, "right");
        // After 56 frames the player is still at x 0 to three decimals, and 30 more frames move it
        // past 0.5.
        Assert.Equal(0, player.transform.position.x, 3);
        Host.Run(30, "right");
        Assert.True(player.transform.position.x > 0.5f);

        // A lock with no player set does nothing.
        SceneManager.LoadScene("Stage");
        // One frame lets the reloaded stage come up before its lock is looked up and changed.
        Host.Run(1);
        Host.Set(All<SplashScreenLock>()[0], ("player_A", null));
        player = All<ShitSonicController>()[0];
        Host.Run(30, "right");
        Assert.True(player.transform.position.x > 0.5f);
    }

    [Fact]
    public void PlayerRunsFacingItsWayAndEasesToAStop()
    {
        ShitSonicController player = Stage();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Animator animator = player.GetComponent<Animator>();
        Transform render = Get<Transform>(player, "playerRender");
        // Read from the controller so the speed bounds follow its value.
        float top = Get<float>(player, "baseMoveSpeed");

        Host.Run(10, "right");
        // After 10 frames the player is still speeding up, below top minus 1, and by 60 frames it
        // is within 0.2 of top.
        Assert.InRange(body.velocity.x, 0.5f, top - 1);
        Assert.Equal("Stride", animator.state);
        Host.Run(50, "right");
        Assert.InRange(body.velocity.x, top - 0.2f, top + 0.2f);
        Assert.Equal("Dash", animator.state);
        Assert.True(render.localScale.x > 0);

        // Five frames after release it is slowing but still moving; 45 frames after release it is
        // exactly stopped and Idle.
        Host.Run(5);
        Assert.InRange(body.velocity.x, 0.5f, top - 1);
        Host.Run(40);
        Assert.Equal(0, body.velocity.x);
        Assert.Equal("Idle", animator.state);

        Host.Run(5, "left");
        Assert.True(body.velocity.x < 0);
        // Facing is shown by the sign of the render's x scale.
        Assert.True(render.localScale.x < 0);
        Host.Run(55, "left");
        Assert.Equal("Dash", animator.state);
    }

    [Fact]
    public void PlayerJumpsOnlyFromTheGroundOncePerPress()
    {
        ShitSonicController player = Stage();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();

        Host.Run(1, "space");
        Assert.True(body.velocity.y > 5);
        Host.Run(5, "space");
        Assert.Equal("Spin", player.GetComponent<Animator>().state);

        // A new press in the air does nothing, and a held key doesn't jump again on landing.
        float falling = body.velocity.y;
        Host.Run(1);
        Host.Run(90, "space");
        Assert.True(body.velocity.y < falling);
        // Comes to rest at y 0.5 with no second jump.
        Assert.Equal(0.5f, body.position.y, 2);
        Assert.Equal("Idle", player.GetComponent<Animator>().state);

        // Release, then press on the ground: a fresh jump.
        Host.Run(1);
        Host.Run(1, "space");
        Assert.True(body.velocity.y > 5);
    }

    [Fact]
    public void RingSnapsUntilTouchedThenHidesAndChimesOnce()
    {
        ShitSonicController player = Stage();
        ring ring = All<ring>()[0];
        Quaternion rotation = ring.transform.rotation;
        // The ring turns within 7 frames with no contact.
        Host.Run(7);
        Assert.NotEqual(rotation, ring.transform.rotation);

        // Running 90 frames reaches the ring; after that its rotation no longer changes.
        Host.Run(90, "right");
        Assert.False(ring.GetComponent<Renderer>().enabled);
        Assert.Equal(1, Heard("Ring1 plays RingChime"));
        rotation = ring.transform.rotation;

        // Back through it: nothing more.
        Host.Run(180, "left");
        // 180 frames left carry the player back past the ring, below x 4.
        Assert.True(player.transform.position.x < 4);
        Assert.Equal(1, Heard("Ring1 plays RingChime"));
        Assert.Equal(rotation, ring.transform.rotation);
    }

    [Fact]
    public void BoostPadChargesThenLaunchesOnce()
    {
        ShitSonicController player = Stage();
        DoubleBoost pad = All<DoubleBoost>()[0];
        CinemachineVirtualCamera view = All<CinemachineVirtualCamera>()[0];
        AudioSource music = Get<AudioSource>(pad, "music");
        // The first lock while running right is the boost pad's charge.
        RunUntil(() => player.LockMovement, "right");

        Host.Run(30, "left");
        // Taken after 30 frames of Left held during the lock; the launch must later carry the
        // player more than 2 units past it.
        float x = player.transform.position.x;
        Assert.True(player.BoostCharge);
        Assert.Equal("Spin", player.GetComponent<Animator>().state);
        Assert.Equal(Get<AudioClip>(pad, "BoostMusic"), music.clip);
        Assert.True(music.isPlaying);
        Assert.True(Get<ParticleSystem>(pad, "ChargeParticles").isPlaying);
        Assert.True(Get<GameObject>(pad, "sprites").activeSelf);
        Assert.InRange(view.m_Lens.FieldOfView, 65, 79);
        Host.Run(1, "space");
        Assert.Equal(1, Heard("BoostPad plays Spin"));

        // Releasing the lock is the launch; the lens is read then and must narrow by more than 5
        // within 30 frames.
        RunUntil(() => !player.LockMovement);
        float charged = view.m_Lens.FieldOfView;
        Host.Run(30);
        Assert.True(player.Boosting);
        Assert.Equal("Dash", player.GetComponent<Animator>().state);
        Assert.Equal(1, Heard("BoostPad plays BoostLaunch once"));
        Assert.True(Get<ParticleSystem>(player, "BoostParticles").isPlaying);
        Assert.True(Get<AudioSource>(player, "boostAudio").isPlaying);
        Assert.True(player.transform.position.x > x + 2);
        Assert.True(view.m_Lens.FieldOfView < charged - 5);

        // A second entry does nothing.
        player.transform.position = new Vector3(17, 0.5f, 0);
        Host.Run(60);
        Assert.False(player.LockMovement);
        Assert.Equal(1, Heard("Music plays BoostTheme"));
    }

    [Fact]
    public void PromptShakesTextAndPulsesButton()
    {
        ShitSonicController player = Stage();
        DoubleBoostEffects prompt = Get<GameObject>(All<DoubleBoost>()[0], "sprites").GetComponent<DoubleBoostEffects>();
        Transform text = Get<Transform>(prompt, "text"), button = Get<Transform>(prompt, "button");
        Vector3 start = text.localPosition;
        RunUntil(() => player.LockMovement, "right");

        HashSet<float> shakes = new HashSet<float>();
        for (int frame = 0; frame < 40; frame++)
        {
            Host.Run(1);
            // Each frame the text stays within the shake intensity of its start, with 1e-5 for
            // float error.
            Assert.InRange((text.localPosition - start).magnitude, 0, Get<float>(prompt, "TextShakeIntensity") + 1e-5f);
            shakes.Add(text.localPosition.x);
            float pulse = Get<float>(prompt, "time") / Get<float>(prompt, "buttonPulseSpeed");
            // Button scale must equal the curve at the prompt's time divided by buttonPulseSpeed,
            // to four decimals.
            Assert.Equal(Get<AnimationCurve>(prompt, "buttonScale").Evaluate(pulse), button.localScale.x, 4);
        }
        // More than 30 distinct offsets in 40 frames means the text moves on most frames.
        Assert.True(shakes.Count > 30);
    }

    [Fact]
    public void GoalLocksPlaysJingleFadesAndLoadsNextScene()
    {
        ShitSonicController player = Stage();
        Goalpost goal = All<Goalpost>()[0];
        AudioSource music = Get<AudioSource>(goal, "musicSource");
        Transform sign = Get<Transform>(goal, "SignRotation");
        SpriteRenderer fade = Get<SpriteRenderer>(goal, "FadeOut");
        // Through the boost pad's charge and launch to the goal.
        RunUntil(() => player.LockMovement, "right");
        RunUntil(() => !player.LockMovement);
        // The second lock is the goal.
        RunUntil(() => player.LockMovement);

        Host.Run(30);
        Assert.Equal("Idle", player.GetComponent<Animator>().state);
        Assert.False(Get<ParticleSystem>(player, "BoostParticles").isPlaying);
        Assert.Equal(1, Heard("Player stops BoostLoop"));
        Assert.False(music.isPlaying);
        Assert.NotEqual(Quaternion.identity, sign.localRotation);

        // 70 frames in, the results object replaces the normal one and the fade has not yet begun.
        Host.Run(40);
        Assert.False(Get<GameObject>(player, "normalSonic").activeSelf);
        Assert.True(Get<GameObject>(player, "resultsSonic").activeSelf);
        Assert.Equal(1, Heard("Music plays StageClear"));
        Assert.Equal(0, fade.color.a);

        Host.Run(190);
        Assert.InRange(fade.color.a, 0.1f, 0.99f);
        // A VideoPlayer shows the next scene has loaded, and the fade was at full alpha by then.
        RunUntil(() => All<VideoPlayer>().Length > 0);
        Assert.Equal(1f, fade.color.a);

        // With no next scene the stage stays faded.
        SceneManager.LoadScene("Stage");
        Host.Run(62);
        player = All<ShitSonicController>()[0];
        goal = Host.Set(All<Goalpost>()[0], ("NextScene", ""));
        // Starts at x 37, past the pad's re-entry point at x 17, then runs right until the goal
        // locks.
        player.transform.position = new Vector3(37, 0.5f, 0);
        RunUntil(() => player.LockMovement, "right");
        Host.Run(600);
        Assert.Equal(1f, Get<SpriteRenderer>(goal, "FadeOut").color.a);
        // After 600 frames the fade is still full and the same stage remains.
        Assert.Single(All<Goalpost>());
    }

    [Fact]
    public void CameraShowsSingleFramesAFewFramesApart()
    {
        Host.Run(1, "return");
        Camera camera = All<Camera>()[0];
        FramerateFucker choppy = All<FramerateFucker>()[0];
        // Waits for the camera's first off frame so counting starts at a known point.
        RunUntil(() => !camera.enabled);

        List<int> shown = new List<int>();
        for (int frame = 0; frame < 300; frame++)
        {
            Host.Run(1);
            if (camera.enabled)
                shown.Add(frame);
        }
        // The delay, min to max-1 frames, counts from the frame after the camera goes off again.
        int[] gaps = shown.Zip(shown.Skip(1), (a, b) => b - a).ToArray();
        // With minFrameDelay 2 and maxFrameDelay 5, delays of 2 to 4 give gaps of 4 to 6, inside
        // the asserted 4 to 7.
        Assert.All(gaps, gap => Assert.InRange(gap, Get<int>(choppy, "minFrameDelay") + 2, Get<int>(choppy, "maxFrameDelay") + 2));
        // More than one gap size shows the delay varies.
        Assert.True(gaps.Distinct().Count() > 1);
    }

    [Fact]
    public void EndingLoadsItsSceneAfterTheClip()
    {
        SceneManager.LoadScene("Ending");
        Host.Run(1);
        // The clip is still playing 116 frames after the load, and within 10 more frames the scene
        // has changed to the credits.
        Host.Run(115);
        Assert.Single(All<VideoPlayer>());
        Host.Run(10);
        Assert.Empty(All<VideoPlayer>());
        Assert.Single(All<CreditsScroller>());
    }

    [Fact]
    public void CreditsScrollWaitFadeAndQuit()
    {
        SceneManager.LoadScene("Credits");
        Host.Run(1);
        CreditsScroller credits = All<CreditsScroller>()[0];
        RectTransform scroller = Get<RectTransform>(credits, "scroller");
        Image fader = Get<Image>(credits, "Fader");

        Host.Run(60);
        // About 50 units of scroll after 60 frames, then 100 to 101 after 120, where it stays.
        Assert.InRange(scroller.anchoredPosition.y, 45, 55);
        Host.Run(60);
        Assert.InRange(scroller.anchoredPosition.y, 100, 101);
        Host.Run(55);
        // The fade has not started by 175 frames and there has been no quit; it is partway by 190.
        Assert.Equal(0, fader.color.a);
        Assert.False(Host.quit);

        Host.Run(15);
        Assert.InRange(fader.color.a, 0.1f, 0.99f);
        RunUntil(() => Host.quit);
        Assert.InRange(fader.color.a, 0.95f, 1);
        // Quit is logged once, with the fader at 0.95 alpha or more.
        Assert.Equal(1, Heard("quit"));
    }
}
