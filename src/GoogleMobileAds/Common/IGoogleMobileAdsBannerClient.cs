namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// This interface provides banner operations exposed to the game developer using the
    /// Mobile Ads Unity Plugin. Instantiations can run on any threads.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Create a banner view at a position on the screen.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        ///  Sends ads from host application to an adapter who can then display ads from ad networks.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Show the BannerView object on the screen.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hide the BannerView object on the screen.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroy the BannerView object and free all its resources.
        /// </summary>
        void DestroyBannerView();
    }
}
