/*
 * Keeps a slider and PlayerData.settingsSoundVolume in sync by loading on enable and writing on
 * every change.
 */
using UnityEngine;

public class GameSettings_SoundVolume : MonoBehaviour {
	public UISlider slider;
	
	public GameSettings_SoundVolume(){}
	
	void OnEnable()
	{		
		slider.sliderValue = PlayerData.settingsSoundVolume;
	}
	
	void OnSliderChange(float val)
	{
		PlayerData.settingsSoundVolume = val;
	}
}
