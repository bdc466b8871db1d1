/*
 * Acts as a store entry for a consumable utility. Every frame while it is active, it shows a fixed
 * price, two localized description keys and the owned count. A click either charges
 * PlayerData.currency and adds to the matching PlayerData count, or, when coins fall short, raises
 * OnPurchaseStoreNotEnoughCoins and logs the shortfall.
 */
using UnityEngine;

public class StoreUtil : MonoBehaviour {

    public enum UtilityType {
        Resurrect,
        Ahead1000,
        Ahead2500,
        ExtraSeconds
    }

    /// <summary>
    /// Raised at the end of Upgrade, after the PlayerData count has changed, so listeners read the
    /// new value.
    /// </summary>
    public static event System.Action<UtilityType> OnUtilUpgraded;
    public static event System.Action OnPurchaseStoreNotEnoughCoins;

    public StoreUtil.UtilityType utilityType;
    public UILabel costLabel;
    public UILabel descLabel1;
    public UILabel descLabel2;
    public UILabel quantity;
    private AudioClip audioChing;
    private UILocalizeWithFont _UIlocalize_desc1;
	private UILocalizeWithFont _UIlocalize_desc2;
    public string chingAudioName = "ui_consumable";

    void Start()
    {
        audioChing = AudioContainer.getAudioClip(chingAudioName);
        // Volume is read once here in Start, so a later settings change does not reach this entry.
        this.gameObject.audio.volume = PlayerData.settingsSoundVolume;

        _UIlocalize_desc1 = descLabel1.GetComponent<UILocalizeWithFont>();
        _UIlocalize_desc2 = descLabel2.GetComponent<UILocalizeWithFont>();
	}
	
	void Update () {
		
		if (this.transform.gameObject.active)
		{
			this.costLabel.text = this.getRequiredCoinsForUpgrade ().ToString ("D4");
			this.setDescription ();
		}
	}
	
	void  OnClick () {
		
		int currency = PlayerData.currency;
		int requiredCoins = this.getRequiredCoinsForUpgrade ();
		
		// There is no cap: a consumable can be bought as long as coins last.
		if (requiredCoins > currency)
		{
            if (OnPurchaseStoreNotEnoughCoins != null)
            {
                OnPurchaseStoreNotEnoughCoins();
            }
            FlurryController.LogEvent("Game - Not Enough Coins", "From Store Utility", this.utilityType.ToString());
			return;
		}
		
		this.gameObject.audio.clip = this.audioChing;
        this.gameObject.audio.Play();

        
		PlayerData.currency -= requiredCoins;
		
		this.Upgrade ();
	}
	
	void Upgrade () {
        FlurryController.LogEvent("Utility - Utility Upgrade", "Type", this.utilityType.ToString());
        if (this.utilityType == StoreUtil.UtilityType.Resurrect)
        {
            PlayerData.utilsResurrect++;
        }
        if (this.utilityType == StoreUtil.UtilityType.Ahead1000) 
		{
			PlayerData.utilsAhead1000 ++;
		}
		if (this.utilityType == StoreUtil.UtilityType.Ahead2500)
		{
			PlayerData.utilsAhead2500 ++;
		}
		if (this.utilityType == StoreUtil.UtilityType.ExtraSeconds)
		{
			// Each ExtraSeconds purchase adds 4 rather than 1, so two purchases from zero show
			// "08".
			PlayerData.utilsExtraSeconds += 4;
		}
        
        if (OnUtilUpgraded != null)
        {
            OnUtilUpgraded(this.utilityType);
        }
	}
	
	/// <summary>
	/// Prices are fixed per type; "D4" only sets a minimum width, so 15000 still shows in full.
	/// </summary>
	int getRequiredCoinsForUpgrade () {
		switch (this.utilityType) 
		{
	    case StoreUtil.UtilityType.Resurrect :
		    return 3000;
	    case StoreUtil.UtilityType.Ahead1000 :
		    return 1000;
	    case StoreUtil.UtilityType.Ahead2500 :
		    return 15000;
	    case StoreUtil.UtilityType.ExtraSeconds :
		    return 1000;
		}
		return 0;
	}
	
	void setDescription () {
		
		switch (this.utilityType) {
		case StoreUtil.UtilityType.Resurrect :
            this._UIlocalize_desc1.key = "Resurrect";
			this._UIlocalize_desc2.key = "resurrect_desc";			
			// "d2" pads the owned count to two digits: 3 shows as "03".
			this.quantity.text = PlayerData.utilsResurrect.ToString ("d2");
			break;
		case StoreUtil.UtilityType.Ahead1000 :
            this._UIlocalize_desc1.key = "Ahead 400m";
			this._UIlocalize_desc2.key = "boost_400_desc";			
			this.quantity.text = PlayerData.utilsAhead1000.ToString ("d2");
			break;
		case StoreUtil.UtilityType.Ahead2500 :
            this._UIlocalize_desc1.key = "Ahead 800m";
			this._UIlocalize_desc2.key = "boost_800_desc";
            this.quantity.text = PlayerData.utilsAhead2500.ToString("d2");
			break;
		case StoreUtil.UtilityType.ExtraSeconds :
            this._UIlocalize_desc1.key = "extra_10_seconds";
			this._UIlocalize_desc2.key = "extra_10_seconds_desc";
            this.quantity.text = PlayerData.utilsExtraSeconds.ToString("d2");
			break;
		}

		this._UIlocalize_desc1.Localize ();
		this._UIlocalize_desc2.Localize ();
	}
}
