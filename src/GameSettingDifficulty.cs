/*
 * Keeps a checkbox in step with the stored maths difficulty. Enabling the button ticks it when the
 * stored name is "Easy". A toggle saves "Easy" or "Normal" and raises OnDifficultyChange with that
 * same name.
 */
using UnityEngine;
using System;

public class GameSettingDifficulty : MonoBehaviour
{
}

public class GameSettingDifficultyButton : MonoBehaviour
{
	public enum MathsDifficulty { Normal = 0, Easy=1 };
	
	public static event Action<string> OnDifficultyChange;
	
	private void OnClick()
	{
		FlurryController.LogEvent("Feedback - Click Easy Mode Button");
	}
	
	private void OnEnable()
	{
		UICheckbox checkbox = gameObject.GetComponent<UICheckbox>();
		checkbox.isChecked = ( PlayerData.mathsDifficulty == MathsDifficulty.Easy.ToString() );
	}
	
	private void OnActivate(bool isChecked)
	{
		MathsDifficulty difficulty;
		if( isChecked)
		{
			difficulty = MathsDifficulty.Easy;
		}
		else
		{
			difficulty = MathsDifficulty.Normal;
		}
		
		// Stored as the enum's name, which is the string OnEnable compares against.
		PlayerData.mathsDifficulty = difficulty.ToString();
		
		if(OnDifficultyChange != null)
		{
			OnDifficultyChange.Invoke(difficulty.ToString());
		}
	}
}
