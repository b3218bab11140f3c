/*
 * Four purchase outcomes; Failure comes first, so a default-initialized value reads as Failure.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Possible outcomes of an in-app purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
