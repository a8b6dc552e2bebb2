// Stand-in for the Unity engine: the ad service (Unity Ads); it never serves an ad unless a test sets one.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static ShowResult? testAd;

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

		/// <summary>Not Unity API: non-null makes an ad ready that ends with that result; null clears it.</summary>
		public static void SetTestAd(ShowResult? result) { testAd = result; }

		public static bool IsReady() { return testAd.HasValue; }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = testAd ?? ShowResult.Failed;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
