namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface for custom store in-app purchases.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product ID.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the result of the purchase.
        /// </summary>
        /// <param name="resolution">Purchase resolution type.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
