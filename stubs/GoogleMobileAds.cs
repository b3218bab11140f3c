// Stand-in for the Google Mobile Ads plug-in's banner types that src/GoogleMobileAds does not hold:
// a banner loads and can be destroyed, and says so in the log.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class BannerView
    {
        readonly string adUnitId;

        // The position is the plug-in's AdPosition, which src/GoogleMobileAds holds.
        public BannerView(string adUnitId, AdSize adSize, Enum position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => UnityEngine.Debug.Log("Banner " + adUnitId + " loaded");

        public void Destroy() => UnityEngine.Debug.Log("Banner " + adUnitId + " destroyed");
    }
}
