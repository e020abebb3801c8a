namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implement this interface to receive an event when the client is asked to purchase
    /// a product.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Result will be returned after a client has purchased (or attempted to purchase) a
        /// product.
        /// </summary>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Mediation adapters will call this handler method when the client has the chance
        /// to accept or reject a purchase.
        /// </summary>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// The client's PublicKey.
        /// </summary>
        string AndroidPublicKey { get; }
    }

    /// <summary>
    /// The result of the purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Call this method after you've finished handling the transaction.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        /// The product's Sku.
        /// </summary>
        string ProductId { get; }
    }
}
