using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
#if UNITY_ANDROID || UNITY_IOS || UNITY_EDITOR
    internal interface ICustomNativeTemplateClient
    {
        // Gets the template ID for this native template ad.
        string GetTemplateId();

        // Gets the bytes associated with the image asset.
        byte[] GetImageByteArray(string key);

        // Gets the names of the assets available for this native template ad.
        List<string> GetAvailableAssetNames();

        // Gets the text associated with the asset.
        string GetText(string key);

        // Indicate to the AdLoader that the indicated asset has been clicked.
        void PerformClick(string assetName);
        
        // Indicate to the AdLoader that an impression has been recorded.
        void RecordImpression();
    }
#endif
}
