using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GoogleMobileAds.Api;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads MainMenu afresh through the start and presses its buttons as a user does.
public class GameTests : IDisposable
{
    /// <summary>
    /// Collects everything the game logs; console keeps the real writer so Dispose can put it back.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameTests()
    {
        // This runs before Load so that start-up messages, such as the store report that the first
        // test looks for, are captured.
        Console.SetOut(log);
        // A fixed file in the temp folder, deleted so that every test starts with no saved volume
        // and no noads flag; Load also drops the stub's cached values, which are read from the
        // file only once.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-PlayerPrefs.txt");
        File.Delete(PlayerPrefs.path);
        Load();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // Application.platform is static, so a test that switched to iPhone would otherwise leak
        // that platform into the next test's Load.
        Application.platform = RuntimePlatform.Android;
    }

    // The engine and the stand-ins start over, as a new run of the program would.
    void Load()
    {
        // The list is copied first because destroying objects can change the collection being
        // walked.
        foreach (GameObject g in Engine.objects.ToList()) Engine.DestroyNow(g);
        Engine.coroutines.Clear();
        PlayerPrefs.values = null;
        BannerView.shown.Clear();
        Advertisement.gameId = Chartboost.appId = null;
        Chartboost.cached.Clear();
        IAP.pays = false;
        // A fixed seed makes whatever the game draws from UnityEngine.Random repeat on every run,
        // which the exact wave lists and the drop range below rely on.
        UnityEngine.Random.InitState(1);
        Start.Begin();
    }

    /// <summary>
    /// Returns the log written since the last call and empties it; tests call it and ignore the
    /// result to throw away earlier output before the step they check.
    /// </summary>
    string Said()
    {
        string said = log.ToString();
        log.GetStringBuilder().Clear();
        return said;
    }

    /// <summary>
    /// Presses play and waits out the loading, which leaves the game on its Ready panel.
    /// </summary>
    static void Play()
    {
        Start.Do("play");
        Start.Wait(1.5f);
    }

    /// <summary>
    /// Indexes enemyPrefabs by the enum value, so the spawner's array must list its prefabs in
    /// EnemyType order.
    /// </summary>
    static GameObject Spawn(EnemyType type, Vector3 at)
    {
        var prefabs = Start.Get<GameObject[]>(Object.FindObjectOfType<EnemySpawnerEndlessMode>(), "enemyPrefabs");
        return Object.Instantiate(prefabs[(int)type], at, Quaternion.identity);
    }

    /// <summary>
    /// Matches exact names, so checks for instantiated prefabs include the (Clone) suffix.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name); }

    [Fact]
    public void StartShowsTheMenuAsksTheStoreAndCachesAds()
    {
        // Fields in order: panel, live score, health fraction, final-score text, enemy count,
        // music volume (with paused when it is), and banner position; the empty final-score text
        // leaves the double space.
        Assert.Equal("[Menu] Score: 0 | health 1.00 | final  | enemies 0 | music 1.00 | banners Top", Start.Screen());
        Assert.Contains("Store started", Said());
        Assert.True(Start.Get<InterstitialAd>(AdsManager.SharedInstance, "interstitial").IsLoaded());
        Assert.True(Advertisement.IsReady());
        Assert.True(Chartboost.hasCachedInterstitial("None"));

        // Loading again on iPhone makes AdsManager take the iOS Unity Ads id.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Load();
        Assert.Equal("UNITY_ADS_IOS_GAME_ID", Start.Get<string>(AdsManager.SharedInstance, "unityAdsID"));
    }

