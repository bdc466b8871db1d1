using UnityEngine;

public class UILocalizeWithFont : MonoBehaviour {

	public string key;
	private string currentKey;
	
	private string mLanguage;
	private bool mStarted = false;
	
	void OnLocalize (Localization loc) { if (mLanguage != loc.currentLanguage) Localize(); }
	
	void OnEnable()
	{
		if (mStarted && Localization.instance != null) Localize();
	}
	

	void Start () {
		_Instance = this;
		mStarted = true;
		if (Localization.instance != null) Localize();
	
	}
	
	private static UILocalizeWithFont _Instance = null;
	public static UILocalizeWithFont GetInstance() { return _Instance; }
	
	/// <summary>
	/// Skips work when neither the key nor the language has changed since the last translation.
	/// </summary>
	public void Localize () {
		if(currentKey == key && mLanguage == Localization.instance.currentLanguage) {return;}
		
		
		Localization loc = Localization.instance;
		UIWidget w = GetComponent<UIWidget>();
		UILabel lbl = w as UILabel;
		UISprite sp = w as UISprite;
		
		// If there is no key set, use the label's text as the key
		if ( string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null ) key = lbl.text;

		// If we still don't have a key, use the widget's name
		if (string.IsNullOrEmpty(key)) key = w.name;
		
		// Get the translation for this language
		string val = loc.Get(key);

		// Depending on the widget type, assign the localized value
		if (lbl != null) lbl.text = val;
		else if (sp != null) {sp.spriteName = val;sp.MakePixelPerfect();}
		
		// Remember the language we're localized for
		mLanguage = loc.currentLanguage;
		currentKey = key;
	}
	
	/// <summary>
	/// Looks up any key through the shared Localization instance without changing this widget.
	/// </summary>
	public string GetLocalization(string key) {
		return Localization.instance.Get(key);
	}

}
