// The start: it does the engine's part. It builds the game's scenes in code, in build order, with
// blank placeholders for art and sound, and plays them with the keys read on standard input.
// Each line is FRAMES [KEY ...]: those keys are held for that many frames at 60 frames a second.
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Example
{
    /// <summary>
    /// Build order: Host.Play loads the first entry, and SceneManager.LoadScene(string) finds
    /// scenes by these names. Ending sets SceneToLoad to index 3, which is Credits only while this
    /// order holds.
    /// </summary>
    public static readonly (string, Action)[] Scenes = { ("Title", Title), ("Stage", Stage), ("Ending", Ending), ("Credits", Credits) };

    /// <summary>
    /// Input is run one frame at a time so that each active player's position can be printed after
    /// every 60th frame, one second of game time, since Time.time is frameCount / 60. Both loops
    /// stop once Application.Quit sets Host.quit.
    /// </summary>
    static void Main()
    {
        Host.Log = Console.WriteLine;
        Host.Play(Scenes);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line gives zero frames and is skipped. A first word that is not a number
            // makes int.Parse throw.
            int frames = words.Length > 0 ? int.Parse(words[0]) : 0;
            for (int frame = 0; frame < frames && !Host.quit; frame++)
            {
                // words[1..] is only reached when frames is above zero, so words holds at least
                // the count and the slice can't fail. A line of "5" alone holds no keys for five
                // frames.
                Host.Run(1, words[1..]);
                if (Time.frameCount % 60 == 0)
                    foreach (ShitSonicController player in UnityEngine.Object.FindObjectsOfType<ShitSonicController>())
                        Host.Print($"{player.name} at {player.transform.position}");
            }
        }
    }

    /// <summary>
    /// The object is centred on (x, y) with z 0, and a box added by Box is centred there too.
    /// </summary>
    static GameObject Make(string name, float x, float y)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    static BoxCollider2D Box(GameObject gameObject, float width, float height, bool trigger)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The source takes the object's name, so the log reads "Ring1 plays RingChime". Nothing is
    /// played here.
    /// </summary>
    static AudioSource Sound(GameObject gameObject, string clip, float length)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = Clip(clip, length);
        return source;
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>
    /// Host skips inactive objects, so scripts here get no Start or Update until SetActive(true).
    /// They then start on the following frame.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// Host.Set finds each field by name through reflection, so a misspelt name finds no field and
    /// throws. Each value's type must match its field's (10f for a float, 2 for an int), because
    /// reflection does not convert it.
    /// </summary>
    static void Title() =>
        Host.Set(new GameObject("Title").AddComponent<titleScreen>(), ("startKey", "return"), ("SceneToLoad", "Stage"));

    static void Stage()
    {
        // Ground spans x from -10 to 110 and y from -1 to 0. The player's 1×1 box at y 0.5 has its
        // bottom at 0, so it starts resting on top.
        GameObject ground = Make("Ground", 50, -0.5f);
        // Layer 8 is the only bit in the player's Collision mask (1 << 8 = 256), so a ray with
        // that mask meets only this box.
        ground.layer = 8;
        Box(ground, 120, 1, false);

        GameObject music = new GameObject("Music");
        AudioSource musicSource = Sound(music, "StageTheme", 60);
        musicSource.loop = true;
        music.AddComponent<stageMusic>();
        // The scene plays it on load.
        musicSource.Play();

        // The player is the one body here: gravity pulls it and the solid ground holds it up. The
        // ring, pad and goal boxes are triggers that it passes through.
        GameObject player = Make("Player", 0, 0.5f);
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 1, false);
        ShitSonicController controller = Host.Set(player.AddComponent<ShitSonicController>(),
            ("playerAnim", player.AddComponent<Animator>()), ("playerRender", new GameObject("PlayerRender").transform),
            ("normalSonic", new GameObject("PlayerModel")), ("resultsSonic", Hidden("ResultsModel")),
            ("BoostParticles", player.AddComponent<ParticleSystem>()), ("boostAudio", Sound(player, "BoostLoop", 2)),
            ("jump", "space"), ("accelTime", 10f), ("baseMoveSpeed", 8f), ("runMoveSpeed", 12f), ("jumpForce", 6f), ("Collision", (LayerMask)(1 << 8)));

        Host.Set(new GameObject("SplashScreen").AddComponent<SplashScreenLock>(), ("player_A", controller), ("Duration", 1f));

        // Rings sit at x 5, 7 and 9 (i = 0 gives Ring1 at 5), level with the player's centre, so a
        // run to the right crosses each one before the pad at 20.
        for (int i = 0; i < 3; i++)
        {
            GameObject ring = Make("Ring" + (i + 1), 5 + 2 * i, 0.5f);
            Box(ring, 0.5f, 0.5f, true);
            ring.AddComponent<SpriteRenderer>();
            Sound(ring, "RingChime", 0.5f);
            Host.Set(ring.AddComponent<ring>(), ("Framerate", 10f));
        }

        // The prompt starts hidden and goes to DoubleBoost as its sprites. The button curve eases
        // from 1 up to 1.3 at time 0.5, then back to 1 at time 1, and holds 1 beyond those times.
        GameObject prompt = Hidden("Prompt");
        Host.Set(prompt.AddComponent<DoubleBoostEffects>(), ("TextShakeIntensity", 0.1f), ("text", Make("PromptText", 20, 3).transform),
            ("buttonScale", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.3f), new Keyframe(1, 1))),
            ("button", Make("PromptButton", 20, 2).transform), ("buttonPulseSpeed", 0.5f));

        // The lens starts at 60; DoubleBoost gets 80 as ChargeFOV. It also gets the same source
        // that plays the stage theme.
        CinemachineVirtualCamera view = new GameObject("VirtualCamera").AddComponent<CinemachineVirtualCamera>();
        view.m_Lens.FieldOfView = 60;
        GameObject pad = Make("BoostPad", 20, 0.5f);
        Box(pad, 1, 1, true);
        Sound(pad, "Spin", 0.5f);
        Host.Set(pad.AddComponent<DoubleBoost>(), ("cam", view), ("music", musicSource), ("BoostMusic", Clip("BoostTheme", 60)),
            ("ChargeDuration", 1.5f), ("ChargeFOV", 80f), ("FOVChangeSpeed", 5f), ("ChargeParticles", pad.AddComponent<ParticleSystem>()),
            ("sprites", prompt), ("BoostLaunch", Clip("BoostLaunch", 1)));

        // The goal box spans y 0 to 4 and x 39.5 to 40.5, so the player on the ground runs into
        // it. Fade starts as black with zero alpha.
        GameObject goal = Make("Goalpost", 40, 2);
        Box(goal, 1, 4, true);
        SpriteRenderer fade = new GameObject("Fade").AddComponent<SpriteRenderer>();
        fade.color = new Color(0, 0, 0, 0);
        Host.Set(goal.AddComponent<Goalpost>(), ("SignRotation", Make("Sign", 40, 3).transform), ("RotationAngle", 180f),
            ("RotationSpeed", 2f), ("musicSource", musicSource), ("clearJingle", Clip("StageClear", 3)), ("jingleStartDelay", 1f),
            ("jingleEndDelay", 2f), ("FadeOut", fade), ("NextScene", "Ending"));

        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        Host.Set(camera.AddComponent<FramerateFucker>(), ("minFrameDelay", 2), ("maxFrameDelay", 6));
    }

    /// <summary>
    /// The clip carries only a name and a length of 2, with no picture data.
    /// </summary>
    static void Ending()
    {
        GameObject video = new GameObject("Video");
        video.AddComponent<VideoPlayer>().clip = new VideoClip { name = "EndingMovie", length = 2 };
        video.AddComponent<ExitVideoScene>().SceneToLoad = 3;
    }

    /// <summary>
    /// The RectTransform replaces the Scroller object's plain Transform. The fade colour is opaque
    /// black.
    /// </summary>
    static void Credits() =>
        Host.Set(new GameObject("Credits").AddComponent<CreditsScroller>(), ("scroller", new GameObject("Scroller").AddComponent<RectTransform>()),
            ("Fader", new GameObject("Fader").AddComponent<Image>()), ("fadeColor", new Color(0, 0, 0, 1)), ("speed", 50f),
            ("targetY", 100f), ("EndDelay", 1f), ("FadeoutTime", 1f));
}
