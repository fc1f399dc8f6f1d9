// Stand-ins for the ad SDKs (AdMob, Unity Ads, Chartboost), which cannot run here: no network; an ad
// loads when it has an id, and what is shown is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        // The banners on screen.
        public static readonly List<AdPosition> shown = new List<AdPosition>();

        readonly string adUnitId;
        readonly AdPosition position;
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        // A loaded banner shows at once.
        public void LoadAd(AdRequest request)
        {
            // Loading succeeds at once from the id alone, with no request sent and no event
            // raised; the AdMob SDK loads over the network and reports success or failure later.
            loaded = adUnitId != "";
            Show();
        }

        public void Show()
        {
            if (!loaded || shown.Contains(position)) return;
            shown.Add(position);
            Debug.Log("AdMob banner shown: " + position);
        }

        public void Hide()
        {
            if (shown.Remove(position)) Debug.Log("AdMob banner hidden: " + position);
        }

        public void Destroy()
        {
            Hide();
            loaded = false;
            Debug.Log("AdMob banner destroyed: " + position);
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = adUnitId != ""; }

        public bool IsLoaded() { return loaded; }

        // A shown interstitial is used up.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob interstitial shown");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static string gameId;

        public static bool isSupported { get { return Application.platform == RuntimePlatform.Android; } }

        public static void Initialize(string appId) { gameId = appId; }

        // The stand-in has no placements: every one is ready once initialized.
        public static bool IsReady(string placementId = null) { return !string.IsNullOrEmpty(gameId); }

        public static void Show() { Show(null, null); }

        // The video plays to the end.
        public static void Show(string zoneId, ShowOptions options)
        {
            if (!IsReady()) return;
            Debug.Log("Unity Ads video shown" + (zoneId == null ? "" : ": " + zoneId));
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace Prime31
{
    public static class Chartboost
    {
        internal static string appId;
        internal static readonly HashSet<string> cached = new HashSet<string>();

        public static event Action<int> didCompleteRewardedVideoEvent;

        public static void init(string appId, string appSignature, string iosAppId, string iosAppSignature, bool shouldRequestInterstitialsInFirstSession)
        {
            Chartboost.appId = appId;
        }

        public static void cacheInterstitial(string location) { Cache("interstitial", location); }
        public static bool hasCachedInterstitial(string location) { return cached.Contains("interstitial " + location); }
        public static void showInterstitial(string location) { Show("interstitial", location); }
        public static void cacheMoreApps(string location) { Cache("more apps", location); }
        public static void showMoreApps(string location) { Show("more apps", location); }
        public static void cacheRewardedVideo(string location) { Cache("rewarded video", location); }
        public static bool hasCachedRewardedVideo(string location) { return cached.Contains("rewarded video " + location); }

        public static void showRewardedVideo(string location)
        {
            // The completion event fires right away with 0 whenever an app id was set, cached or
            // not; Chartboost raises it only after the user has watched the video.
            if (Show("rewarded video", location) && didCompleteRewardedVideoEvent != null) didCompleteRewardedVideoEvent(0);
        }

        // Caching works after init with an app id.
        static void Cache(string kind, string location)
        {
            if (!string.IsNullOrEmpty(appId)) cached.Add(kind + " " + location);
        }

        // A shown ad is used up.
        static bool Show(string kind, string location)
        {
            if (string.IsNullOrEmpty(appId)) return false;
            cached.Remove(kind + " " + location);
            Debug.Log("Chartboost " + kind + " shown: " + location);
            return true;
        }
    }
}
