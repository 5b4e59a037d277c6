// Stand-in for the Play Games and Game Center plug-ins: Play Games signs in at once when asked,
// Game Center is never initialised; scores, achievements and their screens are printed.
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection {
	public static GPConnectionState state;

	public void connect() {
		state = GPConnectionState.STATE_CONNECTED;
		Host.OnReset(() => state = GPConnectionState.STATE_DISCONNECTED);
		Host.Log("play games: signed in");
	}
}

public class GooglePlayManager {
	public void SubmitScore(string leaderboardId, int score) => Host.Log("play games: score " + score + " to " + leaderboardId);
	public void UnlockAchievement(string achievementId) => Host.Log("play games: achievement " + achievementId);
	public void ShowLeaderBoardById(string leaderboardId) => Host.Log("play games: leaderboard " + leaderboardId + " shown");
	public void showAchievementsUI() => Host.Log("play games: achievements shown");
}

public static class GameCenterManager {
	public static bool IsInitialized;
	public static void ReportScore(int score, string leaderboardId) => Host.Log("game center: score " + score + " to " + leaderboardId);
	public static void SubmitAchievement(float percent, string achievementId, bool notify) => Host.Log("game center: achievement " + achievementId);
	public static void ShowLeaderboards() => Host.Log("game center: leaderboards shown");
	public static void ShowAchievements() => Host.Log("game center: achievements shown");
}
