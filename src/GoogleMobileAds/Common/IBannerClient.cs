/*
 * A platform-neutral banner contract: create the view from an ad unit ID, a size and a position,
 * load requests into it, then show, hide or destroy it, with events reporting each load, each
 * failure, opening, closing and leaving the app.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Internal, so only code in the same assembly can implement or call it.
    /// </summary>
    internal interface IBannerClient
    {
        // Occurs when an ad is received.
        event EventHandler<EventArgs> OnAdLoaded;

        // Occurs when Google's server fails to return an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Occurs when a click is recorded and is about to bring up a web browser
        // to the ad's click-through destination URL.
        event EventHandler<EventArgs> OnAdOpening;

        // Occurs when a click-induced browser is about to return to your app.
        event EventHandler<EventArgs> OnAdClosed;

        // Occurs when a user click leaves the app.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a new banner view.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads a new ad, overwriting any existing ad.
        void LoadAd(AdRequest request);

        // Shows the banner view on the screen.
        void ShowBannerView();

        // Hides the banner view from the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
