/*
 * Picks the UI language at startup and swaps fonts to suit it. In debug mode Awake applies
 * debugLanguage directly. Otherwise it derives a language from the device, keeps it only if the
 * Localization component lists it (falling back to English), sets it on Localization and points
 * each reference font at its replacement. updateLanguage(string) applies a given language the same
 * way but skips the availability check.
 */
using UnityEngine;


public class DevicesLanguageChecking : MonoBehaviour {
	
	public UIFont[] fontReferences;
	public UIFont[] koreanFontReplacements;
	public UIFont[] thaiFontReplacements;
	public UIFont[] dynamicFontReplacements;
	
	public Localization localization;

	public bool _isDebug;
	public string debugLanguage;
	
	public bool isRestictEnglish = false;
	
	public static string _Native_getDeviceLanguage() {
		// Asks an Android Java class for the default locale through a static call; only the
		// Chinese branch below uses it.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.test.test.DeviceLanguage")){
			return jc.CallStatic<string> ("getDefaultLanguage");
		}
	}
	void Awake(){
		if(_isDebug){
			localization.currentLanguage = debugLanguage;
			switchFontAtlas(debugLanguage);
		}else{
			updateLanguage();
		}
	}
	private string getDeviceLanguage(){
		string _deviceLanguage = string.Empty;
		// Names returned here must equal Localization language names for canLocalization to accept
		// them, and unlisted system languages fall back to English. Thai is never produced here,
		// so the Thai fonts come only from debugLanguage or updateLanguage(string).
		switch(Application.systemLanguage) {
		case SystemLanguage.English :
			_deviceLanguage = "English" ;
			break;
		case SystemLanguage.German :
			_deviceLanguage = "German" ;
			break;
		case SystemLanguage.French :
			_deviceLanguage = "French" ;
			break;
		case SystemLanguage.Spanish :
			_deviceLanguage = "Spanish" ;
			break;
		case SystemLanguage.Italian :
			_deviceLanguage = "Italian" ;
			break;
		case SystemLanguage.Portuguese :
			_deviceLanguage = "Portuguese" ;
			break;
		case SystemLanguage.Japanese :
			_deviceLanguage = "Japanese" ;
			break;
		case SystemLanguage.Korean :
			_deviceLanguage = "Korean" ;
			break;
		case SystemLanguage.Chinese :
			_deviceLanguage = "Chinese_T";
			string lang = _Native_getDeviceLanguage();
			// A locale starting with "zh_CN" gives Chinese_S; any other Chinese locale stays
			// Chinese_T.
			if (lang.StartsWith("zh_CN")){
				_deviceLanguage = "Chinese_S";
			}
			break;
		default:
			_deviceLanguage = "English";
			break;
		}
		return _deviceLanguage;
		
	}
	public bool canLocalization(string language){
		
		// With isRestictEnglish set, every check fails, so updateLanguage chooses English.
		if(isRestictEnglish) return false;
		
		for(int i = 0 ; i < localization.languages.Length ; i++){
			if(language == localization.languages[i].name)
				return true;
		}
		return false;
	}
	public void updateLanguage(){
		
		string _lang = "English";
		
		if(canLocalization(getDeviceLanguage())){
			_lang = getDeviceLanguage();
		}else{
			//default language
			_lang = "English";
		}
		localization.currentLanguage = _lang;
		
		switchFontAtlas(_lang);
	}
	/// <summary>
	/// The replacement arrays are read by the same index as fontReferences, so each must be at
	/// least as long. Korean and Thai get their own sets, and every other language gets the dynamic
	/// set.
	/// </summary>
	private void switchFontAtlas(string language){
		if(language == "Korean"){
			for(int i = 0 ; i < fontReferences.Length ; i++){
				fontReferences[i].replacement = koreanFontReplacements[i];
			}
		}else if(language == "Thai"){
			for(int i = 0 ; i < fontReferences.Length ; i++){
				fontReferences[i].replacement = thaiFontReplacements[i];
			}
		}else{
			for(int i = 0 ; i < fontReferences.Length ; i++){
				fontReferences[i].replacement = dynamicFontReplacements[i];
			}
		}
	}
	
	public void updateLanguage(string language){

		localization.currentLanguage = language;
		switchFontAtlas(language);
		
	}
	
}
