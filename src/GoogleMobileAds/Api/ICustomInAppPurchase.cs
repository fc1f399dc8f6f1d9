namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A custom user-initiated in-app purchase.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product ID associated with the purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the purchase resolution.
        /// </summary>
        /// <param name="resolution">Purchase resolution.</param>
        void RecordResolution(GoogleMobileAds.Api.PurchaseResolutionType resolution);
    }
}
