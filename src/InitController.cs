/*
 * Runs once at boot. It logs a session-start event, starts Google Play Games Services and
 * authentication when the current scene setting allows it, loads the configured game scene
 * asynchronously, and marks every character listed in that setting's pricing as unlocked.
 */
using UnityEngine;

public class InitController : MonoBehaviour{
	public InitController(){}
	
	void Start(){
		FlurryController.LogEvent("Game - Session Start");
		if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canGooglePlayServices)
		{
			Debug.Log("-- initcontroller debug 1 --");
			PlayGameServices.enableDebugLog(true);
			Debug.Log("-- initcontroller play game service debuglog enabled --");			
			PlayGameServices.init(AppConfigController.GetCurrentAppConfig().googleGameServicesID, false, true, true);
			GoogleGameController.Log("authenticate");
			PlayGameServices.authenticate();
		}
		
		string sceneToRun = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameScene;
		
		// LoadLevelAsync returns at once, so the unlocking below runs while the scene is still
		// loading.
		Application.LoadLevelAsync(sceneToRun);
		
		foreach(CharPricingInfo cpi in GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().charPricing)
		{			
			PlayerData.setCharacterUnlocked(cpi.charType, true);
		}
	}
	
	/// <summary>
	/// Editor context-menu entry that wipes all PlayerPrefs saves.
	/// </summary>
	[ContextMenu ("Delete All Saves")]
	void ResetAll(){
		 PlayerPrefs.DeleteAll();
	}
}
