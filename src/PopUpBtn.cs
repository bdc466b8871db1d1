/*
 * Popup close button: enabling loads the generic clip and current volume into its AudioSource, and
 * clicking plays it and closes the popup.
 */
using UnityEngine;

public class PopUpBtn : MonoBehaviour {
	private AudioClip audioActivate;	

	void  OnEnable()
	{
		audioActivate = AudioContainer.getAudioClip("generic");
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
		gameObject.audio.clip = audioActivate;
	}
	
	void OnClick()
	{
		if(audio.clip != null)
		{
			audio.Play();		
		}
		MenuController.ClosePopUp();
	}

}
