/*
 * Editor tools, run from the component's context menu, that retarget UI widgets in the open scene
 * or report what they use. The two change commands swap each UISprite on atlasClass.from to
 * atlasClass.to and each UILabel on fontClass.from to fontClass.to, logging how many matched and
 * how many did not. The two check commands count sprites per atlas name and labels per font name
 * and log each total.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AtlasClass{
	public UIAtlas from;
	public UIAtlas to;
}
[System.Serializable]
public class FontClass{

	public UIFont from;
	public UIFont to;
}
public class ChangeUIAtlas : MonoBehaviour {

	public AtlasClass atlasClass;
	public FontClass fontClass;

	/// <summary>
	/// Name-to-count tables that each check command rebuilds from scratch, so counts never build up
	/// across runs.
	/// </summary>
	private Dictionary<string,int> atlasMaps = new Dictionary<string, int>();
	private Dictionary<string,int> fontMaps = new Dictionary<string, int>();


	[ContextMenu("Change Atlas")]
	private void changeAtlas(){
		UISprite[] _sprites = GameObject.FindObjectsOfType<UISprite>();
		int _notUserAtlasCount = 0;
		int _userAtlasCount = 0;

		Debug.Log ("Total Sprite:" + _sprites.Length);
		for(int i = 0 ; i < _sprites.Length ; i++){
			// Matches by reference to the atlas object; an unassigned from matches sprites that
			// have no atlas.
			if(_sprites[i].atlas == atlasClass.from){
				_sprites[i].atlas = atlasClass.to;
				_userAtlasCount++;
			}else{
				_notUserAtlasCount++;
			}
		}

		Debug.Log("Using Target Atlas:" + _userAtlasCount);
		Debug.Log("Not using Target Atlas:" + _notUserAtlasCount);

	}
	[ContextMenu("Change Font")]
	private void changeFonts(){
		UILabel[] _labels = GameObject.FindObjectsOfType<UILabel>();
		int _notUserFontCount = 0;
		int _userFontCount = 0;
		
		Debug.Log ("Total Font:" + _labels.Length);
		for(int i = 0 ; i < _labels.Length ; i++){
			// Fonts are matched by reference in the same way as atlases.
			if(_labels[i].font == fontClass.from){
				_labels[i].font = fontClass.to;
				_userFontCount++;
			}else{
				_notUserFontCount++;
			}
		}
		
		Debug.Log("Using Target Font:" + _userFontCount);
		Debug.Log("Not using Target Font:" + _notUserFontCount);
		
	}

	[ContextMenu("Checking using Atlas in Scene")]
	private void checkAtlas(){

		atlasMaps = new Dictionary<string, int> ();
		UISprite[] _sprites = GameObject.FindObjectsOfType<UISprite>();

		for(int i = 0 ; i < _sprites.Length ; i++){
			// A sprite with no atlas has no name to count under, so it is passed over.
			if(_sprites[i].atlas == null) continue;
			// Keys are atlas names, so separate atlases sharing a name are counted together. For
			// example, three sprites on one atlas log "<name> Total:3".
			if(!atlasMaps.ContainsKey(_sprites[i].atlas.name)){
				atlasMaps.Add(_sprites[i].atlas.name,0);     
			}
			atlasMaps[_sprites[i].atlas.name]++;
		}

		foreach(KeyValuePair<string,int> pair in atlasMaps){
			Debug.Log(pair.Key + " Total:" + pair.Value);
		}

	}
	
	[ContextMenu("Checking using Font in Scene")]
	private void checkFont(){
		
		fontMaps = new Dictionary<string, int> ();
		UILabel[] _labels = GameObject.FindObjectsOfType<UILabel>();
		
		for(int i = 0 ; i < _labels.Length ; i++){
			// A label with no font is passed over in the same way.
			if(_labels[i].font == null) continue;
			if(!fontMaps.ContainsKey(_labels[i].font.name)){
				fontMaps.Add(_labels[i].font.name,0);     
			}
			fontMaps[_labels[i].font.name]++;
		}
		
		foreach(KeyValuePair<string,int> pair in fontMaps){
			Debug.Log(pair.Key + " Total:" + pair.Value);
		}
		
	}



}
