using UnityEngine;
using GoogleMobileAds.Api;
/// <summary>
/// Interstitial ads: one is requested at start, and shown at each game over and each return to
/// the menu, after which the next is requested.
/// </summary>
public class Admob : MonoBehaviour {
	// Google's published test interstitial unit.
	private string adUnitId = "ca-app-pub-3940256099942544/1033173712";
	private InterstitialAd interstitial;

	void Start () {
		RequestInterstitial();
	}

	private void RequestInterstitial(){
		interstitial = new InterstitialAd(adUnitId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void GameOver(){
		if(interstitial.IsLoaded()){
			interstitial.Show();
			RequestInterstitial();
		}
	}
}
