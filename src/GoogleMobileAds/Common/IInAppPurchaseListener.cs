namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// This listener processes IAP fullfillment events that are sent from Google Playstore.
    /// </summary>
    /// <see href="https://developers.google.com/android/reference/com/google/android/gms/ads/purchase/InAppPurchaseListener"/>
    internal interface IInAppPurchaseListener
    {
        /// <summary>
        /// These mirror the IInAppPurchaseHandler members of the same names, prefixed Fire, with
        /// identical signatures.
        /// </summary>
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool FireIsValidPurchase(string sku);
    }
}
