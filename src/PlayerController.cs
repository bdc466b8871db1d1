/*
 * Moves a runner character along a chain of road cells and handles what happens to it on the way.
 * Update waits until the road and input controllers are initialized, hooks input once, and while
 * the game is playing calls updateProgress. updateProgress advances a 0..1 progress through the
 * current cell, switches to the next cell through changeCell when progress reaches 1, and places
 * the transform with the cell's position and rotation helpers. Swipes set a pending turn, jump or
 * duck. Decaying counters end jumps, slides and stumbles. Collisions go to killPlayer, which
 * spends helmet, shield or boots health on GameController before die starts a timed dying state,
 * which Update ends by resurrecting or declaring death.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class PlayerController : MonoBehaviour {

	// Events
	public delegate void PlayerEventHandler(playerEventType eventType, PlayerController player);
	/// <summary>
	/// Static, so subscribers hear every instance; raiseEvent fires it for deaths, cell changes,
	/// cell messages, stumbles and once per living frame as stateChange.
	/// </summary>
	public static  PlayerEventHandler PlayerEvent;

	/// <summary>
	/// Invoked with true each frame updateProgress finds the player on a tunnel tile during a theme
	/// change, and with false when changeCell moves from a tunnel interior onto a tunnel tile.
	/// </summary>
	public static Action<bool> OnTunnelEntered;

	public bool  debug;
	/// <summary>
	/// When set, killPlayer returns at once, cell collisions are not checked, T junctions get a
	/// random branch and straight cells steer themselves.
	/// </summary>
	public bool  auto;
	public bool autoTurning; // When the player is chased by the monster, letting the player turn automatically.
	/// <summary>
	/// jumpEnable, slideEnable and turnEnable gate the matching swipes in InputEvent; reset sets
	/// turnEnable to false, so turning stays off until something else enables it.
	/// </summary>
	public bool jumpEnable;
	public bool slideEnable;
	public bool turnEnable;
	/// <summary>
	/// Only gates applying the lateral offset; _tilt is still computed every frame.
	/// </summary>
	public bool tiltEnable;

	public GameController gameController;
	public string playerCharacter;
	
	public	Transform rootTransform;
	public	Renderer meshRenderer;
	
	// Animation Data
	public List<AnimationClip> clipsRun;
	public List<AnimationClip> clipsJump;
	public List<AnimationClip> clipsDuck;
	public List<AnimationClip> clipsStumble;
	public List<AnimationClip> clipsIdle;
	
	/// <summary>
	/// Pool of idle clips to draw from. reset fills it from clipsIdle starting at index 1, so
	/// clipsIdle[0] is never drawn. playRandomIdleAnimation puts the current clip back before
	/// drawing, so the same clip can be picked twice in a row.
	/// </summary>
	private List<AnimationClip> _clipsRemainingIdle = new List<AnimationClip>();
	private AnimationClip _clipsCurrentIdle;

	public List<AnimationClip> clipsActivated;

	// Death animations
	public AnimationClip clipDieGap;
	public AnimationClip clipDieWall;
	public AnimationClip clipDieDuck;
	public AnimationClip clipDieJump;
	public AnimationClip clipDieBomb;
	public AnimationClip clipDieMonster;
	public AnimationClip clipStandby;
	public AnimationClip clipActive;
	
	// Audio
	private AudioClip audioSlide;
	private AudioClip audioFall;
	private AudioClip audioJump;
	private AudioClip audioSplat;
	private AudioClip audioStumble;
	private AudioClip audioTurn;
	private AudioClip audioCaughtByBear;
	private AudioClip audioPickPowerup;
	/// <summary>
	/// Looked up in Start for the powerup pickup sound in both modes.
	/// </summary>
	public string pickUpPowerUpSFXName = "penguin_yeah";
	private AudioClip audioShield;
	
	// Effects
	public GameObject boostingBird;
	public EffectParticle effect_boost;
	public EffectParticle effect_magnet;
	public EffectParticle effect_invisible;
	public GameObject effect_slide;
	public GameObject effect_crash;
	public GameObject effect_splash;
	public GameObject effect_resurrection;
	public GameObject effect_enableWings;
	public GameObject effect_thruObstacleAtBoost;
	public GameObject effect_pickPowerup;

	
	// Materials
	public Material matNormal;
	public Material matInvisible;

	// When the player would die while the wings are active, it won't really die. It resurrects and runs on.
	public GameObject angelWings;

	/// <summary>
	/// Prefabs spawned on the player when the helmet, shield or boots absorb a hit with health
	/// left.
	/// </summary>
	public GameObject p_helmetCollision;
	public GameObject p_shieldCollision;
	public GameObject p_bootsCollision;
	// Upgrade parent nodes
	public Transform parent_helmet;
	public Transform parent_shield;
	public Transform parent_boots;
	
	/// <summary>
	/// Indexed by the upgrade level in PlayerData; enableHelmet, enableShield and enableBoots
	/// instantiate the element at that level.
	/// </summary>
	public List<Transform> helmetUpgrades;
	public List<Transform> shieldUpgrades;
	public List<Transform> bootsUpgrades;
	
	// Game Objects
	GameObject _bird;
	GameObject _helmet;
	GameObject _shield;
	GameObject _boots;	
	Animation _bootsAnimation;
	/// <summary>
	/// Extra Animation components that mirror the main one. Every loop over this list starts at
	/// index 1, so element 0 is never driven.
	/// </summary>
	public List<Animation> bootsAnimation;
	public List<SkinnedMeshRenderer> boots;
	
	// Player Data.
	private RoadCell.cellDirection _currentDirection;
	private RoadCell.cellDirection _pendingDirection;
	/// <summary>
	/// pendingDirection is where the player has been told to go, by swipe or auto steering.
	/// updateProgress copies it into currentDirection once progress in the cell passes 0.5, so a
	/// turn takes effect at mid-cell.
	/// </summary>
	public RoadCell.cellDirection currentDirection {get {return _currentDirection;} set {_currentDirection = value;}}
	public RoadCell.cellDirection pendingDirection {get {return _pendingDirection;} set {_pendingDirection = value;}}
	
	private playerAction _currentAction;
	public playerAction currentAction {get {return _currentAction;} set {_currentAction = value;}}
	
	/// <summary>
	/// Set just before die(); selects the death animation, effect and sound there.
	/// </summary>
	private playerCollisionResult _deathReason;
	public playerCollisionResult deathReason {get {return _deathReason;} set {_deathReason = value;}}
	
	/// <summary>
	/// Fraction of the current cell covered, kept in [0,1) by subtracting 1 at each cell change.
	/// </summary>
	private float	_cellProgress;
	private RoadCell	_currentCell;
	/// <summary>
	/// _playerDuck and _playerStumble count down from 1 to 0 while active. _playerJump counts from
	/// 1 down to -1, and -1 or below means grounded.
	/// </summary>
	private float	_playerDuck = 0;
	private float	_playerStumble = 0;
	private float	_playerJump = -1f;
	/// <summary>
	/// Holds the height offset of the jump rather than a speed: 1 - p² for jump counter p, e.g. p =
	/// 0.5 gives 0.75.
	/// </summary>
	private float	_playerVelocityY = 0;
	
	private float _playerSpeed;
	private float _tilt;	

	/// <summary>
	/// _xExtent is the largest sideways tilt offset. _maxMobileAccelerationX is the accelerometer x
	/// that reaches it. E.g. x = 0.075 gives 0.075/0.15 = 0.5, times 0.4 = 0.2 units.
	/// </summary>
	private float	_xExtent = 0.4f;
	private float 	_maxMobileAccelerationX = 0.15f;

	// Get public data from private variables
	public float cellProgress { get {return _cellProgress; }  set { _cellProgress = value; } }
	public RoadCell currentCell {get {return _currentCell; } set { _currentCell = value;} }

	public float playerSpeed {get { return _playerSpeed; } }
	public float tilt {get { return _tilt; } }
	
	private Vector3 _targetPosition;
	private float _targetTilt;
	
	// Get player's physical distance
	public int distanceTravelled { get { return _cellsTraversed * GlobalSettings.GetInstance().roadDistancePerCell + (int)(_cellProgress * GlobalSettings.GetInstance().roadDistancePerCell); } }
	
	// Track how much of the game has been played
	private bool _eventsHooked = false;
	/// <summary>
	/// Seconds left in the dying state; set by die() and counted down in Update.
	/// </summary>
	private float _deathTimeOut = 0;
	/// <summary>
	/// Buffered swipes: a jump or duck asked for while another is running is stored here and
	/// started once the running one ends.
	/// </summary>
	private bool _pendingJump;
	private bool _pendingDuck;
	/// <summary>
	/// Incremented in changeCell; distanceTravelled is this count times roadDistancePerCell plus
	/// the partial cell.
	/// </summary>
	private int _cellsTraversed;
	private bool _isInvisible;
	public bool isInvisible { get { return _isInvisible; } }
	/// <summary>
	/// Distance at which invisibility ends; the boost and magnet end fields work the same way.
	/// </summary>
	private int _invisDistanceEnd;
	
	private bool _isBoosting;
	public bool isBoosting { get { return _isBoosting; } }
	
	private int _boostDistanceEnd;
	private bool _magnetActive;
	public bool magnetActive { get { return _magnetActive; } }
	
	private int _magnetDistanceEnd;

	/// <summary>
	/// At most one live particle effect per powerup type, owned by pickPowerup and
	/// removePowerupEffect.
	/// </summary>
	private Dictionary <PowerupsController.PowerupType, EffectParticle> _effects = new Dictionary <PowerupsController.PowerupType, EffectParticle>();

	/// <summary>
	/// Wing charge: set to 1 by enableWings(true) and drained by updateWings. A positive value when
	/// the death timeout runs out makes Update resurrect instead of kill.
	/// </summary>
	private float _angelic;

	/// <summary>
	/// Time.time before which the matching protection cannot lose another point. A hit that lasts
	/// several frames therefore costs at most one point per upgradeInvincibleInterval, and the
	/// frames in between are survived for free.
	/// </summary>
	private float _nextHelmVincibleTime;
	private float _nextShieldVincibleTime;
	private float _nextBootsVincibleTime;
	private float _nextBoostVincibleTime;

	public float upgradeInvincibleInterval = 0.2f;

	// shadow Hack
	public float _magicNumForProjection = 6.5f;
	public GameObject shadowProjector;
	public GameObject shadowPlane;
	public GameObject charPivotPoint;
	public Vector3 orgShadowSize = new Vector3(1f, 1f, 1f);

	private bool alreadyDead;

	/// <summary>
	/// Turns the main animation and the mirrored boots animations on with the component.
	/// </summary>
	private void OnEnable()
	{
		animation.enabled = true;

		for (int i = 1; i < bootsAnimation.Count; i++)
			bootsAnimation[i].enabled = true;

	}
	
	private void OnDisable()
	{
		animation.enabled = false;
		for (int i = 1; i < bootsAnimation.Count; i++)
			if (bootsAnimation[i] != null)
				bootsAnimation[i].enabled = false;
	}

	// Call
	void Start () 
	{					
		// Audio sfx cache
		if (GameController.GetInstance ().isFlappy) {
			// Flappy mode reuses the chew clip for falling, splatting and being caught.
			audioSlide = AudioContainer.getAudioClip ("game_slide");
			audioFall = AudioContainer.getAudioClip ("game_chew");
			audioJump = AudioContainer.getAudioClip ("game_jump");
			audioSplat = AudioContainer.getAudioClip ("game_chew");
			audioStumble = AudioContainer.getAudioClip ("game_tripping");
			audioTurn = AudioContainer.getAudioClip ("turn");
			audioCaughtByBear = AudioContainer.getAudioClip ("game_chew");
			audioPickPowerup = AudioContainer.getAudioClip (pickUpPowerUpSFXName);
			audioShield = AudioContainer.getAudioClip ("game_shield");
		} else {
			// Default mode uses separate clips for falling into a hole and hitting an obstacle.
			audioSlide = AudioContainer.getAudioClip ("game_slide");
			audioFall = AudioContainer.getAudioClip ("game_fall_hole");
			audioJump = AudioContainer.getAudioClip ("game_jump");
			audioSplat = AudioContainer.getAudioClip ("game_hit_obstacle");
			audioStumble = AudioContainer.getAudioClip ("game_tripping");
			audioTurn = AudioContainer.getAudioClip ("turn");
			audioCaughtByBear = AudioContainer.getAudioClip ("game_chew");
			audioPickPowerup = AudioContainer.getAudioClip (pickUpPowerUpSFXName);
			audioShield = AudioContainer.getAudioClip ("game_shield");
		}

		// Animations
		configureAnimations();
		
		// SFX
		audio.volume = PlayerData.settingsSoundVolume;

		// Input is not hooked here. Update adds InputEvent once both controllers report
		// initialized.
		GameController.OnGameStateChanged += onGameStateChanged;

	}
	
	void OnDestroy () 
	{
		GameController.OnGameStateChanged -= onGameStateChanged;
		// Removing a handler that was never added does nothing, so this is harmless if Update
		// never hooked input.
		InputController.InputEvent -= InputEvent;
	}
	
	void Update () 
	{
		if ( gameController != null)
		{
			if ( RoadController.GetInstance().initialized && InputController.GetInstance().initialized) 
			{
				// The flag keeps the handler from being added on every frame. UnHook does not
				// clear it, so input stays unhooked after UnHook.
				if (!_eventsHooked) 
				{
					InputController.InputEvent += InputEvent;
					_eventsHooked = true;
				}
				if (gameController.currentGameState == GameController.gameState.playing)
				{
					updateProgress();
				}
				
			}
			


			// The dying countdown runs in every game state, not only while playing.
			if (currentAction == playerAction.dying)
			{
				_deathTimeOut -= Time.deltaTime;
				
				// When the countdown runs out, leftover wing charge brings the player back.
				// Otherwise the action becomes dead and playerDied is raised once, since the dying
				// check no longer passes.
				if (_deathTimeOut <= 0)
				{
					// check the angelic state
					if(_angelic > 0f)
					{
						resurrect();
					}
					else
					{
						currentAction = playerAction.dead;
						raiseEvent(playerEventType.playerDied, this);
					}
				}
			}
		
			
		}
	}

	//a new entry call of player
	public void resurrect()
	{
		// close the wings stuffs
		angelWings.SetActiveRecursively(false);
		
		// Resurrection moves the player to the start of the cell after the one it died on. Wings
		// are hidden, the charge is cleared, progress is reset and a new cell is added ahead.
		createEffect(effect_resurrection);
		
		_angelic = 0f;
		
		// reset the progress again
		_cellProgress = 0f;
		
		// On a junction whose branch was not taken, take one now, so the road goes on from its end.
		if(_currentCell.type == RoadCell.cellType.T_Tile && (RoadController.GetInstance().hasTCell || !_currentCell.isValidTurnDirection(pendingDirection)))
		{
			// If the chosen branch is not valid here, a random valid one replaces it so getNext
			// below has somewhere to go.
			if(!_currentCell.isValidTurnDirection(pendingDirection)) pendingDirection = RoadController.GetInstance().getDirectionAfterT_Random(_currentCell);
			RoadController.GetInstance().markBranchVisited(_currentCell, pendingDirection);
		}
		
		// Create a new one at the right end
		RoadController.GetInstance().createRandomCell();
		
		// release the cells lower
		RoadController.GetInstance().releaseCells(_currentCell);

		// set the progress again
		changeCell(_currentCell.getNext(pendingDirection));

		// Set player action.
		currentAction = playerAction.running;
		
		if(!_isBoosting) playRandomAnimation(clipsRun);
		
		// The chaser is switched to a run clip too, so it keeps running after the player comes
		// back.
		gameController.chaserController.animation.CrossFade(getRandomAnimation(clipsRun));
		
		// Direction
		if(_currentCell.type != RoadCell.cellType.T_Tile)
		{
			// On a straight cell the direction is read from the cell at 0.75 progress and applied
			// at once, without waiting for mid-cell.
			pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);
			currentDirection = pendingDirection;
		}
		else
		{
			RoadCell.cellDirection randomDirection = RoadController.GetInstance().getDirectionAfterT_Random(_currentCell);
			pendingDirection = randomDirection;
			currentDirection = randomDirection;
		}

		// Speed eases back toward the start speed: (4·old + start)/5, e.g. old 10 and start 5 give
		// 9.
		_playerSpeed = (_playerSpeed * 4f + GlobalSettings.GetInstance().playerSpeedStart) / 5f;
		
	}

		// Call
		void LateUpdate () {
			// Runs after Update has moved the player, so the shadow matches the final position for
			// the frame.
			if (gameController != null) {

				updateShadow ();	

				if (gameController.isFlappy) {
					
					if ((gameController.currentGameState == GameController.gameState.startMenu)) { 
						for (int i = 0; i < clipsIdle.Count; i++) {
							// In flappy mode on the start menu, a new idle clip is drawn whenever
							// any idle state is at least 90% through.
							if (animation [clipsIdle [i].name].normalizedTime >= 0.9f) {
								playRandomIdleAnimation ();
							}
						}
					}
				}
			}
		}
	
	/// <summary>
	/// Detaches input, for example while the player should not respond.
	/// </summary>
	public void UnHook()
	{
		InputController.InputEvent -= InputEvent;
	}
	
	// Raise player events (Died, etc.)
	private void raiseEvent(playerEventType eventType, PlayerController player)
	{
		// The event always carries this instance; the player argument is not used.
		if (PlayerEvent != null) PlayerEvent( eventType, this );
	}
	
	// Respond to input
	public void InputEvent(InputController.inputAction action)
	{
		// Input is dropped outside the playing state and while the utility button is held.
		if(gameController.currentGameState != GameController.gameState.playing || gameController.isUtilButtonPressed)
		{
			return;
		}

		// Inside a tunnel every swipe is ignored and tilt is zeroed.
		if (_currentCell.isTunnelInterior) {

			_tilt = 0;
			return;
		}
		
		switch (action)
		{
		// Left turn maps north to west, east to north, south to east and west to south. Each test
		// reads the unchanged currentDirection, so only one of them fires.
		case InputController.inputAction.swipeLeft:
			if ((currentAction != playerAction.dead) && (currentAction != playerAction.dying) && turnEnable) {		
				// Turn player
				if (currentDirection == RoadCell.cellDirection.north) pendingDirection = RoadCell.cellDirection.west;
				if (currentDirection == RoadCell.cellDirection.east) pendingDirection = RoadCell.cellDirection.north;
				if (currentDirection == RoadCell.cellDirection.south) pendingDirection = RoadCell.cellDirection.east;
				if (currentDirection == RoadCell.cellDirection.west) pendingDirection = RoadCell.cellDirection.south;
				
				// Check if this is a valid direction to go in? If not then stumble back.
				if (!_currentCell.isValidTurnDirection(pendingDirection)) 
				{
					// An invalid turn is cancelled. It costs a stumble only when the player is
					// plainly running, not mid-jump or mid-slide.
					pendingDirection = currentDirection;
					if(currentAction == playerAction.running) stumble();
				}
			}
			break;
			
		// Right turn is the clockwise mapping: north to east, east to south, south to west, west
		// to north.
		case InputController.inputAction.swipeRight:
			if ((currentAction != playerAction.dead) && (currentAction != playerAction.dying) && turnEnable) {		
				// Turn player
				if (currentDirection == RoadCell.cellDirection.north) pendingDirection = RoadCell.cellDirection.east;
				if (currentDirection == RoadCell.cellDirection.east) pendingDirection = RoadCell.cellDirection.south;
				if (currentDirection == RoadCell.cellDirection.south) pendingDirection = RoadCell.cellDirection.west;
				if (currentDirection == RoadCell.cellDirection.west) pendingDirection = RoadCell.cellDirection.north;
				
				// Check if this is a valid direction to go in? If not then stumble back.
				if (!_currentCell.isValidTurnDirection(pendingDirection)) 
				{
					pendingDirection = currentDirection;
					if(currentAction == playerAction.running) stumble();
				}
			}
			break;
			
		case InputController.inputAction.swipeUp:
			// jump() either starts a jump or buffers one if a jump is already running.
			if ((currentAction != playerAction.dead) && (currentAction != playerAction.dying) && jumpEnable) {		
				// Jump player
				jump();
			}			
			break;
			
		case InputController.inputAction.swipeDown:
			// duck() starts a slide only on the ground; otherwise it buffers the request.
			if ((currentAction != playerAction.dead) && (currentAction != playerAction.dying) && slideEnable) {		
				// Duck player
				duck();
			}			
			break;
		}
	}
	
	// Reset player
	public void reset()
	{
		// Puts the player back at the start of the road. Speed, direction, cell, counters,
		// powerups, wings and the input flags all go back to their starting values.
		transform.position = new Vector3(0f, 0.8f, -3f);
		_playerSpeed = GlobalSettings.GetInstance().playerSpeedStart;
		configureAnimations();
		// The first road cell is the starting point, so the road must already be built before
		// reset.
		_currentCell = RoadController.GetInstance().roadCells[0];
		_cellProgress = 0f;
		_tilt = 0;
		
		currentDirection = RoadCell.cellDirection.north;
		pendingDirection = RoadCell.cellDirection.north;
		transform.rotation = Quaternion.identity;
		
		
		currentAction = playerAction.running;
		
		if(gameController.isFlappy)
		{
			_clipsRemainingIdle.Clear();
			_clipsCurrentIdle = null;
			// The idle pool is rebuilt from index 1 onward; index 0 is left out.
			for(int i = 1; i < clipsIdle.Count; i++)
				_clipsRemainingIdle.Add(clipsIdle[i]);
			playRandomIdleAnimation();
		}
		else
		{
			// The default mode stands still on the standby clip until play starts.
			playAnimation(clipStandby.name);
		}

		// foloow the current floor
		if(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].needShowFloor)
		{
			// The floor object is kept under the player's cell when the current road theme asks
			// for it.
			gameController.floor.SetActive(true);
			gameController.floor.transform.position = _currentCell.position;
		}
		else
		{
			gameController.floor.SetActive(false);
		}

		_deathTimeOut = 0f;
		_cellsTraversed = 0;
		
		_isInvisible = false;
		_invisDistanceEnd = 0;
		meshRenderer.material = matNormal;
		
		_magnetActive = false;
		_magnetDistanceEnd = 0;
		
		_isBoosting = false;
		_boostDistanceEnd = 0;
		if(_bird) Destroy(_bird);
		
		_angelic = 0f;
		
		// Passing false only hides the wings; the charge was already cleared above.
		enableWings(false);

		autoTurning = false;
		jumpEnable = true;
		slideEnable = true;
		// Turning stays off after reset until some other code turns it on.
		turnEnable = false;
		tiltEnable = true;
	}
	
	
	// Change cell player is on.
	public void changeCell(RoadCell newCell)
	{
		if (_currentCell != null) 
		{
			_currentCell.visited = true;
			_currentCell.current = false;
		}
	
       //send event when the car is going to trigger at the tunnel.
		if( _currentCell != null && _currentCell.isTunnelInterior && 
		    newCell.type == RoadCell.cellType.I_Tile_Tunnel )
		{

			if(OnTunnelEntered != null)
				OnTunnelEntered(false);
		}
		
		// The tunnel check above must read the old cell, so the new cell is assigned only after
		// it.
		_currentCell = newCell;
		_currentCell.visited = true;
		_currentCell.current = true;
		
		if(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].needShowFloor)
		{
			gameController.floor.SetActive(true);
			gameController.floor.transform.position = _currentCell.position;
		}
		else
		{
			gameController.floor.SetActive(false);
		}
		
		// Listeners get newCell before _cellsTraversed is incremented, so distanceTravelled at
		// that moment is one cell short.
		raiseEvent(playerEventType.newCell, this);
		
		_cellsTraversed++;
		
		// check clamp on cell //
		if (_currentCell.cellMessage != string.Empty)
		{
			// Lets listeners show the message attached to the new cell.
			raiseEvent(playerEventType.CellMessage, this);
		}
		
	}
	
	// Kill player.
	public void killPlayer(playerCollisionResult dR)
	{		
		// In auto mode the player cannot die through this path.
		if (auto) return;
		
		switch (dR) 
		{
		// Being caught skips every upgrade and dies at once.
		case playerCollisionResult.caughtByMonster:
			break;
			
		case playerCollisionResult.noDuck:
			// Trace with HealthHelm 1: a hit drops it to 0, plays the helmet effect and removes
			// the helmet. A hit at 0 drops it to -1 with no effect, and the player still survives.
			// A hit at -1 sets it to 0 and falls through to die.
			if(gameController.HealthHelm > -0.9f)
			{
				if(Time.time >= _nextHelmVincibleTime)
				{
					gameController.HealthHelm -= 1;
					_nextHelmVincibleTime = Time.time + upgradeInvincibleInterval;

					if(gameController.HealthHelm > - 0.1f)
					{
						createEffect(p_helmetCollision);
						audio.PlayOneShot(audioShield);
					}
				}

				if(gameController.HealthHelm <= 0.1f)
				{
					enableHelmet(false);
				}
				
				return;
			}
			else
			{
				gameController.HealthHelm = 0;
			}
			break;
			
		case playerCollisionResult.noJumpObstacle:
			if(gameController.HealthShield > -0.9f)
			{
				if(Time.time >= _nextShieldVincibleTime)
				{
					gameController.HealthShield -= 1;
					_nextShieldVincibleTime = Time.time + upgradeInvincibleInterval;
					
					if(gameController.HealthShield > - 0.1f)
					{
						createEffect(p_shieldCollision);
						audio.PlayOneShot(audioShield);
					}
				}

				if(gameController.HealthShield <= 0.1f)
				{
					enableShield(false);
				}
				
				return;
			}
			else
			{
				gameController.HealthShield = 0;
			}
			break;
		
		// A bomb is absorbed by the shield first. Once the shield is spent, it goes on to the
		// boots with the same rules.
		case playerCollisionResult.hitBomb:
			if(gameController.HealthShield > -0.9f)
			{
				if(Time.time >= _nextShieldVincibleTime)
				{
					gameController.HealthShield -= 1;
					_nextShieldVincibleTime = Time.time + upgradeInvincibleInterval;
					
					if(gameController.HealthShield > - 0.1f)
					{
						createEffect(p_shieldCollision);
						audio.PlayOneShot(audioShield);
					}
				}
				
				if(gameController.HealthShield <= 0.1f)
				{
					enableShield(false);
				}

				return;
			}
			else
			{
				gameController.HealthShield = 0;

				if(gameController.HealthBoots > -0.9f)
				{
					if(Time.time >= _nextBootsVincibleTime)
					{
						gameController.HealthBoots -= 1;

						_nextBootsVincibleTime = Time.time + upgradeInvincibleInterval;
						
						if(gameController.HealthBoots > - 0.1f)
						{
							createEffect(p_bootsCollision);
							audio.PlayOneShot(audioShield);
						}
					}
					
					if(gameController.HealthBoots <= 0.1f)
					{
						enableBoots(false);
					}
					
					return;
				}
				else
				{
					gameController.HealthBoots = 0;
				}
			}
			break;
			
		// Gaps and missed leans are absorbed by the boots.
		case playerCollisionResult.noJumpGap:
		case playerCollisionResult.noJumpGapAlmost:
		case playerCollisionResult.noLean:
		case playerCollisionResult.noLeanStumble:
			if(gameController.HealthBoots > -0.9f)
			{
				if(Time.time >= _nextBootsVincibleTime)
				{
					gameController.HealthBoots -= 1;

					_nextBootsVincibleTime = Time.time + upgradeInvincibleInterval;
					
					if(gameController.HealthBoots > - 0.1f)
					{
						createEffect(p_bootsCollision);
						audio.PlayOneShot(audioShield);
					}
				}
				
				if(gameController.HealthBoots <= 0.1f)
				{
					enableBoots(false);
				}
				
				return;
			}
			else
			{
				gameController.HealthBoots = 0;
			}
			break;
			
		}
		
		// The death reason is logged before the death is played out.
		FlurryController.LogEvent("Run - Die", "Death Reason", dR.ToString());
		
		deathReason = dR;
		
		die();
	}

	/// <summary>
	/// The effect is spawned at the player's pose and parented to it so it moves with the player;
	/// the instance is returned.
	/// </summary>
	private GameObject createEffect(GameObject prefab) 
	{
		GameObject p = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
		p.transform.parent = transform;
		return p;
	}
	
	// Powerup/Downer effects
	public void makeInvisible(int distance)
	{
		// Stacking: if invisibility is still running, the new distance is added to the old end;
		// otherwise it counts from now. E.g. at 500 with end 600, picking up 300 gives 900; if it
		// had already ended, 800.
		pickPowerup(PowerupsController.PowerupType.Invisible);

		_isInvisible = true;
		
		if (_invisDistanceEnd > distanceTravelled) 
		{
			_invisDistanceEnd += distance;
		}
		else 
		{
			_invisDistanceEnd = distanceTravelled + distance;
		}
		
		// The invisible material stays on until updateInvisibility reaches the end distance.
		meshRenderer.material = matInvisible;
		
		gameController.resetInvi();
	}
	
	public void startBoost(int distance)
	{
		// The pickup effect and sound play even when the boost is then refused.
		pickPowerup(PowerupsController.PowerupType.Boost);

		// When active, can not active twice.
		if(_isBoosting)
		{
			// A second boost is refused only while one of the ahead flags is set; otherwise it
			// extends the current one.
			if(gameController.ahead1000Active || gameController.ahead2500Active)
				return;

		}
		
		// First time call.
		if(!_isBoosting)
		{
			// The bird is created only when a boost starts from idle, so extending a boost keeps
			// one bird.
			_bird = Instantiate(boostingBird) as GameObject;
			_bird.transform.position = transform.position;
			_bird.transform.rotation = transform.rotation;
			_bird.transform.parent = transform;
		}
		
		_isBoosting = true;
		if (_boostDistanceEnd > distanceTravelled) {
			_boostDistanceEnd += distance;
		} else {
			_boostDistanceEnd = distanceTravelled + distance;
		}
		
		// Boosting uses its own clip; the run, jump and duck paths skip their clips while
		// _isBoosting is set.
		playAnimation("boost");

		gameController.resetBoost();
	}
	
	public void startMagnet(int distance)
	{
		pickPowerup(PowerupsController.PowerupType.Magnet);

		// Same stacking rule as invisibility: extend a running magnet or start from the current
		// distance.
		_magnetActive = true;
		if (_magnetDistanceEnd > distanceTravelled) 
		{
			_magnetDistanceEnd += distance;
		}
		else 
		{
			_magnetDistanceEnd = distanceTravelled + distance;
		}
		gameController.resetMagnet();
	}
	
	public void checkAndEnableUpgrades()
	{
		// An upgrade is shown only if its level is above 0 and it is equipped.
		enableHelmet(PlayerData.utilsHelmet > 0 && PlayerData.isUtilsHelmetEquipied );
		enableShield(PlayerData.utilsShield > 0 && PlayerData.isUtilsShieldEquipied );
		
		enableBoots(PlayerData.utilsBoots > 0 && PlayerData.isUtilsBootsEquipied );
	}
	
	
	/// <summary>
	/// Passing true replaces any existing helmet with a fresh copy of the prefab for the current
	/// level. Passing false only deactivates the existing one.
	/// </summary>
	public void enableHelmet(bool state)
	{
		if(state)
		{
			
			if(_helmet)
			{
				DestroyObject(_helmet);
			}
			
			if(helmetUpgrades.Count != 0)
				if(helmetUpgrades[PlayerData.utilsHelmet])
				{
					Transform u = Instantiate(helmetUpgrades[PlayerData.utilsHelmet]) as Transform;
					
					u.parent = parent_helmet;
					u.localPosition = Vector3.zero;
					u.localEulerAngles = Vector3.zero;
					
					_helmet = u.gameObject;
				}
		}
		
		if(_helmet)
		{
			// Applies the requested state to the new or existing instance.
			_helmet.SetActiveRecursively(state);
		}
	}
	
	/// <summary>
	/// Works like enableHelmet, using the shield list, level and parent.
	/// </summary>
	public void enableShield(bool state)
	{
		if(state)
		{
			if(_shield)
			{
				DestroyObject(_shield);
			}
			if(shieldUpgrades.Count != 0)
				if(shieldUpgrades[PlayerData.utilsShield])
				{
					Transform u = Instantiate(shieldUpgrades[PlayerData.utilsShield]) as Transform;
					
					u.parent = parent_shield;
					u.localPosition = Vector3.zero;
					u.localEulerAngles = Vector3.zero;
					
					_shield = u.gameObject;
				}
		}
		
		if(_shield)
		{
			_shield.SetActiveRecursively(state);
		}
	}
	
	
	/// <summary>
	/// Only true sets the charge; false hides the wings but leaves _angelic as it is.
	/// </summary>
	public void enableWings(bool state)
	{
		if(state)
		{
			_angelic = 1f;
			createEffect(effect_enableWings);
		}

		if(angelWings != null)
		{
			angelWings.SetActive(state);
		}

	}
	
	
	// Update the road according to players progress.
	private void updateProgress()
	{		
		// Runs once per frame from Update while playing. It handles collisions, moves through
		// cells, places the transform and ticks the jump, duck and stumble counters.
		if (gameController.currentGameState != GameController.gameState.playing) {
			return;
		}

		// Fires every frame spent on a tunnel tile while a theme change is in progress, not just
		// once.
		if( _currentCell != null && _currentCell.type == RoadCell.cellType.I_Tile_Tunnel)
		{

			if(RoadController.GetInstance().themeChangeState != RoadController.themeChangeStates.NONE
			   && OnTunnelEntered != null){
			  OnTunnelEntered(true);
			}
           
        }

		if (_currentCell == null) return;
		
		
		// Everything below, movement included, runs only while alive, so a dying player stays
		// where it fell.
		if (currentAction != playerAction.dead && currentAction != playerAction.dying)
		{
			raiseEvent(playerEventType.stateChange, this);
			
			updateInvisibility();
			updateBoost();
			updateMagnet();
			updateWings();

			if (_currentCell.cellCollider != null && !auto)
			{
				// The cell's collider judges this frame's pose and action, returning none when
				// nothing was hit.
				playerCollisionResult pCR = _currentCell.cellCollider.getCollisionResult(this);
				
				if(pCR != playerCollisionResult.none)
				{
				
				// Near misses cost a stumble instead of a death.
				if (pCR == playerCollisionResult.NoJumpGapOnlyJust || pCR == playerCollisionResult.noLeanStumble)
				{
					stumble();
				}
				else if(!_isInvisible && !_isBoosting)
				{
					killPlayer(pCR);
				}
				else if(Time.time > _nextBoostVincibleTime)
				{
					// Invisible or boosting players pass through obstacles; the effect and sound
					// are limited to one per upgradeInvincibleInterval.
					createEffect(effect_thruObstacleAtBoost);
					audio.PlayOneShot(audioShield);
					_nextBoostVincibleTime = Time.time + upgradeInvincibleInterval;
				}
			}
		}
			
			
			
			// Check if the player has gone madly off in the wrong direction
			if (_cellProgress > 0.5f && !_currentCell.isValidTurnDirection(pendingDirection))
			{
				
				
				// Past mid-cell with a direction the cell cannot take, the player hits the wall.
				deathReason = playerCollisionResult.noTurn;
				die();
				return;
			}
			
			// Speed grows by playerSpeedIncrement per second and is clamped to [start, max]. This
			// clamp also undoes speedUp or speedDown beyond those bounds.
			_playerSpeed += (Time.deltaTime * GlobalSettings.GetInstance().playerSpeedIncrement);
			_playerSpeed = Mathf.Clamp(_playerSpeed, GlobalSettings.GetInstance().playerSpeedStart, GlobalSettings.GetInstance().playerSpeedMax);
			
			// Progress is in cells per second. Stumbling divides speed by playerStumbleSlowFactor,
			// and boosting uses a fixed playerBoostingSpeed in place of the current speed.
			_cellProgress += Time.deltaTime * (_playerStumble > 0f ? _playerSpeed / GlobalSettings.GetInstance().playerStumbleSlowFactor : _isBoosting ? GlobalSettings.GetInstance().playerBoostingSpeed : _playerSpeed);
			
			if (_cellProgress >= 1f)
			{
				// Create a new one at the right end.
				RoadController.GetInstance().createRandomCell();

				// Actually release the cells when the player take off this cells
				RoadController.GetInstance().releaseCells(_currentCell);
	
				// Subtracting keeps the overshoot, e.g. 1.03 becomes 0.03, so speed is not lost at
				// cell borders.
				_cellProgress -= 1f;
				
				changeCell(_currentCell.getNext(pendingDirection));
				
				// In auto mode or while boosting, a random branch is picked on entering a T
				// junction.
				if ( auto || _isBoosting == true)
					if (_currentCell.type == RoadCell.cellType.T_Tile)
				{
					pendingDirection =RoadController.GetInstance().getDirectionAfterT_Random(_currentCell);
				}
			}
			
			if (_cellProgress > 0.5f)
			{
				// Mid-cell is where a pending turn is committed and the junction branch is
				// recorded as taken.
				currentDirection = pendingDirection;
				
				if (_currentCell.type == RoadCell.cellType.T_Tile && RoadController.GetInstance().hasTCell) 
				{
					RoadController.GetInstance().markBranchVisited(_currentCell, currentDirection);
				}
			}
			
			transform.position = _currentCell.getCellProgressPosition(_cellProgress, currentDirection, pendingDirection);
			transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, currentDirection, pendingDirection);
			
			transform.Translate(Vector3.up * 0.8f); // Safety margin to avoid z-fighting.
			
			// Accelerometer tilt, clamped to ±_xExtent and smoothed by playerTiltSensitivity.
			_targetTilt = Mathf.Clamp(Input.acceleration.x / _maxMobileAccelerationX, -1f, 1f) * _xExtent;
			_tilt = Mathf.Lerp(_tilt, _targetTilt, Time.deltaTime * GlobalSettings.GetInstance().playerTiltSensitivity);
			if (tiltEnable)
				transform.Translate(Vector3.right * _tilt);
			
			if (_playerJump > -1f)
			{
				// The jump counter runs from 1 to -1. Height is 1 - p²: 0 at take-off, 1 at p = 0,
				// 0 on landing. Boosting slows the counter to 0.7, so a jump lasts longer in time.
				_playerJump -= Time.deltaTime * GlobalSettings.GetInstance().playerSpeedJump * ((_isBoosting == true)?0.7f:1f);

				if (_playerJump > 0f)	
				{
					_playerVelocityY = (1f-_playerJump*_playerJump);
				}
				else 
				{
					_playerVelocityY = 1f-Mathf.Abs(_playerJump)*Mathf.Abs(_playerJump);
				}
				
				transform.Translate(Vector3.up * _playerVelocityY);
			}
			else if (_pendingJump)
			{
				// A jump buffered in the air starts on the first grounded frame.
				_pendingJump = false;
				jump();
			}
			
			if (_playerDuck > 0f)
			{
				// During a slide the camera height is eased toward the player's height.
				_playerDuck -= Time.deltaTime * GlobalSettings.GetInstance().playerSpeedDuck;
			
				// fix the ducking issue with camera y position
				Vector3 cameraPosition = Camera.main.transform.position;
				cameraPosition.y = Mathf.Lerp(cameraPosition.y, transform.position.y, Time.deltaTime*5f);
				Camera.main.transform.position = cameraPosition;
			}
			else if (_pendingDuck)
			{
				_pendingDuck = false;
				duck();
			}
			
			if (_playerStumble > 0f)
			{
				_playerStumble -= Time.deltaTime * GlobalSettings.GetInstance().playerSpeedStumble;
				// Stumbling wobbles the main camera with a random yaw that shrinks as the counter
				// runs out.
				Camera.mainCamera.transform.Rotate(Vector3.up, UnityEngine.Random.Range(_playerStumble * -GlobalSettings.GetInstance().playerCameraWobbleFactor, _playerStumble * GlobalSettings.GetInstance().playerCameraWobbleFactor));
			}
			
			// Once no jump, slide or stumble is running, the action goes back to running with a
			// run clip unless boosting.
			if (_playerJump <= -1f && _playerDuck <= 0f && _playerStumble <= 0f && currentAction != playerAction.running && currentAction != playerAction.dead && currentAction != playerAction.dying)
			{
				currentAction = playerAction.running;
				if (!_isBoosting) playRandomAnimation(clipsRun);
			}
		
			// Auto, boost and chase steering follow straight cells by sampling the direction at
			// 0.75; T junctions are handled when the cell is entered.
			if (auto || _isBoosting || autoTurning)
			{
				if (_currentCell.type != RoadCell.cellType.T_Tile)
				{
					pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);
				}
			}
		}
	}
	
	private void updateInvisibility()
	{
		if (_isInvisible)
		{
			// The countdown starts playerSpeed*30 distance units before the end, e.g. 30 units at
			// speed 1; before that the indicator is kept visible.
			if (distanceTravelled >= _invisDistanceEnd-playerSpeed*30f)
			{
				gameController.countDownInvi();
				
			}
			else
			{
				gameController.puInvis.gameObject.SetActive(true);
			}
			
			// Reaching the end distance restores the normal material, hides the indicator and
			// removes the particle effect.
			if (distanceTravelled >= _invisDistanceEnd)
			{
				_isInvisible = false;
				
				meshRenderer.material = matNormal;
				
				gameController.puInvis.gameObject.SetActive(false);
				
				removePowerupEffect(PowerupsController.PowerupType.Invisible);
			}
		}
	}
	

	private void updateBoost()
	{
		if (_isBoosting)
		{
			if (distanceTravelled >= _boostDistanceEnd-playerSpeed*30f)
			{
				gameController.countDownBoost();
			}
			else
			{
				gameController.puBoost.gameObject.SetActive(true);
			}
			
			if (distanceTravelled >= _boostDistanceEnd)
			{
				_isBoosting = false;
				// When a boost ends, a ShortInvisible powerup is triggered through the game
				// controller, and the ahead flags that blocked new boosts are cleared.
				gameController.powerupEvent(PowerupsController.PowerupType.ShortInvisible);
				gameController.puBoost.gameObject.SetActive(false);
				gameController.ahead1000Active = false;
				gameController.ahead2500Active = false;
				
				if(_bird) Destroy(_bird);
				
				removePowerupEffect(PowerupsController.PowerupType.Boost);
				playRandomAnimation(clipsRun);
			}
		}
		
	}
	
	private void updateMagnet()
	{
		if (_magnetActive)
		{
			// Unlike the other two, the magnet countdown starts a fixed 30 units before the end.
			if (distanceTravelled >= _magnetDistanceEnd-30)
			{
				gameController.countDownMagnet();
			}
			else
			{
				gameController.puMagnet.gameObject.SetActive(true);
				
			}
			
			if (distanceTravelled >= _magnetDistanceEnd)
			{
				_magnetActive = false;
				gameController.puMagnet.gameObject.SetActive(false);
				gameController.resetMagnet();

				removePowerupEffect(PowerupsController.PowerupType.Magnet);
			}
		}
	}

	private void updateWings()
	{
		if(_angelic > 0)
		{
			// From a charge of 1, the wings last 20 seconds of play time at 0.05 per second.
			_angelic -= Time.deltaTime * 0.05f;

			if(_angelic <= 0)
				angelWings.SetActiveRecursively(false);
		}
	}
	
	// Private functions for changing player action.
	private void jump()
	{
		// A jump starts only from the ground and cancels any slide.
		if (_playerJump <= -1f)
		{
			_playerJump = 1f;
			_playerVelocityY = 0;
			_playerDuck = 0;
			currentAction = playerAction.jumping;
			if (!_isBoosting) playRandomAnimation(clipsJump);
			transform.audio.clip = audioJump;
			audio.Play();
		}
		else
		{
			_pendingJump = true;
		}
	}
	
	private void duck()
	{
		// A slide starts only on the ground and when no slide is running; otherwise it is
		// buffered.
		if (_playerJump <= -1f && _playerDuck <= 0f)
		{
			_playerDuck = 1f;
			currentAction = playerAction.sliding;
			if (!_isBoosting) playRandomAnimation(clipsDuck);
			createEffect(effect_slide);
			audio.clip = audioSlide;
			audio.Play();
		}
		else
		{
			_pendingDuck = true;
		}
	}
	
	private void stumble()
	{
		// Boosting or invisible players never stumble.
		if(_isBoosting || _isInvisible) return;

		// Boots with positive health absorb the stumble and lose a point at most once per
		// interval; at 0.1 or less they are removed.
		if(gameController.HealthBoots > 0)
		{
			if(Time.time >= _nextBootsVincibleTime)
			{
				gameController.HealthBoots -= 1;
				_nextBootsVincibleTime = Time.time + upgradeInvincibleInterval;
				
				if(gameController.HealthBoots > - 0.1f)
				{
					createEffect(p_bootsCollision);
					audio.PlayOneShot(audioShield);
				}
			}
			
			if(gameController.HealthBoots <= 0.1f)
			{
				enableBoots(false);
			}
			
			return;
		}
		
		// A stumble is not restarted while one is still running.
		if (_playerStumble <= 0f)
		{
			_playerStumble = 1f;
			currentAction = playerAction.stumble;
			playRandomAnimation(clipsStumble);
			audio.clip = audioStumble;
			audio.Play();
			raiseEvent(playerEventType.playerStumbled, this);
		}
	}
	
	private void die()
	{	
		// Starts the dying state and turns off the pause button. Update then waits 1 second in
		// flappy mode or 2 seconds otherwise before resurrecting or declaring death.
		gameController.pauseButton.SetActive(false);
		
		removeAllPowerupEffects();
		
		currentAction = playerAction.dying;
		if (gameController.isFlappy) _deathTimeOut = 1f;
		else _deathTimeOut = 2f;
		
		// Facing is taken from the cell at 0.49 progress, whatever the actual progress is.
		transform.rotation = _currentCell.getCellProgressRotation(0.49f, currentDirection, pendingDirection);
		
		switch (deathReason)
		{
		case playerCollisionResult.caughtByMonster:
			playAnimation(clipDieMonster.name);
			transform.audio.clip = audioCaughtByBear;
			audio.Play();
			break;
			
		case playerCollisionResult.noDuck:
			playAnimation(clipDieDuck.name);
			createEffect(effect_crash);
			transform.audio.clip = audioSplat;
			audio.Play();
			break;
			
		case playerCollisionResult.noJumpGap:
			playAnimation(clipDieGap.name);
			createEffect(effect_splash);
			transform.audio.clip = audioFall;
			audio.Play();
			break;
			
		case playerCollisionResult.noJumpGapAlmost:
			playAnimation(clipDieJump.name);
			createEffect(effect_crash);
			transform.Translate(Vector3.forward*0.25f);
			transform.Translate(Vector3.down*0.25f);
			transform.audio.clip = audioSplat;
			audio.Play();
			break;
			
		case playerCollisionResult.noJumpObstacle:
			playAnimation(clipDieJump.name);
			createEffect(effect_crash);
			transform.audio.clip = audioSplat;
			audio.Play();
			break;
			
		// A bomb death only plays its animation, with no effect or sound.
		case playerCollisionResult.hitBomb:
			playAnimation(clipDieBomb.name);
			break;
			
		case playerCollisionResult.noLean:
			playAnimation(clipDieGap.name);
			transform.audio.clip = audioFall;
			audio.Play();
			break;
			
		case playerCollisionResult.noTurn:
			playAnimation(clipDieWall.name);
			createEffect(effect_crash);
			transform.Translate(Vector3.forward*0.5f);
			transform.audio.clip = audioSplat;
			audio.Play();
			break;
			
		}
	}
	
	// Animations
	private string getRandomAnimation(List<AnimationClip> anims)
	{
		// The integer Range excludes its upper bound, so any index of the list can come out; an
		// empty list throws.
		return anims[UnityEngine.Random.Range(0, anims.Count)].name;
	}
	
	private void setAnimationSpeed(List<AnimationClip> anims, float speed)
	{
		foreach (AnimationClip clip in anims)
		{
			animation[clip.name].speed = speed;
		}
	}
	
	/// <summary>
	/// Running clips loop. Jump, duck and stumble clips clamp at 1.25, 0.75 and 1 speed. Only the
	/// speed is copied to the mirrored boots animations.
	/// </summary>
	private void configureAnimations()
	{
		foreach (AnimationClip clip in clipsRun)
		{
			animation[clip.name].wrapMode = WrapMode.Loop;
			updateBootsAnimation(clip.name, 1f, WrapMode.Loop);
		}
		
		foreach (AnimationClip clip in clipsJump)
		{
			float speed = 1.25f;
			WrapMode wM = WrapMode.Clamp;

			animation[clip.name].wrapMode = wM;
			animation[clip.name].speed = speed;
			updateBootsAnimation(clip.name, speed, wM);
		}
		
		foreach (AnimationClip clip in clipsDuck)
		{
			float speed = 0.75f;
			WrapMode wM = WrapMode.Clamp;

			animation[clip.name].wrapMode = wM;
			animation[clip.name].speed = speed;
			updateBootsAnimation(clip.name, speed, wM);
		}
		
		foreach (AnimationClip clip in clipsStumble)
		{
			float speed = 1f;
			WrapMode wM = WrapMode.Clamp;
			
			animation[clip.name].wrapMode = wM;
			animation[clip.name].speed = speed;
			updateBootsAnimation(clip.name, speed, wM);
		}
	}
	
	private void updateBootsAnimation(string name, float speed, WrapMode wm) {
		//Skip the character redering itself
		for (int i = 1; i < bootsAnimation.Count; i++) {
			bootsAnimation[i][name].speed = speed;
		}
	}
	
	public void playRandomIdleAnimation()
	{
		if(_clipsCurrentIdle != null)
			_clipsRemainingIdle.Add(_clipsCurrentIdle);
		
		// The drawn name is turned back into the clip so it can be removed from the pool.
		_clipsCurrentIdle = animation.GetClip(getRandomAnimation(_clipsRemainingIdle));
		_clipsRemainingIdle.Remove(_clipsCurrentIdle);			
		
		playAnimation(_clipsCurrentIdle.name);
	}
	public void playRandomAnimation(List<AnimationClip> anims)
	{
		playAnimation(getRandomAnimation(anims));
	}
	
	public void playAnimation(string clip)
	{
		// Every clip change is mirrored on the boots animations, so their clip names must match
		// the main one.
		animation.CrossFade(clip);

		for (int i = 1; i < bootsAnimation.Count; i++) {
			bootsAnimation[i].CrossFade(clip);
		}
	}

	public void stopAnimation()
	{
		animation.Stop();

		for (int i = 1; i < bootsAnimation.Count; i++) {
			bootsAnimation[i].Stop();
		}
	}
	
	public void playRandomAnimationQueued(List<AnimationClip> anims)
	{
		playAnimationQueued(getRandomAnimation(anims));
	}
	
	public void playAnimationQueued(string clip)
	{
		// The queued form starts the clip after the current one ends, again mirrored on the boots.
		animation.CrossFadeQueued(clip);

		for (int i = 1; i < bootsAnimation.Count; i++) {
			bootsAnimation[i].CrossFadeQueued(clip);
		}
	}
	
	public void pickPowerup(PowerupsController.PowerupType powerupType)
	{
		// Any existing effect of the same type is removed first, so each type has at most one live
		// effect.
		if (_effects.ContainsKey(powerupType))
		{
			removePowerupEffect(powerupType);
		}
		
		audio.PlayOneShot(audioPickPowerup);
		
		// The pickup burst is parented but not tracked.
		GameObject p = Instantiate(effect_pickPowerup, transform.position, transform.rotation) as GameObject;
		p.transform.parent = transform;

		switch (powerupType)
		{
			case PowerupsController.PowerupType.Boost:
				_effects[powerupType] = Instantiate(effect_boost, transform.position, transform.rotation) as EffectParticle;
				break;

			case PowerupsController.PowerupType.Magnet:
				_effects[powerupType] = Instantiate(effect_magnet, transform.position, transform.rotation) as EffectParticle;
				break;
			
			case PowerupsController.PowerupType.Invisible:
				_effects[powerupType] = Instantiate(effect_invisible, transform.position, transform.rotation) as EffectParticle;
				break;
			
		}

		// Only Boost, Magnet and Invisible add an entry here, so removing Helmet, Shield or Boots
		// finds nothing.
		if (_effects.ContainsKey(powerupType))
		{
			_effects[powerupType].transform.parent = transform;
		}
		
	}
	
	private void removePowerupEffect(PowerupsController.PowerupType powerupType)
	{
		if (_effects.ContainsKey(powerupType))
		{
			// The effect is switched off through enable(false) and forgotten.
			_effects[powerupType].enable(false);
			_effects.Remove(powerupType);
		}
	}
	
	private void removeAllPowerupEffects()
	{
		removePowerupEffect(PowerupsController.PowerupType.Invisible);
		removePowerupEffect(PowerupsController.PowerupType.Magnet);
		removePowerupEffect(PowerupsController.PowerupType.Boost);
		removePowerupEffect(PowerupsController.PowerupType.Helmet);
		removePowerupEffect(PowerupsController.PowerupType.Shield);
		removePowerupEffect(PowerupsController.PowerupType.Boots);
	}

	private void updateShadow() 
	{
		// logic components to change shadow size according to the height of the projection.
		float yDistFromCam = shadowProjector.transform.position.y;
		GameObject pivotPoint = (charPivotPoint == null ? shadowPlane : charPivotPoint);
		if(yDistFromCam > 2.8f) {
			float scaleMag = Mathf.Clamp(1f - (yDistFromCam - 2.8f) / 2.8f, 0f, 1f) * _magicNumForProjection;
			shadowPlane.transform.localScale = new Vector3(
				orgShadowSize.x * scaleMag, 1f, 
				orgShadowSize.z * scaleMag);
		} else {
			shadowPlane.transform.localScale = orgShadowSize;
		}

		// The shadow plane sits under the pivot at a fixed height for each mode.
		if (gameController.isFlappy == true)
			shadowPlane.transform.position = 
				new Vector3(pivotPoint.transform.position.x, 0.8f, pivotPoint.transform.position.z);
		else
			shadowPlane.transform.position = 
				new Vector3(pivotPoint.transform.position.x, 0.85f, pivotPoint.transform.position.z);
	}

	// Adjust speed up or speed down
	public void speedUp()
	{
		// The change lasts only until the next clamp in updateProgress keeps speed within start
		// and max.
		_playerSpeed  += 0.004f;
	}

	public void speedDown()
	{
		_playerSpeed  -= 0.004f;
	}

	private void onGameStateChanged(GameController.gameState oldState, GameController.gameState currentState) {

		// Leaving the playing state stops every animation.
		if ((oldState == GameController.gameState.playing)&&
		    (currentState!= GameController.gameState.playing)){

			// When player leave the playing state, stop the animation to prevent the buggy behavior.
			stopAnimation();

		}



		// Coming back to playing from an incident or a pause restarts the run clip, or the boost
		// clip while boosting.
		if ((oldState == GameController.gameState.incident) ||
		    (oldState == GameController.gameState.pauseMenu)) {
			
			if(currentState == GameController.gameState.playing) {
				if(!_isBoosting) 
					playRandomAnimation(clipsRun); 
				else
					playAnimation("boost");
				
			} 		
		}
	}

	/// <summary>
	/// dying is the timed state between die() and the end of the timeout; dead is final.
	/// </summary>
	public enum playerAction
	{
		running = 0,
		jumping = 1,
		sliding = 2,
		stumble = 3,
		dying = 4,
		dead = 5,
	}

	/// <summary>
	/// Returned by the cell collider. none means no hit. NoJumpGapOnlyJust and noLeanStumble cost a
	/// stumble, and the rest go to killPlayer.
	/// </summary>
	public enum playerCollisionResult
	{
		none = 0,
		noTurn = 1,
		noJumpObstacle = 2,
		noJumpGap = 3,
		noJumpGapAlmost = 4,
		NoJumpGapOnlyJust = 5,
		noLean = 6,
		noLeanStumble = 7,
		noDuck = 8,
		hitBomb = 9,
		caughtByMonster = 10,
	}

	/// <summary>
	/// Sent through PlayerEvent; stateChange fires every living frame while playing.
	/// </summary>
	public enum playerEventType
	{
		playerDied = 0,
		CellMessage = 1,
		stateChange = 2,
		newCell = 3,
		playerStumbled = 4,
	}
}
