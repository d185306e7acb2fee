// Stand-in for the Heyzap ads SDK (not rebuilt): no ad is ever available. Fetch answers
// "fetched_failed" and Show answers "failed" through the display listener.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		/// <summary>
		/// Both arguments are ignored and the stub only logs, whereas the Heyzap SDK starts itself
		/// with the given publisher id.
		/// </summary>
		public static void Start(string publisherId, int options) { Debug.Log("Heyzap: started"); }
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
		public static bool IsAvailable() { return false; }
		public static void Fetch() { if (listener != null) listener("fetched_failed", string.Empty); }
		public static void Show() { if (listener != null) listener("failed", string.Empty); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
		public static bool IsAvailable() { return false; }
		public static void Fetch() { if (listener != null) listener("fetched_failed", string.Empty); }
		public static void Show() { if (listener != null) listener("failed", string.Empty); }
	}
}
