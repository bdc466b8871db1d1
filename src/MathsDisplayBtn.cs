/*
 * Plays the generic click sound at the settings volume, then forwards the click to MathsDisplay:
 * Goto jumps to toIndex and every other type goes to switchReport.
 */
using UnityEngine;

public class MathsDisplayBtn : MonoBehaviour {
	private AudioClip audioClip;
	public enum BtnType{
		Next,
		Previous,
		Switch,
		Goto,
	};
	public BtnType type;
	
	public MathsDisplay display;
	
	public int toIndex;
	
	void Start(){
		audioClip = AudioContainer.getAudioClip("generic");
	}
	
	void OnClick(){
		audio.volume = PlayerData.settingsSoundVolume;
		audio.clip = audioClip;
		if (audio.clip != null) {
			audio.Play ();
		}
		if(type == BtnType.Goto){
			display.goReport(toIndex);
		}else{
			display.switchReport(type);
		}
	}
}
