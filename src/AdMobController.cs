/*
 * Creates one interstitial and a top and a bottom banner from the Google Mobile Ads API, and
 * exposes show, hide and request calls for them. OnEnable builds all three ads, attaches a handler
 * to each of their events and starts the first interstitial load. OnDisable detaches the same
 * handlers. The ads live in static fields, so any script can reach them through the class. Of all
 * the handlers, only the interstitial's opened handler has a body: it passes the open time and a
 * zero session count to OguryController.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class AdMobController : MonoBehaviour
{
	
		/// <summary>
		/// Static, so every instance and other classes share one interstitial and two banners. Each
		/// OnEnable builds new objects and replaces the ones held here.
		/// </summary>
		public static InterstitialAd interstitial;
		public static BannerView bannerViewTop;
		public static BannerView bannerViewBottom;
	
		public AdMobController ()
		{
		}
		
		/// <summary>
		/// The Initialize calls must come before RequestInterstitial, because that method loads
		/// into the interstitial field. Only the interstitial is requested here. Each banner loads
		/// for the first time only when ShowBannerTop or ShowBannerBottom is called.
		/// </summary>
		private void  OnEnable ()
		{
				InitializeInterstitial ();

				InitializeBannerTop ();

				InitializeBannerBottom ();
				
				RequestInterstitial ();
		}
		
		/// <summary>
		/// Each removal must name the same event and handler that an Initialize method attached, or
		/// that handler stays subscribed. The method reads the static fields, so it expects
		/// OnEnable to have built the ads first.
		/// </summary>
		private void OnDisable ()
		{
				interstitial.AdFailedToLoad -= handleAdFailedToLoad;
				interstitial.AdClosed -= handleAdClosed;
				interstitial.AdClosing -= handleAdClosing;
				interstitial.AdLoaded -= handleAdLoaded;
				interstitial.AdOpened -= handleAdOpened;
				interstitial.AdLeftApplication -= handleAdLeftApplication;
				bannerViewTop.AdFailedToLoad -= handleAdFailedToLoad_bannerViewTop;
				bannerViewTop.AdClosed -= handleAdClosed_bannerViewTop;
				bannerViewTop.AdClosing -= handleAdClosing_bannerViewTop;
				bannerViewTop.AdLoaded -= handleAdLoaded_bannerViewTop;
				bannerViewTop.AdOpened -= handleAdOpened_bannerViewTop;
				bannerViewTop.AdLeftApplication -= handleAdLeftApplication_bannerViewTop;
				bannerViewBottom.AdFailedToLoad -= handleAdFailedToLoad_bannerViewBottom;
				bannerViewBottom.AdClosed -= handleAdClosed_bannerViewBottom;
				bannerViewBottom.AdClosing -= handleAdClosing_bannerViewBottom;
				bannerViewBottom.AdLoaded -= handleAdLoaded_bannerViewBottom;
				bannerViewBottom.AdOpened -= handleAdOpened_bannerViewBottom;
				bannerViewBottom.AdLeftApplication -= handleAdLeftApplication_bannerViewBottom;
		}

		public void InitializeInterstitial ()
		{
				string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

				interstitial = new InterstitialAd (adUnitId);
				
				interstitial.AdFailedToLoad += handleAdFailedToLoad;
				
				interstitial.AdClosed += handleAdClosed;
				
				interstitial.AdClosing += handleAdClosing;
				
				interstitial.AdLoaded += handleAdLoaded;
				
				interstitial.AdOpened += handleAdOpened;
				
				interstitial.AdLeftApplication += handleAdLeftApplication;
		}
		
		public void InitializeBannerTop ()
		{
				string adUnitIdBannerTop = "YOUR_BANNER_AD_UNIT_ID";
				
				bannerViewTop = new BannerView (adUnitIdBannerTop, AdSize.Banner, AdPosition.Top);
				
				bannerViewTop.AdFailedToLoad += handleAdFailedToLoad_bannerViewTop;
				
				bannerViewTop.AdClosed += handleAdClosed_bannerViewTop;
				
				bannerViewTop.AdClosing += handleAdClosing_bannerViewTop;
				
				bannerViewTop.AdLoaded += handleAdLoaded_bannerViewTop;
				
				bannerViewTop.AdOpened += handleAdOpened_bannerViewTop;
				
				bannerViewTop.AdLeftApplication += handleAdLeftApplication_bannerViewTop;
		}
		
		public void InitializeBannerBottom ()
		{
				string adUnitIdBannerBottom = "YOUR_BANNER_AD_UNIT_ID";
				
				bannerViewBottom = new BannerView (adUnitIdBannerBottom, AdSize.Banner, AdPosition.Bottom);
				
				bannerViewBottom.AdFailedToLoad += handleAdFailedToLoad_bannerViewBottom;
				
				bannerViewBottom.AdClosed += handleAdClosed_bannerViewBottom;
				
				bannerViewBottom.AdClosing += handleAdClosing_bannerViewBottom;
				
				bannerViewBottom.AdLoaded += handleAdLoaded_bannerViewBottom;
				
				bannerViewBottom.AdOpened += handleAdOpened_bannerViewBottom;
				
				bannerViewBottom.AdLeftApplication += handleAdLeftApplication_bannerViewBottom;
		}
		
		/// <summary>
		/// An empty request carries no targeting or extras. The load result arrives later through
		/// handleAdLoaded or handleAdFailedToLoad.
		/// </summary>
		public void RequestInterstitial ()
		{
				// Create an empty ad request.
				AdRequest request = new AdRequest.Builder ().Build ();
				
				// Load the Interstitial with the request.
				interstitial.LoadAd (request);
		}

		public void RequestBannerTop ()
		{
				// Create an empty ad request.
				AdRequest request = new AdRequest.Builder ().Build ();
				
				// Load the BannerView with the request.
				bannerViewTop.LoadAd (request);
		}
		
		public void RequestBannerBottom ()
		{
				// Create an empty ad request.
				AdRequest request = new AdRequest.Builder ().Build ();
				
				// Load the BannerView with the request.
				bannerViewBottom.LoadAd (request);
		}

		/// <summary>
		/// Show is called before the new load request. On the first call, the view is shown before
		/// any ad has been loaded into it, because OnEnable never loads the banners.
		/// </summary>
		public void ShowBannerTop ()
		{
				bannerViewTop.Show ();
				RequestBannerTop ();
		}

		public void ShowBannerBottom ()
		{
				bannerViewBottom.Show ();
				RequestBannerBottom ();
		}
	
		/// <summary>
		/// The interstitial is shown only if a load has finished. A new request starts either way,
		/// so a call made too early still prepares an ad for a later call.
		/// </summary>
		public void showInterstitial ()
		{
				if (interstitial.IsLoaded ())
						interstitial.Show ();

				RequestInterstitial ();
		}

		public void HideBannerTop ()
		{
				bannerViewTop.Hide ();
		}

		public void HideBannerBottom ()
		{
				bannerViewBottom.Hide ();
		}
		
		void handleAdLeftApplication (object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// This is the one handler with a body, and it runs only for interstitial opens. It passes
		/// the current Time.time to setLastAdShowTimeStamp and 0 to setRunSessionsCount.
		/// </summary>
		void handleAdOpened (object sender, System.EventArgs e)
		{	
				//Interstitial Ad
				OguryController.setLastAdShowTimeStamp (Time.time);
				OguryController.setRunSessionsCount (0);
		}
		
		void handleAdLoaded (object sender, System.EventArgs e)
		{
		}
		
		void handleAdClosing (object sender, System.EventArgs e)
		{
		}
		
		void handleAdClosed (object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Empty, so a failed load leaves the interstitial not loaded until the next
		/// showInterstitial call requests again.
		/// </summary>
		void handleAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
		{
		}
		
		void handleAdLeftApplication_bannerViewTop (object sender, System.EventArgs e)
		{
		}
		
		void handleAdOpened_bannerViewTop (object sender, System.EventArgs e)
		{
		}
		
		void handleAdLoaded_bannerViewTop (object sender, System.EventArgs e)
		{
		}
		
		void handleAdClosing_bannerViewTop (object sender, System.EventArgs e)
		{
		}
		
		void handleAdClosed_bannerViewTop (object sender, System.EventArgs e)
		{
		}
		
		void handleAdFailedToLoad_bannerViewTop (object sender, AdFailedToLoadEventArgs e)
		{
		}

		void handleAdLeftApplication_bannerViewBottom (object sender, System.EventArgs e)
		{
		}
		
		void handleAdOpened_bannerViewBottom (object sender, System.EventArgs e)
		{
		}
		
		void handleAdLoaded_bannerViewBottom (object sender, System.EventArgs e)
		{
		}
		
		void handleAdClosing_bannerViewBottom (object sender, System.EventArgs e)
		{
		}
		
		void handleAdClosed_bannerViewBottom (object sender, System.EventArgs e)
		{
		}
		
		void handleAdFailedToLoad_bannerViewBottom (object sender, AdFailedToLoadEventArgs e)
		{
		}
}
