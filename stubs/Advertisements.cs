// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad network here, so an ad is
// always ready and every ad shown plays to its end.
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
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement " + placementId + " played to its end");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
