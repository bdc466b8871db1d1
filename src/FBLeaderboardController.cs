/*
 * Posts the player's best score to Facebook and fetches the app's score list, then downloads each
 * scorer's profile picture. A new high score from GameController goes to postScore, and if that
 * refuses, the score is parked in PlayerData.pendToPostHighestScore. init records what should
 * happen after login and then either requests login or runs OnFacebookLogin at once, which flushes
 * any parked score and may fetch scores. Only one request is tracked at a time through
 * _pendingApi, and OnFacebookApiResponse routes each response by that marker. Parsed scores are
 * filtered by the app's namespace, sorted highest first and raised through OnScoresGet, while
 * pictures arrive separately through OnThumbnailGet.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class FBLeaderboardController : MonoBehaviour {
	
	public class ScoreInfo : IComparable<ScoreInfo> {
		public string fbID;
		public string name;
		public string score;
		
		public Texture thumbnail;
		public int CompareTo (ScoreInfo scoreInfo) {
			
			// Negating the comparison makes List.Sort order scores descending; for "120" vs "80",
			// 120.CompareTo(80) is 1, negated to -1, so 120 sorts first. Both scores must be
			// integer strings because they are parsed on every comparison.
			return -(int.Parse(score).CompareTo(int.Parse(scoreInfo.score)));
		}
	}
	
	// leaderboard events
	public static event Action<String, Texture> OnThumbnailGet;
	public static event Action<List<ScoreInfo>> OnScoresGet;
	
	/// <summary>
	/// isCurrentPlayer compares score entries' fbID against this value.
	/// </summary>
	public static string CurrentPlayerID;

	/// <summary>
	/// Chooses what OnFacebookLogin does once login is done; NULL only flushes a parked score.
	/// </summary>
	public enum AfterTokenFetchAction
	{
		NULL = 0,
		GetScore,
		PostScore,
	}

	private static FBLeaderboardController _Instance;

	/// <summary>
	/// Set by init and reset to NULL by OnFacebookLogin or OnFacebookApiResponse once the chosen
	/// work has been started.
	/// </summary>
	private AfterTokenFetchAction _afterTokenFetchAction = AfterTokenFetchAction.NULL;

	private List<ScoreInfo> _scoreInfos = new List<ScoreInfo>();

	private int _pendingToPostScore;

	private bool _isReauthorizing = false;

	/// <summary>
	/// Holds "getScore" or "postScore" while that request is in flight and is empty when idle;
	/// responses carry no type, so this marker is the only way they are routed.
	/// </summary>
	private string _pendingApi = string.Empty;

	void Awake() {
		// The count includes this object, so any later copy returns before it becomes _Instance or
		// subscribes, and only the first copy reacts to high scores.
		if(FindObjectsOfType(typeof(FBLeaderboardController)).Length > 1)
		{
		   return;  
		}
		DontDestroyOnLoad(gameObject);
		
		_Instance = this;
		
		addGameListeners();
	}
	
	public static FBLeaderboardController GetInstance()
	{
		return _Instance;
	}
	
	void addGameListeners()
	{
		GameController.OnNewHighscore += onNewHighscore;
	}

	/// <summary>
	/// Only a new overall best (already stored by updateStats) is sent. If postScore refuses (another request is in flight,
	/// or Facebook is not logged in), the score is kept in pendToPostHighestScore for a later
	/// login.
	/// </summary>
	void onNewHighscore(int score, CameraController.RunningCameraMode mode) {
		// Equality is the normal case, because the stored best already equals this score; anything
		// lower is dropped.
		if(score >= PlayerData.highestScore)
		{
			if (!postScore(score))
			{
				PlayerData.pendToPostHighestScore = score;
			}
		}
	}
	
	// fb unity sdk event listener

	public void OnFacebookLogin() {
		LogController.Log("fb logged in");
		if (_afterTokenFetchAction == AfterTokenFetchAction.NULL) {
			if (PlayerData.pendToPostHighestScore != 0) {
				GetInstance().postScore(PlayerData.pendToPostHighestScore);
			}
		}
		else if (_afterTokenFetchAction == AfterTokenFetchAction.GetScore) {
			// A parked score is posted first and the action is kept as GetScore, so
			// OnFacebookApiResponse fetches the scores after the post completes.
			if (PlayerData.pendToPostHighestScore != 0) {
				postScore(PlayerData.pendToPostHighestScore);
			}
			else {
				getScores();
				_afterTokenFetchAction = AfterTokenFetchAction.NULL;
			}
		}
		else if (_afterTokenFetchAction == AfterTokenFetchAction.PostScore) {
			// The parked value is posted as it is, and the action is cleared even when postScore
			// refuses.
			postScore(PlayerData.pendToPostHighestScore);
			_afterTokenFetchAction = AfterTokenFetchAction.NULL;
		}
		else {
			
		}

	}

	public void OnFacebookLogout() {
		
	}

	public void OnFacebookCancelLogin() {
		
	}

	public void OnFacebookSessionFail(Exception e) {
		
	}
	

	
	// leaderboard function
	public void init(AfterTokenFetchAction action) {
		// The action must be stored before login, because OnFacebookLogin reads it whether it runs
		// now or after the login completes.
		_afterTokenFetchAction = action;
		Debug.Log("FB Leaderboard: init");
		if (!MunerisController.GetInstance().IsFacebookLoggedIn())
		{
			Debug.Log("FB Leaderboard: init rountine 1");
			ArrayList permissions = new ArrayList ();
			permissions.Add ("publish_actions");
			Muneris.Facebook.Facebook.Login(permissions);
		}
		else
		{
			Debug.Log("FB Leaderboard: init rountine 2");
			OnFacebookLogin();
		}

	}

	void getAccessToken() {
		Debug.Log("FB Leaderboard: getAccessToken");
	}

	void onAppAccessTokenFetched(string token) {
		Debug.Log("FB Leaderboard: onAppAccessTokenFetched");
	}
	
	void onAppAccessTokenExtended(DateTime? newDate) {
		Debug.Log("FB Leaderboard: onAppAccessTokenExtended");

		getAccessToken();
	}
	


    /// <summary>
    /// cargo is not read. For getScore the marker is cleared only after parsing and the events have
    /// run.
    /// </summary>
    public void OnFacebookApiResponse(Hashtable response, Hashtable cargo) {
		if (_pendingApi == "getScore")
		{
			onGetScoresCompleted(string.Empty, response);
			_pendingApi = string.Empty;
		}
		else if (_pendingApi == "postScore")
		{
			_pendingApi = string.Empty;
			// The parked score is cleared on any postScore response, whatever its content.
			PlayerData.pendToPostHighestScore = 0;
			if (_afterTokenFetchAction == AfterTokenFetchAction.GetScore) {
				getScores();
				_afterTokenFetchAction = AfterTokenFetchAction.NULL;
			}
		}
    }

	public bool postScore(int score)
	{
		// Returns true only when a request was actually sent; on false the caller decides whether
		// to park the score.
		if (_pendingApi != string.Empty) return false;
		Debug.Log("FB Leaderboard: attempt PostScore: " + score);
		if (MunerisController.GetInstance().IsFacebookLoggedIn())
		{
			LogController.Log("post score: " + score);
			Hashtable scoreData = new Hashtable() ;
			scoreData.Add("score", score.ToString());
			ArrayList permissions = new ArrayList ();
			permissions.Add ("publish_actions");
			
			_pendingApi = "postScore";
			Muneris.Facebook.Facebook.Api("me/scores", "POST", scoreData);
			return true;
		}
		else
		{
			LogController.Log("pending post score: " + score);
			return false;
		}
	}
	
	void onPostScoreCompleted(bool result) {
		Debug.Log("FB Leaderboard: onPostScoreCompleted: " + result);
	}



	/// <summary>
	/// Does not check _pendingApi and overwrites any marker already there.
	/// </summary>
	public void getScores() {
		_pendingApi = "getScore";
		Muneris.Facebook.Facebook.Api("app/scores", "GET", null);
	}

	/// <summary>
	/// key is only logged. The response must be a Hashtable whose "data" entry is an ArrayList;
	/// otherwise its top-level entries are logged, the list is left empty and no event fires.
	/// </summary>
	void onGetScoresCompleted(string key, object values) {
		
		Debug.Log("FB Leaderboard: onGetScoresCompleted: " + key);
		
		_scoreInfos = new List<ScoreInfo>();
		ArrayList arr = (values as Hashtable)["data"] as ArrayList;
		if (arr == null) {
			Debug.Log("FB Leaderboard: onGetScoresCompleted invalid result");
			LogController.Log("FB Leaderboard: onGetScoresCompleted invalid result");
			string log = string.Empty;
			foreach (DictionaryEntry d in (values as Hashtable)) {
				log += d.Key + " " + d.Value + "\n";
			}
			LogController.Log(log);
			return;
		}
		// Becomes true once any entry has a "score" key, and OnScoresGet fires only if it does.
		bool isValid = false;
		foreach (var data in arr) {
			
			ScoreInfo scoreInfo = new ScoreInfo();
			bool isValidWithinApp = true;
			if (data is Hashtable) {
				foreach (DictionaryEntry d in data as Hashtable) {
					if (d.Key.ToString() == "score") {
						scoreInfo.score = d.Value.ToString();
						isValid = true;
					}
					// Every nested table is scanned: a "namespace" that differs from the
					// configured one drops the whole entry, while each "id" and "name" overwrites
					// the entry's fbID and name.
					if (d.Value is Hashtable) {
						foreach (DictionaryEntry d2 in d.Value as Hashtable) {
							if (d2.Key.ToString() == "namespace") {
								if (d2.Value.ToString() != AppConfigController.GetCurrentAppConfig().facebookNamespace) {
									isValidWithinApp = false;
									break;
								}
							} else if (d2.Key.ToString() == "id") {
								scoreInfo.fbID = d2.Value.ToString();
							} else if (d2.Key.ToString() == "name") {
								scoreInfo.name = d2.Value.ToString();
							}
						}
					}
					if (!isValidWithinApp) break;
				}
			}
			// Entries that are not Hashtables are still added, with every field null.
			if (isValidWithinApp) _scoreInfos.Add(scoreInfo);
		}
		
		_scoreInfos.Sort();
		
		// Downloads finish in later frames and are reported through OnThumbnailGet by fbID;
		// nothing here stores them in ScoreInfo.thumbnail.
		foreach (var scoreInfo in _scoreInfos) {
			getThumbnail(scoreInfo.fbID);
		}
		
		if (isValid && OnScoresGet != null)
		{
			foreach (var scoreInfo in _scoreInfos) {
				LogController.Log(scoreInfo.fbID + " " + scoreInfo.name + " " + scoreInfo.score + " " + scoreInfo.thumbnail);
			}

			LogController.Log("score get: ");

			OnScoresGet( _scoreInfos);
		}
	}

	
	public bool isCurrentPlayer(string fbID) {
		return CurrentPlayerID == fbID;
	}
	
	public void getThumbnail(string fbID) {
		StartCoroutine(startGetThumbnail(fbID));
	}
	
	/// <summary>
	/// Waits for the graph picture request, raises OnThumbnailGet on success, and otherwise only
	/// logs the error.
	/// </summary>
	IEnumerator startGetThumbnail(String fbID) {
		string url = "http://graph.facebook.com/" + fbID + "/picture";
		WWW www = new WWW(url);
		Debug.Log(url);
		
		yield return www;
		
		if (www.error == null)
		{
			if (OnThumbnailGet != null)
			{
				OnThumbnailGet(fbID, www.texture);
			}
		}
		else
		{
			Debug.Log(www.error);
		}
	}
}
