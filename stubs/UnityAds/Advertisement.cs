// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), for the .NET build: a plain ad
// service that is ready once initialised; showing an ad prints one line and reports
// ShowResult.Finished to the options' callback a frame later (game frames, Engine.Ticked).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null)
		{
			return isInitialized;
		}

		public static void Show(ShowOptions options)
		{
			Show(null, options);
		}

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Debug.Log("[Unity Ads] showing an ad" + (placementId != null ? " (" + placementId + ")" : ""));
			var callback = options != null ? options.resultCallback : null;
			Engine.NextFrame(() => {
				if (callback != null)
					callback(ShowResult.Finished);
			});
		}
	}
}
