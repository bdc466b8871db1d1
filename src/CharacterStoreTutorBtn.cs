/*
 * Advances the character store tutorial by one page on each click and plays a click sound,
 * restarting it if it is already playing; the clip and volume are fetched whenever the button is
 * enabled.
 */
using UnityEngine;

public class CharacterStoreTutorBtn : MonoBehaviour {
    public CharacterShopController characterShopController;
    private AudioClip audioClip;
    public string audioName = "generic";
    private void OnEnable() {
        audioClip = AudioContainer.getAudioClip(audioName);
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
    }

    private void OnClick() {
        characterShopController.clickedTutorNextPage();
		audio.clip = audioClip;
        if (audio.clip != null) {
			audio.Stop();
			audio.Play();
		}
    }
}
