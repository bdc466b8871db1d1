/*
 * Runs a life wizard round in which the player must answer questionRequired questions correctly in
 * a row, and any wrong answer stops the round. Success continues the game and shortens the timer
 * for the next visit. Failure moves the game to the ask-for-continue state.
 */
using UnityEngine;

[System.Serializable]
public class LifeWizard : Wizard
{
	private int correctAnswer = 0;
	
	public int initTime = 20;
	public int penalty = 2;
	public int mintime = 6;
	public int questionRequired = 4;
	
	public override void reset()
	{
		resetTimer();
	}
	
	public override void init()
	{
		FortuneTellerController.GetInstance().showQuestion();
		GameController.GetInstance().lifeWizardAppeared ++;
	}
	
	public override void ready()
	{
		correctAnswer = 0;
	}
	
	public override bool canContinue(bool isCorrect)
	{
		if(!isCorrect)
		{
			return false;
		}
		
		// With the default of 4, the round stops once the fourth correct answer has been counted.
		if(correctAnswer >= questionRequired)
		{
			return false;
		}
		
		return true;
	}
	
	public override MathsQuestion getQuestion()
	{
		return MathsMCController.GetInstance().getRandomQA(true, PlayerData.currentCharacter, 2);
	}
	
	public override void receiveAnswer(bool isCorrect)
	{
		if(isCorrect)
		{
			correctAnswer ++;
		}
	}	
	
	public override string getDescription(bool isCorrect)
	{
		if(isCorrect)
		{
			if(correctAnswer >= questionRequired)
			{
				return Localization.Localize("death_correct_1");
			}
			else
			{
				// Looks up a key built from the count still needed, such as "2more" after two of
				// four.
				return Localization.Localize((questionRequired - correctAnswer).ToString() + "more");
			}
		}
		else
		{
			return Localization.Localize("death_wrong_1");
		}
	}
	
	public override void getReward()
	{	
		FlurryController.LogEvent("Wizard - Life Wizard (" + PlayerData.currentCharacter + ")", "Time Used (Correct Answer:" + correctAnswer + ")", (getTimer() - (int)FortuneTellerController.GetInstance().timeLeft ).ToString() );
		PlayerData.totalSurvival++;
		GameController.GetInstance().currentHelpByLifeWizard ++;
		GameController.GetInstance().continueGame();
		refreshTimer();
	}
	
	public override void receivePenalty()
	{
		FlurryController.LogEvent("Wizard - Life Wizard (" + PlayerData.currentCharacter + ")", "Time Used (Correct Answer:" + correctAnswer + ")", (getTimer() - (int)FortuneTellerController.GetInstance().timeLeft ).ToString() );
		GameController.GetInstance().changeGameState(GameController.gameState.askForContinue);
	}
	
	private void resetTimer()
	{
		timer = initTime;
		addExtraTime();
	}
	
	private void refreshTimer()
	{
		// Each success removes penalty seconds while the timer is above mintime, and it never ends
		// below mintime: with defaults, 20 becomes 18, and 7 becomes 5, which is clamped back to
		// 6.
		if(timer > mintime)
		{
			timer = timer - penalty;
		}
		
		if(timer < mintime)
		{
			timer = mintime;
		}
	}
	
	public void addExtraTime()
	{
		// Added on top of initTime at each reset.
		timer = timer + StorePowerup.GetExtraSeconds();
	}
}
