using System;
using System.Data;
using UnityEngine;
using Xunit;

public class MathsTests : GameTest
{
	/// <summary>Whether the question's equation holds with the blank filled by the choice.</summary>
	static bool Holds(string question, string choice)
	{
		string[] sides = question.Replace("_", choice).Replace("x", "*").Split('=');
		var table = new DataTable();
		return Convert.ToDouble(table.Compute(sides[0], "")) == Convert.ToDouble(table.Compute(sides[1], ""));
	}

	[Fact]
	public void EachCharacterAndLevelAsksAQuestionWhoseMarkedChoiceIsTheOnlyRightOne()
	{
		MathsMCController maths = new GameObject("maths").AddComponent<MathsMCController>();
		foreach (string character in new[] { "panda", "penguin", "lizard", "hamster", "rabbit" })
			for (int level = 1; level <= 3; level++)
				for (int i = 0; i < 20; i++)
				{
					MathsMultipleChoiceQuestionAnswer qa = maths.getRandomQA(i % 2 == 0, character, level);
					Assert.Equal(3, qa.choices.Count);
					foreach (MathsMultipleChoiceQuestionAnswer.Choice c in qa.choices)
						Assert.Equal(maths.isAnswerCorrect(c.ID), Holds(qa.question, c.text));
				}
	}
}
