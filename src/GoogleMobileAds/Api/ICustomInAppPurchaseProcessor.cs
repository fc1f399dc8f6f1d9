namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A handler function called when attempting to process a non-default,
    /// user-initiated in-app purchase.
    ///
    /// Valid sources for in-app purchases include, but are not limited to, store front
    /// advertisements, game scene interaction, actions from the surrounding app, etc.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes an in-app purchase.
        /// </summary>
        /// <param name="purchase">The in-app purchase to be processed.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
