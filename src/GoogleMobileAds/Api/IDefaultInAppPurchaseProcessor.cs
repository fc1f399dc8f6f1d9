namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A default in-app purchase handler. Valid purchases include all IAP SKUs of any type
    /// which are on Google Play for the given application.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes a completed in-app purchase.
        /// </summary>
        /// <param name="result">The completed in-app purchase event.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines if an inbound IAP SKU request is valid.
        /// </summary>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the Base64 encoded application public key for this application's
        /// Google Play subscriptions.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
