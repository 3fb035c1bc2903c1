/*
 * Builds each scene of the game in code and registers them with the engine in build order: Splash
 * at index 0, then the main menu, the level selector, 27 levels that share one layout, and three
 * plain menu scenes. Each build function creates GameObjects and links the game's behaviours
 * through their public fields, with Menu supplying the Buttons object and the SceneFader that the
 * other parts reuse. Level lays out one course along the z axis from axis-aligned boxes, with
 * triggers for pads, pick-ups and hazards. Inspect sets non-public fields by reflection where no
 * public one exists.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each name becomes both a Sound name and its clip's name.
    /// </summary>
    static readonly string[] sounds = { "MenuMusic", "Music1", "Music2", "Music3", "Collect", "ColorChange", "Death", "Bounce", "SwitchEngage", "ButtonHover", "ButtonClick", "Pause", "Resume" };

    public static void Register()
    {
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("MENU", MainMenu);
        Engine.AddScene("LevelSelect", LevelSelect);
        // Levels 1 to 27 take build indexes 3 to 29, so level n is index n + 2, and all of them
        // use the same Level layout.
        for (int level = 1; level <= 27; level++)
        {
            Engine.AddScene(level.ToString(), Level);
        }
        foreach (string name in new[] { "VICTORY", "INSTRUCTIONS", "CREDITS" })
        {
            // The lambda discards Menu's Buttons result, because a method group that returns a
            // value cannot convert to Action.
            Engine.AddScene(name, () => Menu());
        }
    }

    static void Splash()
    {
        GameObject splash = new GameObject("Splash");
        splash.AddComponent<Animator>();
        splash.AddComponent<SplashScreen>();
        AudioManager audioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
        // Names containing Music (MenuMusic and Music1 to Music3) loop and get 120-second clips,
        // and the rest get 1-second clips. With the stub AudioSource, that length decides how long
        // a one-shot sound reports isPlaying.
        audioManager.sounds = sounds.Select(name => new Sound
        {
            name = name,
            loop = name.Contains("Music"),
            clip = new AudioClip { name = name, length = name.Contains("Music") ? 120f : 1f }
        }).ToArray();
    }

    /// <summary>
    /// The returned Buttons and its sceneFader are shared: every scene that needs a fader takes
    /// this one, and the fader's curve rises linearly from 0 to 1 between times 0 and 1.
    /// </summary>
    static Buttons Menu()
    {
        Buttons buttons = new GameObject("Buttons").AddComponent<Buttons>();
        GameObject fader = new GameObject("Fader");
        buttons.sceneFader = fader.AddComponent<SceneFader>();
        buttons.sceneFader.image = fader.AddComponent<Image>();
        buttons.sceneFader.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        return buttons;
    }

    static void MainMenu()
    {
        Options(Menu(), "MainPanel");
    }

    static void LevelSelect()
    {
        Buttons buttons = Menu();
        LevelNavigator navigator = new GameObject("LevelNavigator").AddComponent<LevelNavigator>();
        navigator.sceneFader = buttons.sceneFader;
        // Builds 27 buttons named 1 to 27, each with no parent. Array index 0 holds level 1.
        navigator.levelButtons = Enumerable.Range(1, 27).Select(level => UIButton(level.ToString(), null)).ToArray();
    }

    static Button UIButton(string name, GameObject panel)
    {
        GameObject button = new GameObject(name);
        // A null panel leaves the button at the root.
        button.transform.SetParent(panel?.transform);
        button.AddComponent<Image>();
        return button.AddComponent<Button>();
    }

    static void Options(Buttons buttons, string panel)
    {
        buttons.pauseMenu = new GameObject(panel);
        buttons.optionsMenu = new GameObject("OptionsPanel");
        buttons.defaultControlsText = Label("Controls: W A S D move, Left/Right arrows turn the camera", buttons.optionsMenu);
        buttons.alternateControlsText = Label("Controls: arrows move, A/D turn the camera", buttons.optionsMenu);
        // Fourteen entries: five SFX steps, five Music steps, then four single toggles.
        string[] kinds = { "SFX", "SFX", "SFX", "SFX", "SFX", "Music", "Music", "Music", "Music", "Music", "MuteSFX", "MuteMusic", "ChangeControls", "Timer" };
        for (int i = 0; i < kinds.Length; i++)
        {
            // The first ten get a suffix from i % 5 + 1, so i = 7 gives Music3. The last four keep
            // the bare kind as their name.
            ScalarButton scalar = UIButton(kinds[i] + (i < 10 ? (i % 5 + 1).ToString() : ""), buttons.optionsMenu).gameObject.AddComponent<ScalarButton>();
            scalar.appliedTo = kinds[i];
            // The four toggles get a level from the same formula (i = 10 gives 1, i = 13 gives 4).
            scalar.level = i % 5 + 1;
            scalar.button = scalar.GetComponent<Button>();
        }
        buttons.optionsMenu.SetActive(false);
    }

    static GameObject Label(string text, GameObject panel)
    {
        GameObject label = new GameObject("Text");
        label.transform.SetParent(panel?.transform);
        label.AddComponent<Text>().text = text;
        return label;
    }

    /// <summary>
    /// The box is centred on (x, y, z) and its collider spans half the given size either side. For
    /// example, height 1 at y = -0.5 puts its top at 0.
    /// </summary>
    static GameObject Box(string name, string tag, float x, float y, float z, float width, float height, float depth, bool trigger = false)
    {
        GameObject box = new GameObject(name) { tag = tag };
        box.transform.position = new Vector3(x, y, z);
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = new Vector3(width, height, depth);
        collider.isTrigger = trigger;
        return box;
    }

    static void Inspect(Object target, string field, object value)
    {
        // GetField returns null if no non-public instance field of that name exists on the runtime
        // type, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Level()
    {
        Buttons buttons = Menu();
        SceneFader fader = buttons.sceneFader;
        Options(buttons, "PauseMenu");
        // Options leaves the panel active, so a level hides its pause menu straight away.
        buttons.pauseMenu.SetActive(false);
        GameObject collected = Label("", null);
        collected.AddComponent<PickUpLeft>().sceneFader = fader;
        buttons.timer = Label("", null);
        Timer timer = buttons.timer.AddComponent<Timer>();
        timer.timeLeft = 30f;
        timer.sceneFader = fader;

        // The floor's top is at y = 0, and it spans x from -9 to 9 and z from -2 to 30.
        Box("Floor", "Untagged", 0f, -0.5f, 14f, 18f, 1f, 32f);
        // The ball's centre at y = 0.5 with height 1 puts its bottom exactly on the floor.
        GameObject ball = Box("Ball", "Player", 0f, 0.5f, 0f, 1f, 1f, 1f);
        // This Renderer starts with no material, and Status reads it for every Player-tagged
        // object.
        ball.AddComponent<Renderer>();
        Rigidbody body = ball.AddComponent<Rigidbody>();
        body.drag = 1f;
        PlayerBehavior player = ball.AddComponent<PlayerBehavior>();
        player.maxSpeed = 150f;
        player.sceneFader = fader;
        player.material = new[] { "white", "blue", "yellow", "green" }.Select(name => new Material { name = name }).ToArray();
        GameObject view = new GameObject("Camera");
        view.transform.position = new Vector3(0f, 3f, -6f);
        // playerCamera is not public on PlayerBehavior, so it is set through Inspect.
        Inspect(player, "playerCamera", view.AddComponent<Camera>());
        view.AddComponent<CameraBehavior>().player = ball;

        string[] colours = { "Blue", "Yellow", "Green" };
        for (int i = 0; i < 3; i++)
        {
            // Pads sit at z = 2, 8 and 14, pick-ups at 4, 10 and 16, and solid walls at 6, 12 and
            // 18, so each colour's pad, pick-up and wall come in that order along the course. Tags
            // are built from the colour, for example ChangeToBlue, CollectBlue and BlueSolid.
            Box(colours[i] + "Pad", "ChangeTo" + colours[i], 0f, 0.5f, 2f + 6f * i, 1f, 1f, 1f, true);
            Box(colours[i] + "PickUp", "Collect" + colours[i], 0f, 0.5f, 4f + 6f * i, 0.5f, 0.5f, 0.5f, true).AddComponent<Rotate>();
            Box(colours[i] + "Solid", colours[i] + "Solid", 0f, 1f, 6f + 6f * i, 3f, 2f, 0.5f);
        }
        // The bounce pad is solid, with its top level with the floor, to the left at x = -6. The
        // Red hazard further along is a trigger.
        Box("Bounce", "Bounce", -6f, -0.5f, 3f, 2f, 1f, 2f);
        Box("Hazard", "Red", -6f, 0.5f, 8f, 1f, 1f, 1f, true);

        GameObject lever = Box("Switch", "Untagged", 6f, 0.5f, 3f, 1f, 1f, 1f, true);
        lever.AddComponent<Animator>();
        SwitchScript switchScript = lever.AddComponent<SwitchScript>();
        switchScript.numberOfStates = 2;
        // The switch starts in state 1 of 2.
        switchScript.currentState = 1;
        SwitchAffectedObject gate = Box("Gate", "Untagged", 6f, 1f, 6f, 3f, 2f, 0.5f).AddComponent<SwitchAffectedObject>();
        Inspect(gate, "affectingSwitch", lever);
        // All four active-state fields are 2. The gate's target is 2.5 units above its start.
        gate.activeState = gate.activeState1 = gate.activeState2 = gate.activeState3 = 2;
        gate.mode = "move";
        gate.targetPosition = new Vector3(6f, 3.5f, 6f);
        gate.targetTime = 1f;

        MovingObject orbiter = Box("Orbiter", "Untagged", -7f, 0.5f, 15.5f, 1f, 1f, 1f).AddComponent<MovingObject>();
        orbiter.rotating = true;
        // The orbiter starts 1.5 units along z from this point, so it circles at radius 1.5.
        orbiter.rotatePoint = new Vector3(-7f, 0.5f, 14f);
        orbiter.rotateSpeed = 45f;
        orbiter.increaseSpeed = true;
        orbiter.increaseTrigger = "pickup";
        orbiter.newSpeed = 180f;
        GameObject platform = Box("Platform", "Untagged", 8f, -0.5f, 23f, 3f, 1f, 3f);
        // A second, taller collider shares the platform's centre as a trigger from y = -1.5 to
        // 0.5. A ball resting on the top (bottom at 0) overlaps it by 0.5 and is reported as
        // touching.
        BoxCollider standing = platform.AddComponent<BoxCollider>();
        standing.size = new Vector3(3f, 2f, 3f);
        standing.isTrigger = true;
        MovingObject carrier = platform.AddComponent<MovingObject>();
        carrier.Xspeed = 1f;
        carrier.XlowerBound = 8f;
        carrier.XupperBound = 16f;
        platform.AddComponent<MovingPlatform>();

        GameObject emitter = new GameObject("Laser");
        emitter.transform.position = new Vector3(-9f, 0.5f, 20f);
        Laser laser = emitter.AddComponent<Laser>();
        laser.lineRenderer = emitter.AddComponent<LineRenderer>();
        laser.firePoint = emitter.transform;
        laser.direction = "right";
        // The target stands in the laser's z row at x = -3, six units from the emitter at x = -9.
        Box("LaserTarget", "Untagged", -3f, 1f, 20f, 1f, 2f, 1f);
        GameObject cannon = new GameObject("Cannon");
        cannon.transform.position = new Vector3(3f, 0.5f, 10f);
        cannon.AddComponent<Animator>();
        HedronCannon hedron = cannon.AddComponent<HedronCannon>();
        hedron.lineRenderer = cannon.AddComponent<LineRenderer>();
        hedron.firePoint = cannon.transform;
        hedron.fireCooldown = 2f;
        hedron.laserDuration = 1f;
        hedron.closingDuration = 1f;
        hedron.sceneFader = fader;
    }
}
