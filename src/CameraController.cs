/*
 * Drives a follow camera that trails a target transform through an invisible anchor object. Each
 * frame Update eases the current side, height and back offsets toward the set for the current
 * cameraMode. updateCamera then places the anchor at the target, shifts it by those offsets in the
 * target's local space, aims it ahead of the target, and eases the camera's own position and
 * rotation toward it. In the flappy game state the runningCameraMode also rewrites the run offsets
 * every frame, producing swinging or orbiting shots. Handlers subscribed in Awake switch modes and
 * targets on game events, and swap skybox textures and camera-attached particles when road themes
 * change.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	/// <summary>
	/// Particle object parented to the main camera; replaced on run start, start menu and theme
	/// completion, and destroyed when a theme switch begins.
	/// </summary>
	public GameObject particleOnCam;
	
	public Transform defaultTargetTransform;
	/// <summary>
	/// Object the camera follows; while null, Update does nothing and updateCamera skips placing
	/// the anchor and camera.
	/// </summary>
	public Transform targetTransform;
	
	/// <summary>
	/// Easing rate picked from the damp_ fields by cameraMode inside updateCamera on each
	/// non-snapping call.
	/// </summary>
	float _damp;
	public float damp_RUN = 10;
	public float damp_START = 7;
	public float damp_TUNNEL = 10;
	public float damp_CHAR_STORE = 8;
	public float damp_CHAR_STORE_UPGRADE = 10;
	
	//Run camera position
	public float followDistanceZ_RUN;					// distance behind the target
	public float followDistanceX_RUN;					// dist to the side			
	public float followDistanceY_RUN;					// height
	
	//Start camera position
	public float followDistanceZ_START;					// distance behind the target
	public float followDistanceX_START;					// dist to the side			
	public float followDistanceY_START;					// height
	
	//Tunnel camera position
	public float followDistanceZ_TUNNEL;					// distance behind the target
	public float followDistanceX_TUNNEL;				// dist to the side			
	public float followDistanceY_TUNNEL;				// height
	
	//Character store camera position
	public float followDistanceX_CHAR_STORE;				// dist to the side			
	public float followDistanceY_CHAR_STORE;				// height
	public float followDistanceZ_CHAR_STORE;				// distance behind the target
	
	public float followDistanceX_CHAR_STORE_UPGRADE;		// dist to the side			
	public float followDistanceY_CHAR_STORE_UPGRADE;		// height
	public float followDistanceZ_CHAR_STORE_UPGRADE;		// distance behind the target
	
	
	//Run camera position
	public float lookAhead;							// looking in the direction the target is facing
	
	/// <summary>
	/// Offsets actually used for placement; Update moves them toward the per-mode targets, so a
	/// mode change glides instead of jumping.
	/// </summary>
	float _followDistanceZ;
	float _followDistanceX;			
	float _followDistanceY;			
	float _lookAhead;								// looking in the direction the target is facing
	
	/// <summary>
	/// Texture property names for the skybox faces; the theme handlers only write the first four,
	/// leaving up and down untouched.
	/// </summary>
	public string[] shaderFaceParams = new string[]{"_FrontTex", "_BackTex", "_RightTex", "_LeftTex", "_UpTex", "_DownTex"};
	
	/// <summary>
	/// Helper object created in Start; its pose is recomputed on every updateCamera call and serves
	/// as the camera's goal pose.
	/// </summary>
	private GameObject _anchor;
	private Skybox _skybox;

	public enum RunningCameraMode {
		None,
		CloseMode,
		ReverseMode,
		RoundingMode,
		CloseWithTiltMode,
		OvalMode,
		ReleaseMode,
		SideModeRigt,
		Testing,
		Testingone,
		SelfRotation,
		Testingthree,
		Swing

	}
	public RunningCameraMode runningCameraMode;
	/// <summary>
	/// Orbit speed for theta in radians per second; with both angularVelocityScale values at 1 the
	/// weighting in updateCamera sums to 1, so the speed stays constant.
	/// </summary>
	public float angularVelocity = 20f;//3.14 thetal/second = half circle / second
	public float diameter = 10f;
	public float diameterScaleX = 1.0f;
	public float diameterScaleZ = 1.0f;
	public float angularVelocityScaleX = 1.0f;
	public float angularVelocityScaleZ = 1.0f;
	/// <summary>
	/// Orbit angle shared by every orbiting running mode; it keeps accumulating across mode
	/// switches and is reset to 0 only in onPrepareRun.
	/// </summary>
	private float theta;
	public float downY;
	/// <summary>
	/// Roll angle in degrees, raised by 0.5 per frame in Testing and SelfRotation, and reset to 0
	/// when SelfRotation is in tunnel mode.
	/// </summary>
	public float cameraRotation;

	/// <summary>
	/// Per-second rate for the run-mode easing in Update; several running modes overwrite it, and
	/// the new value stays after switching to a mode that does not set it.
	/// </summary>
	public float runCamLerp = 0.5f;
	

	public enum cameraMode{
		title,
		game,
		tunnel,
		characterStore,
		characterStore_upgrade,
	}	

	private cameraMode _cameraMode;
	public cameraMode camMode{
		get{ return _cameraMode;}
		set{ _cameraMode = value;}
	}

	// Use this for initialization
	void Start () {
		_skybox = GetComponent<Skybox>();
		_anchor = new GameObject();
		// reset runs before targetTransform is set here, so its updateCamera call places nothing
		// unless a target was already assigned in the inspector.
		reset();
		targetTransform = defaultTargetTransform;
	}

	void OnGUI ()
	{
	}
	
	
	public void reset ()
	{
		// Starts from the title offsets with no look-ahead; Update then eases toward the run
		// offsets once the mode becomes game.
		_followDistanceX = followDistanceX_START;
		_followDistanceY = followDistanceY_START;
		_followDistanceZ = followDistanceZ_START;
	
		_lookAhead = 0;
		updateCamera (false);
	}
	
	void Awake ()
	{
		// Subscribing in Awake and unsubscribing in OnDestroy keeps the static events from calling
		// handlers on a destroyed camera.
		addListeners ();
	}
	
	
	void OnDestroy ()
	{
		removeListeners ();
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if (targetTransform != null)
		{
			// Title mode has no branch here, so its offsets stay where reset put them.
			if (_cameraMode == cameraMode.game)
			{
				// Mathf.Lerp clamps its factor to 0..1. At 60 frames a second with runCamLerp 0.5
				// the factor is about 0.0083, so each frame closes under one percent of the
				// remaining gap.
				_followDistanceX = Mathf.Lerp (_followDistanceX, followDistanceX_RUN, Time.deltaTime * runCamLerp);
				_followDistanceY = Mathf.Lerp (_followDistanceY, followDistanceY_RUN, Time.deltaTime * runCamLerp);
				_followDistanceZ = Mathf.Lerp (_followDistanceZ, followDistanceZ_RUN, Time.deltaTime * runCamLerp);
				_lookAhead = Mathf.Lerp (_lookAhead, lookAhead, Time.deltaTime * 0.25f);
			}
			else
			if (_cameraMode == cameraMode.tunnel)
			{
				// Only the two series listed get a rate; for any other series it stays 0, so the
				// tunnel offsets are never approached and the previous offsets remain.
				float damp_tunnel=0;
				
				if (GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.MegaMan_Run )
				{
					damp_tunnel = 10;
				}
				else if (GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run )
				{
					damp_tunnel = 25;
				}
				
				
				
				_followDistanceX = Mathf.Lerp (_followDistanceX, followDistanceX_TUNNEL, Time.deltaTime * damp_tunnel);
				_followDistanceY = Mathf.Lerp (_followDistanceY, followDistanceY_TUNNEL, Time.deltaTime * damp_tunnel);
				_followDistanceZ = Mathf.Lerp (_followDistanceZ, followDistanceZ_TUNNEL, Time.deltaTime * damp_tunnel);
				_lookAhead = Mathf.Lerp (_lookAhead, lookAhead, Time.deltaTime * damp_tunnel);
			}
			else
			if (_cameraMode == cameraMode.characterStore)
			{
				// A fresh random jitter of up to 0.5 each way is added to the target every frame,
				// and the slow 0.1 rate smooths it into a gentle drift.
				_followDistanceX = Mathf.Lerp (_followDistanceX, followDistanceX_CHAR_STORE + Random.Range(-0.5f, 0.5f), Time.deltaTime * 0.1f);
				_followDistanceY = Mathf.Lerp (_followDistanceY, followDistanceY_CHAR_STORE + Random.Range(-0.5f, 0.5f), Time.deltaTime * 0.1f);
				_followDistanceZ = Mathf.Lerp (_followDistanceZ, followDistanceZ_CHAR_STORE + Random.Range(-0.5f, 0.5f), Time.deltaTime * 0.1f);
				_lookAhead = Mathf.Lerp (_lookAhead, 0, Time.deltaTime * 10);
			}
			else
			if (_cameraMode == cameraMode.characterStore_upgrade)
			{
				_followDistanceX = Mathf.Lerp (_followDistanceX, followDistanceX_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_followDistanceY = Mathf.Lerp (_followDistanceY, followDistanceY_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_followDistanceZ = Mathf.Lerp (_followDistanceZ, followDistanceZ_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_lookAhead = Mathf.Lerp (_lookAhead, 0, Time.deltaTime * 10);
			}
			
			// Offsets are eased before updateCamera, so targets that running modes write inside
			// updateCamera only take effect in the next frame's easing.
			updateCamera (false);
		}
	}
	/// <summary>
	/// choice picks the next style outside challenges; during a challenge roundNumber is read again
	/// from the game, rounds 1 to 3 mapping to fixed styles and later rounds keeping the current style.
	/// </summary>
	public void randomCameraMode(int choice,int roundNumber)
	{
		if (GameController.GetInstance().currentGameState == GameController.gameState.challenge)
		{
			Debug.Log("-- Challenge mode camera control");
			Debug.Log("-- Challenge round number"+GameController.GetInstance().ChallengeRoundNumber);
			Debug.Log("-- y="+roundNumber);
			roundNumber = GameController.GetInstance().ChallengeRoundNumber;
			
			switch(roundNumber)
			{
			case 1:
				runningCameraMode = RunningCameraMode.Swing;
				break;
			case 2:
				runningCameraMode = RunningCameraMode.ReleaseMode;
				break;
			case 3:
				runningCameraMode = RunningCameraMode.SelfRotation;
				break;
			}
		}
		else
		{
			// Outside challenges the three styles rotate: from Swing, choice 1 gives SelfRotation
			// and 2 gives ReleaseMode, and the other two styles work the same way. Any other
			// choice, or a current style outside these three, leaves runningCameraMode unchanged.
			if (runningCameraMode == RunningCameraMode.Swing)
			{
				switch(choice)
				{
				case 1:
					runningCameraMode = RunningCameraMode.SelfRotation;
					break;
				case 2:
					runningCameraMode = RunningCameraMode.ReleaseMode;
					break;
				}
			}
			else if (runningCameraMode == RunningCameraMode.SelfRotation)
			{
				switch(choice)
				{
				case 1:
					runningCameraMode = RunningCameraMode.Swing;
					break;
				case 2:
					runningCameraMode = RunningCameraMode.ReleaseMode;
					break;
				}
			}
			else if (runningCameraMode == RunningCameraMode.ReleaseMode)
			{
				switch(choice)
				{
				case 1:
					runningCameraMode = RunningCameraMode.Swing;
					break;
				case 2:
					runningCameraMode = RunningCameraMode.SelfRotation;
					break;
				}
			}
		}
	}
	void updateCamera (bool snap)
	{
		// Running modes only act in the flappy state while in game mode; they write the public
		// _RUN targets and lookAhead rather than the camera, so Update's easing carries the
		// change.
		if (GameController.GetInstance().isFlappy == true && this._cameraMode == cameraMode.game)
		{
			switch (runningCameraMode)
			{
			case RunningCameraMode.Testing:
				followDistanceX_RUN = 0;
				followDistanceY_RUN = 0.25f;
				followDistanceZ_RUN = 0f;
				lookAhead = 3;
				runCamLerp = 1000000;
				// Roll grows 0.5 degrees per call and wraps to 0 after passing 360.
				cameraRotation = cameraRotation + 0.5f;
				if(cameraRotation > 360f)
				{
					cameraRotation = 0f;
				}
				this.gameObject.transform.localRotation = Quaternion.Euler(this.gameObject.transform.localRotation.x, this.gameObject.transform.localRotation.y, cameraRotation);
				break;
			case RunningCameraMode.Testingone:
				// The rate weight scaleZ·cos² + scaleX·sin² equals 1 when both scales are 1, since
				// cos² + sin² = 1; other scales speed the angle up near one axis and slow it near
				// the other.
				theta += angularVelocity * 0.5f * 2.0f * Time.deltaTime * (angularVelocityScaleZ * Mathf.Pow (Mathf.Cos(theta), 2) + angularVelocityScaleX * Mathf.Pow (Mathf.Sin(theta), 2));
				followDistanceX_RUN = 0;
				followDistanceY_RUN = 0.2f*diameterScaleZ*diameter*Mathf.Abs(Mathf.Cos(theta));
				followDistanceZ_RUN = 0.2f*diameterScaleZ*diameter*Mathf.Sin(theta);
				runCamLerp = 1000000;
				lookAhead = 0.0f;
				break;
			case RunningCameraMode.SelfRotation:
				followDistanceX_RUN = 0;
				followDistanceY_RUN = 6;
				followDistanceZ_RUN = 4;
				lookAhead = 0.0f;
				runCamLerp = 0.3f;
				cameraRotation = cameraRotation + 0.5f;
				// When a target exists, the rotation step later in this same call overwrites this
				// with the anchor's yaw.
				if(_cameraMode != cameraMode.tunnel){this.gameObject.transform.rotation = Quaternion.Euler(45, this.gameObject.transform.localRotation.y, 0.5f*cameraRotation);}
				break;
			case RunningCameraMode.Testingthree:
				theta += angularVelocity * 2.0f * Time.deltaTime * (angularVelocityScaleZ * Mathf.Pow (Mathf.Cos(theta), 2) + angularVelocityScaleX * Mathf.Pow (Mathf.Sin(theta), 2));
				followDistanceX_RUN = 0;
				followDistanceY_RUN = 0.25f;
				followDistanceZ_RUN = diameterScaleZ*diameter*Mathf.Cos(theta);
				lookAhead = 3;
				break;
			case RunningCameraMode.Swing:
				theta += angularVelocity * 2.0f * Time.deltaTime * (angularVelocityScaleZ * Mathf.Pow (Mathf.Cos(theta), 2) + angularVelocityScaleX * Mathf.Pow (Mathf.Sin(theta), 2));
				// With diameter 10 and scales of 1, X sweeps from -5 to 5 while Z stays between 0
				// and 1, so the camera swings side to side above and just behind the target.
				followDistanceX_RUN = 0.5f*diameterScaleZ*diameter*Mathf.Sin (theta);
				followDistanceY_RUN = 5.25f;
				followDistanceZ_RUN = Mathf.Abs(0.1f*diameterScaleZ*diameter*Mathf.Cos (theta));
				lookAhead = 3;
				break;
			case RunningCameraMode.CloseMode:
				followDistanceX_RUN = 0;
				followDistanceY_RUN = 0.25f;
				followDistanceZ_RUN = 0f;
				lookAhead = 3;
				break;
			case RunningCameraMode.ReverseMode:
				followDistanceX_RUN = 0;
				followDistanceY_RUN = 3;
				followDistanceZ_RUN = -5;
				lookAhead = 0f;
				break;
			case RunningCameraMode.RoundingMode:
				theta += angularVelocity * Time.deltaTime;
				followDistanceX_RUN = diameter * Mathf.Sin(theta);
				followDistanceY_RUN = 3;
				followDistanceZ_RUN = diameter * Mathf.Cos(theta);
				lookAhead = 0f;
				break;
			case RunningCameraMode.CloseWithTiltMode:
				// The side offset mirrors the player's tilt, four units per unit of tilt.
				followDistanceX_RUN = -GameController.GetInstance().playerController.tilt * 4;
				followDistanceY_RUN = 0.5f;
				followDistanceZ_RUN = 0;
				lookAhead = 3;
				runCamLerp = 10;
				break;
			case RunningCameraMode.OvalMode:
				theta += angularVelocity * Time.deltaTime * (angularVelocityScaleZ * Mathf.Pow (Mathf.Cos(theta), 2) + angularVelocityScaleX * Mathf.Pow (Mathf.Sin(theta), 2));
				followDistanceX_RUN = diameterScaleX * diameter * Mathf.Sin(theta);
				followDistanceZ_RUN = diameterScaleZ * diameter * Mathf.Cos(theta);
				followDistanceY_RUN = 3 - downY * Mathf.Abs(Mathf.Cos(theta)) + downY * Mathf.Sin(theta);
				// Positive Z puts the anchor behind the target because updateCamera negates it;
				// when the orbit passes in front (Z below 0) the camera looks diameter units
				// ahead.
				lookAhead = followDistanceZ_RUN < 0 ? diameter : 0f;
				break;
			// Same orbit as OvalMode, but lookAhead keeps whatever value it last had.
			case RunningCameraMode.ReleaseMode:
				theta += angularVelocity * Time.deltaTime * (angularVelocityScaleZ * Mathf.Pow (Mathf.Cos(theta), 2) + angularVelocityScaleX * Mathf.Pow (Mathf.Sin(theta), 2));
				followDistanceX_RUN = diameterScaleX * diameter * Mathf.Sin(theta);
				followDistanceZ_RUN = diameterScaleZ * diameter * Mathf.Cos(theta);
				followDistanceY_RUN = 3 - downY * Mathf.Abs(Mathf.Cos(theta)) + downY * Mathf.Sin(theta);
				break;
			case RunningCameraMode.SideModeRigt:
				followDistanceX_RUN = 2;
				followDistanceY_RUN = 1.2f;
				followDistanceZ_RUN = -1.2f;
				lookAhead = 1.2f;
				// A huge rate makes the Lerp factor exceed 1, so the offset snaps to target each
				// frame; with time stopped the factor stays 0.
				runCamLerp = 1000000;
				break;
			}
		}
		
		if (targetTransform != null)
		{
			_anchor.transform.position = targetTransform.position;
			_anchor.transform.rotation = targetTransform.rotation;
			
			// Translate works in the anchor's local space, so X is to the target's side, Y above
			// it and Z behind it along its facing.
			_anchor.transform.Translate(new Vector3
			                            (
				_followDistanceX,
				_followDistanceY,
				-_followDistanceZ
			));
			
			// The aim point sits _lookAhead units along the target's forward direction.
			Vector3 target = targetTransform.position + (targetTransform.forward * _lookAhead);
			
			// The anchor's facing is only copied when followsAnchorRotation allows it; otherwise a
			// fixed 45 degree pitch is used.
			_anchor.transform.LookAt(target);
			
			// Snapping copies only the position; rotation is left as it was.
			if (snap == false)
			{
				if (_cameraMode == cameraMode.game)
				{
					_damp = damp_RUN;
				}
				else
				if(_cameraMode == cameraMode.characterStore)
				{
					_damp = damp_CHAR_STORE;
				}
				else
				if(_cameraMode == cameraMode.characterStore_upgrade)
				{
					_damp = damp_CHAR_STORE_UPGRADE;
				}
				else
				if(_cameraMode == cameraMode.title)
				{
					_damp = damp_START;
				}
				else
				if(_cameraMode == cameraMode.tunnel)
				{
					_damp = damp_TUNNEL;
				}
				// The factor is deltaTime times _damp; a rate of 10 at 60 frames a second moves
				// about a sixth of the way per frame.
				this.transform.position = Vector3.Slerp (this.transform.position, _anchor.transform.position, Time.deltaTime * _damp);
				
				// In tunnels, SelfRotation and Swing fix a 14 degree pitch with no roll while
				// keeping the current yaw, and SelfRotation's roll counter is cleared; other
				// styles keep pitch and zero yaw and roll.
				if (_cameraMode == cameraMode.tunnel)
				{
					if (runningCameraMode == RunningCameraMode.SelfRotation)
					{
						this.transform.rotation = Quaternion.Euler(new Vector3(14, this.transform.eulerAngles.y , 0));
						cameraRotation = 0f;
					}
					else if (runningCameraMode == RunningCameraMode.Swing)
					{
						this.transform.rotation = Quaternion.Euler(new Vector3(14, this.transform.eulerAngles.y , 0f));
					}
					else
						this.transform.rotation = Quaternion.Euler(new Vector3(this.transform.eulerAngles.x, 0 , 0));
				}
				if (followsAnchorRotation(runningCameraMode, _cameraMode))
				{
					this.transform.rotation = Quaternion.Slerp (this.transform.rotation, _anchor.transform.rotation, Time.deltaTime * _damp);
				}
				else if (this._cameraMode != cameraMode.tunnel)
				{
					// Reached in game mode for Testing and SelfRotation: a 45 degree pitch, the
					// anchor's yaw and half the accumulated roll.
					this.transform.rotation = Quaternion.Euler(new Vector3(45, _anchor.transform.eulerAngles.y, 0.5f*cameraRotation));
				}
			}
			else{
				this.transform.position = _anchor.transform.position;
			}
		}
	}
	/// <summary>
	/// Only Testing and SelfRotation can return false, in game or tunnel mode; the first check
	/// reads the parameter, the second the field _cameraMode.
	/// </summary>
	private bool followsAnchorRotation (RunningCameraMode runningCameraMode, cameraMode cameraMode)
	{
		switch (runningCameraMode)
		{
		case RunningCameraMode.Testing:
		case RunningCameraMode.SelfRotation: 
			if (cameraMode == cameraMode.game)
				return false;
			if (_cameraMode == cameraMode.tunnel)
				return false;
			return true;
		case RunningCameraMode.CloseMode:
		case RunningCameraMode.ReverseMode: 
		case RunningCameraMode.RoundingMode:
		case RunningCameraMode.CloseWithTiltMode:
		case RunningCameraMode.OvalMode:
		case RunningCameraMode.ReleaseMode:
		case RunningCameraMode.SideModeRigt:
		case RunningCameraMode.Testingone:
		case RunningCameraMode.Testingthree:
		case RunningCameraMode.Swing:
			return true;
		}
		return true;
	}
	void addListeners ()
	{
		GameController.OnPrepareRun += onPrepareRun;
		GameController.OnGameStateChanged += onGameStateChanged;
		PlayerController.OnTunnelEntered += onTunnelEntered;
		RoadController.OnSwitchThemeBegin += onSwitchThemesBegin;
		RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
	}
	
	
	void removeListeners ()
	{
		GameController.OnPrepareRun -= onPrepareRun;
		GameController.OnGameStateChanged -= onGameStateChanged;
		PlayerController.OnTunnelEntered -= onTunnelEntered;
		RoadController.OnSwitchThemeBegin -= onSwitchThemesBegin;
		RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
	}

	void onPrepareRun ()
	{
		// Restarting theta makes each run's orbit begin at angle 0; Swing, for example, starts
		// centred with Z at 0.1 × diameter.
		theta = 0f;
		resetSkybox();
		camMode = CameraController.cameraMode.game;
		targetTransform = GameController.GetInstance().playerController.transform;
		// A theme with no particle prefab keeps any existing camera particles.
		if (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].particlesOnCam)
		{
			if (particleOnCam)
			{
				Destroy (particleOnCam);
			}
			particleOnCam = Instantiate (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].particlesOnCam, Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
			particleOnCam.transform.parent = Camera.main.transform;
		}
	}
	
	void onGameStateChanged (GameController.gameState oldState, GameController.gameState newState)
	{
		if (newState == GameController.gameState.startMenu)
		{
			// reset eases once toward the old target, then the target switches and
			// updateCamera(true) jumps the position onto the new anchor.
			reset ();
			camMode = CameraController.cameraMode.title;
			targetTransform = defaultTargetTransform;
			

			if (particleOnCam)
			{
				Destroy (particleOnCam); 
			}
			// The start menu always uses the first theme's particle prefab.
			particleOnCam = Instantiate (RoadController.GetInstance().roadThemes[0].particlesOnCam, Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
			particleOnCam.transform.parent = Camera.main.transform;
			updateCamera (true);
		}
		else
		if (newState == GameController.gameState.characterStore)
		{
			camMode = CameraController.cameraMode.characterStore;
			updateCamera (false);
		}
	}
	
	/// <summary>
	/// true enters tunnel mode; false returns to game mode, whatever mode the camera held before.
	/// </summary>
	void onTunnelEntered (bool b)
	{
		if (b == true)
		{
			camMode = CameraController.cameraMode.tunnel;
		}
		else
		{
			camMode = CameraController.cameraMode.game;
		}
	}
	
	void resetSkybox ()
	{
		// A theme without a texture leaves the sky as it is.
		if(_skybox != null && RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox != null)
		{
			// Writes the same texture to the front, back, right and left faces.
			for (int i=0; i < 4; ++i)
			{
				_skybox.material.SetTexture (shaderFaceParams[i], RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox);
			}
		}
	}
	
	void onSwitchThemesBegin ()
	{
		if (_skybox != null)
		{
			for (int i=0; i < 4; ++i)
			{
				// The switch begins before the road moves on, so the sky is the next theme's.
				RoadTheme next = RoadController.GetInstance().roadThemes[(RoadController.GetInstance().roadThemesIndex + 1) % RoadController.GetInstance().roadThemes.Count];
				// The index wraps around: with three themes and index 2, the next theme is theme
				// 0. A next theme without a texture leaves the sky unchanged.
				if(next.t_skybox!=null) {
					_skybox.material.SetTexture (shaderFaceParams[i], next.t_skybox);
				}
			}
		}
		
		// Particles are removed here and only recreated in onThemeChangeCompleted, so the camera
		// has none during the switch.
		if (particleOnCam)
		{
			Destroy (particleOnCam); 
		}
	}

	void onThemeChangeCompleted (RoadTheme rt)
	{
		// A completed theme without a particle prefab leaves the camera with none.
		if (rt.particlesOnCam)
		{
			particleOnCam = Instantiate (rt.particlesOnCam, Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
			particleOnCam.transform.parent = Camera.main.transform;
		}
	}
	
	/// <summary>
	/// Sets the style directly, bypassing the rotation rules in randomCameraMode.
	/// </summary>
	public void swtichRunningCameraMode(RunningCameraMode mode)
	{
		runningCameraMode = mode;
	}
}
