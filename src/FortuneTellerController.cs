/*
 * Runs the fortune-teller question panel shown for chance, quiz and death incidents. init picks a
 * wizard for the incident, and showQuestion or skipQuestion then set questionState. updateUI plays
 * the tweens, fills the question and answer buttons, and on None returns to play except for death.
 * Answers from the buttons or from MathsMCController's countdown go through clickedAns, which
 * marks the buttons and starts answerCorrect or answerWrong. Those coroutines either chain another
 * question or finish with a reward or penalty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FortuneTellerController : MonoBehaviour {
	
	/// <summary>
	/// Invoked directly from clickedAns with the incident type and the result, so at least one
	/// handler must be attached before an answer is given; a countdown timeout does not raise it.
	/// </summary>
	public static MathsEventHandler MathsEvent;
	public delegate void MathsEventHandler(IncidentController.IncidentType incidentType, bool isCorrect);
	
	private static FortuneTellerController _Instance;
	
	public IncidentController.IncidentType currentIncident;
	public GameObject go_btn;
	
	public UILabel uiLabel_description;
	public UILabel uiLabel_question;	
	public UILabel uiLabel_CountDown;
	public UISprite countdown_frame_sprite;
	public MathsMultipleChoiceQuestionAnswer currentQA;
	
	
	public UIGrid uiGrid_Ans;
	
	public UITweener questionTween;
	public List<UITweener> dialogTweens;
	
	public UISprite wingSprite;
	public UISprite helmetSprite;
	public UISprite shieldSprite;
	public UISprite bootSprite;
	
	public State questionState;
	/// <summary>
	/// Seconds allowed for the current question: the wizard's timer scaled by the easy-math factor,
	/// reduced after each correct answer by the time used, and copied into the question's timeOut.
	/// </summary>
	public float timeLeft;
	
	/// <summary>
	/// Lets only the first answer, whether a click or a timeout, count for each question;
	/// updateQuestion clears it.
	/// </summary>
	private bool isAnswered;
	
	public MapWizard mapWizard;
	public QuickMathWizard quickMathWizard;
	public LifeWizard lifeWizard;
	
	private Wizard currentWizard;
	
	public static FortuneTellerController GetInstance() {
		if(_Instance == null) {
			Debug.LogError("FortuneTellerController of MathsControllers uninitialized");
		}
		return _Instance;
	}
	
	/// <summary>
	/// Pool of answer button instances under uiGrid_Ans, reused across questions and grown by
	/// createBtn.
	/// </summary>
	private List<GameObject> list_btn = new List<GameObject>();
	
	void Awake() {
		_Instance = this;
	}
	
	void Start() {
		addListener();
		
		// Pre-builds three buttons; createBtn instantiates more only when a question has more
		// choices than the pool holds.
		for(int i=0;i<3;i++) {
			GameObject clone = (GameObject) Instantiate(go_btn);
			clone.transform.parent = uiGrid_Ans.transform;
			clone.transform.localPosition = Vector3.zero;
			clone.transform.localScale = Vector3.one;
			list_btn.Add(clone);
		}
		uiGrid_Ans.Reposition();
	}
	
	void addListener() {
		MathsMCController.OnCountDownUpdated += onCountDownUpdated;
		MathsMCController.OnCountDownCompleted += onCountDownCompleted;
		MathsMCController.OnCountDownNearlyCompleted += onCountDownNearlyCompleted;
		
		// Each run preparation resets all three wizards and falls back to the quick math wizard.
		GameController.OnPrepareRun += this.reset;
	}
	
	void removeListener() {
		MathsMCController.OnCountDownUpdated -= onCountDownUpdated;
		MathsMCController.OnCountDownCompleted -= onCountDownCompleted;
		MathsMCController.OnCountDownNearlyCompleted -= onCountDownNearlyCompleted;
		
		GameController.OnPrepareRun -= this.reset;
	}
	
	void OnDestroy() {
		removeListener();
	}
	
	void onCountDownUpdated(int secondsLeft) {
		updateCountDownLabel(secondsLeft);
	}
	
	void updateCountDownLabel(int secondsLeft) {
		uiLabel_CountDown.text = secondsLeft.ToString();
	}
	
	void onCountDownCompleted() {
		// A timeout reuses clickedAns with a reserved ID, so the isAnswered guard also blocks a
		// click that arrives late.
		clickedAns("@CountDownCompleted");
	}
	
	void onCountDownNearlyCompleted() {
		// Started by name so that StopCoroutine("ToggleTimerColor") in answerCorrect can end it.
		StartCoroutine("ToggleTimerColor");
	}
	
	public void reset() {
		mapWizard.reset();
		quickMathWizard.reset();
		lifeWizard.reset();
		
		//default
		currentWizard = quickMathWizard;
	}
	
	/// <summary>
	/// Must run before showQuestion or skipQuestion, because it sets the incident and the wizard
	/// their logging, timer and question depend on; other incident types keep the previous wizard
	/// and description.
	/// </summary>
	public void init(IncidentController.IncidentType incidentType) {
		currentIncident = incidentType;
		
		switch(currentIncident) {
			case IncidentController.IncidentType.Chance : { 
				currentWizard = quickMathWizard; 
				uiLabel_description.text = Localization.Localize("chance_question_1");
			break;}
			case IncidentController.IncidentType.Quiz : { currentWizard = mapWizard; uiLabel_description.text = Localization.Localize("quiz_question_1");break;}
			case IncidentController.IncidentType.Death : { currentWizard = lifeWizard; uiLabel_description.text = Localization.Localize("death_question_1"); break;}
		}
		
		currentWizard.init();
	}
	
	public void showQuestion() {
		// Only the map and quick math wizards log an accept event; the life wizard used for death
		// logs nothing.
		if(currentWizard == mapWizard) {
			FlurryController.LogEvent("Wizard - Map Wizard" , "Accept Help", mapWizard.getRewardType().ToString());
		} else if(currentWizard == quickMathWizard) {
			FlurryController.LogEvent("Wizard - Quick Math Wizard" , "Accept Help", quickMathWizard.getRewardType().ToString());
		}
		currentWizard.ready();
		timeLeft = currentWizard.getTimer();
		// Example: a wizard timer of 10 with a factor of 1.5 gives timeLeft 15.
		timeLeft *= GlobalSettings.GetInstance().getEasyMathTimeFactor();
		questionState = State.Question;
		updateUI();
	}
	
	public void skipQuestion() {
		if(currentWizard == mapWizard) {
			FlurryController.LogEvent("Wizard - Map Wizard" , "Refuse Help", mapWizard.getRewardType().ToString());
		} else if(currentWizard == quickMathWizard) {
			FlurryController.LogEvent("Wizard - Quick Math Wizard" , "Refuse Help", quickMathWizard.getRewardType().ToString());
		}
		// Refusing help ends the panel; updateUI then resumes play unless the incident is a death.
		questionState = State.None;
		updateUI();
	}
	
	public void showDialog() {
		questionState = State.Dialog;
		updateUI();
	}
	
	public void updateUI() {
		
		// Tween i belongs to the incident type whose enum value is i, so the list order must
		// follow IncidentType. Only that tween plays forward, and only in the Dialog state; all
		// the others play in reverse.
		for(int i=0;i<dialogTweens.Count;i++) {
			if(dialogTweens[i] != null) {
				dialogTweens[i].Play( questionState == State.Dialog && currentIncident == (IncidentController.IncidentType)i );
			}
		}
		
		if(questionState == State.Question) {
			// The helmet, shield and boot sprites are hidden for every question; the wing sprite
			// shows only for death.
			GetInstance().helmetSprite.gameObject.SetActive( false );
			GetInstance().shieldSprite.gameObject.SetActive( false );
			GetInstance().bootSprite.gameObject.SetActive( false );
			
			// The wizard's question is cast to a multiple-choice question, so each wizard must
			// supply that type.
			updateQuestion((MathsMultipleChoiceQuestionAnswer)currentWizard.getQuestion());
			wingSprite.gameObject.SetActive(currentIncident == IncidentController.IncidentType.Death);
			uiLabel_description.color = new Color(0.9f,0.7f,0.1f);
			countdown_frame_sprite.spriteName = "timer_outer02";
		} else if(questionState == State.None) {
			if(currentIncident != IncidentController.IncidentType.Death) {
				// For a death incident the game state is left unchanged here.
				GameController.GetInstance().changeGameState( GameController.gameState.playing );
			}
		}
		
		// The question tween plays forward only in the Question state and in reverse otherwise.
		questionTween.Play( questionState == State.Question );
	}
	
	private void updateQuestion(MathsMultipleChoiceQuestionAnswer mcqa) {
		currentQA = mcqa;
		uiLabel_question.text = mcqa.question;
		createBtn();
		// The question carries the scaled time limit. isAnswered is cleared before the countdown
		// restarts, so the new question accepts exactly one answer.
		mcqa.timeOut = timeLeft;
		isAnswered = false;
		MathsMCController.GetInstance().resetCountDown();
	}
	
	private void createBtn() {
		
		int count = currentQA.choices.Count;
		
		// When the pool is large enough, the first count buttons are enabled, reset to white and
		// relabelled; buttons past count are left as they were.
		if(list_btn.Count >= count) {
			for(int i=0;i<count;i++) {
				GameObject go = list_btn[i];
				go.collider.enabled = true;
				FortuneTellerBtn ftb = go.GetComponent<FortuneTellerBtn>();
				ftb.bgSprite.color = new Color(1f,1f,1f,1f);
				ftb.updateAnsLabel(currentQA.choices[i]);
			}
			return;
		}
		
		// A larger question adds just the missing buttons to the pool, then reuses the whole pool as
		// above.
		for(int i=list_btn.Count;i<count;i++) {
			GameObject go = (GameObject) Instantiate(go_btn);
			go.transform.parent = uiGrid_Ans.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			FortuneTellerBtn ftb = go.GetComponent<FortuneTellerBtn>();
			ftb.updateAnsLabel(currentQA.choices[i]);
			list_btn.Add(go);
		}
		uiGrid_Ans.Reposition();
		// Example: with 3 pooled buttons and 5 choices, the loop creates indexes 3 and 4, and the
		// recursive call then finds 5 >= 5 and enables and whitens all five.
		createBtn();
	}
	
	/// <summary>
	/// Blinks the description between gold and green every 0.2 s until it is stopped by name;
	/// answerWrong runs it during the quiz reward pause.
	/// </summary>
	public IEnumerator ToggleDescriptionColor() {
		while(true) {
			yield return new WaitForSeconds(0.2f);
			uiLabel_description.color = new Color(0.9f,0.7f,0.1f);
			yield return new WaitForSeconds(0.2f);
			uiLabel_description.color = new Color(0f,0.7f,0f);
		}
	}
	
	/// <summary>
	/// Swaps the timer frame sprite every 0.2 s until it is stopped by name.
	/// </summary>
	public IEnumerator ToggleTimerColor() {
		while(true) {
			yield return new WaitForSeconds(0.2f);
			countdown_frame_sprite.spriteName = "timer_outer01";
			yield return new WaitForSeconds(0.2f);
			countdown_frame_sprite.spriteName = "timer_outer02";
		}
	}
	
	public void clickedAns(string ansID) {
		// count comes from the current question and indexes list_btn, which createBtn has already
		// grown to at least that size.
		int count = currentQA.choices.Count;
		
		if(!isAnswered) {
			isAnswered = true;
			
			// The "Skip" ID marks the correct button red and reports a wrong result without
			// calling receiveAnswer or recording history.
			if(ansID == "Skip") {
				uiLabel_description.text = getWrongDescription();
				for(int i=0;i<count;i++) {
					GameObject go = list_btn[i];
					go.collider.enabled = false;
					FortuneTellerBtn ftb = go.GetComponent<FortuneTellerBtn>();
					if(ansID == ftb.currentChoice.ID) {continue;}
					if(currentQA.answerID == ftb.currentChoice.ID) {
						ftb.bgSprite.color = new Color(0.8f,0f,0f,1f);
					}
				}
				MathsEvent(currentIncident,false);
				StartCoroutine("answerWrong");
			} else if(ansID == "@CountDownCompleted") {
				
				// On timeout only the description changes: no button is disabled or coloured,
				// receiveAnswer is not called and MathsEvent is not raised.
				uiLabel_description.text = getWrongDescription();
				StartCoroutine("answerWrong");
				
			} else if( MathsMCController.GetInstance().isAnswerCorrect(ansID) ) {
				// A right answer is reported to the wizard and cuts timeLeft by the time
				// MathsMCController measured, so chained questions get less time. Example: 15 s
				// left and 4 s used leaves 11 s for the next one.
				currentWizard.receiveAnswer( true );
				timeLeft -= MathsMCController.GetInstance().getUsedTime();
				uiLabel_description.text = getCorrectDescription();
				
				for(int i=0;i<count;i++) {
					GameObject go = list_btn[i];
					go.collider.enabled = false;
					FortuneTellerBtn ftb = go.GetComponent<FortuneTellerBtn>();
					if(currentQA.answerID == ftb.currentChoice.ID) {
						ftb.bgSprite.color = new Color(0f,0.8f,0f,1f);
					}
					ftb.updateAnsLabel(currentQA.choices[i]);
				}
				MathsEvent(currentIncident,true);
				StartCoroutine("answerCorrect");
				
			} else {
				
				currentWizard.receiveAnswer( false );
				
				uiLabel_description.text = getWrongDescription();
				for(int i=0;i<count;i++) {
					GameObject go = list_btn[i];
					go.collider.enabled = false;
					FortuneTellerBtn ftb = go.GetComponent<FortuneTellerBtn>();
					// The chosen button turns grey and the correct one red; the red check runs
					// second, so it wins if both share an ID.
					if(ansID == ftb.currentChoice.ID) {
						ftb.bgSprite.color = new Color(0.5f,0.5f,0.5f,1f);
					}
					if(currentQA.answerID == ftb.currentChoice.ID) {
						ftb.bgSprite.color = new Color(0.8f,0f,0f,1f);
					}
				}
				// Only a wrong chosen answer stores the question text in the player's wrong-answer
				// history.
				PlayerData.addWrongMathsHistory(currentQA.question);
				MathsEvent(currentIncident,false);
				StartCoroutine("answerWrong");
			}
			
			// Runs for every accepted answer, after the outcome coroutine has been started.
			MathsMCController.GetInstance().stopCountDown();
		}
	}
	
	public IEnumerator answerCorrect() {
		
		// If the wizard allows another question, a 1 s pause is followed by updateUI while still
		// in Question state, which loads the next question. Otherwise the reward is granted after
		// a 2 s blink and the state drops to None.
		if(currentWizard.canContinue(true)) {
			yield return new WaitForSeconds(1f);
		} else {
			// Quick math switches its reward sprite before the pause.
			if(currentWizard == quickMathWizard) { quickMathWizard.switchRewardSprite(); }
			StartCoroutine("ToggleTimerColor");
			yield return new WaitForSeconds(2f);
			currentWizard.getReward();
			StopCoroutine("ToggleTimerColor");
			questionState = State.None;
		}
		updateUI();
	}
	
	public IEnumerator answerWrong() {
		
		if(currentWizard.canContinue(false)) {
			yield return new WaitForSeconds(1f);
		} else {
			// A failed quiz still calls getReward while the description blinks for 2 s; other
			// incidents wait 2 s and then receive the penalty.
			if(currentIncident == IncidentController.IncidentType.Quiz) {
				currentWizard.getReward();
				StartCoroutine("ToggleDescriptionColor");
				yield return new WaitForSeconds(2f);
				StopCoroutine("ToggleDescriptionColor");
			} else {
				yield return new WaitForSeconds(2f);
				currentWizard.receivePenalty();
			}
			questionState = State.None;
		}
		updateUI();
		
	}
	
	public IEnumerator answerTimeOut() {
		yield return new WaitForSeconds(1f);
	}
	
	private string getCorrectDescription() {
		return currentWizard.getDescription(true);
	}
	
	private string getWrongDescription() {
		return currentWizard.getDescription(false);
	}
	
	private string getTimeOutDescription() {
		return string.Empty;
	}
	
	public enum State {
		None, Dialog, Question, Answer
	}
}
