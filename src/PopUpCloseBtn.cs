/*
 * Plays the generic clip at the saved sound volume, then asks PopupController to close the popup.
 */
using UnityEngine;

public class PopUpCloseBtn : MonoBehaviour {

	private AudioClip audioActivate;
	
	void OnEnable()
	{
		audioActivate = AudioContainer.getAudioClip("generic");
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
		gameObject.audio.clip = audioActivate;	
	}

	void OnClick()
	{
		if (null != audio.clip) {
			audio.Play();		
		}
		PopupController.GetInstance ().closePopup ();
	}
}
