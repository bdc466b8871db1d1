/*
 * One answer, skip or continue button on the fortune-teller question panel. A click plays the
 * generic sound at the player's volume, then forwards to FortuneTellerController by button type.
 * The controller fills the label through updateAnsLabel.
 */
using UnityEngine;

public class FortuneTellerBtn : MonoBehaviour {
	
	public MathsMultipleChoiceQuestionAnswer.Choice currentChoice;
	public UILabel uiLabel_ans;
	public UISlicedSprite bgSprite;
	public ButtonType type;
	
	private AudioClip audioClip;

	void Start() {
		audioClip = AudioContainer.getAudioClip("generic");
	}
	
	private void OnClick() {
		audio.volume = PlayerData.settingsSoundVolume;
		audio.clip = audioClip;
		// Play is skipped when no clip was found for the name.
		if(audio.clip != null) {audio.Play();}
		
		clicked();
	}
	
	private void clicked() {
		switch(type) {
			// Answer buttons pass the ID of the choice last given by updateAnsLabel, which the
			// controller compares against the question's answer.
			case ButtonType.Answer : FortuneTellerController.GetInstance().clickedAns(currentChoice.ID);break;
			case ButtonType.Skip : FortuneTellerController.GetInstance().skipQuestion();break;
			case ButtonType.Continue : FortuneTellerController.GetInstance().showQuestion();break;
		}
	}
	
	public void updateAnsLabel( MathsMultipleChoiceQuestionAnswer.Choice choice ) {
		currentChoice = choice;
		updateLabel();
	}
	
	private void updateLabel() {
		uiLabel_ans.text = currentChoice.text;
	}
	
	public enum ButtonType{Answer,Skip,Continue}
}
