// Stand-in for Prime31's Play Game Services plug-in: signs in one local player (LocalPlayerId, a host setting); achievements and scores are only recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

public class GPGScore
{
}

public enum GPGLeaderboardTimeScope
{
	AllTime
}

public static class GPGManager
{
	public static Action<string> authenticationSucceededEvent;
	public static Action<string> authenticationFailedEvent;
	public static Action licenseCheckFailedEvent;
	public static Action<string> profileImageLoadedAtPathEvent;
	public static Action<string> finishedSharingEvent;
	public static Action userSignedOutEvent;
}

public static class PlayGameServices
{
	public static string LocalPlayerId = "g00000000000000000001";	// host setting; null or empty: sign-in fails
	public static List<string> Unlocked = new List<string>();	// achievement ids unlocked
	public static Dictionary<string, int> Steps = new Dictionary<string, int>();	// achievement id -> steps incremented
	public static Dictionary<string, long> Scores = new Dictionary<string, long>();	// leaderboard id -> best score
	static bool signedIn;

	// The plug-in tries a silent sign-in at start.
	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		Debug.Log("PlayGameServices.init");
		authenticate();
	}

	public static void authenticate()
	{
		signedIn = !string.IsNullOrEmpty(LocalPlayerId);
		Debug.Log("PlayGameServices.authenticate: " + (signedIn ? LocalPlayerId : "no player"));
		if (signedIn && GPGManager.authenticationSucceededEvent != null)
			GPGManager.authenticationSucceededEvent(LocalPlayerId);
		if (!signedIn && GPGManager.authenticationFailedEvent != null)
			GPGManager.authenticationFailedEvent("Sign-in failed");
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		GPGPlayerInfo info = new GPGPlayerInfo();
		if (signedIn)
		{
			info.playerId = LocalPlayerId;
			info.name = "Player";
		}
		return info;
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Debug.Log("PlayGameServices.unlockAchievement: " + achievementId);
		if (!Unlocked.Contains(achievementId))
			Unlocked.Add(achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		int steps;
		Steps.TryGetValue(achievementId, out steps);
		Steps[achievementId] = steps + numSteps;
		Debug.Log("PlayGameServices.incrementAchievement: " + achievementId + " " + Steps[achievementId]);
	}

	public static void submitScore(string leaderboardId, long score)
	{
		long best;
		if (!Scores.TryGetValue(leaderboardId, out best) || score > best)
			Scores[leaderboardId] = score;
		Debug.Log("PlayGameServices.submitScore: " + leaderboardId + " " + score);
	}

	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		// Nothing is loaded and no event is raised; the plug-in fetches the scores from Play
		// Games.
		Debug.Log("PlayGameServices.loadScoresForLeaderboard: " + leaderboardId);
	}

	public static void showAchievements()
	{
		// Only logs; the plug-in opens Play Games' full-screen view, as it also does for
		// showLeaderboard.
		Debug.Log("PlayGameServices.showAchievements: " + string.Join(",", Unlocked));
	}

	public static void showLeaderboard(string leaderboardId)
	{
		long best;
		Scores.TryGetValue(leaderboardId, out best);
		Debug.Log("PlayGameServices.showLeaderboard: " + leaderboardId + " best " + best);
	}
}
