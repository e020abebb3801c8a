namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates the set of supported positions for Banners.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top is zero, so a default-initialised position is Top.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    };
}
