/*
 * Creates one interstitial and two banner ads (top and bottom) when the component starts, and
 * attaches handlers that only log each ad event. showInterstitial displays the interstitial if it
 * has loaded and then always requests a new one. showBanner displays both banners. All ad objects
 * and the last AdRequest sit in static fields shared by every instance, and OnDisable detaches
 * handlers from whatever objects those fields hold at that moment.
 */
using UnityEngine;
using GoogleMobileAds.Api;
 
public class Demo : MonoBehaviour
{
	/// <summary>
	/// Static, so every Demo instance shares these; each Request method overwrites its field with a
	/// newly created ad object.
	/// </summary>
	public static InterstitialAd interstitial;
	public static BannerView bannerViewTop;
	public static BannerView bannerViewBottom;

	/// <summary>
	/// Holds only the most recent request, since each Request method replaces it.
	/// </summary>
	public static AdRequest request;
	/// <summary>
	/// Builds a request that registers the simulator and one device ID as test devices, starts
	/// loading the top banner, then subscribes the six top-banner logging handlers.
	/// </summary>
	public void RequestBannerTop ()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		bannerViewTop = new BannerView (adUnitId, AdSize.Banner, AdPosition.Top);
		request = new AdRequest.Builder ()
			.AddTestDevice (AdRequest.TestDeviceSimulator)
			.AddTestDevice ("YOUR_TEST_DEVICE_ID")
				.Build ();
		bannerViewTop.LoadAd (request);
		bannerViewTop.AdFailedToLoad += HandleAdFailedToLoad_bannerViewTop;
		bannerViewTop.AdClosed += HandleAdClosed_bannerViewTop;
		bannerViewTop.AdClosing += HandleAdClosing_bannerViewTop;
		bannerViewTop.AdLoaded += HandleAdLoaded_bannerViewTop;
		bannerViewTop.AdOpened += HandleAdOpened_bannerViewTop;
		bannerViewTop.AdLeftApplication += HandleAdLeftApplication_bannerViewTop;
	}
	/// <summary>
	/// Same steps as RequestBannerTop, but the banner is anchored at the bottom and stored in
	/// bannerViewBottom.
	/// </summary>
	public void RequestBannerBottom ()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		bannerViewBottom = new BannerView (adUnitId, AdSize.Banner, AdPosition.Bottom);
		request = new AdRequest.Builder ()
			.AddTestDevice (AdRequest.TestDeviceSimulator)
			.AddTestDevice ("YOUR_TEST_DEVICE_ID")
				.Build ();
		bannerViewBottom.LoadAd (request);
		bannerViewBottom.AdFailedToLoad += HandleAdFailedToLoad_bannerViewBottom;
		bannerViewBottom.AdClosed += HandleAdClosed_bannerViewBottom;
		bannerViewBottom.AdClosing += HandleAdClosing_bannerViewBottom;
		bannerViewBottom.AdLoaded += HandleAdLoaded_bannerViewBottom;
		bannerViewBottom.AdOpened += HandleAdOpened_bannerViewBottom;
		bannerViewBottom.AdLeftApplication += HandleAdLeftApplication_bannerViewBottom;
	}
	/// <summary>
	/// Each call replaces the static interstitial with a new object, and its handlers are attached
	/// to that new object.
	/// </summary>
	public void RequestInterstitial ()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		interstitial = new InterstitialAd (adUnitId);
		request = new AdRequest.Builder ()
			.AddTestDevice (AdRequest.TestDeviceSimulator)
				.AddTestDevice ("YOUR_TEST_DEVICE_ID")
				.Build ();
		interstitial.LoadAd (request);
		interstitial.AdFailedToLoad += HandleAdFailedToLoad;
		interstitial.AdClosed += HandleAdClosed;
		interstitial.AdClosing += HandleAdClosing;
		interstitial.AdLoaded += HandleAdLoaded;
		interstitial.AdOpened += HandleAdOpened;
		interstitial.AdLeftApplication += HandleAdLeftApplication;

	}
	/// <summary>
	/// The ad is shown only if loading has finished, but a new interstitial is requested either
	/// way, so a call made while loading is still pending discards that pending ad.
	/// </summary>
	public void showInterstitial(){
		if(interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		RequestInterstitial();
	}
	/// <summary>
	/// Relies on both banner fields having been assigned, which Start does.
	/// </summary>
	public void showBanner(){
		bannerViewBottom.Show ();
		bannerViewTop.Show ();
	}
	void OnEnable ()
	{
		print ("script  enabled");
	}

	/// <summary>
	/// Unsubscribes only from the ad objects currently referenced by the static fields; objects
	/// replaced by earlier Request calls keep their handlers.
	/// </summary>
	void OnDisable ()
	{
		print ("script  disabled");
		interstitial.AdFailedToLoad -= HandleAdFailedToLoad;
		interstitial.AdClosed -= HandleAdClosed;
		interstitial.AdClosing -= HandleAdClosing;
		interstitial.AdLoaded -= HandleAdLoaded;
		interstitial.AdOpened -= HandleAdOpened;
		interstitial.AdLeftApplication -= HandleAdLeftApplication;

		bannerViewTop.AdFailedToLoad -= HandleAdFailedToLoad_bannerViewTop;
		bannerViewTop.AdClosed -= HandleAdClosed_bannerViewTop;
		bannerViewTop.AdClosing -= HandleAdClosing_bannerViewTop;
		bannerViewTop.AdLoaded -= HandleAdLoaded_bannerViewTop;
		bannerViewTop.AdOpened -= HandleAdOpened_bannerViewTop;
		bannerViewTop.AdLeftApplication -= HandleAdLeftApplication_bannerViewTop;

		bannerViewBottom.AdFailedToLoad -= HandleAdFailedToLoad_bannerViewBottom;
		bannerViewBottom.AdClosed -= HandleAdClosed_bannerViewBottom;
		bannerViewBottom.AdClosing -= HandleAdClosing_bannerViewBottom;
		bannerViewBottom.AdLoaded -= HandleAdLoaded_bannerViewBottom;
		bannerViewBottom.AdOpened -= HandleAdOpened_bannerViewBottom;
		bannerViewBottom.AdLeftApplication -= HandleAdLeftApplication_bannerViewBottom; 
	}
	/// <summary>
	/// Assigns all three static ad fields in turn, so showBanner, showInterstitial and OnDisable
	/// can use them after this runs.
	/// </summary>
	void Start ()
	{
		RequestInterstitial();
		RequestBannerTop ();
		RequestBannerBottom ();
	}
	#region interstitial
	/// <summary>
	/// Interstitial handlers only print the event name together with the event args.
	/// </summary>
	void HandleAdLeftApplication (object sender, System.EventArgs e)
	{
		print ("Admob interstitial HandleAdLeftApplication" + e);
		
	}

	void HandleAdOpened (object sender, System.EventArgs e)
	{
		print ("Admob interstitial HandleAdOpened" + e);
	}

	void HandleAdLoaded (object sender, System.EventArgs e)
	{
		print ("Admob interstitial HandleAdLoaded" + e);
		
	}

	void HandleAdClosing (object sender, System.EventArgs e)
	{
		print ("Admob interstitial HandleAdClosing" + e);
	}

	void HandleAdClosed (object sender, System.EventArgs e)
	{
		print ("Admob interstitial HandleAdClosed" + e);
	}

	/// <summary>
	/// The args object is printed as a whole rather than its Message property.
	/// </summary>
	void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{
		print ("Admob interstitial HandleAdFailedToLoad" + e);
	}
	#endregion
	#region bannerView top 
	/// <summary>
	/// Top-banner handlers, attached in RequestBannerTop and detached in OnDisable.
	/// </summary>
	void HandleAdLeftApplication_bannerViewTop (object sender, System.EventArgs e)
	{
		print ("bannerViewTop HandleAdLeftApplication" + e);

	}

	void HandleAdOpened_bannerViewTop (object sender, System.EventArgs e)
	{
		print ("bannerViewTop HandleAdOpened_bannerViewTop" + e);
	}

	void HandleAdLoaded_bannerViewTop (object sender, System.EventArgs e)
	{
		print ("bannerViewTop HandleAdLoaded_bannerViewTop" + e);

	}

	void HandleAdClosing_bannerViewTop (object sender, System.EventArgs e)
	{
		print ("bannerViewTop HandleAdClosing_bannerViewTop" + e);
	}

	void HandleAdClosed_bannerViewTop (object sender, System.EventArgs e)
	{
		print ("bannerViewTop HandleAdClosed_bannerViewTop" + e);
	}

	void HandleAdFailedToLoad_bannerViewTop (object sender, AdFailedToLoadEventArgs e)
	{
		print ("bannerViewTop HandleAdFailedToLoad_bannerViewTop" + e);
	}
	#endregion
	#region bannerView bottom 
	/// <summary>
	/// Bottom-banner handlers, attached in RequestBannerBottom and detached in OnDisable.
	/// </summary>
	void HandleAdLeftApplication_bannerViewBottom (object sender, System.EventArgs e)
	{
		print ("bannerViewBottom HandleAdLeftApplication_bannerViewBottom" + e);

	}

	void HandleAdOpened_bannerViewBottom (object sender, System.EventArgs e)
	{
		print ("bannerViewBottom HandleAdOpened_bannerViewBottom" + e);
	}

	void HandleAdLoaded_bannerViewBottom (object sender, System.EventArgs e)
	{
		print ("bannerViewBottom HandleAdLoaded_bannerViewBottom" + e);
		
	}

	void HandleAdClosing_bannerViewBottom (object sender, System.EventArgs e)
	{
		print ("bannerViewBottom HandleAdClosing_bannerViewBottom" + e);
	}

	void HandleAdClosed_bannerViewBottom (object sender, System.EventArgs e)
	{
		print ("bannerViewBottom HandleAdClosed_bannerViewBottom" + e);
	}

	void HandleAdFailedToLoad_bannerViewBottom (object sender, AdFailedToLoadEventArgs e)
	{
		print ("bannerViewBottom HandleAdFailedToLoad_bannerViewBottom" + e);
	}
	#endregion
	// Update is called once per frame
	void Update ()
	{

	}
}
