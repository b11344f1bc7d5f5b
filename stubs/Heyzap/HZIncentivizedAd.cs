// Stand-in for the Heyzap ads SDK's HZIncentivizedAd (rewarded video): no ad is available
// unless a test makes one available; showing one reports the test's chosen result to the
// display listener.
using UnityEngine;

namespace Heyzap
{
	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static AdDisplayListener listener;
		static bool available;
		static string result = "incentivized_result_complete";

		// Number of ads shown since the last reset.
		public static int ShownCount;

		// Test hook: makes an ad (un)available; `result` is the state reported when it is shown,
		// e.g. "incentivized_result_complete" or "incentivized_result_incomplete".
		public static void SetAvailableForTest(bool isAvailable, string showResult)
		{
			available = isAvailable;
			result = showResult;
			Debug.Log("[Heyzap] (test) incentivized available=" + isAvailable + " result=" + showResult);
		}

		public static void ResetForTest()
		{
			listener = null;
			available = false;
			result = "incentivized_result_complete";
			ShownCount = 0;
		}

		public static void Fetch(string tag)
		{
			Debug.Log("[Heyzap] HZIncentivizedAd.Fetch tag=" + tag);
		}

		public static bool IsAvailable(string tag)
		{
			Debug.Log("[Heyzap] HZIncentivizedAd.IsAvailable tag=" + tag + " -> " + available);
			return available;
		}

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
			Debug.Log("[Heyzap] HZIncentivizedAd.SetDisplayListener");
		}

		public static void ShowWithOptions(HZIncentivizedShowOptions options)
		{
			string tag = options != null ? options.Tag : "default";
			if (!available)
			{
				Debug.Log("[Heyzap] HZIncentivizedAd.ShowWithOptions tag=" + tag + ": no ad available, nothing shown");
				return;
			}
			ShownCount++;
			Debug.Log("[Heyzap] HZIncentivizedAd.ShowWithOptions tag=" + tag + ": shown, result " + result);
			if (listener != null)
				listener(result, tag);
		}
	}
}
