// Stand-in for the AdMob SDK (GoogleMobileAds.Api), for the .NET build: a plain ad service.
// An interstitial is loaded once LoadAd is called; Show prints one line and raises AdClosed a frame
// later (game frames, Engine.Ticked); a destroyed interstitial is no longer loaded. Banners only
// keep whether they are shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Bottom
	}

	public class BannerView
	{
		public bool visible;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			visible = true;
		}

		public void Show()
		{
			visible = true;
		}

		public void Hide()
		{
			visible = false;
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdClosed;
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
				return;
			Debug.Log("[AdMob] showing interstitial " + adUnitId);
			Engine.NextFrame(() => {
				if (AdClosed != null)
					AdClosed(this, EventArgs.Empty);
			});
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
