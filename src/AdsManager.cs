using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent singleton for every ad network. All ads except rewarded video are skipped once
/// PlayerPrefs "noads" is 1.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public Action<int> OnRewardedVideoCompleted;
    private static AdsManager _instance;

    [Header("Rewarded Video Reward Amount")]
    [SerializeField]
    private int videoReward;

    //Ad settings
    //Android
    [SerializeField]
    [Header("Android Ad Settings")]
    private string admobBannerAndroid = string.Empty;
    [SerializeField]
    private string admobInterstitialAndroid = string.Empty;
    [SerializeField]
    private string unityAdsAndroid = "UNITY_ADS_ANDROID_GAME_ID";
    [SerializeField]
    private string chartboostAppIdAndroid = string.Empty;
    [SerializeField]
    private string chartboostSignatureAndroid = string.Empty;

    //iOS	
    [SerializeField]
    [Header("iOS Ad Settings")]
    private string admobBannerIOS = string.Empty;
    [SerializeField]
    private string admobInterstitialIOS = string.Empty;
    [SerializeField]
    private string unityAdsIOS = "UNITY_ADS_IOS_GAME_ID";
    [SerializeField]
    private string chartboostAppIdIOS = string.Empty;
    [SerializeField]
    private string chartboostSignatureIOS = string.Empty;

    [Header("Unity Ad Settings")]
    [SerializeField]
    private string rewardedVideoZoneID = "rewardedVideoZone";

    private string admobBannerID = string.Empty;
    private string admobInterstitialID = string.Empty;
    private string unityAdsID = string.Empty;
    private string chartboostAppID = string.Empty;
    private string chartboostSignature = string.Empty;

    private BannerView bannerView, bannerViewBottom;
    private InterstitialAd interstitial;

    public static AdsManager SharedInstance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // The first instance is kept across scene loads and later copies are destroyed, so banners
        // and the Chartboost subscription exist only once.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        //Load the relavant Ad IDs according to platform
        InitializeIDs();

        //Cache promotional interstitial ads
        if (PlayerPrefs.GetInt("noads", 0) == 0)
        {
            CacheCrossPromoInterstitial();
        }

        //Load Ad banners only if ads removal IAP is not purchased.
        if (PlayerPrefs.GetInt("noads", 0) == 0)
        {
            // Top and bottom banners share one AdMob unit ID and are both requested up front.
            bannerView = new BannerView(admobBannerID, AdSize.Banner, AdPosition.Top);
            AdRequest requestBanner = new AdRequest.Builder().Build();
            bannerView.LoadAd(requestBanner);

            bannerViewBottom = new BannerView(admobBannerID, AdSize.Banner, AdPosition.Bottom);
            AdRequest requestBannerBottom = new AdRequest.Builder().Build();
            bannerViewBottom.LoadAd(requestBannerBottom);
            // Hides the bottom banner (top == false), leaving only the top banner visible after
            // loading.
            HideBanner(false);

            //Create admob interstitials
            interstitial = new InterstitialAd(admobInterstitialID);
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }

        //Initialize Unity Ads
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(unityAdsID);
        }

        // initialize Chartboost
        Prime31.Chartboost.init(chartboostAppID, chartboostSignature, chartboostAppID, chartboostSignature, true);

        // load the ads
        CacheInterstitialAds();
    }

    void OnEnable()
    {
        // The Chartboost event is static, so the handler is attached on enable and detached on
        // disable. Otherwise a disabled or destroyed manager would still be called.
        Prime31.Chartboost.didCompleteRewardedVideoEvent += OnChartboostRewardedVideoCompleted;
    }

    void OnDisable()
    {
        Prime31.Chartboost.didCompleteRewardedVideoEvent -= OnChartboostRewardedVideoCompleted;
    }

    public void ShowBanner(bool top)
    {
        if (top && bannerView != null)
        {
            bannerView.Show();
        }
        else if (!top && bannerViewBottom != null)
        {
            bannerViewBottom.Show();
        }
    }

    public void HideBanner(bool top)
    {
        if (top && bannerView != null)
        {
            bannerView.Hide();
        }
        else if (!top && bannerViewBottom != null)
        {
            bannerViewBottom.Hide();
        }
    }

    public void DestoryBanner(bool top)
    {
        if (top && bannerView != null)
        {
            bannerView.Hide();
            bannerView.Destroy();
        }
        else if (!top && bannerViewBottom != null)
        {
            bannerViewBottom.Hide();
            bannerViewBottom.Destroy();
        }
    }

    /// <summary>
    /// This methods caches all the available
    ///  int erstitial Ads (admob, unity ads, chartboost). These would be called at the start and 
    /// the end of every game.
    /// </summary>
    public void CacheInterstitialAds()
    {
        // Only the value 1 blocks caching. Start instead checks for 0.
        if (PlayerPrefs.GetInt("noads", 0) == 1)
        {
            return;
        }
        // Each call builds a new InterstitialAd and replaces the reference, so only the latest
        // request can be shown.
        interstitial = new InterstitialAd(admobInterstitialID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        //Unity Ads get cached automatically

        //Cache Chartboost Ad
        Prime31.Chartboost.cacheInterstitial("None");
    }

    /// <summary>
    /// Shows a single interstitial ad depending on which is
    /// cached in place. Order of preference is Admob->Chartboost
    /// </summary>
    public void ShowInterstitialAds()
    {
        if (PlayerPrefs.GetInt("noads", 0) == 1)
        {
            return;
        }
        // AdMob is preferred and Chartboost is the fallback. If neither has an ad loaded, nothing
        // is shown.
        if (this.interstitial != null && this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else if (Prime31.Chartboost.hasCachedInterstitial("None"))
        {
            Prime31.Chartboost.showInterstitial("None");
        }

        // Re-requests ads after every attempt, whether or not one was shown.
        CacheInterstitialAds();
    }

    /// <summary>
    /// Shows more games to the player.
    /// </summary>
    public void ShowMoreGames()
    {
        Prime31.Chartboost.showMoreApps("None");

        //Cache more games interstitial as well
        Prime31.Chartboost.cacheMoreApps("None");
    }

    /// <summary>
    /// Shows an interstitial video ad by priority order of Unity Ads>Chartboost
    /// If ads are not available then show a regular interstitial ad
    /// </summary>
    public void ShowVideoInterstitialAds()
    {
        if (PlayerPrefs.GetInt("noads", 0) == 1)
        {
            return;
        }
        bool isAdShown = false;

        // Unity Ads comes first here, using the default placement rather than the rewarded zone.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
            isAdShown = true;
        }
        else if (Prime31.Chartboost.hasCachedInterstitial("None"))
        {
            Prime31.Chartboost.showInterstitial("None");
            isAdShown = true;
        }

        //Cache the ads afterwards
        Prime31.Chartboost.cacheInterstitial("None");

        //If ad was not shown then display an interstitial ad
        if (!isAdShown)
        {
            // Falls back to the regular interstitial chain, which checks "noads" again and
            // re-caches.
            ShowInterstitialAds();
        }
    }
    /// <summary>
    /// Shows a rewarded video ad and rewards the players after completion
    /// depending upon which of the rewarded video ad is available.
    /// Order of preference is Unity Ads>Chartboost
    /// </summary>
    /// <returns>Is Reward Ad Shown</returns>
    public bool ShowRewardedVideoAds()
    {
        // Not gated by "noads", so rewarded videos stay available after ad removal is bought.
        bool isAdShown = false;

        //Show Unity Ad first
        if (Advertisement.IsReady(rewardedVideoZoneID))
        {
            ShowOptions rewardedVideoOptions = new ShowOptions();
            rewardedVideoOptions.resultCallback = OnUnityRewardedVideoShown;
            // The outcome arrives later in OnUnityRewardedVideoShown. The return value only means
            // a video was started, not that it was watched.
            Advertisement.Show(rewardedVideoZoneID, rewardedVideoOptions);
            isAdShown = true;
        }
        //Show Chartboost Ad
        else if (Prime31.Chartboost.hasCachedRewardedVideo("None"))
        {
            Prime31.Chartboost.showRewardedVideo("None");
            isAdShown = true;
        }

        // The Chartboost rewarded video is re-cached on every call, even when Unity Ads was used.
        Prime31.Chartboost.cacheRewardedVideo("None");

        return isAdShown;
    }

    public void CacheCrossPromoInterstitial()
    {

    }

    public void ShowCrossPromoInterstitial()
    {

    }

    /// <summary>
    /// Triggers the OnRewardedVideoCompleted event with a rewards to the player after a 
    /// rewarded video is completed.
    /// </summary>
    /// <param name="reward">Reward for completing video;  value specified in inspector</param>
    void VideoWatchedCompletely(int reward)
    {
        // With no listener attached, the reward is dropped.
        if (OnRewardedVideoCompleted != null)
        {
            OnRewardedVideoCompleted(reward);
        }
    }

    /// <summary>
    /// The amount passed by Chartboost is ignored. The inspector value is paid, so both networks
    /// reward the same.
    /// </summary>
    void OnChartboostRewardedVideoCompleted(int reward)
    {
        VideoWatchedCompletely(videoReward);
        Time.timeScale = 1f;
    }

    void OnChartboostRewardedVideoFinished(string arg1, string arg2)
    {
        Time.timeScale = 1f;
    }

    void OnUnityRewardedVideoShown(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                VideoWatchedCompletely(videoReward);
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
        // Time scale goes back to 1 on every result, including skipped and failed videos.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Copies the Android settings, and on iOS the iOS settings over them.
    /// </summary>
    void InitializeIDs()
    {
        admobBannerID = admobBannerAndroid;
        admobInterstitialID = admobInterstitialAndroid;
        unityAdsID = unityAdsAndroid;
        chartboostAppID = chartboostAppIdAndroid;
        chartboostSignature = chartboostSignatureAndroid;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            admobBannerID = admobBannerIOS;
            admobInterstitialID = admobInterstitialIOS;
            unityAdsID = unityAdsIOS;
            chartboostAppID = chartboostAppIdIOS;
            chartboostSignature = chartboostSignatureIOS;
        }
    }
}