    [Fact]
    public void PlayLoadsTheBaseThenTheReadyPanel()
    {
        // Right after play, the loading panel shows while a full-screen ad from one of two
        // networks runs.
        Start.Do("play");
        Assert.StartsWith("[Loading]", Start.Screen());
        Assert.Matches("Unity Ads video shown|AdMob interstitial shown", Said());
        // After 1.5 s the Ready panel shows, with the music at 0 and paused and the banner moved
        // to the bottom.
        Start.Wait(1.5f);
        Assert.Equal("[Ready] Score: 0 | health 1.00 | final  | enemies 0 | music 0.00 paused | banners Bottom", Start.Screen());
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public async Task ReadyOkStartsWavesWithOneEnemyAliveOnTheGroundUntilItDies()
    {
        Play();
        Start.Do("ok");
        Assert.StartsWith("[GamePlay]", Start.Screen());
        var spawner = Object.FindObjectOfType<EnemySpawnerEndlessMode>();
        spawner.StartGeneratingEnemies();
        // After 2.1 s the first wave has begun, and its first enemy stands at ground height within
        // 80 of x = 0.
        Start.Wait(2.1f);
        Assert.Equal(1, Start.Get<short>(spawner, "currentWaveNumber"));
        EnemyAI first = Object.FindObjectOfType<EnemyAI>();
        Assert.Equal(0, first.transform.position.y, 3);
        Assert.InRange(Math.Abs(first.transform.position.x), 0, 80);
        // Five more seconds still leave one enemy, because wave one's concurrent limit is 1 (the
        // first entry of limits below).
        Start.Wait(5);
        Assert.Single(Object.FindObjectsOfType<EnemyAI>());
        // A kill lets the second of wave one's two enemies in within 1.6 s; the destroyed first
        // enemy then tests false through Unity's overloaded bool conversion.
        first.OnEnemyHit(1000);
        Start.Wait(1.6f);
        Assert.Single(Object.FindObjectsOfType<EnemyAI>());
        Assert.False(first);

        // Off the ground a spawn is skipped, and the frames go on.
        spawner.transform.position = new Vector3(1000, 50, 1000);
        Object.FindObjectOfType<EnemyAI>().OnEnemyHit(1000);
        // This runs on a worker with a 10 s cap, so if skipped spawns ever stopped the frames, the
        // test would fail instead of hanging.
        await Task.Run(() => Start.Wait(4)).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Empty(Object.FindObjectsOfType<EnemyAI>());
    }

    [Fact]
    public void WavesGrowByTheSteppedMultipliersAndUnlockAPrefabEveryTwoWaves()
    {
        Play();
        var spawner = Object.FindObjectOfType<EnemySpawnerEndlessMode>();
        // With both delays at zero a wave can end within a frame, so killing each enemy as soon as
        // it appears steps through up to 14 waves within 2000 frames.
        Start.Set(spawner, "waveDelay", 0.0f);
        Start.Set(spawner, "spawnDelay", 0.0f);
        Start.Do("ok");
        var totals = new List<int>();
        var limits = new List<int>();
        var firstWave = new Dictionary<EnemyType, int>();
        for (int frame = 0; frame < 2000 && totals.Count < 14; frame++)
        {
            Start.Wait(Start.FrameTime);
            short wave = Start.Get<short>(spawner, "currentWaveNumber");
            // A wave's numbers are read on the first frame that shows its wave number, so wave n
            // lands at index n - 1.
            if (totals.Count < wave)
            {
                totals.Add(Start.Get<int>(spawner, "maxEnemyCount"));
                limits.Add(Start.Get<int>(spawner, "concurrentEnemyCount"));
            }
            foreach (EnemyAI enemy in Object.FindObjectsOfType<EnemyAI>())
            {
                EnemyType type = Start.Get<EnemyType>(enemy, "type");
                if (!firstWave.ContainsKey(type)) firstWave[type] = wave;
                enemy.OnEnemyHit(1000);
            }
        }
        // These are the exact totals and concurrent limits for waves 1 to 14, so any change to how
        // a wave's counts are stepped up shows here.
        Assert.Equal(new[] { 2, 3, 4, 6, 9, 12, 16, 22, 28, 35, 39, 44, 49, 52 }, totals);
        Assert.Equal(new[] { 1, 1, 2, 2, 3, 4, 6, 8, 10, 12, 13, 15, 17, 18 }, limits);
        Assert.Equal(4, firstWave.Count);
        // The type with value k must first appear in wave 2k or 2k + 1, and value 0 in wave 1; for
        // example, value 3 must first appear in wave 6 or 7.
        foreach (var first in firstWave) Assert.InRange(first.Value, Math.Max(1, 2 * (int)first.Key), 2 * (int)first.Key + 1);
    }

    [Fact]
    public void EnemyRoamsChasesLooksAndFiresByDistance()
    {
        Play();
        var player = Object.FindObjectOfType<Player>();
        GameObject enemy = Spawn(EnemyType.Mild, new Vector3(0, 0, 100));
        var ai = enemy.GetComponent<EnemyAI>();
        // With the player far from the enemy, the enemy roams: it moves but does not follow.
        Start.Wait(1);
        Assert.False(Start.Get<bool>(ai, "m_isFollowing"));
        Assert.NotEqual(new Vector3(0, 0, 100), enemy.transform.position);

        // At 70 it follows but holds its fire.
        player.transform.position = enemy.transform.position + new Vector3(0, 0, -70);
        Start.Wait(0.1f);
        Assert.True(Start.Get<bool>(ai, "m_isFollowing"));
        Assert.Equal(0, Count("MuzzleFire(Clone)"));

        // At 50 it fires within one frame; the bullet flies at 250, and one second at the enemy's
        // current velocity would still leave it more than 50 from the player.
        player.transform.position = enemy.transform.position + new Vector3(0, 0, -50);
        Start.Wait(Start.FrameTime);
        Assert.Equal(1, Count("MuzzleFire(Clone)"));
        Assert.Equal(250, Object.FindObjectOfType<Bullet>().GetComponent<Rigidbody>().velocity.magnitude, 1);
        Assert.True(Vector3.Distance(player.transform.position, enemy.transform.position + enemy.GetComponent<Rigidbody>().velocity) > 50);

        // At 15 it stops and only aims. Another shot does not come within a second of the first,
        // but does come 3.1 s later, and it takes some of the player's health.
        player.transform.position = enemy.transform.position + new Vector3(0, 0, -15);
        Start.Wait(1);
        Vector3 stopped = enemy.transform.position;
        Assert.True(Start.Get<bool>(ai, "m_isLookOnlyMode"));
        Assert.Equal(1, Count("MuzzleFire(Clone)"));
        Start.Wait(3.1f);
        Assert.Equal(2, Count("MuzzleFire(Clone)"));
        Assert.DoesNotContain("health 1.00", Start.Screen());

        // With the player dead the enemy stays still and fires no more, yet its first child keeps
        // aiming, so that a point 50 along that child's forward lies within 2 of the player.
        player.transform.position = stopped + new Vector3(50, 0, 0);
        player.isPlayerAlive = false;
        Start.Wait(5);
        Assert.Equal(stopped, enemy.transform.position);
        Assert.Equal(2, Count("MuzzleFire(Clone)"));
        Transform turret = enemy.transform.GetChild(0);
        Assert.True(Vector3.Distance(turret.position + turret.forward * 50, player.transform.position) < 2);

        // At 90 it leaves both follow and look-only modes and roams away again.
        player.transform.position = stopped + new Vector3(0, 0, -90);
        Start.Wait(1);
        Assert.False(Start.Get<bool>(ai, "m_isFollowing") || Start.Get<bool>(ai, "m_isLookOnlyMode"));
        Assert.NotEqual(stopped, enemy.transform.position);
    }

    [Fact]
    public void EnemyDeathScoresByTypeExplodesAndSometimesDropsAHealthPack()
    {
        Play();
        var scores = new List<string>();
        foreach (EnemyType type in Enum.GetValues(typeof(EnemyType)))
        {
            var ai = Spawn(type, new Vector3(0, 0, 300)).GetComponent<EnemyAI>();
            string before = Start.Screen();
            // A hit of 10 changes nothing on screen and 1000 kills. Scores add up in enum order as
            // 65, then +80, +100 and +125.
            ai.OnEnemyHit(10);
            Assert.Equal(before, Start.Screen());
            ai.OnEnemyHit(1000);
            scores.Add(Start.Screen().Split('|')[0]);
        }
        Assert.Equal(new[] { "[Ready] Score: 65 ", "[Ready] Score: 145 ", "[Ready] Score: 245 ", "[Ready] Score: 370 " }, scores);
        Assert.Equal(4, Count("Explosion(Clone)"));
        // A Pro's own bullet, placed 1 above it, hits it on the first frame, lowers its health to
        // 95 and is destroyed; the enemy survives the next frame while the four earlier enemies
        // are gone.
        var shot = Spawn(EnemyType.Pro, new Vector3(0, 0, 300)).GetComponent<EnemyAI>();
        Object.Instantiate(Start.Get<GameObject>(shot, "bulletPrefab"), shot.transform.position + Vector3.up, Quaternion.identity);
        Start.Wait(Start.FrameTime);
        Assert.Equal(95, Start.Get<float>(shot, "m_health"));
        Assert.Null(Object.FindObjectOfType<Bullet>());
        Start.Wait(Start.FrameTime);
        Assert.Single(Object.FindObjectsOfType<EnemyAI>());

        // Over the 30 kills so far, the seeded drops must leave between 5 and 15 health packs.
        for (int i = 0; i < 26; i++) Spawn(EnemyType.Mild, new Vector3(0, 0, 300)).GetComponent<EnemyAI>().OnEnemyHit(1000);
        Assert.InRange(Count("HealthPack(Clone)"), 5, 15);
    }

    [Fact]
    public void PlayerDeathShowsGameOverWithTheFinalScoreAndOrbitsTheDeathCamera()
    {
        Play();
        Start.Do("ok");
        var player = Object.FindObjectOfType<Player>();
        // Medium scores 80, and a 40 hit vibrates and leaves 0.60, so full health is 100.
        player.AddScore(EnemyType.Medium);
        player.OnPlayerHit(40);
        Assert.Contains("Vibrates", Said());
        Assert.StartsWith("[GamePlay] Score: 80 | health 0.60", Start.Screen());
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("GameController"));

        // The 60 hit empties health; the 5 hit after death must not make a second smoke, and every
        // GameController-tagged object is gone.
        player.OnPlayerHit(60);
        player.OnPlayerHit(5);
        Assert.False(player.isPlayerAlive);
        Assert.Equal(1, Count("Smoke(Clone)"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("GameController"));
        Assert.Matches("Unity Ads video shown|AdMob interstitial shown", Said());
        Start.Wait(1.5f);
        // After 1.5 s the GameOver panel shows: the live score is back to 0, the final field holds
        // 80, the music is at 1 and the banner is at the top.
        Assert.Equal("[GameOver] Score: 0 | health 1.00 | final Score: 80 | enemies 0 | music 1.00 | banners Top", Start.Screen());
        Transform camera = GameObject.FindGameObjectWithTag("DeathCam").transform.GetChild(0);
        Vector3 before = camera.position;
        // The camera moves within a second, yet its forward, stretched to its distance from the
        // player, ends within 0.1 of the player, so it keeps facing the player as it circles.
        Start.Wait(1);
        Assert.NotEqual(before, camera.position);
        Assert.True(Vector3.Distance(camera.position + camera.forward * Vector3.Distance(camera.position, player.transform.position), player.transform.position) < 0.1f);
    }

    [Fact]
    public void TapAfterGameOverReturnsToTheMenuWithOneOfEachManagerAndPlayWorksAgain()
    {
        Play();
        Start.Do("ok");
        Object.FindObjectOfType<Player>().OnPlayerHit(1000);
        // A tap and 0.1 s return to the menu with the player gone and a single UIManager and
        // AdsManager, and play reaches Ready again.
        Start.Do("tap");
        Start.Wait(0.1f);
        Assert.StartsWith("[Menu]", Start.Screen());
        Assert.Null(Object.FindObjectOfType<Player>());
        Assert.Single(Object.FindObjectsOfType<UIManager>());
        Assert.Single(Object.FindObjectsOfType<AdsManager>());
        Play();
        Assert.StartsWith("[Ready]", Start.Screen());
        Assert.NotNull(Object.FindObjectOfType<Player>());
    }

    [Fact]
    public void HealthPackSpinsAndHealsUpToTheMaximumWhenPickedUp()
    {
        Play();
        var player = Object.FindObjectOfType<Player>();
        player.OnPlayerHit(40);
        // The pack prefab comes from the EnemyAI on the first enemy prefab.
        var prefab = Start.Get<GameObject>(Start.Get<GameObject[]>(Object.FindObjectOfType<EnemySpawnerEndlessMode>(), "enemyPrefabs")[0].GetComponent<EnemyAI>(), "healthPack");
        GameObject pack = Object.Instantiate(prefab, new Vector3(30, 0, 0), Quaternion.identity);
        // Placed 30 away, it reads a yaw of 90 degrees after 1.5 s and does not heal from a
        // distance.
        Start.Wait(1.5f);
        Assert.Equal(90, pack.transform.rotation.eulerAngles.y, 1);
        Assert.Contains("health 0.60", Start.Screen());

        // Touching the player heals 25, from 0.60 to 0.85, and removes the pack.
        pack.transform.position = player.transform.position;
        Start.Wait(Start.FrameTime);
        Assert.Contains("health 0.85", Start.Screen());
        Assert.False(pack);
        // A second pack would reach 1.10 but stops at the maximum, which the 10 hit that then
        // reads 0.90 proves.
        Object.Instantiate(prefab, player.transform.position, Quaternion.identity);
        Start.Wait(Start.FrameTime);
        player.OnPlayerHit(10);
        Assert.Contains("health 0.90", Start.Screen());
    }

    [Fact]
    public void SettingsVolumeIsSavedFollowedByTheMusicAndUsedWhenItComesBack()
    {
        Start.Do("settings");
        Assert.StartsWith("[Menu + Settings]", Start.Screen());
        // The slider value is saved under _sfx at once, and the music volume follows it.
        Start.Do("volume 0.4");
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("_sfx", 1));
        Assert.Contains("music 0.40", Start.Screen());
        Said();
        // Closing the settings panel shows a full-screen ad.
        Start.Do("close");
        Assert.StartsWith("[Menu]", Start.Screen());
        Assert.Matches("Unity Ads video shown|AdMob interstitial shown", Said());

        // After a later game over, the music returns to the saved 0.4 instead of the 1.00 a fresh
        // game over shows.
        Play();
        Start.Do("ok");
        Object.FindObjectOfType<Player>().OnPlayerHit(1000);
        Start.Wait(1.5f);
        Assert.InRange(Start.Get<AudioSource>(UIManager.SharedInstance, "musicSrc").volume, 0.4f, 0.42f);
    }

