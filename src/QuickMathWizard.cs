/*
 * Runs a quick maths wizard round driven by the chance box the player last collected.
 * receiveChance stores the box type, init draws a reward for that type and shows its icon, and
 * ready restarts the count and timer, spending one stored extra-seconds item if any. The player
 * must answer correctly questionRequired times in a row; getReward then grants the drawn item or a
 * timed effect whose length comes from the seconds left on the clock. A random box also switches
 * the questions and icon to another character picked by drawReward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class QuickMathWizard : Wizard
{
	public enum ChanceType{ None, Chance, Invis, Util, Rand };
	
	/// <summary>
	/// Members of the sub-enums below carry the same numbers as their RewardType namesakes (Magnet
	/// is 5 in both), so drawReward casts a drawn value straight to RewardType.
	/// </summary>
	public enum RewardType {None,  AddHelmet, AddShield, AddBoot, Invisible, Magnet, AddCoins, AllUtil};
	//invis
	public enum InvisRewardType {  Invisible = 4};
	//chance
	public enum ChanceRewardType {  Magnet = 5};
	//Util
	public enum UtilRewardType {  AddHelmet = 1, AddShield, AddBoot};
	//rand
	public enum RandRewardType {  AllUtil = 7};
	
	private RewardType currentReward;
	/// <summary>
	/// Set by receiveChance and kept until the next box; None gives the reward None.
	/// </summary>
	private ChanceType chanceType;
	/// <summary>
	/// Character chosen for a random box; its questions and icon replace the current character's.
	/// </summary>
	private string randBoxCharacter;
	
	public UISprite characterSprite;
	
	private int correctAnswer = 0;
	
	public UISprite itemSprite;
		
	public int initTimer = 20;
	public int questionRequired = 4;
	
	/// <summary>
	/// Seconds that one stored extra-seconds item adds, turning the default 20 into 30.
	/// </summary>
	public int itemExtraTime = 10;
	
	
	public override void reset()
	{
		resetTimer();
	}

	public override void init()
	{
		drawReward();
		refreshItemSprite(itemSprite);
		FortuneTellerController.GetInstance().showDialog();
	}
	
	public override void ready()
	{
		GameController.GetInstance().acceptHelpFromQuickMathWizard ++;
		correctAnswer = 0;
		resetTimer();
		// Only one item is spent per round, however many are stored.
		if(PlayerData.utilsExtraSeconds > 0)
		{
			addExtraTime();
			PlayerData.utilsExtraSeconds --;
		}
	}	
	
	public override bool canContinue(bool isCorrect)
	{
		if(!isCorrect)
		{
			return false;
		}
		
		// A correct answer still ends the round once correctAnswer has reached questionRequired.
		if(correctAnswer >= questionRequired)
		{
			return false;
		}
		
		return true;
	}
	
	public override MathsQuestion getQuestion()
	{
		// Random boxes draw from the chosen other character's question set.
		if(chanceType == ChanceType.Rand)
		{
			return MathsMCController.GetInstance().getRandomQA(false, randBoxCharacter, GameController.GetInstance().getMathsLevel());
		}
		else
		{
			return MathsMCController.GetInstance().getRandomQA(false, PlayerData.currentCharacter, GameController.GetInstance().getMathsLevel());
		}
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
				// Timed rewards from Chance and Invis boxes report their duration; item rewards
				// from Util and Rand boxes use a fixed message.
				switch(chanceType)
				{
				case ChanceType.Chance:
				case ChanceType.Invis:
					return Localization.Localize("MagicExpire_Prefix") + " "
						+ getRewardDuration() + " "
						+ Localization.Localize("MagicExpire_Suffix");
				case ChanceType.Util:
				case ChanceType.Rand:
					return Localization.Localize("chance_correct_1");
				default:
					return string.Empty;
				}
				
			}
			else
			{
				return Localization.Localize((questionRequired - correctAnswer).ToString() + "more");
			}
		}
		else
		{
			return Localization.Localize("chance_wrong_1");
		}
	}
	
	public override void receivePenalty()
	{
		// Failure only logs the time used and the box kind; nothing else changes here.
		FlurryController.LogEvent ("Wizard - Quick Math Wizard (" + PlayerData.currentCharacter + ")","Time Used (Correct Answer:" + correctAnswer + ")("
			+ (chanceType == ChanceType.Rand? "Random Box": "Not Random Box" ) + ")", (getTimer() - (int)FortuneTellerController.GetInstance().timeLeft ).ToString());
	}
	
	//=========================================================================
	 //
	///  chance logic
	//
	//==========================================================================
	
	public void receiveChance( ChanceType t)
	{
		// Only stored here; drawReward reads it later during init.
		chanceType = t;
	}
	
	public void resetTimer()
	{
		timer = initTimer;
	}
	
	public void addExtraTime()
	{
		FlurryController.LogEvent("Wizard - Quick Math Wizard", "Used Item", "1");
		
		timer = timer + itemExtraTime;
	}
	
	public void refreshItemSprite(UISprite itemSprite)
	{
		// Hidden first, so the character icon shows only for AllUtil.
		characterSprite.gameObject.SetActive (false);
		// Uses the parameter, which hides the field of the same name; init passes the field.
		switch(currentReward)
		{
		case RewardType.AddBoot:
			itemSprite.spriteName = "UI_icon_i";
			itemSprite.MakePixelPerfect();
			break;
		case RewardType.AddCoins:
			itemSprite.spriteName = "UI_icon_n";
			itemSprite.MakePixelPerfect();
			break;
		case RewardType.AddHelmet:
			itemSprite.spriteName = "UI_icon_h";
			itemSprite.MakePixelPerfect();
			break;
		case RewardType.AddShield:
			itemSprite.spriteName = "UI_icon_j";
			itemSprite.MakePixelPerfect();
			break;
		case RewardType.Invisible:
			itemSprite.spriteName = "UI_icon_c";
			// Invisible and Magnet get a fixed scale instead of MakePixelPerfect.
			itemSprite.transform.localScale = new Vector3(72, 90, 0);
			break;
		case RewardType.Magnet:
			itemSprite.spriteName = "UI_icon_m";
			itemSprite.transform.localScale = new Vector3(70, 80, 0);
			break;	
		case RewardType.AllUtil:
			characterSprite.spriteName = randBoxCharacter + "_icon";
			characterSprite.MakePixelPerfect();
			// Scaled after MakePixelPerfect, so the icon ends at three quarters of its native
			// size.
			characterSprite.transform.localScale *= 0.75f;
			characterSprite.gameObject.SetActive (true);
			itemSprite.spriteName = "UI_icon_u_s";
			itemSprite.transform.localScale = new Vector3(96, 96, 0);
			break;
		}
	}
	
	public void drawReward()
	{
		switch(chanceType)
		{
		case ChanceType.Chance:
			// Each branch picks uniformly among its sub-enum's values: Util gives helmet, shield
			// or boot a third of the time each, while Chance, Invis and Rand have one value each.
			System.Array rewards = System.Enum.GetValues(typeof(ChanceRewardType));
			currentReward = (RewardType)(int) rewards.GetValue(Random.Range(0, rewards.Length)); 
			break;
		case ChanceType.Invis:
			rewards = System.Enum.GetValues(typeof(InvisRewardType));
			currentReward = (RewardType)(int) rewards.GetValue(Random.Range(0, rewards.Length)); 
			break;
		case ChanceType.Rand:
			rewards = System.Enum.GetValues(typeof(RandRewardType));
			currentReward = (RewardType)(int) rewards.GetValue(Random.Range(0, rewards.Length)); 
			do
			{
				// Redraws until the character differs from the current one, so previewOrder must
				// hold at least one other name or the loop never ends.
				int c = Random.Range (0, CharacterShopController.GetInstance().previewOrder.Length);
				randBoxCharacter = CharacterShopController.GetInstance().previewOrder[c];
			}
			while(randBoxCharacter == PlayerData.currentCharacter);
			break;
		case ChanceType.Util:
			rewards = System.Enum.GetValues(typeof(UtilRewardType));
			currentReward = (RewardType)(int) rewards.GetValue(Random.Range(0, rewards.Length)); 
			break;
		default:
			currentReward = RewardType.None;
			break;
		}
	}
	
	public RewardType getRewardType()
	{
		return currentReward;
	}
	
	private int getRewardDuration()
	{
		// Whole seconds left plus one, so 7.6 seconds left gives 8.
		return (int) FortuneTellerController.GetInstance().timeLeft + 1;
	}
	
	public override void getReward()
	{	
		int duration = getRewardDuration();
		// A distance: duration times the player's current speed times road distance per cell.
		// Invisibility, magnet and coin rewards all receive it.
		int distance = (int)(duration * GameController.GetInstance().playerController.playerSpeed * GlobalSettings.GetInstance().roadDistancePerCell);
		Debug.Log ("Get reward for " + duration + " seconds, " + distance + " m.");
		GameController.GetInstance().currentHelpByQuickMathWizard ++;
		// Time used is the starting timer minus the whole seconds left; for example, 30 minus 12
		// gives 18.
		FlurryController.LogEvent ("Wizard - Quick Math Wizard (" + PlayerData.currentCharacter + ")","Time Used (Correct Answer:" + correctAnswer + ")("
			+ (chanceType == ChanceType.Rand? "Random Box": "Not Random Box" ) + ")", (getTimer() - (int)FortuneTellerController.GetInstance().timeLeft ).ToString());
		FlurryController.LogEvent("Wizard - Quick Math Wizard (" + PlayerData.currentCharacter + ")", "Reward Time Given (" + currentReward + ")", getRewardDuration().ToString());
		
		switch(currentReward)
		{
		case QuickMathWizard.RewardType.AddBoot:
			// Item rewards add one to the matching health counter and show its
			// FortuneTellerController sprite.
			GameController.GetInstance().HealthBoots = GameController.GetInstance().HealthBoots + 1;
			FortuneTellerController.GetInstance().bootSprite.gameObject.SetActive( true );
			break;
		case QuickMathWizard.RewardType.AddHelmet:
			GameController.GetInstance().HealthHelm = GameController.GetInstance().HealthHelm + 1;
			FortuneTellerController.GetInstance().helmetSprite.gameObject.SetActive( true );
			break;
		case QuickMathWizard.RewardType.AddShield:
			GameController.GetInstance().HealthShield = GameController.GetInstance().HealthShield + 1;
			FortuneTellerController.GetInstance().shieldSprite.gameObject.SetActive( true );
			break;
		case QuickMathWizard.RewardType.AllUtil:
			GameController.GetInstance().HealthHelm = GameController.GetInstance().HealthHelm + 1;
			GameController.GetInstance().HealthBoots = GameController.GetInstance().HealthBoots + 1;
			GameController.GetInstance().HealthShield = GameController.GetInstance().HealthShield + 1;
			FortuneTellerController.GetInstance().helmetSprite.gameObject.SetActive( true );
			FortuneTellerController.GetInstance().shieldSprite.gameObject.SetActive( true );
			FortuneTellerController.GetInstance().bootSprite.gameObject.SetActive( true );
			break;
		case QuickMathWizard.RewardType.Invisible:
			GameController.GetInstance().playerController.makeInvisible(distance);
			break;
		case QuickMathWizard.RewardType.Magnet:
			GameController.GetInstance().playerController.startMagnet( distance );
			break;
		case QuickMathWizard.RewardType.AddCoins:
			GameController.GetInstance().playerController.pickPowerup( PowerupsController.PowerupType.MegaCoin);
			// The number of coins added equals the computed distance, for example 160 for 8
			// seconds at speed 10 and 2 per cell.
			GameController.GetInstance().addCoin( distance );
			break;
		default:
			break;
		}
	}
	
	public void switchRewardSprite()
	{
		// Shows the same sprites that getReward enables for item rewards, without changing any
		// counters; timed rewards show none.
		switch(currentReward)
		{
		case QuickMathWizard.RewardType.AddBoot:
			FortuneTellerController.GetInstance().bootSprite.gameObject.SetActive( true );
			break;
		case QuickMathWizard.RewardType.AddHelmet:
			FortuneTellerController.GetInstance().helmetSprite.gameObject.SetActive( true );
			break;
		case QuickMathWizard.RewardType.AddShield:
			FortuneTellerController.GetInstance().shieldSprite.gameObject.SetActive( true );
			break;
		case QuickMathWizard.RewardType.AllUtil:
			FortuneTellerController.GetInstance().helmetSprite.gameObject.SetActive( true );
			FortuneTellerController.GetInstance().shieldSprite.gameObject.SetActive( true );
			FortuneTellerController.GetInstance().bootSprite.gameObject.SetActive( true );
			break;
		}
	}
	
	public IEnumerator autoTurning()
	{
		// Held for 20 seconds, then cleared, whatever the flag held before.
		GameController.GetInstance().playerController.autoTurning = true;
		yield return new WaitForSeconds(20);
		GameController.GetInstance().playerController.autoTurning = false;
	}
	
}
