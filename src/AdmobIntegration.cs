using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobIntegration : MonoBehaviour {

	InterstitialAd interstitial;
    BannerView bannerView;

    private void RequestBanner()
    {
		
        #if UNITY_EDITOR
                string adUnitId = "unused";
		#elif UNITY_ANDROID
				string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
				 
        #elif UNITY_IPHONE
                string adUnitId = "ca-app-pub-3940256099942544/2934735716";
        #else
                string adUnitId = "unexpected_platform";
        #endif

        // Create a smart banner at the top of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }
    private void RequestInterstitial()
    {
		#if UNITY_EDITOR
        string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		 
        #elif UNITY_IPHONE
        string adUnitId = "ca-app-pub-3940256099942544/4411468910";
        #else
        string adUnitId = "unexpected_platform";
#endif

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void showInterstitial() {
        if(interstitial == null)
        {
            RequestInterstitial();
        }
        else if(interstitial.IsLoaded()){
            interstitial.Show();
        }
        else
        {
            RequestInterstitial();
        }
    }

    public void showBannerAd() {
		if(bannerView == null)
        {
            RequestBanner();
        }
        else
        {
            bannerView.Show();
        }
    }

    public void hideBannerAd() {
		if(bannerView == null)
        {
            RequestBanner();
            bannerView.Hide();
        }
        else
        {
            bannerView.Hide();
        }
    }
}