    [Fact]
    public void RemovingAdsTakesAPaymentThenSkipsAllButRewardedVideo()
    {
        // With payments failing, nothing is stored and the top banner stays.
        Start.Do("noads");
        Assert.Contains("not paid", Said());
        Assert.Equal(0, PlayerPrefs.GetInt("noads", 0));
        Assert.EndsWith("banners Top", Start.Screen());

        // A paid purchase stores noads as 1 and removes the banner.
        IAP.pays = true;
        Start.Do("noads");
        Assert.Equal(1, PlayerPrefs.GetInt("noads", 0));
        Assert.EndsWith("banners none", Start.Screen());
        AdsManager ads = AdsManager.SharedInstance;
        Said();
        // With noads set, interstitials, video interstitials and banners show nothing, while
        // rewarded video still plays through Unity Ads.
        ads.ShowInterstitialAds();
        ads.ShowVideoInterstitialAds();
        ads.ShowBanner(true);
        Assert.DoesNotContain("shown", Said());
        Assert.True(ads.ShowRewardedVideoAds());
        Assert.Contains("Unity Ads video shown", Said());
        // The flag survives a reload, so no banner comes back and no Chartboost ad is cached at
        // start.
        Load();
        Assert.EndsWith("banners none", Start.Screen());
        Assert.False(Chartboost.hasCachedInterstitial("None"));
    }

