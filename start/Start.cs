// The start: plays the engine's part. It registers the scenes MainMenu and Base_01, built in code
// from the game's classes and the stand-ins (blank objects stand for art), loads MainMenu, runs
// frames and takes typed lines of input, printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Start
{
    /// <summary>
    /// Every simulated frame advances this much, 1/60 s; Wait turns a span of seconds into a whole
    /// number of such frames.
    /// </summary>
    public const float FrameTime = 1 / 60.0f;

    // The buttons by name and the UIManager methods they are wired to.
    static readonly Dictionary<string, Action<UIManager>> buttons = new Dictionary<string, Action<UIManager>>
    {
        { "play", ui => ui.OnPlayGamePressed() },
        { "ok", ui => ui.OnReadyGameOKPressed() },
        { "settings", ui => ui.OnSettingsPressed() },
        { "close", ui => ui.OnCloseSettingsPressed() },
        { "rateus", ui => ui.OnRateUsPressed() },
        { "moregames", ui => ui.OnMoreGamesPressed() },
        { "noads", ui => ui.OnNoAdsPressed() },
        { "restore", ui => ui.OnRestorePressed() },
    };

    /// <summary>
    /// Reads until input ends or a line trims to exactly quit, printing the screen after every
    /// other line, including one that Do rejects, after which no frame has run.
    /// </summary>
    static void Main()
    {
        Begin();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string said = Do(line);
            if (said != null) Console.WriteLine(said);
            Console.WriteLine(Screen());
        }
    }

    public static void Begin()
    {
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("Base_01", Base01);
        SceneManager.LoadSceneAsync("MainMenu");
        // The load is only queued, so the first frame builds MainMenu at its end and wakes its
        // objects, and the second runs their Start and first Update before the first screen is
        // printed.
        Wait(2 * FrameTime);
    }

    // One line of input; returns what could not be done, or null.
    public static string Do(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string word = words.FirstOrDefault() ?? "";
        float number = 0;
        // A number counts only with exactly two words and a dot as decimal point, whatever the
        // machine's locale: "wait 1.5" gives 1.5, while "wait 1,5" or "wait 1 2" gives none.
        bool hasNumber = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        // A bare volume, without a number, falls through to the help text, while a button word
        // ignores anything after it.
        if (buttons.ContainsKey(word) || (word == "volume" && hasNumber))
        {
            // Find sees only active scene objects, so this matches the bare objects named after
            // the buttons in MainMenu; a button on a hidden panel, such as ok before the ready
            // panel shows, is reported and no frame runs.
            GameObject target = GameObject.Find(word);
            if (target == null) return word + " is not on screen";
            if (word == "volume") target.GetComponent<Slider>().value = number;
            else buttons[word](UIManager.SharedInstance);
        }
        else if (word == "tap") Input.Press();
        else if (word == "wait" && hasNumber) number = Math.Max(number, FrameTime);
        else return "Input, one a line: " + string.Join(", ", buttons.Keys) + ", volume V, tap, wait S, quit";
        // Every accepted line runs at least one frame: wait 0.01 is raised to one frame, wait 2
        // runs 120, and a tap pressed just before is seen as anyKeyDown during the first of them.
        Wait(word == "wait" ? number : FrameTime);
        return null;
    }

    public static void Wait(float seconds)
    {
        // The count is seconds over FrameTime rounded to the nearest whole number, halves to even:
        // 0.5 s gives 30 frames, 0.02 s gives 1.2 and so 1, and zero or less gives none.
        for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Reads UIManager's fields by reflection, so SharedInstance must be set and each named field
    /// must exist, be non-public and hold the type asked for, or Get throws.
    /// </summary>
    public static string Screen()
    {
        UIManager ui = UIManager.SharedInstance;
        // The active panels are joined with + in this order by their object names, so two open
        // ones read, for example, [Menu + Settings].
        string[] panels = { "mainMenuScene", "loadingScene", "readyGameScene", "gamePlayScene", "gameOverScene", "settingsScene" };
        AudioSource music = Get<AudioSource>(ui, "musicSrc");
        return string.Format(CultureInfo.InvariantCulture, "[{0}] {1} | health {2:0.00} | final {3} | enemies {4} | music {5:0.00}{6} | banners {7}",
            string.Join(" + ", panels.Select(p => Get<GameObject>(ui, p)).Where(p => p.activeSelf).Select(p => p.name)),
            Get<Text>(ui, "scoreText").text, Get<Image>(ui, "healthbar").fillAmount, Get<Text>(ui, "finalScoreText").text,
            UnityEngine.Object.FindObjectsOfType<EnemyAI>().Length, music.volume, music.isPlaying ? "" : " paused",
            BannerView.shown.Count == 0 ? "none" : string.Join(" ", BannerView.shown));
    }

    static void MainMenu()
    {
        // This runs inside the engine's scene load, which holds back Awake until the whole scene
        // is built, so every field set below is in place before any component wakes.
        var canvas = new GameObject("Canvas");
        UIManager ui = canvas.AddComponent<UIManager>();
        GameObject menu = Child(canvas, "Menu"), loading = Child(canvas, "Loading"), ready = Child(canvas, "Ready"),
            gamePlay = Child(canvas, "GamePlay"), gameOver = Child(canvas, "GameOver"), settings = Child(canvas, "Settings");
        // Only the menu panel stays active; components under the hidden panels do not wake until
        // their panel is shown.
        foreach (GameObject panel in new[] { loading, ready, gamePlay, gameOver, settings }) panel.SetActive(false);

        var score = Child(gamePlay, "Score").AddComponent<Text>();
        score.text = "Score: 0";
        AudioSource music = Child(canvas, "Music").AddComponent<AudioSource>();
        music.Play();
        Set(music.gameObject.AddComponent<SliderPrefs>(), "prefsName", "_sfx");
        GameObject volume = Child(settings, "volume");
        volume.AddComponent<Slider>();
        Set(volume.AddComponent<SliderPrefs>(), "prefsName", "_sfx", "isSlider", true);
        // The buttons are bare objects: Do only checks that one with the word's name is active,
        // then calls the handler itself.
        foreach (string button in new[] { "play", "settings", "rateus", "moregames", "noads" }) Child(menu, button);
        Child(menu, "restore").AddComponent<RestoreButton>();
        Child(ready, "ok");
        Child(settings, "close");

        // Each name must be a field UIManager declares or inherits non-privately; a misspelt one
        // leaves GetField null and Set throws.
        Set(ui, "mainMenuScene", menu, "loadingScene", loading, "gamePlayScene", gamePlay, "gameOverScene", gameOver,
            "settingsScene", settings, "readyGameScene", ready, "scoreText", score, "musicSrc", music,
            "healthbar", Child(gamePlay, "Health").AddComponent<Image>(), "finalScoreText", Child(gameOver, "FinalScore").AddComponent<Text>());

        // Placeholder ad ids, not real ones.
        Set(new GameObject("Ads").AddComponent<AdsManager>(), "videoReward", 10,
            "admobBannerAndroid", "placeholder-banner", "admobInterstitialAndroid", "placeholder-interstitial",
            "chartboostAppIdAndroid", "placeholder-app", "chartboostSignatureAndroid", "placeholder-signature");
    }

    static void Base01()
    {
        // The box is 1 high and centred half a unit down, so the ground's top face lies at y = 0.
        Box(new GameObject("Ground") { tag = "Ground" }, new Vector3(0, -0.5f, 0), new Vector3(500, 1, 500), false);
        for (int i = 0; i < 4; i++)
        {
            // Four waypoints on the corners of a 120 by 120 square: i = 0 gives (-60, 0, -60), 1
            // gives (-60, 0, 60), 2 gives (60, 0, -60), 3 gives (60, 0, 60).
            new GameObject("WayPoint") { tag = "WayPoints" }.transform.position = new Vector3(i < 2 ? -60 : 60, 0, i % 2 == 0 ? -60 : 60);
        }

        var player = new GameObject("Player") { tag = "Player" };
        GameObject hull = Child(player, "Hull");
        hull.tag = "PlayerTank";
        Box(hull, new Vector3(0, 1, 0), new Vector3(4, 2, 6), false);
        Child(player, "SmokePoint", 0, 2, 0);
        Set(player.AddComponent<Player>(), "maxHealth", 100.0f, "fireParticle", Prefab("Smoke"));

        // Prefabs stay out of the scene: nothing on them wakes or is found until Instantiate
        // clones them, with references among their own objects pointing at the clone.
        GameObject bullet = Prefab("Bullet");
        bullet.AddComponent<Rigidbody>();
        Box(bullet, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), true);
        Set(bullet.AddComponent<Bullet>(), "damage", 5.0f);

        GameObject healthPack = Prefab("HealthPack");
        healthPack.AddComponent<BonusPackView>();
        GameObject pack = Child(healthPack, "Pack");
        Set(pack.AddComponent<BonusPack>(), "bonusAmount", 25.0f);
        Box(pack, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);

        var enemies = new List<GameObject>();
        // One prefab per EnemyType value, scaled by the value's number: 0 gives maxHhealth 40 and
        // speed 8, 2 gives 80 and 10.
        foreach (EnemyType type in Enum.GetValues(typeof(EnemyType)))
        {
            GameObject enemy = Prefab("Enemy" + type);
            GameObject turret = Child(enemy, "Turret", 0, 1.5f, 0);
            var body = enemy.AddComponent<Rigidbody>();
            body.mass = 1000;
            body.drag = 5;
            body.useGravity = false;
            Box(enemy, new Vector3(0, 1, 0), new Vector3(4, 2, 6), false);
            var tracks = enemy.AddComponent<TankTracksController>();
            // Each wheel's height equals its radius, so wheels and sprockets reach down to the
            // enemy's own origin, y = 0.
            tracks.leftSmoothWheels = new[] { new smoothWheel { wheel = Child(enemy, "LeftWheel", -2, 0.5f, 0), radius = 0.5f } };
            tracks.rightSmoothWheels = new[] { new smoothWheel { wheel = Child(enemy, "RightWheel", 2, 0.5f, 0), radius = 0.5f } };
            tracks.leftToothedWheels = new[] { new toothedWheel { wheel = Child(enemy, "LeftSprocket", -2, 0.6f, 2.5f), radius = 0.6f, toothCount = 12 } };
            tracks.rightToothedWheels = new[] { new toothedWheel { wheel = Child(enemy, "RightSprocket", 2, 0.6f, 2.5f), radius = 0.6f, toothCount = 12 } };
            Set(enemy.AddComponent<EnemyAI>(), "maxHhealth", 40.0f + 20 * (int)type, "speed", 8.0f + (int)type, "type", type,
                "navigationAgent", enemy.AddComponent<NavMeshAgent>(), "explosion", Prefab("Explosion"), "healthPack", healthPack,
                "barrelBaseTranform", Child(turret, "BarrelBase", 0, 0, 1).transform, "firePrefab", Prefab("MuzzleFire"),
                "bulletPrefab", bullet, "bulletSpawnPoint", Child(turret, "BulletSpawnPoint", 0, 0, 3.5f).transform);
            enemies.Add(enemy);
        }

        // Above the ground; its scale is the spawn area.
        var spawner = new GameObject("Spawner");
        spawner.transform.position = new Vector3(0, 50, 0);
        spawner.transform.localScale = new Vector3(160, 1, 160);
        Set(spawner.AddComponent<EnemySpawnerEndlessMode>(), "enemyPrefabs", enemies.ToArray());

        // The DeathCam tag is on the root, which stays active, while the camera child starts
        // inactive, so its SmoothFollow wakes only once that child is activated.
        GameObject deathCamera = Child(new GameObject("DeathCam") { tag = "DeathCam" }, "Camera", 0, 10, -10);
        deathCamera.AddComponent<SmoothFollow>().target = player.transform;
        deathCamera.SetActive(false);

        foreach (string control in new[] { "Joystick", "FireButton" }) new GameObject(control).tag = "GameController";
    }

    /// <summary>
    /// Children added under a prefab with Child stay out of the scene too, since the engine checks
    /// the flag on the root.
    /// </summary>
    static GameObject Prefab(string name) { return new GameObject(name) { isPrefab = true }; }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        // The parent setter keeps the world pose, so the offset is set afterwards and x, y and z
        // end up relative to the parent.
        child.transform.localPosition = new Vector3(x, y, z);
        return child;
    }

    static void Box(GameObject target, Vector3 center, Vector3 size, bool isTrigger)
    {
        var box = target.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
    }

    // Serialized fields, set before Awake as the engine does when it loads a scene.
    public static void Set(object target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            // Takes name and value pairs; an odd count throws IndexOutOfRangeException, and a
            // field private to a base class is not found, so SetValue is reached through null and
            // throws.
            target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, namesAndValues[i + 1]);
        }
    }

    public static T Get<T>(object target, string name)
    {
        // Only non-public fields are searched, so asking for a public field gives null and a
        // NullReferenceException.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
