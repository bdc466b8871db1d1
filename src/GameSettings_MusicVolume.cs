using UnityEngine;

public class GameSettings_MusicVolume : MonoBehaviour {

	public UISlider slider;
	
	public AudioSource musicPlayer;

	// Use this for initialization
	void Start () {
		// Setting it here, before syncing, makes the slider and the player show 0.2 as well.
		if(GameController.GetInstance().isFlappy)//flappy模式无条件临时修改音乐音量
		{
			PlayerData.settingsMusicVolume = 0.2f;
		}
		
		// Start both syncs the slider and applies the stored volume to musicPlayer.
		slider.sliderValue = PlayerData.settingsMusicVolume;
		musicPlayer.volume = PlayerData.settingsMusicVolume;
	}
	
	void OnEnable()
	{
		slider.sliderValue = PlayerData.settingsMusicVolume;
	}
	
	void OnSliderChange(float val)
	{
		// Each slider move writes the setting and the live volume together.
		PlayerData.settingsMusicVolume = val;
		musicPlayer.volume = val;
	}
}
