// Stand-in for the Heyzap ads SDK's HZInterstitialAd: no ad is available unless a test makes
// one available; showing only logs and counts.
using UnityEngine;

namespace Heyzap
{
	public class HZInterstitialAd
	{
		static bool available;

		// Number of ads shown since the last reset.
		public static int ShownCount;

		// Test hook: makes an interstitial ad (un)available.
		public static void SetAvailableForTest(bool isAvailable)
		{
			available = isAvailable;
			Debug.Log("[Heyzap] (test) interstitial available=" + isAvailable);
		}

		public static void ResetForTest()
		{
			available = false;
			ShownCount = 0;
		}

		public static bool IsAvailable(string tag)
		{
			Debug.Log("[Heyzap] HZInterstitialAd.IsAvailable tag=" + tag + " -> " + available);
			return available;
		}

		public static void ShowWithOptions(HZShowOptions options)
		{
			string tag = options != null ? options.Tag : "default";
			if (!available)
			{
				Debug.Log("[Heyzap] HZInterstitialAd.ShowWithOptions tag=" + tag + ": no ad available, nothing shown");
				return;
			}
			ShownCount++;
			Debug.Log("[Heyzap] HZInterstitialAd.ShowWithOptions tag=" + tag + ": shown");
		}
	}
}
