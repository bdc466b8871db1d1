/*
 * Picks a random multiple-choice maths question for a character and level and times the answer.
 * getRandomQA reads weighted question types from an XML text resource, builds a question through
 * the named generator type and MathsMCGenerator, and stores it as currentQuestion.
 * isAnswerCorrect, startCountDown and getUsedTime all read currentQuestion, so a question must be
 * fetched first. The countdown coroutine reports whole seconds left and raises static events at
 * five seconds and at zero.
 */
using UnityEngine;
using System.Xml.Linq;
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class MathsMCController : MathsQuestionController {
  private MathsMultipleChoiceQuestionAnswer lastQuestion = new MathsMultipleChoiceQuestionAnswer();
	private MathsMultipleChoiceQuestionAnswer currentQuestion;
	private static MathsMCController _Instance;
  
  public static event Action<int> OnCountDownUpdated;
  public static event Action OnCountDownCompleted;
  public static event Action OnCountDownNearlyCompleted;

	private float finishTime;

  void Awake()
  {
    _Instance = this;
  }
	
	public static MathsMCController GetInstance(){
		return _Instance;
	}
	
	public MathsMultipleChoiceQuestionAnswer getRandomQA(bool isLifeWizard, string currentCharacter, int level) {
		//Format --character--level--type--question

    XElement xdoc = XElement.Load(XmlReader.Create(new StringReader((UnityEngine.Resources.Load("FortuneTellerProperties") as UnityEngine.TextAsset).text)));
    IEnumerable<XElement> list, typeItems;
    float accumulatedProb = 0;
    float randomValue = UnityEngine.Random.Range(0f, 1f);
    
    // First throws if the character is not in the file, and list.First() below throws if the level
    // is missing.
    list = xdoc.Elements("Character").Where(character => (string)character.Attribute("id") == currentCharacter).First().Elements("Level").Where(lev => (string)lev.Attribute("id") == level.ToString());
    typeItems = list.First().Elements();
    
    foreach (XElement type in typeItems)
    {
      // Uses the first type whose running weight total exceeds the roll: with weights 0.5, 0.3,
      // 0.2 and a roll of 0.65, the second type is used. A total above 1.01 stops the search and
      // falls through to the default below.
      float weight = float.Parse(type.Attribute("weight").Value);
      accumulatedProb += weight;
      if (accumulatedProb > 1.01f) {
        break;
      }

      if (randomValue < accumulatedProb)
      {
        // The element name is taken as a type name, deserialized from the element and used as a
        // MathsQuestionGenerator.
        XmlSerializer mySerializer = new XmlSerializer(System.Type.GetType(type.Name.ToString()));
        do
        {
          MathsQuestion mathsQuestion = ((MathsQuestionGenerator)mySerializer.Deserialize(type.CreateReader())).generateQuestion(isLifeWizard);
          currentQuestion = MathsMCGenerator.GetInstance().createMathsMultipleChoiceQuestionAnswer(mathsQuestion);
        } while (currentQuestion.question == lastQuestion.question);
        currentQuestion.timeOut = 10;
        lastQuestion = currentQuestion;
        return currentQuestion;
      }
    }
    Debug.LogError("the sum of weight should be 1");
    currentQuestion = MathsMCGenerator.GetInstance().createMathsMultipleChoiceQuestionAnswer(new MathsQuestionGenerator().generateQuestion(isLifeWizard));
    lastQuestion = currentQuestion;
    return currentQuestion;
  }
	
	public bool isAnswerCorrect(string answerID){
		return currentQuestion.answerID == answerID;
	}
	
  public IEnumerator startCountDown()
  {
    finishTime = Time.time + currentQuestion.timeOut;
    while (Time.time <= finishTime)
    {
      // Whole seconds rounded up while more than five remain, e.g. 9.3 s left shows 10. The loop
      // breaks after raising the nearly-completed event once.
      dispatchCountDown((int)(finishTime - Time.time) + 1);
      if (Time.time > finishTime - 5)
      {
        if (OnCountDownNearlyCompleted != null)
        {
          OnCountDownNearlyCompleted();
        }
        break;
      }
      yield return null;
    }
    while (Time.time <= finishTime)
    {
      // After the warning, seconds are truncated instead, e.g. 4.7 s shows 4.
      dispatchCountDown((int)(finishTime - Time.time));
      yield return null;
    }
    if (Time.time > finishTime && OnCountDownCompleted != null)
    {
      OnCountDownCompleted();
    }
  }
  
  public void resetCountDown()
  {
    // Started by name so stopCountDown can stop it by the same name.
    StartCoroutine("startCountDown");
  }
  
  public void stopCountDown()
  {
    StopCoroutine("startCountDown");
  }
  
  private void dispatchCountDown(int timeLeft)
  {
    if (OnCountDownUpdated != null)
    {
      OnCountDownUpdated(timeLeft);
    }
  }

  public float getUsedTime()
  {
    // Seconds since the countdown began: timeOut minus time left, e.g. 10 − 6.8 = 3.2.
    return currentQuestion.timeOut - (finishTime - Time.time);
  }
}
