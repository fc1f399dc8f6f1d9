namespace GoogleMobileAds.Api
{
    // Specifies the positioning of an ad.
    public enum AdPosition
    {
        /// <summary>
        /// Values follow declaration order, Top 0 through Center 6.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
