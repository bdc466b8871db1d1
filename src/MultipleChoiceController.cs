/*
 * Holds the question bank and runs one question timer at a time. The first GetInstance call
 * deserializes the bank from a text resource and keeps it for the rest of the process. Callers
 * draw questions with getRandomQA and check answers by ID with isAnswerCorrect. startCountDown
 * runs as a coroutine that raises the static OnCountDownUpdated each frame and
 * OnCountDownCompleted on timeout, and stopCountDown cancels it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MultipleChoiceController
{
	public List<MultipleChoiceQA> multipleChoiceQAs { get; set; }
	
	private static MultipleChoiceController _Instance;
	
	private MultipleChoiceController ()
	{
		multipleChoiceQAs = ESXMLSerializer.DeserializeText<List<MultipleChoiceQA>>( ( Resources.Load("mutlipleChoices") as TextAsset).text);
	}
	
	public static MultipleChoiceController GetInstance ()
	{
		if (_Instance == null)
				{
						_Instance = new MultipleChoiceController ();
				}
		return _Instance;	
	}

	public MultipleChoiceQA getRandomQA() 
	{
		// Random.Range with ints excludes the upper bound, so the index is 0 to Count-1; an empty
		// bank makes the indexing throw.
		return multipleChoiceQAs[Random.Range(0,multipleChoiceQAs.Count)];
	}
	
	public bool isAnswerCorrect(string questionID, string answerID)
	{
		foreach(MultipleChoiceQA qa in multipleChoiceQAs)
		{
			// The first question with a matching ID decides; an unknown ID logs a warning and
			// counts as wrong.
			if(qa.ID==questionID)
			{
				return qa.answerID==answerID;
			}
		}
		Debug.LogWarning("No question with ID: "+questionID);
		return false;
	}
	
	/// <summary>
	/// Only one countdown runs at a time: starting another, even for the same question, changes the
	/// run number, calling stopCountDown changes this ID, and the older loop exits without raising
	/// completion.
	/// </summary>
	string _countDownQuestionID;
	int _countDownRun;
	public IEnumerator startCountDown(string questionID)
	{
		_countDownQuestionID=questionID;
		int run = ++_countDownRun;
		// A question ID not found in the bank ends the coroutine at once without raising either
		// event.
		foreach(MultipleChoiceQA qa in multipleChoiceQAs)
		{
			if(qa.ID==questionID)
			{
				float finishTime = Time.time+qa.timeOut;
				while(Time.time <=finishTime && _countDownQuestionID==questionID && _countDownRun==run)
				{
					// Example: timeOut 100 started at Time.time 5 gives finishTime 105; at
					// Time.time 30.6 handlers receive Mathf.Round(74.4) = 74.
					dispatchCountDown((int)Mathf.Round(finishTime-Time.time));
					yield return null;
				}
				
				if(Time.time > finishTime)
				{
					if(OnCountDownCompleted!=null)
						OnCountDownCompleted(questionID);					
				}
			}
		}
	}
	
	void dispatchCountDown(int timeLeft)
	{
		if(OnCountDownUpdated!=null) OnCountDownUpdated(timeLeft);
	}
	
	public void stopCountDown()
	{
		_countDownQuestionID = string.Empty;
	}
	
	public static event System.Action<int> OnCountDownUpdated;
	public static event System.Action<string> OnCountDownCompleted;
	public class MultipleChoiceQA
	{
		public string ID;
		public string question;
		public List<Choice> choices;
		public string answerID;
		public int timeOut;
	}
	
	public class Choice
	{
		public string ID;
		public string text;
	}
}
