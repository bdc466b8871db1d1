/*
 * Connects the game to Google Play Games through a persistent singleton that listens for
 * authentication results and new high scores, handles three button types, and keeps a newest-first
 * text log shown through MenuController. On successful sign-in it unlocks achievements for
 * missions already completed. The leaderboard and achievement buttons show data only once
 * authenticated, and otherwise the leaderboard button starts initialization and sign-in.
 */
using UnityEngine;


public class GoogleGameController : MonoBehaviour {


	private static GoogleGameController _Instance;

	private bool _isAuthenticated = false;





	/*******************************************************
	 * DEBUG REGION
	 ******************************************************/

	static string d_msg = string.Empty;





	/*******************************************************
	 * INITIALIZATION
	 ******************************************************/

	private void Awake() {
		
		// Keeps this object, its event subscriptions and its authentication flag alive across
		// scene loads.
		DontDestroyOnLoad(this.gameObject);
		
		// Each Awake overwrites the instance, so the latest one wins, and GetInstance returns null
		// before any Awake has run.
		_Instance = this;

		addListener();
		
	}
	
	
	private void addListener() {
		
		GPGManager.authenticationSucceededEvent += authenticationSucceeded;
		GPGManager.authenticationFailedEvent += authenticationFailed;
		
		GameController.OnNewHighscore += onNewHighestScore;
	}
	
	private void removeListener() {
		
		GPGManager.authenticationSucceededEvent -= authenticationSucceeded;
		GPGManager.authenticationFailedEvent -= authenticationFailed;
		
		GameController.OnNewHighscore -= onNewHighestScore;
		
	}
	
	
	
	void OnDestroy() {
		removeListener();
	}
	
	
	
	private void authenticationSucceeded(string reason) {

		Log("Authentication succeeded");
		Debug.Log("Authentication succeeded");
		
		_isAuthenticated = true;

		// The unlock pass is skipped when PlayerData.lastTimeHaveSentAchievement is true.
		if (PlayerData.lastTimeHaveSentAchievement == false) {
						
			//unlock achievement!
			for(int i=0; i<65; i++) {				
				// Each index from 0 to 64 is cast to a mission, and every mission PlayerData marks
				// complete has its matching Google achievement key unlocked.
				if ( PlayerData.getMission((MissionsController.MissionList)i) == true ) {
					
					Log("unlock achievement: " + GameCharSceneSetting.GetGameCharSceneSetting().getAchievementGoogleKey((MissionsController.MissionList)i));
					PlayGameServices.unlockAchievement( GameCharSceneSetting.GetGameCharSceneSetting().getAchievementGoogleKey((MissionsController.MissionList)i), false );
				}
			}
		}
	}




	private void authenticationFailed(string reason) {

		Log("Authentication fail :" + reason);
		Debug.Log("Authentication fail :" + reason);

		_isAuthenticated = false;
		
		// The alert appears only on Android, and not when the reason is "Unknown error".
		if ( Application.platform == RuntimePlatform.Android && reason != "Unknown error" )
		{
			EtceteraAndroid.showAlert( "Login", "Login Fail", "OK" );
		}
	}
	
	
	private void onNewHighestScore(int score, CameraController.RunningCameraMode mode) {
		
		Log("submit score: " + GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().leaderBoardID + ", " + PlayerData.highestScore);
		// Submits the stored PlayerData.highestScore to the current scene's leaderboard; the score
		// and mode arguments are not read.
		PlayGameServices.submitScore( GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().leaderBoardID, PlayerData.highestScore );	//ID from Google Console
	}
	
	
	
	public bool isAuthenticated() {
		return _isAuthenticated;
	}
	
	
	

	/*******************************************************
	 * OPERATION
	 ******************************************************/	
	
	
	public void clickedBtn( GoogleGameBtnType btnType ) {
	
		switch( btnType ) 
		{
		case GoogleGameBtnType.Login: 
			
				loginGooglePlus();
				break;
			
		case GoogleGameBtnType.LeaderBoard: 
			
				clickLeaderBoard();	
				break;
				
		case GoogleGameBtnType.Achievement: 
			
				clickAchievement();
				break;
		}		
	}
	
	
	private void clickLeaderBoard() {
		if (GetInstance().isAuthenticated()) {			
			Log("showLeaderboard: " + GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().leaderBoardID);
			PlayGameServices.showLeaderboard( GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().leaderBoardID );
		}
		else {

			Log("init: " + AppConfigController.GetCurrentAppConfig().googleGameServicesID);			
			// When not signed in, this initializes the service with the app config ID and then
			// starts authentication, but does not show the leaderboard in this call.
			PlayGameServices.init( AppConfigController.GetCurrentAppConfig().googleGameServicesID, false, true, true );
			
			Log("authenicate");
			PlayGameServices.authenticate();
			Debug.Log("clicked rank but not authenticated");
		}
	}


	
	private void clickAchievement() {
		if (GetInstance().isAuthenticated()) {			
			Log("show achievements");
			// Does nothing when not authenticated.
			PlayGameServices.showAchievements();
		}		
	}


	
	private void loginGooglePlus() {
		
		// A signed-out player starts authentication, while a signed-in player sees all
		// leaderboards instead.
		if ( _isAuthenticated == false )
		{
			Log("authenicate");
			PlayGameServices.authenticate();			
		}
		
		else
		{
			Log ("showLeaderboards");
			PlayGameServices.showLeaderboards();
		}
		
	}
	
	
	
	
	
	
	public static void Log(string msg) {
		// New messages are prepended, so the popup shows the whole accumulated log with the newest
		// message first.
		d_msg = msg + "\n" + d_msg;
		if ( MenuController.GetInstance() != null ) {
			MenuController.ShowPopUP( d_msg );
		}
	}
	
	
	
	public static GoogleGameController GetInstance() {
		return _Instance;
	}
	
}
