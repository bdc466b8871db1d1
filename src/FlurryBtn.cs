/*
 * Logs a fixed analytics event through FlurryController when its object is clicked, choosing the
 * event name by the button type set in the inspector.
 */
using System;
using UnityEngine;

public class FlurryBtn : MonoBehaviour
{
	public FlurryType flurryType;
	
	private void OnClick() {
		switch(flurryType) {
			case FlurryType.MainMenuFromGame : FlurryController.LogEvent("Run - Go Main Menu"); break;
			case FlurryType.RestartFromGame :
				// A restart logs the shared "Each Run" event with a Type parameter, then also
				// calls GameController's logFlurryEachRun.
				FlurryController.LogEvent("Each Run", "Type", "Restart Game");
				GameController.GetInstance().logFlurryEachRun();
				break;
			case FlurryType.ClickYesInAllCharacterPopup : FlurryController.LogEvent("Character - Click Yes in AllCharacter Popup"); break;
			case FlurryType.EnterCharacterStoreFromMainMenu : FlurryController.LogEvent("Character - Enter Character Store From Main Menu"); break;
		}
	}
	
	public enum FlurryType {
		RestartFromGame,
		MainMenuFromGame,
		ClickYesInAllCharacterPopup,
		EnterCharacterStoreFromMainMenu,
	}
}
