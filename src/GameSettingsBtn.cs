/*
 * Drives one settings-screen button whose role comes from gameSettingBtnType. A click plays the
 * loaded ching clip, if there is one, then opens customer support, more apps or rate-us through
 * MunerisController, or toggles the Facebook login. Clips are looked up by name in Awake. Only the
 * LoginFb type fetches the label's localizer and rewrites its wording, which is refreshed on
 * enable, on the login and logout callbacks, and one second after a logout starts.
 */
using UnityEngine;
using Holoville.HOTween; 

public class GameSettingsBtn : MonoBehaviour{
	public enum GameSettingBtnType{
		Support,
		LoginFb,
		MoreGame,
		RateUs,
	}
	
	public GameSettingBtnType gameSettingBtnType;
	public UILabel uiLabel_BtnWording;
	UILocalizeWithFont _UILocalizeWithFont_btnWording;
	public string chingAudioName = AudioContainerEnum.ContainerEnum.generic.ToString();
	public string activateAudioName = AudioContainerEnum.ContainerEnum.generic.ToString();
	AudioClip audioChing, audioActivate;
	
	void Awake(){
		audioChing = AudioContainer.getAudioClip(chingAudioName);
		audioActivate = AudioContainer.getAudioClip(activateAudioName);
		// For every other type _UILocalizeWithFont_btnWording stays null, which is harmless
		// because updateBtnWording returns early for those types too.
		if(gameSettingBtnType != GameSettingBtnType.LoginFb) {
			return;
		}
		_UILocalizeWithFont_btnWording = uiLabel_BtnWording.GetComponent<UILocalizeWithFont>();
	}
	
	void Start(){
	}
	
	void OnEnable(){
		// Reapplied on each enable so a sound-volume change made while the button was hidden takes
		// effect.
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
		updateBtnWording();
	}
	
	void OnClick(){
		audio.clip = audioChing;
		if(audio.clip != null){
			audio.Play();
		}		
		clickedBtn();
	}
	
	void clickedBtn(){		
		switch(gameSettingBtnType)
		{
		case GameSettingBtnType.LoginFb:
			clickedFacebookBtn();
			break;
		case GameSettingBtnType.Support:
			FlurryController.LogEvent ("Feedback - Customer Support");	
			MunerisController.GetInstance().ShowCustomerSupport();			
			break;
		case GameSettingBtnType.MoreGame:
			MunerisController.GetInstance().ShowMoreApps();
			break;
		case GameSettingBtnType.RateUs:
			MunerisController.GetInstance().ShowRateUs();
			break;
		}
	}
	
	void clickedFacebookBtn() {
		if(MunerisController.GetInstance().IsFacebookLoggedIn()){
			Muneris.Facebook.Facebook.Logout();
			// Invoke looks the method up by its name string, so this string must be updated if
			// updateBtnWording is renamed.
			Invoke("updateBtnWording", 1.0f);
		}
		else{
			// While logged out, this starts the leaderboard token flow with no follow-up action,
			// and the wording changes when OnFacebookLogin is called.
			FBLeaderboardController.GetInstance().init(FBLeaderboardController.AfterTokenFetchAction.NULL);
		}
	}
	
	void updateBtnWording() {
		if(gameSettingBtnType != GameSettingBtnType.LoginFb) {
			return;
		}
		
		if(uiLabel_BtnWording == null) {
			return;
		}
		Debug.Log("update btn wording " + MunerisController.GetInstance().IsFacebookLoggedIn());
		_UILocalizeWithFont_btnWording.key = MunerisController.GetInstance().IsFacebookLoggedIn() ? "Logout Facebook" : "Login Facebook";
		_UILocalizeWithFont_btnWording.Localize();
	}
	
	public void OnFacebookLogin() 
	{
		Debug.Log("game setting btn login success");
		updateBtnWording();
	}
	
	public void OnFacebookLogout() 
	{
		Debug.Log("game setting btn logout success");
		updateBtnWording();
	}
	
	public void OnFacebookCancelLogin() {}
		
	public void OnFacebookSessionFail(System.Exception e) {}
}
