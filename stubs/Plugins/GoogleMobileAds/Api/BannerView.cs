// Stand-in for Google Mobile Ads' banner API (BannerView, AdSize, AdRequest): no ads are fetched, the client logs each call.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		readonly IGoogleMobileAdsBannerClient client;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			// Always a logging client that fetches no ads, unlike Google Mobile Ads, which uses
			// the platform's banner client.
			client = new LoggingBannerClient();
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Show() { client.ShowBannerView(); }
		public void Destroy() { client.DestroyBannerView(); }
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize(0, 0) { IsSmartBanner = true };

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		public bool IsSmartBanner { get; private set; }

		public override string ToString() { return IsSmartBanner ? "SmartBanner" : Width + "x" + Height; }
	}

	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}
}
