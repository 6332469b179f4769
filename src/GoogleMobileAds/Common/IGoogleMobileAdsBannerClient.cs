#if UNITY_ADS || UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_WIN || UNITY_WP8

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates a BannerView.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the BannerView on the screen.
        void ShowBannerView();

        // Removes the BannerView from the screen.
        void HideBannerView();

        // Destroys the BannerView and releases all held resources.
        void DestroyBannerView();
    }
}
#endif