    [Fact]
    public void RestoreButtonHidesItselfAndRestoreDoesNothing()
    {
        // The restore control is not on screen, and calling its handler directly changes neither
        // the flag nor the banner.
        Assert.Equal("restore is not on screen", Start.Do("restore"));
        UIManager.SharedInstance.OnRestorePressed();
        Assert.Equal(0, PlayerPrefs.GetInt("noads", 0));
        Assert.EndsWith("banners Top", Start.Screen());
    }

    [Fact]
    public void RateUsOpensTheStorePageAndMoreGamesShowsChartboostMoreApps()
    {
        // On Android, rate us opens the game's store page.
        Start.Do("rateus");
        Assert.Contains("Opens https://play.google.com/store/apps/details?id=", Said());
        Start.Do("moregames");
        Assert.Contains("Chartboost more apps shown", Said());
    }

    [Fact]
    public void FullScreenAdsFallBackThroughTheNetworks()
    {
        AdsManager ads = AdsManager.SharedInstance;
        Said();
        // AdMob comes first; with an empty AdMob id and a fresh cache, the interstitial falls to
        // Chartboost.
        ads.ShowInterstitialAds();
        Assert.Contains("AdMob interstitial shown", Said());
        Start.Set(ads, "admobInterstitialID", "");
        ads.CacheInterstitialAds();
        ads.ShowInterstitialAds();
        Assert.Contains("Chartboost interstitial shown", Said());

        // Video interstitials go to Unity Ads, and to Chartboost once Unity Ads has no game id.
        ads.ShowVideoInterstitialAds();
        Assert.Contains("Unity Ads video shown", Said());
        Advertisement.gameId = null;
        ads.ShowVideoInterstitialAds();
        Assert.Contains("Chartboost interstitial shown", Said());
        // Chartboost's cache is cleared before and after recaching AdMob, so that when the video
        // interstitial falls past both, AdMob is what shows.
        Chartboost.cached.Clear();
        Start.Set(ads, "admobInterstitialID", "placeholder-interstitial");
        ads.CacheInterstitialAds();
        Chartboost.cached.Clear();
        ads.ShowVideoInterstitialAds();
        Assert.Contains("AdMob interstitial shown", Said());
    }

