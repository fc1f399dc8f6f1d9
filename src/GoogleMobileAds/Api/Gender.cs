namespace GoogleMobileAds.Api
{
    // Defines gender constants to be used with an AdRequest.
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so an unset Gender reads as Unknown.
        /// </summary>
        Unknown = 0,
        Male,
        Female
    }
}
