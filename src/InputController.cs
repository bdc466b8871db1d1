/*
 * Turns player input into four direction events on the static InputEvent. In swipe mode, Update
 * reads the arrow keys and the first touch, firing once per touch once it has moved far enough. In
 * button mode, Update returns early and pressedBtn relays the on-screen buttons instead. init
 * rereads sensitivity and screen density on each run preparation, and every game state change
 * shows the gamepad only for button control.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	
	public GameObject go_gamePad;
	
	public static InputEventHandler InputEvent;
	public delegate void InputEventHandler(inputAction action);
	public enum inputAction { swipeUp, swipeDown, swipeLeft, swipeRight }
	
	public float yInputBias = 1.2f;
	public float swipeTolerance = 0.004f;
	public float moveCmToActive = 0.3f;
	
	/// <summary>
	/// Cleared once a swipe fires and set again only when all touches lift, so one touch yields at
	/// most one event.
	/// </summary>
	private bool _isEnabledForNewInput = true;
	private float _sensitivity;
	
	private bool _touchStarted;
	private Vector3 _v_startPosition;
	
	public bool initialized = false;	
	
	private float dpc;

	private static InputController _instance;
	public static InputController GetInstance()
	{
		if(_instance == null) {
			Debug.LogError("InputController uninitialized");
		}
		return _instance;
	}
	
	public void init() {
		_sensitivity = PlayerData.settingsSensitivity;
		
		// Screen.dpi is 0 when the platform cannot report it, so a width-based value is used
		// instead. Example: a screen 1080 px wide gives 54.
		if(Screen.dpi == 0) {
			dpc = (Screen.width / 20f);
		} else {
			// Example: 320 dpi gives about 145.5.
			dpc = Screen.dpi / 2.2f;
		}
		swipeTolerance = 0.007f;
	}
	
	void addListeners() {
		GameController.OnGameStateChanged += onGameStateChanged;
		GameController.OnPrepareRun += onPrepareRun;
	}
	
	void removeListeners() {
		GameController.OnGameStateChanged -= onGameStateChanged;
		GameController.OnPrepareRun -= onPrepareRun;
	}

	void Awake() {
		_instance = this;
		addListeners();
	}
	
	void OnDestroy() {
		removeListeners();
	}
	
	void Update()
	{
		if(!initialized) {initialized = true;}
		
		// Both keyboard and touch input are ignored in button mode.
		if( GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Button ) {return;}
		
		// ************ To allow key board events used in testing  **********
		if(Input.GetKeyDown(KeyCode.LeftArrow)) {raiseEvent(inputAction.swipeLeft);}
		if(Input.GetKeyDown(KeyCode.RightArrow)) {raiseEvent(inputAction.swipeRight);}
		if(Input.GetKeyDown(KeyCode.UpArrow)) {raiseEvent(inputAction.swipeUp);}
		if(Input.GetKeyDown(KeyCode.DownArrow)) {raiseEvent(inputAction.swipeDown);}
		// ************     Touch events        **********
		if(Input.touchCount == 0) {
			// With no touches, the next touch may fire again and records a fresh start point.
			_isEnabledForNewInput = true;
			_touchStarted = false;
		}
			
		if(_isEnabledForNewInput && Input.touchCount > 0) {
			
			// Only the first touch is tracked.
			Touch touch = Input.touches[0];
			
			if(!_touchStarted) {
				_v_startPosition = touch.position;
				_touchStarted = true;
			}
			
			if(_touchStarted) {
				
				Vector3 pos = touch.position;
			
				// Offsets are start minus current, so a move to the left gives positive offsetX
				// and swipeLeft, and a move down gives positive offsetY and swipeDown.
				float offsetX = _v_startPosition.x - pos.x;
				float offsetY = _v_startPosition.y - pos.y;
				
				// Lower sensitivity raises the threshold. Example: dpc 145.5, moveCmToActive 0.3
				// and sensitivity 0.5 give 145.5 × 0.3 × 1.5 ≈ 65.5 px vertically; horizontal
				// moves need 1.25 times that, about 81.8 px.
				float cmActive = dpc * moveCmToActive * (1 + (1 - _sensitivity));
				// The larger axis decides the direction; equal offsets take the vertical branch.
				if(Mathf.Abs(offsetX) > Mathf.Abs(offsetY)) {
					if(offsetX > cmActive * 1.25f) {
						_isEnabledForNewInput = false;
						raiseEvent( inputAction.swipeLeft );
					}
					if(offsetX < -cmActive * 1.25f) {
						_isEnabledForNewInput = false;
						raiseEvent( inputAction.swipeRight );
					}
				} else {
					if(offsetY > cmActive) {
						_isEnabledForNewInput = false;
						raiseEvent( inputAction.swipeDown );
					}
					if(offsetY < -cmActive) {
						_isEnabledForNewInput = false;
						raiseEvent( inputAction.swipeUp );
					}
				}
				
			}
		}
	}
	
	void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
	{
		activeInputControlRelated();
	}
	
	void onPrepareRun() {
		init();
	}
	
	void raiseEvent(inputAction action) {
		if(InputEvent != null) {InputEvent(action);}
	}
	
	
	public void pressedBtn(InputBtnType ibt) {
		
		// Ignored in swipe-only mode, so on-screen buttons act only when the control type is not
		// Swipe.
		if( GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Swipe ) {return;}
		
		switch(ibt) {
			case InputBtnType.Up : { raiseEvent(inputAction.swipeUp); break; }
			case InputBtnType.Down : { raiseEvent(inputAction.swipeDown); break; }
			case InputBtnType.Right : { raiseEvent(inputAction.swipeRight); break; }
			case InputBtnType.Left : { raiseEvent(inputAction.swipeLeft); break; }
		}
	}
	
	void activeInputControlRelated() {
		if(go_gamePad == null) {return;}
		// Turns the pad and all its children on or off to match button control.
		go_gamePad.SetActiveRecursively( GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Button );
	}
}
