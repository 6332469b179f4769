// Stand-in for the Google Mobile Ads plug-in's InterstitialAd: the ad network is a service that is
// not rebuilt here, so a load always succeeds and showing writes to the log.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Ad request for interstitial " + adUnitId);
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Debug.Log("Interstitial " + adUnitId + " shown");
            loaded = false;
        }
    }
}
