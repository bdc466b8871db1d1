/*
 * Drives a cage animation and its sounds from game state changes: leaving the start menu stops
 * both, entering the start menu plays the looping idle clip, and entering the opening plays the
 * one-shot active clip. Clips are loaded and the sound-volume listener is attached in Start. When
 * checkCanPlayAnimation refuses, the animation object is stopped and hidden instead. turnOnAudio
 * fades the volume out to zero or back up to the stored setting, one coroutine at a time.
 */
using UnityEngine;
using System.Collections;

public class CageController : MonoBehaviour {
	public Animation ani;
	
	AudioClip ac_opening_standBy;
	AudioClip ac_opening_active;
	float _globalAudioVolume;
	
	void Awake(){
		GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
	}

	void OnDestroy(){
		GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
		// Removing a handler that was never added is harmless, so this stays correct even if Start
		// never ran.
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}
	
	/// <summary>
	/// Leaving the main menu stops the cage before the new state is handled.
	/// </summary>
	void HandleGameControllerOnGameStateChanged (GameController.gameState oldState, GameController.gameState newState)
	{
		if(oldState == GameController.gameState.startMenu){
			this.stop();
		}

		if(newState == GameController.gameState.startMenu){
			this.playIdle();
		}else if(newState == GameController.gameState.opening){
			this.playActive();
		}
	}
	
	// Use this for initialization
	void Start () {
		ac_opening_active = AudioContainer.getAudioClip("opening_active");
		ac_opening_standBy = AudioContainer.getAudioClip("opening_idle");
		this.audio.clip = ac_opening_standBy;
		// The chained assignment makes the fade-in target equal the starting volume.
		this.audio.volume = _globalAudioVolume = PlayerData.settingsSoundVolume;
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
		
		playIdle();
	}

	void onSoundVolumeChanged (float v)
	{
		// Updates the fade-in target as well as the live volume, so a later fade-in climbs to the
		// new setting.
		this._globalAudioVolume = this.audio.volume = v;
	}	
	
	public void playIdle(){
		if(checkCanPlayAnimation()){
			if(!ani.gameObject.activeSelf) ani.gameObject.SetActive(true);
			ani.Stop();
			ani.CrossFade("standby_0");
			// Idle audio loops; playActive turns looping off so the active clip plays once.
			this.audio.loop = true;
			this.audio.Stop();
			this.audio.clip = ac_opening_standBy;
			this.audio.Play();
		}else{
			ani.Stop();
			ani.gameObject.SetActive(false);
		}
	}
	
	public void playActive(){
		if(checkCanPlayAnimation()){
			if(!ani.gameObject.activeSelf) ani.gameObject.SetActive(true);
			ani.CrossFade("active_0");
			this.audio.loop = false;
			this.audio.Stop();
			this.audio.clip = ac_opening_active;
			this.audio.Play();
		}else{
			ani.Stop();
			ani.gameObject.SetActive(false);
		}
	}
	
	public void stop(){
		ani.Stop();
		this.audio.Stop();
	}
	
	public void turnOnAudio(bool b){
		// StopCoroutine with a name only stops coroutines started by name, so both calls use the
		// string form; a new call cancels a fade still in progress.
		StopCoroutine("turnOnAudioRoutine");
		StartCoroutine("turnOnAudioRoutine", b);
	}
	
	IEnumerator turnOnAudioRoutine(bool b){
		if(!b){
			// Steps 0.02 per frame, so a fade from 1.0 takes 50 frames; the assignment after each
			// loop snaps any overshoot to the exact end value.
			while(this.audio.volume > 0){
				this.audio.volume -= 0.02f;
				yield return null;
			}
			this.audio.volume = 0;
		}else{
			while(this.audio.volume < this._globalAudioVolume){
				this.audio.volume += 0.02f;
				yield return null;
			}
			this.audio.volume = this._globalAudioVolume;
		}
	}
	
	bool checkCanPlayAnimation(){
		bool canPlay = false;
		// In the first series only the three listed character ids may play; the second series
		// always may; any other series yields false.
		if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run){
			if(PlayerData.currentCharacter == "AstroBoy"
			|| PlayerData.currentCharacter == "Atom2"
			|| PlayerData.currentCharacter == "Atom3"){
				canPlay = true;
				Debug.Log("can play animation atom");
			}else{
				canPlay = false;
			}
		}else if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.EinsteinBoy_Run){
			canPlay = true;
		}
		
		return canPlay;
	}
}
