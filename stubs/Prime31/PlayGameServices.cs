// Stand-in for Prime31's Google Play game services plug-in (PlayGameServices, GPGManager): sign-in succeeds for one
// local player, scores (the best per leaderboard) and achievements are kept in memory, the show* calls log what the
// device would show. As on the device, the answers go over the network: they arrive as GPGManager events a second
// after the call, from the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GPGPlayerInfo
{
	public string playerId { get; private set; }
	internal GPGPlayerInfo(string playerId) { this.playerId = playerId; }
}

public static class PlayGameServices
{
	const string LocalPlayerId = "local-player";
	static bool _signedIn, _debugLog;
	static readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
	static readonly HashSet<string> _achievements = new HashSet<string>();
	static PlayGameServices() { Host.Resetting += () => { _signedIn = false; _scores.Clear(); _achievements.Clear(); }; }

	static void Log(string message) { if (_debugLog) Debug.Log("[PlayGameServices] " + message); }

	public static void enableDebugLog(bool shouldEnable) { _debugLog = shouldEnable; }

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		Log("init " + clientId);
	}

	public static void authenticate()
	{
		Log("authenticate");
		GPGManager.Post(() => _signedIn = true);
		GPGManager.RaiseAuthenticationSucceeded(LocalPlayerId);
	}

	public static bool isSignedIn() { return _signedIn; }

	/// <summary>The signed-in player; the id is null while nobody is signed in.</summary>
	public static GPGPlayerInfo getLocalPlayerInfo() { return new GPGPlayerInfo(_signedIn ? LocalPlayerId : null); }

	public static void submitScore(string leaderboardId, long score)
	{
		Log("submitScore " + leaderboardId + " " + score);
		if (!_signedIn)
		{
			GPGManager.RaiseSubmitScoreFailed(leaderboardId, "Not signed in");
			return;
		}
		long best;
		bool newBest = !_scores.TryGetValue(leaderboardId, out best) || score > best;
		if (newBest) _scores[leaderboardId] = score;
		GPGManager.RaiseSubmitScoreSucceeded(leaderboardId, new Dictionary<string, object> {
			{ "leaderboardId", leaderboardId }, { "score", score }, { "newBest", newBest } });
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Log("unlockAchievement " + achievementId);
		if (!_signedIn) return;
		if (_achievements.Add(achievementId) && showsCompletionNotification) Debug.Log("[Play Games] Achievement unlocked: " + achievementId);
	}

	public static void showLeaderboard(string leaderboardId)
	{
		long best;
		Debug.Log("[Play Games] Leaderboard " + leaderboardId + ": " + (_scores.TryGetValue(leaderboardId, out best) ? "your best " + best : "no score"));
	}

	public static void showLeaderboards()
	{
		Debug.Log("[Play Games] Leaderboards: " + (_scores.Count == 0 ? "no score" : string.Join(", ", _scores.Select(p => p.Key + " " + p.Value))));
	}

	public static void showAchievements()
	{
		Debug.Log("[Play Games] Achievements unlocked: " + (_achievements.Count == 0 ? "none" : string.Join(", ", _achievements)));
	}
}

/// <summary>The plug-in's receiver of the device's answers: it raises them as events a second after the call.</summary>
public class GPGManager : MonoBehaviour
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;

	const float AnswerDelay = 1f;
	static readonly Queue<KeyValuePair<float, Action>> _posted = new Queue<KeyValuePair<float, Action>>();
	static GPGManager() { Host.Resetting += () => _posted.Clear(); }

	/// <summary>Queues an answer (answers keep their order) for a second later, making the receiver object when there is none.</summary>
	internal static void Post(Action answer)
	{
		_posted.Enqueue(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + AnswerDelay, answer));
		if (FindObjectOfType(typeof(GPGManager)) != null) return;
		var go = new GameObject("GPGManager");
		go.AddComponent<GPGManager>();
		DontDestroyOnLoad(go);
	}

	void Update()
	{
		for (int n = _posted.Count; n > 0 && _posted.Peek().Key <= Time.realtimeSinceStartup; n--)
		{
			Action answer = _posted.Dequeue().Value;
			try { answer(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	internal static void RaiseAuthenticationSucceeded(string playerId)
	{
		Post(() => { if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId); });
	}

	internal static void RaiseSubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> result)
	{
		Post(() => { if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(leaderboardId, result); });
	}

	internal static void RaiseSubmitScoreFailed(string leaderboardId, string error)
	{
		Post(() => { if (submitScoreFailedEvent != null) submitScoreFailedEvent(leaderboardId, error); });
	}
}
