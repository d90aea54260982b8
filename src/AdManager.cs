/*
 * Routes ad requests to Unity Ads and Google Mobile Ads (AdMob) through static members, and
 * reports every outcome with the Unity Ads ShowResult type. The static constructor starts Unity
 * Ads and the first interstitial load. ShowInterstitialAd keeps a persisted counter that picks,
 * call by call, whether an ad is shown and through which service.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
	public static BannerView bannerView;
	public static InterstitialAd interstitial;
	public static Action<ShowResult> interstitialCallback;

	private static string bannerID = "YOUR_ADMOB_BANNER_UNIT_ID";
	private static string interstitialD = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

	/// <summary>
	/// Runs once, before the first use of any static member. Even reading interstitialReady
	/// therefore triggers the Unity Ads start-up and the first interstitial load.
	/// </summary>
	static AdManager()
	{
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		RequestInterstitial();
	}

	public static void ShowAd()
	{
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
	}

	public static void DisplayUnityAd(Action<ShowResult> resultCallback)
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = resultCallback;
		Debug.Log(Advertisement.IsReady());
		if (!Advertisement.IsReady())
		{
			ShowResult result = ShowResult.Failed;
			// A not-ready service is reported synchronously as Failed, so resultCallback must not
			// be null.
			resultCallback(result);
			return;
		}

		Advertisement.Show(options);
	}

	public static void RequestBanner()
	{
		bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public static void RequestInterstitial()
	{
		if (interstitial != null)
			interstitial.Destroy();
		interstitial = new InterstitialAd(interstitialD);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	public static void DisplayInterstitial(Action<ShowResult> callback = null)
	{
		// Kept in a static field because Interstitial_AdClosed receives only the sender and event
		// args. A null callback still overwrites the previous one.
		interstitialCallback = callback;
		if (!interstitial.IsLoaded())
		{
			if(callback != null)
			{
				callback(ShowResult.Failed);
			}
			return;
		}

		interstitial.AdClosed += Interstitial_AdClosed;
		interstitial.Show();
	}

	private static void Interstitial_AdClosed(object sender, EventArgs e)
	{
		if (interstitialCallback != null)
		{
			interstitialCallback(ShowResult.Finished);
		}
		AdManager.interstitial.Destroy();
	}

	public static bool interstitialReady
	{
		get
		{
			return interstitial != null && interstitial.IsLoaded();
		}
	}

	public static void HideBanner()
	{
		if(bannerView != null)
		bannerView.Hide();
	}

	public static void ShowBanner()
	{
		if (bannerView != null)
			bannerView.Show();
	}

	public static void ShowInterstitialAd(Action<ShowResult> callback)
	{
		ShowOptions showOptions = new ShowOptions();
		if(callback == null)
		{
			callback = (s) => { };
		}
		showOptions.resultCallback = callback;
		int step = PlayerPrefs.GetInt("Step");
		// Mathf.Repeat keeps the counter in 0..3: a stored 3 becomes 4 and wraps to 0, so the
		// cases take turns. PlayerPrefs carries the turn across app runs.
		step = (int)Mathf.Repeat(step + 1, 4);
		PlayerPrefs.SetInt("Step", step);
		PlayerPrefs.Save();
		switch (step)
		{
			// Steps 0 and 2 show nothing and report Failed at once; they only reload the AdMob
			// interstitial when it is not ready.
			case 0:
				if(!interstitialReady)
				{
					RequestInterstitial();
				}
				callback(ShowResult.Failed);
				break;
			// Odd step 1 prefers the AdMob interstitial and falls back to Unity Ads. If neither is
			// ready, the result is Failed.
			case 1:
				if(interstitialReady)
				{
					DisplayInterstitial(callback);
				}else if (Advertisement.IsReady())
				{
					Advertisement.Show(showOptions);
				}
				else
				{
					callback(ShowResult.Failed);
				}
				break;
			case 2:
				if(!interstitialReady)
				{
					RequestInterstitial();
				}
				callback(ShowResult.Failed);
				break;
			case 3:
				if (Advertisement.IsReady())
				{
					Advertisement.Show(showOptions);
				}else if (interstitialReady)
				{
					DisplayInterstitial(callback);
				}
				else
				{
					callback(ShowResult.Failed);
				}
				break;
		}
	}
}
