// Stand-in for the mobile ads service, which is not rebuilt here: it loads no ads and prints what a
// player would see (a banner shown or hidden, an interstitial shown).
using System;

namespace GoogleMobileAds.Api
{
	public enum AdSize { SmartBanner }

	public enum AdPosition { Top }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	/// <summary>
	/// A loaded banner shows at once.
	/// </summary>
	public class BannerView
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest request) => Show();
		public void Show() => Console.WriteLine("ad: banner shown");
		public void Hide() => Console.WriteLine("ad: banner hidden");
	}

	/// <summary>
	/// An interstitial shows once per load.
	/// </summary>
	public class InterstitialAd
	{
		bool loaded;

		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;

		public void Show()
		{
			loaded = false;
			Console.WriteLine("ad: interstitial shown");
		}
	}
}
