// Stand-in for Google Mobile Ads' platform banner client: it logs what it is asked and fetches no ads.
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	internal class LoggingBannerClient : IGoogleMobileAdsBannerClient
	{
		bool created, destroyed;

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			created = true;
			Debug.Log("Ads: banner " + adUnitId + " (" + adSize + ", " + position + ") created; no ads are fetched");
		}

		public void LoadAd(AdRequest request) { Say("load requested, none fetched"); }
		public void ShowBannerView() { Say("shown (empty)"); }
		public void HideBannerView() { Say("hidden"); }

		public void DestroyBannerView()
		{
			if (created && !destroyed) Debug.Log("Ads: banner destroyed");
			destroyed = true;
		}

		void Say(string what)
		{
			if (created && !destroyed) Debug.Log("Ads: banner " + what);
		}
	}
}
