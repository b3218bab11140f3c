/*
 * A completed purchase, exposing its product ID and a call to finish it.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The result of a completed in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        void FinishPurchase();
    }
}
