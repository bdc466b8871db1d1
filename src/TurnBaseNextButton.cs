/*
 * Plays the "generic" clip at the saved sound volume when clicked, then passes the press to the
 * challenge panel's next-button handler.
 */
using UnityEngine;

public class TurnBaseNextButton : MonoBehaviour
{
    public ChallengeResultPanel challengePanel;

    private AudioClip audioClip;

    void Start()
    {
        audioClip = AudioContainer.getAudioClip("generic");
    }

    void OnClick()
    {
        gameObject.audio.volume = PlayerData.settingsSoundVolume;
        audio.clip = audioClip;
        if (audio.clip != null)
        {
            audio.Play();
        }

        challengePanel.OnNextButtonPressed();
    }
}
