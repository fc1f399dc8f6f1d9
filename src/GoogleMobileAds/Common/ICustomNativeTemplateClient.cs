namespace GoogleMobileAds.Common
{
    using System;
    using System.Collections.Generic;

    using GoogleMobileAds.Api;

    /// <summary>
    /// Provides a client for interacting with a custom native template ad.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template identifier.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets the image as a byte array for the specified key or null if no image exists.
        /// </summary>
        /// <param name="key">Key.</param>
        byte[] GetImageByteArray(String key);

        /// <summary>
        /// Gets the available asset names.
        /// </summary>
        List<String> GetAvailableAssetNames();

        /// <summary>
        /// Gets the string value of the specified key. Returns null if no text exists.
        /// </summary>
        /// <param name="key">Key.</param>
        string GetText(String key);

        /// <summary>
        /// Performs a click on an asset.
        /// </summary>
        /// <param name="assetName">The name of the asset for the click event.</param>
        void PerformClick(String assetName);

        /// <summary>
        /// Records an impression for the native ad.
        /// </summary>
        void RecordImpression();
    }
}