    [Fact]
    public void RewardedVideoPaysTheInspectorRewardAndBannersFollowTheCalls()
    {
        AdsManager ads = AdsManager.SharedInstance;
        var rewards = new List<int>();
        ads.OnRewardedVideoCompleted += rewards.Add;
        // Each rewarded video sets timeScale back to 1 and pays 10 through
        // OnRewardedVideoCompleted, whether Unity Ads shows it or, with no game id, Chartboost.
        Time.timeScale = 0;
        Assert.True(ads.ShowRewardedVideoAds());
        Assert.Equal(1, Time.timeScale);
        Advertisement.gameId = null;
        Time.timeScale = 0;
        Assert.True(ads.ShowRewardedVideoAds());
        Assert.Contains("Chartboost rewarded video shown", Said());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { 10, 10 }, rewards);

        // The start-up banner is Top and ShowBanner(false) adds Bottom. After HideBanner(true) and
        // DestoryBanner(false) none are left, and a further ShowBanner(false) adds nothing.
        ads.ShowBanner(false);
        Assert.Equal(new[] { AdPosition.Top, AdPosition.Bottom }, BannerView.shown);
        ads.HideBanner(true);
        ads.DestoryBanner(false);
        ads.ShowBanner(false);
        Assert.Empty(BannerView.shown);
    }

    [Fact]
    public void StoreStartsOnlyWithAndroidSkusAndKeyAndReportsPurchases()
    {
        IAPManager store = IAPManager.SharedInstance;
        int started = 0;
        var results = new List<string>();
        store.OnIAPInitialized += () => started++;
        store.OnProductPurchased += (id, paid, error, consumable) => results.Add(id + " " + paid + " " + (error != "") + " " + consumable);
        // On Android, an empty Android list or an empty key starts nothing.
        store.InitIAP(new List<string> { "ios.sku" }, new List<string>(), "key");
        store.InitIAP(new List<string> { "ios.sku" }, new List<string> { "android.sku" }, "");
        Assert.Equal(0, started);
        Said();
        // With both present the store starts once and logs the Android SKU.
        store.InitIAP(new List<string> { "ios.sku" }, new List<string> { "android.sku" }, "key");
        Assert.Equal(1, started);
        Assert.Contains("android.sku", Said());

        // Each result is id, paid, whether error text came, and consumable: the unpaid consumable
        // fails with an error, and the paid noads succeeds without one.
        store.PurchaseConsumableItem("coins");
        IAP.pays = true;
        store.PurchaseNonConsumableItem("noads");
        Assert.Equal(new[] { "coins False True True", "noads True False False" }, results);
    }

    [Fact]
    public void TrackWheelsTurnByTheDistanceOverTheirCircumference()
    {
        Play();
        var tracks = Spawn(EnemyType.Mild, new Vector3(0, 0, 300)).GetComponent<TankTracksController>();
        Start.Wait(Start.FrameTime);
        // leftSpeed / 60 is the distance for one frame, and a wheel turns that distance over its
        // circumference times 360 degrees; with leftSpeed 6, a smooth wheel of radius 0.5 turns
        // 0.1 / 3.1416 × 360 ≈ 11.46 degrees, and the toothed wheels have radius 0.6.
        float speed = tracks.leftSpeed / 60;
        Assert.Equal(speed / (Mathf.PI * 2 * 0.5f) * 360, tracks.leftSmoothWheels[0].wheel.transform.localRotation.eulerAngles.x, 2);
        Assert.Equal(speed / (Mathf.PI * 2 * 0.6f) * 360, tracks.rightToothedWheels[0].wheel.transform.localRotation.eulerAngles.x, 2);
        // With negativeDir the next frame turns the wheel back by the same amount, to 0 mod 360.
        tracks.direction = trackDirectionAdjust.negativeDir;
        Start.Wait(Start.FrameTime);
        Assert.Equal(0, tracks.leftSmoothWheels[0].wheel.transform.localRotation.eulerAngles.x % 360, 2);
    }
}
