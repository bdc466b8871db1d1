/*
 * Raises the static OnPPACompleted event with achievement identifiers. Day milestones come from
 * the stored first-login date, checked at Start and on every resume from pause. Distance and maths
 * milestones come from GameController's game-finished events, which are subscribed in Awake and
 * removed on destroy. Awake also registers this component as the instance returned by GetInstance.
 */
using UnityEngine;
using System;

public class PPAController : MonoBehaviour{
	
	public static Action<string> OnPPACompleted;
	
	private static PPAController _instance;

	public PPAController(){}
	
	public static PPAController GetInstance()
	{
		if(_instance == null)
		{
			// Logs an error but still returns null if no instance has run Awake yet.
			Debug.LogError("PPAController not yet initialized");
		}
		return _instance;
	}
	
	void Awake(){
		_instance = this;
		addListeners();
	}
	
	void OnDestroy(){
		removeListeners();
	}
	
	void Start(){
		checkSecondDay();
	}
	
	void addListeners(){
		GameController.OnGameFinishedDistance += checkDistancePPA;
		GameController.OnGameFinishedMaths += checkMathsPPA;
	}
	
	void removeListeners(){
		GameController.OnGameFinishedDistance -= checkDistancePPA;
		GameController.OnGameFinishedMaths -= checkMathsPPA;
	}
	
	void OnApplicationPause(bool b)
	{
		if(!b){
			checkSecondDay();
		}
	}
	
	void checkSecondDay()
	{
		// The first run stores local time with ToString(), and the value is read back with
		// DateTime.Parse, so both sides use the current culture's format.
		if(PlayerData.firstTimeLoginDate == string.Empty)
		{
			PlayerData.firstTimeLoginDate = DateTime.Now.ToString();
		}
		// A day (86400 seconds) per step, so day two fires between 86400 and 172800 seconds after
		// first login.
		int waitTime = 86400;
		// For example, 100000 seconds after first login only Playto2ndDay fires; past 345600
		// seconds nothing fires.
		float totalSeconds = (float)(TimeManager.GetCurrentDateTime()-DateTime.Parse(PlayerData.firstTimeLoginDate)).TotalSeconds;

		if(totalSeconds >= waitTime && totalSeconds < waitTime*2)
		{
			if(OnPPACompleted != null){
				OnPPACompleted("Playto2ndDay");
			}
		}

		if(totalSeconds >= waitTime*2 && totalSeconds < waitTime*3)
		{
			if(OnPPACompleted != null){
				OnPPACompleted("Playto3rdDay");
			}
		}

		if(totalSeconds >= waitTime*3 && totalSeconds < waitTime*4)
		{
			if(OnPPACompleted != null){
				OnPPACompleted("Playto4thday");
			}
		}
	}
	
	void checkDistancePPA(int distance)
	{
		if(OnPPACompleted == null){
			return;
		}

		// The thresholds add up, so a 2500 m run fires both the 1000 and the 2000 events.
		if(distance >= 1000 && OnPPACompleted != null){
			OnPPACompleted("Run1000MetersInMathRun");
		}

		if(distance >= 2000 && OnPPACompleted != null){
			OnPPACompleted("Run2000MetersInMathRun");
		}

		if(distance >= 3000 && OnPPACompleted != null){
			OnPPACompleted("Run3000MetersInMathRun");
		}

		if(distance >= 4000 && OnPPACompleted != null){
			OnPPACompleted("Run4000MetersInMathRun");
		}
	}
	
	public void checkMathsPPA(int maths)
	{
		if(OnPPACompleted == null){
			return;
		}

		if(maths >= 5 && OnPPACompleted != null){
			OnPPACompleted("Answer5MathsQuestionsCorrectly");
		}
	}
}
