/*
 * Turns a MathsQuestion into three choices: the correct answer at a random position and two nearby
 * wrong numbers. A single lazily created instance is shared through GetInstance.
 */
using UnityEngine;
using System;

public class MathsMCGenerator{
	private static MathsMCGenerator _Instance;
	public MathsMCGenerator(){
	}
	
	public static MathsMCGenerator GetInstance(){
		if(_Instance == null){
			_Instance = new MathsMCGenerator();
		}
		return _Instance;
	}

  public MathsMultipleChoiceQuestionAnswer createMathsMultipleChoiceQuestionAnswer(MathsQuestion mathsQuestion)
  {
    MathsMultipleChoiceQuestionAnswer mathsMultipleChoiceQuestionAnswer = new MathsMultipleChoiceQuestionAnswer();
    mathsMultipleChoiceQuestionAnswer.question = mathsQuestion.question;
    mathsMultipleChoiceQuestionAnswer.answerID = mathsQuestion.answerID;
    mathsMultipleChoiceQuestionAnswer.timeOut = mathsQuestion.timeOut;
    int correctChoice = UnityEngine.Random.Range(0, 3);
    // answerID must be an integer string, or Convert throws.
    int answerValue = Convert.ToInt32(mathsMultipleChoiceQuestionAnswer.answerID);
    // One less than the digit count: 347 gives 2, so the step below is 10, while answers under 100
    // get a step of 1.
    int numberOfDigits = answerValue > 0 ? (int)Math.Log10(answerValue) : 0;
    for (int i = 0; i < 3; i++)
    {
      if (i == correctChoice)
      {
        mathsMultipleChoiceQuestionAnswer.addChoice(new MathsMultipleChoiceQuestionAnswer.Choice(i.ToString(), mathsMultipleChoiceQuestionAnswer.answerID));
      }
      else
      {
        // Wrong answers are offset by the step times the distance from the correct slot: 347 in
        // slot 0 gives 337 and 327. A negative result is raised by three steps, e.g. answer 1 in
        // slot 0 gives 0 and −1, which becomes 2.
        int otherAnswer = Convert.ToInt32(mathsMultipleChoiceQuestionAnswer.answerID) + (correctChoice - i) * (int)Math.Max(1, Math.Pow(10, numberOfDigits - 1));
        if (otherAnswer < 0)
        {
          otherAnswer += 3 * (int)Math.Max(1, Math.Pow(10, numberOfDigits - 1));
        }
        mathsMultipleChoiceQuestionAnswer.addChoice(new MathsMultipleChoiceQuestionAnswer.Choice(i.ToString(), otherAnswer.ToString()));
      }

    }
    // From here answerID is the correct choice's ID, not the numeric answer.
    mathsMultipleChoiceQuestionAnswer.answerID = correctChoice.ToString();
    return mathsMultipleChoiceQuestionAnswer;
  }
}
