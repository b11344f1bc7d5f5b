// Stand-in for the Heyzap ads SDK's HZVideoAd: no ad is available unless a test makes one
// available; showing only logs and counts.
using UnityEngine;

namespace Heyzap
{
	public class HZVideoAd
	{
		static bool available;

		// Number of ads shown since the last reset.
		public static int ShownCount;

		// Test hook: makes a video ad (un)available.
		public static void SetAvailableForTest(bool isAvailable)
		{
			available = isAvailable;
			Debug.Log("[Heyzap] (test) video available=" + isAvailable);
		}

		public static void ResetForTest()
		{
			available = false;
			ShownCount = 0;
		}

		public static void ShowWithOptions(HZShowOptions options)
		{
			string tag = options != null ? options.Tag : "default";
			if (!available)
			{
				Debug.Log("[Heyzap] HZVideoAd.ShowWithOptions tag=" + tag + ": no ad available, nothing shown");
				return;
			}
			ShownCount++;
			Debug.Log("[Heyzap] HZVideoAd.ShowWithOptions tag=" + tag + ": shown");
		}
	}
}
