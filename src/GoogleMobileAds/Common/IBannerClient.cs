namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    // Client for creating and destroying banner views and registering 
    // call back hooks for banner events.
    internal interface IBannerClient
    {
        // Occurs when an ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Occurs when an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Occurs when an ad is loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Occurs when an ad would present a screen after a click.
        event EventHandler<EventArgs> OnAdOpening;

        // Occurs when the banner created by this client has left its 
        // application (e.g. because another app was launched).
        event EventHandler<EventArgs> OnAdLeavingApplication; 

        // Creates a banner view.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Makes a request to load an ad.
        void LoadAd(AdRequest request);

        // Shows the banner view.
        void ShowBannerView();
        
        // Hides the banner view.
        void HideBannerView();

        // Destroys a banner view.
        void DestroyBannerView();
    }
}
