// Stand-in for Google's mobile ads plug-in (AdMob), the part src/GoogleMobileAds lacks, compiled
// with the game beside it: there is no ad network here. A request loads at once, a shown ad opens
// and is closed straight away, each raising the events the plug-in would, and what is shown is
// printed.
using System;
using UnityEngine.StandIn;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		readonly AdPosition position;

		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			Engine.Out.WriteLine("AdMob: banner shown at the " + position);
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
		}

		public void Hide()
		{
			Engine.Out.WriteLine("AdMob: banner hidden at the " + position);
		}
	}

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			loaded = false;
			Engine.Out.WriteLine("AdMob: interstitial shown");
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
			if (AdClosing != null) AdClosing(this, EventArgs.Empty);
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}
	}
}
