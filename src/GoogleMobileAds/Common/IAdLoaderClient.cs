using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
#if UNITY_ANDROID || UNITY_IOS || UNITY_EDITOR
    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
#endif
}
