/*
 * One callback receives each custom-store purchase, which gives its product ID and records its
 * outcome.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Handles in-app purchases made through a custom store.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
