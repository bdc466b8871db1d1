using System.Collections.Generic;
using UnityEngine;




/// <summary>
/// Base generator that always returns a fixed "1+1" question with three choices; subclasses
/// override generateQuestion and reuse currentQuestion.
/// </summary>
public class MathsQuestionGenerator
{
	public int weigtht;
	
	/// <summary>
	/// One instance is reused across calls; each call clears its choices before adding the new ones.
	/// </summary>
	protected MathsMultipleChoiceQuestionAnswer currentQuestion;
	
	public MathsQuestionGenerator ()
	{
		currentQuestion = new MathsMultipleChoiceQuestionAnswer();
		currentQuestion.choices = new List<MathsMultipleChoiceQuestionAnswer.Choice>();
		currentQuestion.timeOut = 10;
	}
	
	/// <summary>
	/// Replaces the choices on every call, so a second call still leaves three.
	/// </summary>
	public virtual MathsMultipleChoiceQuestionAnswer generateQuestion (bool isLifeWizard) {
		
		currentQuestion.question = "1+1";
		currentQuestion.choices.Clear();
		currentQuestion.choices.Add(new MathsMultipleChoiceQuestionAnswer.Choice("a_1", "1"));
		currentQuestion.choices.Add(new MathsMultipleChoiceQuestionAnswer.Choice("a_2", "2"));
		currentQuestion.choices.Add(new MathsMultipleChoiceQuestionAnswer.Choice("a_3", "3"));
		currentQuestion.answerID = "2";
		
		return currentQuestion;
	}
	
	
}
