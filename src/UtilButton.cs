/*
 * In-game utility button. Press state goes to gameController, and a click runs the boost or
 * resurrect action for utilType, then plays audioClip if it is set.
 */
using UnityEngine;

public class UtilButton : MonoBehaviour{
	public GameController gameController;
	public StoreUtil.UtilityType utilType;
	public AudioClip audioClip;
	
	public UtilButton(){}
	
	void OnEnable(){
		// Reapplies the sound-volume setting on every enable.
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
	}
	
	public void OnPress(bool isPressed)
	{
		gameController.utilButtonPressed(isPressed);
	}	
	
	public void OnClick()
	{
		// Any other utility type triggers no action, but the click sound still plays.
		switch(utilType)
		{
		case StoreUtil.UtilityType.Ahead1000:
			gameController.boost1000();
			break;
		case StoreUtil.UtilityType.Ahead2500:
			gameController.boost2500();
			break;
		case StoreUtil.UtilityType.Resurrect:
			gameController.resurrect();
			break;
		}
		audio.clip = audioClip;
		if(audio.clip != null){
			audio.Play();
		}
	}
}
