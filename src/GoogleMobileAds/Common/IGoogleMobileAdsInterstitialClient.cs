#if UNITY_ADS || UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_WIN || UNITY_WP8

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an interstitial.
        void CreateInterstitialAd(string adUnitId);
        
        // Loads an ad.
        void LoadAd(AdRequest request);

        // Returns true when the interstitial has successfully loaded an ad.
        bool IsLoaded();

        // Shows the interstitial created in the mediator on the screen.
        void ShowInterstitial();

        // Destroys the interstitial and releases all held resources.
        void DestroyInterstitial();
    }
}
#endif
