/*
 * Keeps an in-game debug log and a hidden command console. The instance persists across scenes and
 * registers a Muneris log callback. Static Log prepends messages to a shared buffer shown in
 * uiLabel_log and can echo them to the Unity console. Holding the Menu key, or a hidden press, for
 * over 5 s opens the log view, and a fresh press closes it. OnSubmit reads text commands from
 * uiLabel_message.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Text;

public class LogController : MonoBehaviour {
	
	/// <summary>
	/// Set by hiddenLogPressTrue and cleared by hiddenLogPressFalse; Update treats it like holding
	/// the Menu key.
	/// </summary>
	private bool _hiddenLogPressed;
	private bool _startPollLog;
	
	public GameObject logDisplay;
	public bool _showLog;
	public UILabel uiLabel_log;
	public UILabel uiLabel_message;	
	
	public bool _setLog = true;
	
	private float logPressTimer;
	
	private MunerisLogCallback _logCallback;
	
	private static LogController _instance;
	
	public static bool logInConsole = true;
	private static System.Text.StringBuilder log = new System.Text.StringBuilder();
	
	public static LogController GetInstance()
	{
		if(_instance == null) {
			Debug.LogWarning("LogController uninitialized");
		}
		return _instance;
	}
	
	void Awake() {
		DontDestroyOnLoad(this);
		
		_instance = this;
		
		_logCallback = new MunerisLogCallback();
		Muneris.Muneris.AddCallback(_logCallback);
	}
	
	void Update() {
		// The 5 s hold counts only after a fresh press has set _startPollLog and while the log is
		// hidden; once the log opens the flag is cleared, so holding longer does nothing more.
		if(Input.GetKey(KeyCode.Menu) || _hiddenLogPressed) {
			if(!_showLog && _startPollLog) {
				logPressTimer += Time.deltaTime;
				if(logPressTimer > 5f) {
					_startPollLog = false;
					toggleLog();
					logPressTimer = 0f;
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Menu)) {_startPollLog = true;}
		// A fresh press while the log is shown closes it. Both checks run in the same frame, so
		// the _startPollLog set just above is cleared here.
		if(Input.GetKeyDown(KeyCode.Menu) && _showLog) {
			toggleLog();
			logPressTimer = 0f;
			_startPollLog = false;
		}
	}
	
	public static void Log(string message) {
		// Nothing is stored or printed before an instance exists or while _setLog is false.
		if(_instance == null) {return;}
		if(!_instance._setLog) {return;}
		// Once the buffer passes 10000 characters, all of it is discarded rather than trimmed.
		if (log.Length > 10000) {
			log.Length = 0;
			log.Capacity = 0;
		}
		// The newest message goes first, and inserting the newline at message.Length places it
		// right after that message. Example: buffer "b\n" and then Log("a") gives "a\nb\n".
		log.Insert(0,message);
		log.Insert(message.Length,"\n");
		
		if(_instance != null) {
			_instance.uiLabel_log.text = log.ToString();
		}
		
		if(logInConsole) {Debug.Log("[LogController] " + message);}
	}
	
	public void toggleLog() {
		_showLog = !_showLog;
		_instance.logDisplay.gameObject.SetActive(_showLog);
	}
	
	private void hiddenLogPressTrue() {
		if(!_hiddenLogPressed) {_startPollLog = true;}
		if(!_hiddenLogPressed && _showLog) {
			toggleLog();
			logPressTimer = 0f;
			_startPollLog = false;
		}
		_hiddenLogPressed = true;
	}
	
	private void hiddenLogPressFalse() {
		_hiddenLogPressed = false;
		logPressTimer = 0f;
	}

	private void OnSubmit() {
		Log("onSubmit: " + uiLabel_message.text);
		// Commands are matched by substring in this order, so text containing several commands
		// runs only the first one matched.
		if(uiLabel_message.text.Contains("log on")) {
			_setLog = true;
			Log("turned logging on");
		} else if(uiLabel_message.text.Contains("log off")) {
			Log("turned logging off");
			_setLog = false;
		} else if(uiLabel_message.text.Contains("muneris on")) {
			Log("turned muneris functions on");
			MunerisController.GetInstance().enabled = true;
		} else if(uiLabel_message.text.Contains("muneris off")) {
			Log("turned muneris functions off");
			MunerisController.GetInstance().enabled = false;
		} else if(uiLabel_message.text.Contains("flurry on")) {
			Log("turned flurry functions on");
			FlurryController.enabled = true;
		} else if(uiLabel_message.text.Contains("flurry off")) {
			Log("turned flurry functions off");
			FlurryController.enabled = false;
		} else if(uiLabel_message.text.Contains("speed")) {
			Log("contains speed");
			// Speed takes the second token split on spaces or bars and needs at least three
			// tokens. Example: "speed 1.5 x" sets 1.5, while "speed 1.5" alone does nothing.
			string[] strSplit = uiLabel_message.text.Split(new char[]{' ','|'});
			if(strSplit.Length > 2) {
				float speed = 1;
				if(float.TryParse(strSplit[1], out speed)) {
					GlobalSettings.GetInstance().setSpeed(speed);
				}
			}
		}
	}
	
}
