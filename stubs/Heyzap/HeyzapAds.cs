// Stand-in for the Heyzap ads SDK's HeyzapAds entry point: records the start call and logs it.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static bool IsStarted;
		public static string PublisherId;

		public static void Start(string publisherId, int options)
		{
			IsStarted = true;
			PublisherId = publisherId;
			Debug.Log("[Heyzap] Start publisherId=" + publisherId + " options=" + options);
		}

		// Test hook: forgets the start call and all ad availability, listeners and counters.
		public static void ResetForTest()
		{
			IsStarted = false;
			PublisherId = null;
			HZIncentivizedAd.ResetForTest();
			HZInterstitialAd.ResetForTest();
			HZVideoAd.ResetForTest();
		}
	}
}
