/*
 * Decides which SKUs are valid, supplies an Android public key, and receives each completed
 * purchase result.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Handles in-app purchases made through the default store.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }
}
