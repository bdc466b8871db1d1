/*
 * Attached to a button: Start caches a click sound and the GameController, and each click plays
 * the sound at the saved volume and passes the inspector-chosen event type to
 * GameController.guiEvent.
 */
using UnityEngine;

public class GuiEvents : MonoBehaviour
{
	public enum GuiEventType {
		TapToStart,
		ChallengeStart,
		Pause,
		Resume,
		MainMenu,
		Options,
		Mission,
		Store,
		GameOver,
		Stats,
		PostScoreFB,
		IAP,
		CharacterStore,
		LeaderBoard,
		Facebook,
		ToPreviousState,
		Restart,
		DailyBonus,
		CharStoreToStart,
		BackMenuFromCharacterStore,
		BackMenuFromGameOver,
		Privacy,
		Continue,
		MissionReport,
		LikeFacebook,
		Maths,
		MathsReport,
		RestartImmediately,
		tournamentResult,
		Challenge,
		ChallengePanel,
		ContinueChallenge,
		SelectRunMode,
		PlayWithSwingMode,
		PlayWithSpinMode,
		PlayWithTwirlMode
	}
	public GuiEventType guiEventType;
	
	private GameController _gameController;
	
	AudioClip audioClip;

	// Use this for initialization
	void Start ()
	{
		audioClip = AudioContainer.getAudioClip( "generic" );

		// If no GameController exists at Start, clicks on this button do nothing.
		_gameController = GameController.GetInstance();
	}
	
	
	void OnClick()
	{
		if (_gameController != null)
		{
			
			//Challenge Part
			Debug.Log( "-- challenge1 -- " );
			Debug.Log( "-- challenge2 -- " );
			
			
			//general
			gameObject.audio.volume = PlayerData.settingsSoundVolume;
			// Volume is read from PlayerData on every click, so settings changes apply at once,
			// and the clip plays only if the "generic" lookup found one.
			audio.clip = audioClip;
			if( audio.clip != null )
				audio.Play();
			
			Debug.Log( guiEventType );
			_gameController.guiEvent(guiEventType);
		}
	}
}
