/*
 * Calls Init whenever GameController switches into the IAP state, with the subscription held from
 * Awake to OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPViewController : MonoBehaviour {
	
	public List<string> IAPPackageName = new List<string>();
	
	public void Init() {
		initFreeBtn();
	}
	
	private void initFreeBtn() {
	}

	void Awake() {
		addListeners();
	}

	void OnDestroy() {
		removeListeners();
	}

	void addListeners() {
		GameController.OnGameStateChanged += onGameStateChanged;
	}

	void removeListeners() {
		GameController.OnGameStateChanged -= onGameStateChanged;
	}

	void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState) {
		// Only the new state is checked, so entering IAP from any state runs Init again.
		if(newState == GameController.gameState.IAP) {
			Init();
		}
	}
}
