  namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    /// <summary>
    /// Client for loading custom native ads from native ad networks and responding to ad events.
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// Occurs when an ad loader fails to load an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Occurs when a custom native ad is received.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad using the specified request.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);
    }
}
