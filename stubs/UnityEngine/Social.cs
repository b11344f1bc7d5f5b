// Stand-in for the engine's Social API (Game Center / Play Games): records and logs; no service.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Social {
		public static List<string> reportedAchievements = new List<string>();
		public static List<KeyValuePair<string, long>> reportedScores = new List<KeyValuePair<string, long>>();
		public static int achievementsUIShown;
		public static int leaderboardUIShown;

		/// <summary>
		/// Records the ID and calls back with true at once, where Unity hands the report to the
		/// active social platform.
		/// </summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reportedAchievements.Add(achievementID);
			Debug.Log("[Social] ReportProgress " + achievementID + " " + progress);
			if (callback != null) callback(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback) {
			reportedScores.Add(new KeyValuePair<string, long>(board, score));
			Debug.Log("[Social] ReportScore " + score + " to " + board);
			if (callback != null) callback(true);
		}
		public static void ShowAchievementsUI() {
			achievementsUIShown++;
			Debug.Log("[Social] ShowAchievementsUI");
		}
		public static void ShowLeaderboardUI() {
			leaderboardUIShown++;
			Debug.Log("[Social] ShowLeaderboardUI");
		}
	}
}
