/*
 * Plays background music on the attached AudioSource in response to game events. A run start
 * resets the volume and plays the first road theme's clip. A theme change to a different clip
 * starts a fade-out, after which Update swaps in that theme's clip and fades back in. The start
 * menu switches to the title clip, and a distance finish stops playback. No method here sets both
 * fade flags at once, so Update advances at most one fade per frame.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class AudioController : MonoBehaviour {
	
	private bool _isFadingOutMusic = false;
	private bool _isFadingInMusic = false;
	
	/// <summary>
	/// Read only when a fade-out finishes, so a later theme change made before then decides which
	/// clip is played.
	/// </summary>
	private int _nextThemeMusicIndex = 0;
	
	void Awake(){
		GameController.OnPrepareRun += onPrepareRun;
		RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
		GameController.OnGameFinishedDistance += onGameFinishedDistance;
		GameController.OnGameStateChanged += onGameStateChanged;
	}
	
	void OnDestroy(){
		GameController.OnPrepareRun -= onPrepareRun;
		RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
		GameController.OnGameFinishedDistance -= onGameFinishedDistance;
		GameController.OnGameStateChanged -= onGameStateChanged;
	}
	
	// Use this for initialization
	void Start () {
		if(GameController.GetInstance().isMathsFortuneTeller){
			this.audio.volume = PlayerData.settingsMusicVolume * 0.2f; 
		}else{
			this.audio.volume = PlayerData.settingsMusicVolume;
		}
	}
	
	// Update is called once per frame
	void Update () {
		this.fadeOutMusic();
		this.fadeInMusic();
	}
	
	void fadeOutMusic(){
		if(!_isFadingOutMusic){return;}
		// Lerp by Time.deltaTime closes that fraction of the gap each frame, so at 60 fps a volume
		// of 1.0 becomes about 0.983; the cut-off at 0.1 ends a fade that would otherwise only
		// approach zero.
		if(this.audio.volume > 0.1f){
			this.audio.volume = Mathf.Lerp(this.audio.volume, 0f, Time.deltaTime);
		}else{
			this.audio.clip = AudioContainer.getMusic(RoadController.GetInstance().roadThemes[this._nextThemeMusicIndex].BGM);
			this.audio.Play();
			_isFadingOutMusic = false;
			_isFadingInMusic = true;
		}
	}
	
	void fadeInMusic(){
		if(!_isFadingInMusic){return;}
		float targetVol = PlayerData.settingsMusicVolume;
		if(GameController.GetInstance().isMathsFortuneTeller){
			targetVol = PlayerData.settingsMusicVolume * 0.2f; 
		}
		
		// The 0.01 margin lets the eased fade end: with a music setting of 1.0 in the scaled mode
		// the target is 0.2, and the fade stops once the volume passes 0.19.
		if(this.audio.volume <= targetVol - 0.01f){
			this.audio.volume = Mathf.Lerp(this.audio.volume, targetVol, Time.deltaTime);
		}else{
			_isFadingInMusic = false;
		}
	}
	
	void onPrepareRun(){
		if(GameController.GetInstance().isMathsFortuneTeller){
			this.audio.volume = PlayerData.settingsMusicVolume * 0.2f; 
		}else{
			this.audio.volume = PlayerData.settingsMusicVolume;
		}
		this.audio.clip = AudioContainer.getMusic(RoadController.GetInstance().roadThemes[0].BGM);
		this.audio.Play();
	}
	
	void onGameStateChanged(GameController.gameState lastGameState, GameController.gameState currentGameState){
		if(currentGameState == GameController.gameState.startMenu){
			// A theme change's fade left unfinished ends here: its fade-in only brings back the volume the fade-out took.
			_isFadingOutMusic = false;
			_isFadingInMusic = true;
			this.audio.Stop();
			this.audio.clip = AudioContainer.getMusic("title");
			this.audio.Play();
		}
	}
	
	void onThemeChangeCompleted(RoadTheme rt){
		this._nextThemeMusicIndex = rt.themeIndex;
		// A theme whose clip name matches the playing clip keeps playing with no fade.
		if(this.audio.clip == null ||
			rt.BGM != this.audio.clip.name){
			this._isFadingOutMusic = true;
			this._isFadingInMusic = false;
		}
	}
	
	void onGameFinishedDistance(int distance){
		// Clearing the fade-out keeps Update from swapping in and playing a clip after this stop.
		_isFadingOutMusic = false;
		this.audio.Stop();
	}
}
