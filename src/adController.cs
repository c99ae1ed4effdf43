/*
 * Starts an analytics session and shows a bottom banner ad when the menu starts. Each closeAds
 * overload logs a screen name (a fixed name, a number or a given text), sends pending hits and
 * destroys the banner.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class adController : MonoBehaviour {

	private BannerView bannerView;
	public GoogleAnalyticsV3 googleAnalytics;

	// Use this for initialization
	void Start () {
		//GoogleAnalytics
		googleAnalytics.StartSession ();
		googleAnalytics.LogScreen ("Main Menu");
		
		//GoogleAdMob
		this.bannerView = new BannerView("ca-app-pub-0000000000000000/0000000000", AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		this.bannerView.LoadAd (request);
		this.bannerView.Show (); 
	}
	
	//steg 2 knapptryck Play Game
	public void closeAds(){
		googleAnalytics.LogScreen ("Game start");
		googleAnalytics.DispatchHits ();
		// Start must have run first, since bannerView is only assigned there.
		this.bannerView.Destroy ();
	}
	
	//steg 3 knapptryck Play Game
	public void closeAds(int i){
		googleAnalytics.LogScreen (""+i);
		googleAnalytics.DispatchHits ();
		this.bannerView.Destroy ();
	}
	
	public void closeAds(string s){
		googleAnalytics.LogScreen (s);
		googleAnalytics.DispatchHits ();
		this.bannerView.Destroy ();
	}
}
