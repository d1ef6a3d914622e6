// Stand-in for the rest of the Google Mobile Ads plug-in (not the SDK), compiled with src/GoogleMobileAds:
// banners print what they do, and an interstitial loads at once (unless NoFill is set), then opens and
// is closed by the viewer.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { Host.Print("[AdMob] initialize " + appId); }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		readonly string name;
		AdSize(string name) { this.name = name; }
		public static readonly AdSize Banner = new AdSize("Banner 320x50");
		public override string ToString() { return name; }
	}

	public class BannerView
	{
		readonly string unit;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			unit = adUnitId;
			Host.Print("[AdMob] banner " + adUnitId + " " + adSize + " " + position);
		}
		public void LoadAd(AdRequest request) { Host.Print("[AdMob] banner load " + unit); }
		public void Show() { Host.Print("[AdMob] banner show"); }
		public void Hide() { Host.Print("[AdMob] banner hide"); }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs { }

	public class InterstitialAd
	{
		/// <summary>When set, loads fail as when no ad is to be had.</summary>
		public static bool NoFill;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			loaded = !NoFill;
			if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public bool IsLoaded() { return loaded; }

		/// <summary>Releases the ad: no event is raised after this.</summary>
		public void Destroy()
		{
			loaded = false;
			OnAdLoaded = null;
			OnAdFailedToLoad = null;
			OnAdOpening = null;
			OnAdClosed = null;
			OnAdLeavingApplication = null;
		}

		public void Show()
		{
			Host.Print("[AdMob] interstitial shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
