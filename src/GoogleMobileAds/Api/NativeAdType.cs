namespace GoogleMobileAds.Api
{
    // The native ad types supported by the Google Mobile Ads SDK.
    public enum NativeAdType
    {
        /// <summary>
        /// The only member, so it is also the default value 0.
        /// </summary>
        CustomTemplate
    }
}
