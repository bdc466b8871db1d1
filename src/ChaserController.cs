/*
 * Moves a chaser character just behind the player along the road. Each stumble narrows the gap,
 * the gap grows back over time, and the player is caught once the gap gets small. Update calls
 * updateProgress only while play is running; it copies the player's cell, places the chaser a
 * smoothed amount of cell progress behind, and applies jump height and animation changes. Game
 * state changes stop or restart animation and audio, and reset restores the starting pose. Flappy
 * mode adds ambient and step audio, an enlarged visible mesh and dirt bursts on obstacle cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaRenCore;

public class ChaserController : MonoBehaviour
{
	public enum chaserAction
	{
		running,
		jumping,
		sliding,
		caughtPlayer
	}

	public GameController gameController;

	public List<AnimationClip> clipsRun;

	public List<AnimationClip> clipsJump;

	public List<AnimationClip> clipsDuck;

	public List<AnimationClip> clipsEatPlayer;

	private RoadCell.cellDirection _currentDirection;

	private RoadCell.cellDirection _pendingDirection;

	private chaserAction _currentAction;

	private float _cellProgress;

	private RoadCell _currentCell;

	/// <summary>
	/// Jump phase, counting from 1 down to -1; -1 or below means not jumping.
	/// </summary>
	private float _chaserJump = -1f;

	/// <summary>
	/// Duck timer, counting down from 1; 0 or below means not ducking.
	/// </summary>
	private float _chaserDuck;

	private float _chaserVelocityY;

	/// <summary>
	/// Gap in steps: set to 0.3 on reset, eases toward 2.2, and drops by 1 on each stumble.
	/// </summary>
	private float _chaserStepsBehind;

	/// <summary>
	/// Smoothed gap in cell progress, easing toward a quarter of the step gap.
	/// </summary>
	private float _chaserDistanceBehind;

	public ParticleSystem dirtParticle;

	/// <summary>
	/// Records that the dirt burst has fired for the obstacle being crossed, so it fires only once
	/// per obstacle.
	/// </summary>
	private bool _enteredObstacle;

	public RoadCell.cellDirection currentDirection
	{
		get
		{
			return _currentDirection;
		}
		set
		{
			_currentDirection = value;
		}
	}

	public RoadCell.cellDirection pendingDirection
	{
		get
		{
			return _pendingDirection;
		}
		set
		{
			_pendingDirection = value;
		}
	}

	public chaserAction currentAction
	{
		get
		{
			return _currentAction;
		}
		set
		{
			_currentAction = value;
		}
	}

	public float cellProgress
	{
		get
		{
			return _cellProgress;
		}
		set
		{
			_cellProgress = value;
		}
	}

	public RoadCell currentCell
	{
		get
		{
			return _currentCell;
		}
		set
		{
			_currentCell = value;
		}
	}

	private void Start()
	{
		if (gameController.isFlappy)
		{
			audio.clip = AudioContainer.getAudioClip("forest_sound");
			audio.loop = true;
			audio.Play();
			audio.volume = PlayerData.settingsSoundVolume;
		}
		configureAnimations();
		// Delegates compare equal by target and method, so the new instance built in OnDestroy
		// removes this subscription.
		PlayerController.PlayerEvent = (PlayerController.PlayerEventHandler)Delegate.Combine(PlayerController.PlayerEvent, new PlayerController.PlayerEventHandler(playerEvent));
		audio.volume = PlayerData.settingsSoundVolume;
		GameController.OnGameStateChanged += onGameStateChanged;
	}

	private void OnDestroy()
	{
		PlayerController.PlayerEvent = (PlayerController.PlayerEventHandler)Delegate.Remove(PlayerController.PlayerEvent, new PlayerController.PlayerEventHandler(playerEvent));
		GameController.OnGameStateChanged -= onGameStateChanged;
	}

	private void Update()
	{
		if (gameController != null && RoadController.GetInstance().initialized && InputController.GetInstance().initialized && gameController.currentGameState == GameController.gameState.playing)
		{
			updateProgress();
		}
	}

	public void reset()
	{
		StartCoroutine(resetAction());
	}

	public IEnumerator resetAction()
	{
		Debug.Log("resetting");
		base.transform.position = new Vector3(0f, 0.8f, -3f);
		configureAnimations();
		// Requires the road to have at least one cell.
		_currentCell = RoadController.GetInstance().roadCells[0];
		_cellProgress = 0f;
		_chaserStepsBehind = 0.3f;
		_chaserDistanceBehind = 0f;
		currentDirection = RoadCell.cellDirection.north;
		pendingDirection = RoadCell.cellDirection.north;
		base.transform.rotation = Quaternion.identity;
		currentAction = chaserAction.running;
		float yieldTime = 0f;
		// Two game series wait 0.5 s and 0.1 s before the run animation starts; maths and flappy
		// modes override this to no wait.
		if (GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.Tintin)
		{
			yieldTime = 0.5f;
		}
		else if (GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run)
		{
			yieldTime = 0.1f;
		}
		if (gameController.isMathsFortuneTeller || gameController.isFlappy)
		{
			yieldTime = 0f;
		}
		yield return new WaitForSeconds(yieldTime);
		// The run animation and step loop start only if play is still running after the wait.
		if (gameController.currentGameState == GameController.gameState.playing)
		{
			animation.CrossFade(getRandomAnimation(clipsRun));
			if (gameController.isFlappy)
			{
				audio.clip = AudioContainer.getAudioClip("chaser_step");
				audio.loop = true;
				audio.Play();
			}
		}
		if (GameController.GetInstance().isFlappy && GameController.GetCurrentGameState() != GameController.gameState.startMenu)
		{
			// Vector3.Lerp clamps its factor to 1, so this sets the scale to exactly 2 on each
			// axis.
			base.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(2f, 2f, 2f), 10f);
			base.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
			NGUITools.PlaySound(AudioContainer.getAudioClip("tiger_roar"), PlayerData.settingsSoundVolume * 0.5f);
		}
	}

	/// <summary>
	/// Each stumble brings the chaser one step closer, and below 0.5 steps it plays an eat clip and
	/// kills the player. Right after reset, 0.3 minus 1 is -0.7, so the player is caught at once.
	/// At the settled 2.2, one stumble gives 1.2, and a second before recovery gives 0.2.
	/// </summary>
	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		if (eventType == PlayerController.playerEventType.playerStumbled)
		{
			_chaserStepsBehind -= 1f;
			if (_chaserStepsBehind < 0.5f)
			{
				animation.CrossFade(getRandomAnimation(clipsEatPlayer));
				gameController.playerController.killPlayer(PlayerController.playerCollisionResult.caughtByMonster);
			}
		}
	}

	private void updateProgress()
	{
		if (gameController.currentGameState != GameController.gameState.playing)
		{
			return;
		}
		if (_currentCell == null)
		{
			return;
		}
		if (_currentCell.cellCollider != null)
		{
			_currentCell.cellCollider.getCollisionResult(this);
		}
		if (gameController.playerController != null)
		{
			// The gap regrows with factor 1 while boosting and 0.1 otherwise, so after a stumble
			// the chaser stays close much longer unless the player boosts. The distance eases
			// toward steps times 0.25, e.g. 2.2 steps settles at 0.55 of cell progress.
			_chaserStepsBehind = Mathf.Lerp(_chaserStepsBehind, 2.2f, Time.deltaTime * (gameController.playerController.isBoosting ? 1f : 0.1f));
			_chaserDistanceBehind = Mathf.Lerp(_chaserDistanceBehind, _chaserStepsBehind * 0.25f, Time.deltaTime * 5f);
			// This can be negative just after the player enters a new cell, because the chaser
			// always takes the player's cell.
			_cellProgress = gameController.playerController.cellProgress - _chaserDistanceBehind;
			_currentCell = gameController.playerController.currentCell;
		}
		if (_currentCell.type != RoadCell.cellType.T_Tile)
		{
			// T tiles keep whatever pending direction was set earlier; other cells recompute it at
			// progress 0.75.
			pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);
		}
		base.transform.position = _currentCell.getCellProgressPosition(_cellProgress, currentDirection, pendingDirection);
		base.transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, currentDirection, pendingDirection);
		// Translate works in local space, lifting the chaser 0.8 along its own up axis.
		base.transform.Translate(Vector3.up * 0.8f);
		if (_chaserJump > -1f)
		{
			_chaserJump -= Time.deltaTime * GlobalSettings.GetInstance().playerSpeedJump;
			// Both branches give 1 - j², so the lift rises from 0 at j = 1 to 1 at j = 0 and
			// returns to 0 at j = -1.
			_chaserVelocityY = ((!(_chaserJump > 0f)) ? (1f - Mathf.Abs(_chaserJump) * Mathf.Abs(_chaserJump)) : (1f - _chaserJump * _chaserJump));
			base.transform.Translate(Vector3.up * _chaserVelocityY);
		}
		if (_chaserDuck > 0f)
		{
			_chaserDuck -= Time.deltaTime * GlobalSettings.GetInstance().playerSpeedDuck;
		}
		// Once neither a jump nor a duck is active, the chaser switches back to a run clip, once
		// per change.
		if (_chaserJump <= -1f && _chaserDuck <= 0f && currentAction != chaserAction.running)
		{
			currentAction = chaserAction.running;
			animation.CrossFade(getRandomAnimation(clipsRun));
		}
		if (!GameController.GetInstance().isFlappy)
		{
			return;
		}
		switch (_currentCell.type)
		{
		case RoadCell.cellType.I_Tile_Jump:
		case RoadCell.cellType.I_Tile_Duck:
		case RoadCell.cellType.I_Tile_JumpDuck:
		case RoadCell.cellType.I_Tile_Broken:
			// On obstacle cells past 40% progress, the dirt particle is placed at the cell mesh
			// and a break sound plays once. Any other cell type past 40% re-arms it for the next
			// obstacle.
			if (dirtParticle != null && !(cellProgress <= 0.4) && !_enteredObstacle)
			{
				Vector3 position = _currentCell.mesh.transform.position;
				dirtParticle.transform.position = new Vector3(position.x, position.y, position.z);
				dirtParticle.gameObject.SetActive(true);
				NGUITools.PlaySound(AudioContainer.getAudioClip("broken_obstacle"));
				_enteredObstacle = true;
			}
			break;
		default:
			if (dirtParticle != null && !(cellProgress <= 0.4) && _enteredObstacle)
			{
				_enteredObstacle = false;
			}
			break;
		}
	}

	private void jump()
	{
		if (_chaserJump <= -1f)
		{
			_chaserJump = 1f;
			_chaserVelocityY = 0f;
			_chaserDuck = 0f;
			currentAction = chaserAction.jumping;
			animation.CrossFade(getRandomAnimation(clipsJump));
		}
	}

	private void duck()
	{
		if (_chaserJump <= -1f && _chaserDuck <= 0f)
		{
			_chaserDuck = 1f;
			currentAction = chaserAction.sliding;
			animation.CrossFade(getRandomAnimation(clipsDuck));
		}
	}

	/// <summary>
	/// The integer Range excludes its upper bound, so every clip index can be picked; the list must
	/// not be empty.
	/// </summary>
	private string getRandomAnimation(List<AnimationClip> anims)
	{
		return anims[UnityEngine.Random.Range(0, anims.Count)].name;
	}

	/// <summary>
	/// Jump and duck clips play once at 1.25 and 0.75 speed, and run clips loop at normal speed.
	/// Every listed clip must exist on the Animation component.
	/// </summary>
	private void configureAnimations()
	{
		foreach (AnimationClip clip in clipsJump)
		{
			animation[clip.name].wrapMode = WrapMode.Once;
			animation[clip.name].speed = 1.25f;
		}
		foreach (AnimationClip clip in clipsDuck)
		{
			animation[clip.name].wrapMode = WrapMode.Once;
			animation[clip.name].speed = 0.75f;
		}
		foreach (AnimationClip clip in clipsRun)
		{
			animation[clip.name].wrapMode = WrapMode.Loop;
			animation[clip.name].speed = 1f;
		}
	}

	private void onGameStateChanged(GameController.gameState oldState, GameController.gameState currentState)
	{
		// Leaving play stops audio and animation, and returning to play from incident or pauseMenu
		// restarts a run clip. Entering startMenu restores the reset pose; in flappy mode it also
		// hides the mesh and the dirt and restarts the ambience.
		if (oldState == GameController.gameState.playing && currentState != GameController.gameState.playing)
		{
			audio.Stop();
			animation.Stop();
		}
		if (oldState == GameController.gameState.incident || oldState == GameController.gameState.pauseMenu)
		{
			if (currentState == GameController.gameState.playing)
			{
				animation.CrossFade(getRandomAnimation(clipsRun));
			}
		}
		if (currentState == GameController.gameState.startMenu)
		{
			base.transform.localScale = Vector3.one;
			base.transform.position = new Vector3(0f, 0.8f, -3f);
			base.transform.rotation = Quaternion.identity;
			if (gameController.isFlappy)
			{
				audio.clip = AudioContainer.getAudioClip("forest_sound");
				audio.loop = true;
				audio.volume = PlayerData.settingsSoundVolume;
				audio.Play();
				base.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				if (dirtParticle != null)
				{
					dirtParticle.gameObject.SetActive(false);
				}
			}
		}
	}
}
