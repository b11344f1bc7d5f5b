// Stand-in for the Heyzap ads SDK's HeyzapAds entry point: logs the start call.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options)
		{
			Debug.Log("[Heyzap] Start publisherId=" + publisherId + " options=" + options);
		}

		// Test hook: forgets all ad availability, listeners and counters.
		public static void ResetForTest()
		{
			HZIncentivizedAd.ResetForTest();
			HZInterstitialAd.ResetForTest();
			HZVideoAd.ResetForTest();
		}
	}
}
