using UnityEngine;

/// <summary>
/// Achievements and the arcade leaderboard, reported through the platform's Social API.
/// </summary>
public static class Leaderboard {
	public static void ReportAchievement(string id){
		// 100 means fully earned; reporting an earned achievement again is harmless.
		Social.ReportProgress(id,100,success=>{
			if(!success) Debug.Log("Achievement not reported: "+id);
		});
	}
	public static void ShowAchivement(){
		Social.ShowAchievementsUI();
	}
	public static void SendScoreLeaderboard(int score,string board){
		Social.ReportScore(score,board,success=>{
			if(!success) Debug.Log("Score not reported to "+board);
		});
	}
	public static void ShowLeaderboard(){
		Social.ShowLeaderboardUI();
	}
}
