/*
 * Answer button for one option: updateAnsLabel stores the Choice and shows its text, and a click
 * passes that choice's ID to the assigned QuestionContinueController.
 */
using UnityEngine;

public class QuestionBtn : MonoBehaviour
{
	public QuestionContinueController questionContinueController;
	public UILabel uiLabel_ans;
	
	MultipleChoiceController.Choice currentChoice;
	
	void OnClick()
	{
		clicked();
	}
	
	void clicked()
	{
		questionContinueController.clickedAns(currentChoice.ID);
	}
	
	
	public void updateAnsLabel(MultipleChoiceController.Choice choice)
	{
		currentChoice = choice;
		updateLabel();
	}
	
	void updateLabel()
	{
		Debug.Log(currentChoice.text);
		uiLabel_ans.text = currentChoice.text;
	}

}
