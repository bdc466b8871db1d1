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
	/// One instance is reused across calls, so its choices list keeps growing unless a caller
	/// clears it between questions.
	/// </summary>
	protected MathsMultipleChoiceQuestionAnswer currentQuestion;
	
	public MathsQuestionGenerator ()
	{
		currentQuestion = new MathsMultipleChoiceQuestionAnswer();
		currentQuestion.choices = new List<MathsMultipleChoiceQuestionAnswer.Choice>();
		currentQuestion.timeOut = 10;
	}
	
	/// <summary>
	/// Appends three choices on every call, so calling it twice leaves six choices with duplicate
	/// IDs.
	/// </summary>
	public virtual MathsMultipleChoiceQuestionAnswer generateQuestion (bool isLifeWizard) {
		
		currentQuestion.question = "1+1";
		currentQuestion.choices.Add(new MathsMultipleChoiceQuestionAnswer.Choice("a_1", "1"));
		currentQuestion.choices.Add(new MathsMultipleChoiceQuestionAnswer.Choice("a_2", "2"));
		currentQuestion.choices.Add(new MathsMultipleChoiceQuestionAnswer.Choice("a_3", "3"));
		currentQuestion.answerID = "2";
		
		return currentQuestion;
	}
	
	
}
