/*
 * Routes a character shop button click to CharacterShopController. Each button is set to one of
 * three kinds, and a click plays its sound and then closes the shop or steps to the next or
 * previous character. The sound clip and volume are fetched each time the object is enabled, so a
 * volume change applies on the next enable.
 */
using UnityEngine;

public class CharacterShopBtn : MonoBehaviour {
    public CharacterShopController characterShopController;
    public CharacterShopBtnType characterShopBtnType;
    private AudioClip audioActivate;
    public string activateAudioName = "generic";

    public enum CharacterShopBtnType {
        Back = 0,
        Next = 1,
        Previous = 2,
    }

    private void OnEnable() {
        audioActivate = AudioContainer.getAudioClip(activateAudioName);
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
		gameObject.audio.clip = audioActivate;
    }

    private void OnClick() {
		if (audio.clip != null) {
			audio.Play();
		}
        // A value outside the three kinds only plays the sound.
        switch(characterShopBtnType) {
            case CharacterShopBtnType.Back:
                characterShopController.enableShop(false);
                break;
            case CharacterShopBtnType.Next:
                characterShopController.switchToNextCharacter();
                break;
            case CharacterShopBtnType.Previous:
                characterShopController.switchToPreviousCharacter();
                break;
        }
    }
}
