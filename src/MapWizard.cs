/*
 * Runs a map wizard round in which questions keep coming while answers are correct, and drawReward
 * fixes the reward as Boost. The first wrong answer ends the round. With at least minCorrect
 * right, it earns a boost whose length grows with the count; getDescription reports it and
 * getReward applies it. The coroutines change a GlobalSettings chance or the boost value for a
 * fixed time and then undo the change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MapWizard : Wizard
{
	public enum RewardType { None, Obstacle, Powersup, Coins, Boost };
	
	private RewardType currentReward;
	private int correctAnswer = 0;
	
	private int minCorrect = 2;
	private int initTimer = 16;
	
	public override void reset()
	{
		resetTimer();
	}

	public override void init()
	{
		GameController.GetInstance().mapWizardAppeared ++;
		drawReward();
		FortuneTellerController.GetInstance().showDialog();
	}
	
	public override void ready()
	{
		GameController.GetInstance().acceptHelpFromMapWizard ++;
		correctAnswer = 0;
	}
	
	public override bool canContinue(bool isCorrect)
	{
		// There is no question limit; only a wrong answer ends the round.
		return isCorrect;
	}
	
	public override MathsQuestion getQuestion()
	{
		return MathsMCController.GetInstance().getRandomQA(false, PlayerData.currentCharacter, GameController.GetInstance().getMathsLevel());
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
			return Localization.Localize("MapCorrectAnswer_Prefix") + " " + correctAnswer + " " + Localization.Localize("MapCorrectAnswer_Suffix");
		}
		else
		{
			if(correctAnswer >= minCorrect)
			{
				return Localization.Localize("MapGetReward_1_Prefix") + " " 
					+ correctAnswer + " "
					+ Localization.Localize("MapGetReward_1_Suffix") + "\n\n"
					+ Localization.Localize("MapGetReward_2_Prefix") + " "
					+ getRewardDuration() + " " 
					+ Localization.Localize("MapGetReward_2_Suffix");
			}
			else
			{
				return Localization.Localize("quiz_wrong_1");
			}
		}
	}
	
	public void resetTimer()
	{
		timer = initTimer;
	}
	
	public void drawReward()
	{
		currentReward = RewardType.Boost;
	}
	
	private int getRewardDuration()
	{
		// Uses integer division: 2 or 3 correct give 4 seconds, 4 or 5 give 5, 7 gives 6, and
		// fewer than 2 give 0.
		if(correctAnswer >= minCorrect)
		{
			return correctAnswer / 2 + 3;
		}
		
		return 0;
	}
	
	private string getCorrectAnswerRange()
	{
		// Groups the count in threes for analytics, so 4 is reported as "3-5".
		if(correctAnswer < 3)
		{
			return "0-2";
		}
		
		if(correctAnswer < 6)
		{
			return "3-5";
		}
		
		if(correctAnswer < 9)
		{
			return "6-8";
		}
		
		if(correctAnswer < 12)
		{
			return "9-11";
		}
		
		if(correctAnswer < 15)
		{
			return "12-14";
		}
		
		return ">=15";
	}
	
	public override void getReward()
	{	
		int duration = getRewardDuration();
		
		FlurryController.LogEvent("Wizard - Map Wizard (" + PlayerData.currentCharacter + ")", "Time Used (Correct Answer:" + getCorrectAnswerRange() + ")", (getTimer() - (int)FortuneTellerController.GetInstance().timeLeft ).ToString() );
		
		GameController.GetInstance().currentHelpByMapWizard ++;
		switch(currentReward)
		{
		case RewardType.Obstacle:
			// Coroutines are started by name, so renaming those methods would silently stop them
			// from starting.
			StartCoroutine("decreaseObstacleAppearChance");
			break;
		case RewardType.Coins:
			StartCoroutine("increaseCoinAppearChance");
			break;
		case RewardType.Powersup:
			StartCoroutine("increasePowerupAppearChance");
			break;
		case RewardType.Boost:
			// Truncated to an int; for example, 4 seconds at boost speed 10 and 2 per cell give
			// 80.
			int distance = (int)(duration * GlobalSettings.GetInstance().playerBoostingSpeed * GlobalSettings.GetInstance().roadDistancePerCell);
			Debug.Log ("Boost for" + duration + " seconds, " + distance + " m.");
			// Below minCorrect no boost starts, yet totalQuizReward still increments.
			if(correctAnswer >= minCorrect)
			{
				GameController.GetInstance().playerController.startBoost(distance);		
			}
			break;
		default:
			break;
		}
		
		PlayerData.totalQuizReward ++;
	}
	
	public RewardType getRewardType()
	{
		return currentReward;
	}
	
	
	public IEnumerator increasePowerupAppearChance()
	{
		GlobalSettings.GetInstance().powerupAppearChance += 0.05f;
		// The undo after the wait runs only if the coroutine is still running then; each call adds
		// its own 0.05 and later removes it.
		yield return new WaitForSeconds( 60);
		GlobalSettings.GetInstance().powerupAppearChance -= 0.05f;
	}
	
	public IEnumerator boost()
	{
		GameController.PowerupBoost = 5;
		
		GameController.GetInstance().powerupEvent(PowerupsController.PowerupType.Boost);
		
		yield return new WaitForSeconds( 10 );
		// Restores the player's stored boost value, not whatever value was set before.
		GameController.PowerupBoost = PlayerData.powerupBoost;
	}
	
	public IEnumerator increaseCoinAppearChance()
	{
		GlobalSettings.GetInstance().coinAppearChance += 0.2f;
		yield return new WaitForSeconds( 60 );
		GlobalSettings.GetInstance().coinAppearChance -= 0.2f;
	}
	
	public IEnumerator decreaseObstacleAppearChance()
	{
		GlobalSettings.GetInstance().obstacleAppearChance -= 0.2f;
		yield return new WaitForSeconds( 60 );
		GlobalSettings.GetInstance().obstacleAppearChance += 0.2f;
	}
}
