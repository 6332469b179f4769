#if UNITY_ADS || UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_WIN || UNITY_WP8

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IAdListener
    {
        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
#endif
