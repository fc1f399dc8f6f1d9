namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents an in-app purchase request that may be under-way, completed or finished.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// The product SKU.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Finishes the in-app purchase. May be postponed until verification is possible.
        /// </summary>
        void FinishPurchase();
    }
}
