/*
 * Forwards a click to its UpgradeBtnController as equip, upgrade or show-info according to
 * upgradeBtnType, then plays the sound chosen for that type.
 */
using UnityEngine;

public class UpgradeBtn : MonoBehaviour {
	
	public UpgradeBtnController upgradeBtnController;
	public UpgradeBtnType upgradeBtnType;
	
	public enum UpgradeBtnType
	{
		Upgrade,
		Enable,
		Info,
	}
	
	private AudioClip audioClip;
    public string upgradeAudioName = "ui_purchase";
    public string infoAudioName = "generic";
    public string enableAudioName = "ui_on_off_items";

    /// <summary>
    /// The clip is chosen on every enable, so a change to upgradeBtnType or an audio name applies
    /// the next time the object is enabled.
    /// </summary>
    void OnEnable()
    {
        switch (upgradeBtnType)
        {
            case UpgradeBtnType.Enable:
                audioClip = AudioContainer.getAudioClip(enableAudioName);
                break;

            case UpgradeBtnType.Info:
                audioClip = AudioContainer.getAudioClip(infoAudioName);
                break;

            case UpgradeBtnType.Upgrade:
                audioClip = AudioContainer.getAudioClip(upgradeAudioName);
                break;
        }
        
        this.gameObject.audio.volume = PlayerData.settingsSoundVolume;
    }

    void OnClick () {
		switch (upgradeBtnType)
		{
		case UpgradeBtnType.Enable:
			upgradeBtnController.equipItem ();
			break;
		case UpgradeBtnType.Upgrade:
			upgradeBtnController.upgradeItem ();
			break;
		case UpgradeBtnType.Info:
			upgradeBtnController.showInfoDesc ();
			break;
		}
		
		// Stop before Play restarts the clip from its start on rapid clicks; if no clip was
		// picked, nothing plays.
		this.audio.clip = this.audioClip;
        if (this.audio.clip != null)
        {
            this.audio.Stop();
            this.audio.Play();
        }
    }
}
