/*
 * Only one kind of native ad can be requested: custom template ads.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Types of native ads that can be loaded.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate
    }
}
