// Stand-in for the Unity Ads plug-in (not the SDK): ready once initialized, and a shown video ends as
// watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static bool initialized;

		public static void Initialize(string gameId)
		{
			initialized = true;
			Host.Print("[UnityAds] initialize " + gameId);
		}

		public static bool IsReady(string placementId) { return initialized; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Host.Print("[UnityAds] show " + placementId);
			showOptions.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
