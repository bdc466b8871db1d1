/*
 * Holds scene-wide tuning values behind a singleton. Awake copies the inspector speeds into
 * underscore fields and scales the start and max speeds by the current difficulty. Later
 * difficulty changes from the settings button rescale them from those saved originals.
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour {

	public float playerSpeedStart = 1.5f;
	public float playerSpeedMax = 2f;
	public float playerBoostingSpeed = 2.1f;
	public float playerSpeedIncrement = 0.0025f;
	public float playerTiltSensitivity = 0.1f;
	
	public float playerSpeedJump = 2.25f;
	public float playerSpeedDuck = 1.0f;
	public float playerSpeedStumble = 2f;
	public float playerStumbleSlowFactor = 2f;
	
	public float playerCameraWobbleFactor = 0f;
	
	public float coinCollectDistance = 0.1024f;
	public float coinMagnetCollectDistance = 0.2048f;
	public float powerupAppearChance = 0.25f;
	public float coinAppearChance = 0.55f;
	public float obstacleAppearChance = 1f;
	public float incidentAppearChance = 0.2f;
	public float easyPlayerSpeedFactor = 0.75f;
	public float easyMathTimeFactor = 2f;
    
	public int roadDistancePerCell = 10;
	public int numCellsToSwitchTheme = 100;
	
	public bool infinityLife = false;
	
	// global settings singleton
	private static GlobalSettings _Instance;
	
	/// <summary>
	/// These hold the values captured in Awake; setSpeed multiplies from them, so repeated calls do
	/// not compound.
	/// </summary>
	float _playerSpeedStart = 0f;
	public float _playerSpeedMax = 0f;
	public float _playerBoostingSpeed = 0f;
	public float _playerSpeedJump = 0f;
	public float _playerSpeedDuck = 0f;
	public float _playerSpeedStumble = 0;
	
	
	public static void SetInstance(GlobalSettings s)
	{
		// This only logs, and the new instance still replaces the old one.
		if (_Instance != null)
		{
			Debug.LogError("GlobalSettings already has an instance");
		}
		_Instance = s;
	}
	
	
	public static GlobalSettings GetInstance()
	{
		if (_Instance == null)
		{
			Debug.LogError("GlobalSettings uninitialized");
		}
		return _Instance;
	}
	
	
	
	void Awake()
	{
		// The instance is assigned directly here, so SetInstance's duplicate check does not run.
		_Instance = this;
		
		_playerSpeedStart = playerSpeedStart;
		_playerSpeedMax = playerSpeedMax;
		_playerBoostingSpeed = playerBoostingSpeed;
		_playerSpeedJump = playerSpeedJump;
		_playerSpeedDuck = playerSpeedDuck;
		_playerSpeedStumble = playerSpeedStumble;
		
		if( PlayerData.mathsDifficulty == "Easy" )
		{
			setSpeed( easyPlayerSpeedFactor );
		}else{
			setSpeed(1);
		}
		
		
		// The handler is removed in OnDestroy, so the static event stops calling into this object
		// once it is destroyed.
		GameSettingDifficultyButton.OnDifficultyChange += changeDifficulty;
		
	}
	
	void OnDestroy()
	{
		GameSettingDifficultyButton.OnDifficultyChange -= changeDifficulty;
	}
	
	
	public void setSpeed( float factor )
	{
		// Only the start and max speeds change; boosting, jump, duck and stumble keep their
		// inspector values. With factor 0.75, start 1.5 becomes 1.125 and max 2 becomes 1.5.
		playerSpeedStart = _playerSpeedStart * factor;
		playerSpeedMax   = _playerSpeedMax * factor;
	}
	
	
	public void changeDifficulty(string difficulty)
	{
		if( difficulty == "Easy" )
		{
			setSpeed( easyPlayerSpeedFactor );
		}else
		{
			setSpeed(1);
		}
	}



	public float getEasyMathTimeFactor()
	{
		string mathDiff = PlayerData.mathsDifficulty;
		// "Easy" returns easyMathTimeFactor, which is 2 by default, and every other difficulty
		// returns 1.
		switch( mathDiff )
		{
			case "Easy":
					return easyMathTimeFactor;
			default:
					return 1f;
		}
	}
}
