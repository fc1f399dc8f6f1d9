namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    // Client for creating and destroying native express ad views and registering 
    // call back hooks for ad events.
    internal interface INativeExpressAdClient {
        // Occurs when an ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Occurs when an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Occurs when an ad is loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Occurs when an ad would present a screen after a click.
        event EventHandler<EventArgs> OnAdOpening;

        // Occurs when the ad being managed has left its application (e.g. 
        // because another app was launched).
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a native express ad view.
        void CreateNativeExpressAdView(String adUnitId, AdSize adSize, AdPosition position);

        // Makes a request to load an ad.
        void LoadAd(AdRequest request);

        // Shows the native express ad view.
        void ShowNativeExpressAdView();

        // Hides the native express ad view.
        void HideNativeExpressAdView();

        // Destroys a native express ad view.
        void DestroyNativeExpressAdView();
    }
}
