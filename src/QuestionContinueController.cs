/*
 * Drives the question screen. Each time the object is enabled, it takes a random question from the
 * MultipleChoiceController singleton, shows it and creates one QuestionBtn per choice under the
 * grid. It then runs the singleton's countdown as a coroutine on this component. Ticks update the
 * label, and a timeout sends the game to the mission report. Clicking an answer continues the game
 * if it is correct and otherwise goes to the report. Disabling destroys the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestionContinueController : MonoBehaviour {
	
	public GameController gameController;
	public GameObject go_btn;
	public UILabel uiLabel_question;
	
	public UILabel uiLabel_CountDown;
	
	public MultipleChoiceController.MultipleChoiceQA currentQA;
	
	public UIGrid uiGrid_Ans;
	
	List<GameObject> list_btn = new List<GameObject>();
	
	/// <summary>
	/// Subscribed in Awake and removed only in OnDestroy, so the static countdown events still
	/// reach this component while it is disabled.
	/// </summary>
	void Awake()
	{
		addListener();
	}
	
	void addListener()
	{
		MultipleChoiceController.OnCountDownUpdated += onCountDownUpdated;
		MultipleChoiceController.OnCountDownCompleted += onCountDownCompleted;
	}
	
	void removeListener()
	{
		MultipleChoiceController.OnCountDownUpdated -= onCountDownUpdated;
		MultipleChoiceController.OnCountDownCompleted -= onCountDownCompleted;
	}
	
	void OnDestroy()
	{
		removeListener();
	}
	
	void OnEnable()
	{
		updateQuestion(MultipleChoiceController.GetInstance().getRandomQA());
	}
	
	void OnDisable()
	{
		closeQuestionPage();
	}
	
	void onCountDownUpdated(int secondsLeft)
	{
		updateCountDownLabel(secondsLeft);
	}
	
	void onCountDownCompleted(string questionID)
	{
		gameController.toMissionReport();
	}
	
	void updateCountDownLabel(int secondsLeft)
	{
		uiLabel_CountDown.text = secondsLeft.ToString();
	}
	
	public void updateQuestion(MultipleChoiceController.MultipleChoiceQA mcqa)
	{
		currentQA = mcqa;
		
		uiLabel_question.text = mcqa.question;
		
		createBtn();
		
		StartCoroutine(MultipleChoiceController.GetInstance().startCountDown(currentQA.ID));
	}
	
	public void clickedAns(string ansID)
	{
		if(MultipleChoiceController.GetInstance().isAnswerCorrect(currentQA.ID, ansID))
		{
			gameController.continueGame();
		}
		else
		{
			gameController.toMissionReport();
		}
		
		// Stopping after the answer makes the countdown loop exit without raising completion, so
		// toMissionReport is not triggered a second time.
		MultipleChoiceController.GetInstance().stopCountDown();
	}
	
	void createBtn()
	{
		list_btn = new List<GameObject>();
		int num_Choices = currentQA.choices.Count;
		for(int i = 0; i<num_Choices;++i)
		{
			GameObject newBtn = (GameObject)GameObject.Instantiate(go_btn);
			newBtn.transform.parent = uiGrid_Ans.transform;
			newBtn.transform.localPosition = Vector3.zero;
			newBtn.transform.localScale = Vector3.one;
			QuestionBtn qb = newBtn.GetComponent<QuestionBtn>();
			qb.updateAnsLabel(currentQA.choices[i]);
			
			list_btn.Add(newBtn);
		}

		uiGrid_Ans.Reposition();
	}
	
	public void closeQuestionPage()
	{
		resetBtn();
	}
	
	void resetBtn()
	{
		if(list_btn.Count==0)
		{
			return;
		}
		for(int i = list_btn.Count-1; i>=0;--i)
		{
			Destroy(list_btn[i]);
		}
	}
	

}
