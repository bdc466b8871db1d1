/*
 * On click, toggles the shop's upgrade panel when canClick allows, and otherwise plays an error
 * sound. CharacterShopController sets canClick from the shown character's lock state and drives
 * the two tweens held here.
 */
using UnityEngine;

public class CharacterStoreUpgradeBtn : MonoBehaviour {
    public CharacterShopController characterShopController;
    public UIButtonTween uiBtnTween_DisplayUpgrade;
    public UIButtonTween uiBtnTween_HideUpgrade;
    public bool canClick;

    public AudioClip audioActivate;
    public AudioClip audioError;

    public string activateAudioName = "generic";
    public string errorAudioName = "error";
	
	void Start () {
        audioError = AudioContainer.getAudioClip(errorAudioName);
        audioActivate = AudioContainer.getAudioClip(activateAudioName);
		
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
	}

    private void OnClick() {
        // The sound plays before the check, so a blocked click is still heard.
        gameObject.audio.clip = canClick? audioActivate : audioError;
        gameObject.audio.Play();
        if (!canClick)
            return;
        characterShopController.toggleUpgradePanel();
    }
}
