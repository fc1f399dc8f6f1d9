namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the types of possible ways to respond to an in-app purchase attempt.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Indicates that the purchase has failed.
        /// </summary>
        Failure,

        /// <summary>
        /// Indicates that the purchase was or is in the process of being fulfilled.
        /// </summary>
        Success,

        /// <summary>
        /// Indicates that the in-app purchase was cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Indicates that the attempted in-app purchase was for an invalid product.
        /// </summary>
        InvalidProduct
    }
}
