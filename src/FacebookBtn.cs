/*
 * Loads a shared click clip and sets its volume when enabled; a click plays it if loaded and
 * starts leaderboard initialization set to fetch scores once a token arrives.
 */
using UnityEngine;

public class FacebookBtn : MonoBehaviour {
	AudioClip audioActivate;
	
	void OnEnable(){
		audioActivate = AudioContainer.getAudioClip("generic");
		
		this.gameObject.audio.volume = PlayerData.settingsSoundVolume;
		this.audio.clip = audioActivate;
	}
	
	void OnClick(){
		if(this.audio.clip != null){
			this.audio.Play();
		}
		
		FBLeaderboardController.GetInstance().init(FBLeaderboardController.AfterTokenFetchAction.GetScore);
	}
}
