/*
 * Keeps a slider and PlayerData.settingsSensitivity in sync by loading on enable and writing on
 * every change.
 */
using UnityEngine;

public class GameSettings_Sensitivity : MonoBehaviour {
	public UISlider slider;
	
	public GameSettings_Sensitivity(){}
	
	void OnEnable(){		
		slider.sliderValue = PlayerData.settingsSensitivity;
	}
	
	void OnSliderChange(float val)
	{
		PlayerData.settingsSensitivity = val;
	}	
}
