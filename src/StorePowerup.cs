/*
 * Acts as a store entry for one upgradable powerup. Every frame while it is active, it reads the
 * player's saved level for the configured powerupType, lights up to five level markers, shows the
 * next upgrade price as four digits and sets two localized description keys. A click charges the
 * price from PlayerData.currency and raises the level by one, capped at 5. When coins fall short,
 * the click instead raises a static event and logs an analytics event. Price, description and
 * click logic all go through getPowerupLevel. The static getters at the end turn a level into an
 * in-run distance, duration or number of seconds and need no instance.
 */
using UnityEngine;

public class StorePowerup : MonoBehaviour {

    /// <summary>
    /// Raised from OnClick when the price exceeds the coin balance; being static, a listener hears
    /// it for every store entry in the scene.
    /// </summary>
    public static event System.Action OnPurchasePowerUpNotEnoughCoins;
	
	/// <summary>
	/// Set in the inspector; it selects which PlayerData level field every instance method reads
	/// and, on purchase, writes.
	/// </summary>
	public PowerupsController.PowerupType powerupType;
	
	public UILabel costLabel;
	public UILabel currentDescLabel;
	public UILabel upgradeDescLabel;
	
	/// <summary>
	/// Level markers looked up under this transform in Start; marker n is shown when the level is
	/// at least n.
	/// </summary>
	private GameObject _power1;
	private GameObject _power2;
	private GameObject _power3;
	private GameObject _power4;
	private GameObject _power5;
	
	/// <summary>
	/// Localizer components on the two description labels; setDescription changes their keys and
	/// then calls Localize on them.
	/// </summary>
	private UILocalizeWithFont _UIlocalize_currentDesc;
	private UILocalizeWithFont _UIlocalize_upgradeDesc;
	
	private AudioClip audioChing;
    public string chingAudioName = "ui_purchase";
	
	// Use this for initialization
	void Start () {
        // Start runs before the first Update, which dereferences all of these, so the object needs
        // children named power1_B to power5_B and both labels need a UILocalizeWithFont.
        audioChing = AudioContainer.getAudioClip(chingAudioName);

        _power1 = this.transform.FindChild("power1_B").gameObject;
		_power2 = this.transform.FindChild("power2_B").gameObject;
		_power3 = this.transform.FindChild("power3_B").gameObject;
		_power4 = this.transform.FindChild("power4_B").gameObject;
		_power5 = this.transform.FindChild("power5_B").gameObject;
		
		_UIlocalize_currentDesc = currentDescLabel.GetComponent<UILocalizeWithFont> ();
		_UIlocalize_upgradeDesc = upgradeDescLabel.GetComponent<UILocalizeWithFont> ();
	}

	/// <summary>
	/// Volume is reread from PlayerData each time the object is enabled, so a settings change
	/// applies the next time the store is shown.
	/// </summary>
	void OnEnable() {
		this.gameObject.audio.volume = PlayerData.settingsSoundVolume;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (this.transform.gameObject.active)
		{
		
			// Example: level 3 shows power1_B to power3_B and hides power4_B and power5_B; level 0
			// hides all five.
			int powerupLevel = this.getPowerupLevel();
			
            _power1.SetActiveRecursively(powerupLevel > 0);
			_power2.SetActiveRecursively(powerupLevel > 1);
			_power3.SetActiveRecursively(powerupLevel > 2);
			_power4.SetActiveRecursively(powerupLevel > 3);
			_power5.SetActiveRecursively(powerupLevel > 4);

			// "D4" pads to at least four digits, so a price of 200 shows as "0200" and the maxed
			// price of 0 shows as "0000".
			this.costLabel.text = this.getRequiredCoinsForUpgrade ().ToString ("D4");
			
			this.setDescription ();
		}
	}
	
	/// <summary>
	/// The level cap is checked before the coin check, so a maxed item neither charges nor reports
	/// a shortfall; coins are taken before Upgrade runs.
	/// </summary>
	void OnClick () {
		
		int currency = PlayerData.currency;
		int requiredCoins = this.getRequiredCoinsForUpgrade ();
		int powerupLevel = this.getPowerupLevel();
        
        if (powerupLevel == 5)
        {
            return;
        }

		// Example: 150 coins against a 200 price fires the event and logs type and level, such as
		// "Magnet_1", without charging anything.
		if (requiredCoins > currency)
		{
            if (OnPurchasePowerUpNotEnoughCoins != null)
            {
                OnPurchasePowerUpNotEnoughCoins();
            }
            FlurryController.LogEvent("Game - Not Enough Coins", "From Store PowerUp upgrade", this.powerupType.ToString() + "_" + powerupLevel.ToString());
            return;
		}

        // The purchase sound plays only on the success path, after both early returns.
        this.gameObject.audio.clip = this.audioChing;
        this.gameObject.audio.Play();

		// Because level 5 returned early above, Upgrade's own "< 5" guard holds for all nine types
		// handled here, and the increment always follows the deduction.
		PlayerData.currency -= requiredCoins;
		
		this.Upgrade ();
	}
	
	/// <summary>
	/// Maps powerupType to its persisted level; Helmet, Shield and Boots read the utils* fields,
	/// while the other six read powerup* fields.
	/// </summary>
	int getPowerupLevel () {
		
		if (this.powerupType == PowerupsController.PowerupType.Magnet)
		{
			return PlayerData.powerupMagnet;
		}
		else if (this.powerupType == PowerupsController.PowerupType.MegaCoin)
		{
			return PlayerData.powerupMegaCoin;
		}
		else if (this.powerupType == PowerupsController.PowerupType.Invisible)
		{
			return PlayerData.powerupInvisibility;
		}
		else if (this.powerupType == PowerupsController.PowerupType.Boost)
		{
			return PlayerData.powerupBoost;
		}
		else if (this.powerupType == PowerupsController.PowerupType.CoinValue)
		{
			return PlayerData.powerupCoinValues;
		}
		else if (this.powerupType == PowerupsController.PowerupType.ExtraSeconds)
		{
			return PlayerData.powerupExtraSeconds;
		}
		else if (this.powerupType == PowerupsController.PowerupType.Helmet)
		{
			return PlayerData.utilsHelmet;
		}
		else if (this.powerupType == PowerupsController.PowerupType.Shield)
		{
			return PlayerData.utilsShield;
		}
		else if (this.powerupType == PowerupsController.PowerupType.Boots)
		{
			return PlayerData.utilsBoots;
		}
		// A type outside the nine branches reads as level 0; the price switch then returns 0 and
		// Upgrade changes nothing.
		return 0;
	}
	
	/// <summary>
	/// Only the branch matching powerupType can run; it adds one to that field while it is below 5
	/// and logs the type with the new level.
	/// </summary>
	void Upgrade () {
		
		if (this.powerupType == PowerupsController.PowerupType.Magnet && PlayerData.powerupMagnet < 5)
		{
			PlayerData.powerupMagnet ++;
            FlurryController.LogEvent("Powerup - Upgrade", this.powerupType.ToString(), PlayerData.powerupMagnet.ToString());
        }
        if (this.powerupType == PowerupsController.PowerupType.MegaCoin && PlayerData.powerupMegaCoin < 5)
		{
			PlayerData.powerupMegaCoin ++;
			FlurryController.LogEvent ("Powerup - Upgrade", this.powerupType.ToString (), PlayerData.powerupMegaCoin.ToString ());
		}
		if (this.powerupType == PowerupsController.PowerupType.Invisible && PlayerData.powerupInvisibility < 5)
		{
			PlayerData.powerupInvisibility ++;
			FlurryController.LogEvent ("Powerup - Upgrade", this.powerupType.ToString (), PlayerData.powerupInvisibility.ToString ());
		}
		if (this.powerupType == PowerupsController.PowerupType.Boost && PlayerData.powerupBoost < 5)
		{
			PlayerData.powerupBoost ++;
			FlurryController.LogEvent ("Powerup - Upgrade", this.powerupType.ToString (), PlayerData.powerupBoost.ToString ());
		}
		if (this.powerupType == PowerupsController.PowerupType.CoinValue && PlayerData.powerupCoinValues < 5)
		{
			PlayerData.powerupCoinValues ++;
			FlurryController.LogEvent ("Powerup - Upgrade", this.powerupType.ToString (), PlayerData.powerupCoinValues.ToString ());
		}
		if (this.powerupType == PowerupsController.PowerupType.ExtraSeconds && PlayerData.powerupExtraSeconds < 5)
		{
			PlayerData.powerupExtraSeconds ++;
			FlurryController.LogEvent ("Powerup - Upgrade", this.powerupType.ToString (), PlayerData.powerupExtraSeconds.ToString ());
		}
		if (this.powerupType == PowerupsController.PowerupType.Helmet && PlayerData.utilsHelmet < 5)
		{
			PlayerData.utilsHelmet ++;
			FlurryController.LogEvent ("Powerup - Upgrade", this.powerupType.ToString (), PlayerData.utilsHelmet.ToString ());
		}
		if (this.powerupType == PowerupsController.PowerupType.Shield && PlayerData.utilsShield < 5)
		{
			PlayerData.utilsShield ++;
			FlurryController.LogEvent ("Powerup - Upgrade", this.powerupType.ToString (), PlayerData.utilsShield.ToString ());
		}
		if (this.powerupType == PowerupsController.PowerupType.Boots && PlayerData.utilsBoots < 5)
		{
			PlayerData.utilsBoots ++;
			FlurryController.LogEvent ("Powerup - Upgrade", this.powerupType.ToString (), PlayerData.utilsBoots.ToString ());
		}
	}
	
	/// <summary>
	/// Price depends only on the current level, and all nine types share one table: level 0 costs
	/// 100, levels 1 to 3 cost 200, level 4 costs 400, and level 5 costs 0. Going from 0 to 5 costs
	/// 100+200+200+200+400 = 1100 coins in total. A level outside 0 to 5 reaches the break and
	/// returns 0.
	/// </summary>
	int getRequiredCoinsForUpgrade () {
		
		int powerupLevel = this.getPowerupLevel();
		
		switch (this.powerupType)
		{
		case PowerupsController.PowerupType.Boost : case PowerupsController.PowerupType.Invisible :
		case PowerupsController.PowerupType.Magnet : case PowerupsController.PowerupType.MegaCoin :
		case PowerupsController.PowerupType.CoinValue : case PowerupsController.PowerupType.ExtraSeconds :
		case PowerupsController.PowerupType.Helmet : case PowerupsController.PowerupType.Shield :
		case PowerupsController.PowerupType.Boots :
			if (powerupLevel == 0)
			{
				return 100;
			}
			else if (powerupLevel == 1)
			{
				return 200;
			}
			else if (powerupLevel == 2)
			{
				return 200;
			}
			else if (powerupLevel == 3)
			{
				return 200;
			}
			else if (powerupLevel == 4)
			{ 
				return 400;
			}
			else if (powerupLevel == 5)
			{ 
				return 0;
			}
			break;
		}
		return 0;
	}
	
	/// <summary>
	/// Sets one key for the current effect and one for the next upgrade's effect, with "Maximum" as
	/// the upgrade key at level 5. For Magnet through ExtraSeconds, separate ifs leave both keys as
	/// they were for a level outside 0 to 5.
	/// </summary>
	void setDescription () {

		int powerupLevel = this.getPowerupLevel();

        switch (this.powerupType) 
		{
		// Example: Magnet at level 2 shows "magnet_250" and offers "upgrade_2x".
		case PowerupsController.PowerupType.Magnet :
			if (powerupLevel == 0) 
			{
				this._UIlocalize_currentDesc.key = "Coin Magnet";
				this._UIlocalize_upgradeDesc.key = "magnet_unlock";
			}
			if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "magnet_100";
				this._UIlocalize_upgradeDesc.key = "upgrade_250m";
			}
			if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "magnet_250";
				this._UIlocalize_upgradeDesc.key = "upgrade_2x";
			}
			if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "magnet_250_2x";
				this._UIlocalize_upgradeDesc.key = "upgrade_450m";
			}
			if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "magnet_450_2x";
				this._UIlocalize_upgradeDesc.key = "upgrade_3x";
			}
			if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "magnet_450_3x";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			break;
		case PowerupsController.PowerupType.MegaCoin :
			if (powerupLevel == 0) 
			{
				this._UIlocalize_currentDesc.key = "Bonus Coin";
				this._UIlocalize_upgradeDesc.key = "bonus_unlock";
			}
			if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "bonus_50";
				this._UIlocalize_upgradeDesc.key = "upgrade_75c";
			}
			if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "bonus_75";
				this._UIlocalize_upgradeDesc.key = "upgrade_100c";
			}
			if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "bonus_100";
				this._UIlocalize_upgradeDesc.key = "upgrade_125c";
			}
			if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "bonus_125";
				this._UIlocalize_upgradeDesc.key = "upgrade_150c";
			}
			if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "bonus_150";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			break;
		case PowerupsController.PowerupType.Invisible :	
			if (powerupLevel == 0) 
			{
				this._UIlocalize_currentDesc.key = "Invisibility";
				this._UIlocalize_upgradeDesc.key = "invisibility_unlock";
			}
			if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "invisibility_150";
				this._UIlocalize_upgradeDesc.key = "upgrade_250m";
			}
			if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "invisibility_250";
				this._UIlocalize_upgradeDesc.key = "upgrade_350m";
			}
			if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "invisibility_350";
				this._UIlocalize_upgradeDesc.key = "upgrade_450m";
			}
			if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "invisibility_450";
				this._UIlocalize_upgradeDesc.key = "upgrade_600m";
			}
			if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "invisibility_600";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			break;
		case PowerupsController.PowerupType.Boost :
			if (powerupLevel == 0) 
			{
				this._UIlocalize_currentDesc.key = "Flying Boost";
				this._UIlocalize_upgradeDesc.key = "flying_unlock";
			}
			if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "flying_150";
				this._UIlocalize_upgradeDesc.key = "upgrade_250m";
			}
			if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "flying_250";
				this._UIlocalize_upgradeDesc.key = "upgrade_350m";
			}
			if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "flying_350";
				this._UIlocalize_upgradeDesc.key = "upgrade_450m";
			}
			if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "flying_450";
				this._UIlocalize_upgradeDesc.key = "upgrade_600m";
			}
			if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "flying_600";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			break;
		case PowerupsController.PowerupType.CoinValue :
			if (powerupLevel == 0) 
			{
				this._UIlocalize_currentDesc.key = "Coin Value";
				this._UIlocalize_upgradeDesc.key = "coin_unlock";
			}
			if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "coin_2x_1500";
				this._UIlocalize_upgradeDesc.key = "upgrade_2x_1000m";
			}
			if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "coin_2x_1000";
				this._UIlocalize_upgradeDesc.key = "upgrade_3x_3000m";
			}
			if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "coin_3x_3000";
				this._UIlocalize_upgradeDesc.key = "upgrade_3x_2500m";
			}
			if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "coin_3x_2500";
				this._UIlocalize_upgradeDesc.key = "upgrade_3x_2000m";
			}
			if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "coin_3x_2000";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			break;
		case PowerupsController.PowerupType.ExtraSeconds:
            if (powerupLevel == 0)
            {
                this._UIlocalize_currentDesc.key = "Extra Seconds";
                this._UIlocalize_upgradeDesc.key = "upgrade_extraseconds_10";
			}
            if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "extraseconds_10";
				this._UIlocalize_upgradeDesc.key = "upgrade_extraseconds_20";
			}
			if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "extraseconds_20";
				this._UIlocalize_upgradeDesc.key = "upgrade_extraseconds_30";
			}
			if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "extraseconds_30";
				this._UIlocalize_upgradeDesc.key = "upgrade_extraseconds_40";
			}
			if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "extraseconds_40";
				this._UIlocalize_upgradeDesc.key = "upgrade_extraseconds_50";
			}
			if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "extraseconds_50";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			break;
		// Here the branches form an else chain, so the final else handles any level outside 0 to
		// 5.
		case PowerupsController.PowerupType.Helmet:
			if (powerupLevel == 0) 
			{
				this._UIlocalize_currentDesc.key = "Helmet Upgrade";
				this._UIlocalize_upgradeDesc.key = "hat_desc";
			}
			else if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "helmet_1";
				this._UIlocalize_upgradeDesc.key = "upgrade_helmet_2";
			}
			else if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "helmet_2";
				this._UIlocalize_upgradeDesc.key = "upgrade_helmet_3";
			}
			else if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "helmet_3";
				this._UIlocalize_upgradeDesc.key = "upgrade_helmet_4";
			}
			else if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "helmet_4";
				this._UIlocalize_upgradeDesc.key = "upgrade_helmet_5";
			}
			// One chain: a Helmet level outside 0 to 5 ends with "hat"/"hat_desc".
			else if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "helmet_5";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			else
			{
				this._UIlocalize_currentDesc.key = "hat";
				this._UIlocalize_upgradeDesc.key = "hat_desc";
			}
			break;
		case PowerupsController.PowerupType.Shield:
			if (powerupLevel == 0) 
			{
				this._UIlocalize_currentDesc.key = "Shield Upgrade";
				this._UIlocalize_upgradeDesc.key = "upgrade_shield_1";
			}
			else if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "shield_1";
				this._UIlocalize_upgradeDesc.key = "upgrade_shield_2";
			}
			else if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "shield_2";
				this._UIlocalize_upgradeDesc.key = "upgrade_shield_3";
			}
			else if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "shield_3";
				this._UIlocalize_upgradeDesc.key = "upgrade_shield_4";
			}
			else if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "shield_4";
				this._UIlocalize_upgradeDesc.key = "upgrade_shield_5";
			}
			// Same chain as Helmet: a Shield level outside 0 to 5 ends with "shield"/"shield_desc".
			else if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "shield_5";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			else
			{
				this._UIlocalize_currentDesc.key = "shield";
				this._UIlocalize_upgradeDesc.key = "shield_desc";
			}
			break;
		case PowerupsController.PowerupType.Boots:
			if (powerupLevel == 0) 
			{
				this._UIlocalize_currentDesc.key = "Boots Upgrade";
				this._UIlocalize_upgradeDesc.key = "upgrade_boots_1";
			}
			else if (powerupLevel == 1) 
			{
				this._UIlocalize_currentDesc.key = "boots_1";
				this._UIlocalize_upgradeDesc.key = "upgrade_boots_2";
			}
			else if (powerupLevel == 2) 
			{
				this._UIlocalize_currentDesc.key = "boots_2";
				this._UIlocalize_upgradeDesc.key = "upgrade_boots_3";
			}
			else if (powerupLevel == 3) 
			{
				this._UIlocalize_currentDesc.key = "boots_3";
				this._UIlocalize_upgradeDesc.key = "upgrade_boots_4";
			}
			else if (powerupLevel == 4) 
			{
				this._UIlocalize_currentDesc.key = "boots_4";
				this._UIlocalize_upgradeDesc.key = "upgrade_boots_5";
			}
			// Same chain as Helmet: a Boots level outside 0 to 5 ends with "shoe"/"shoe_desc".
			else if (powerupLevel == 5) 
			{
				this._UIlocalize_currentDesc.key = "boots_5";
				this._UIlocalize_upgradeDesc.key = "Maximum";
			}
			else
			{
				this._UIlocalize_currentDesc.key = "shoe";
				this._UIlocalize_upgradeDesc.key = "shoe_desc";
			}
			break;
		}

		// Localize runs after both keys are set and on every frame, so the labels follow a level
		// change on the frame after a purchase.
		this._UIlocalize_currentDesc.Localize ();
		this._UIlocalize_upgradeDesc.Localize ();
	}

	/// <summary>
	/// Static, and it reads GameController's level rather than PlayerData. Levels 1 to 5 map to
	/// 150, 250, 350, 450 and 600, matching the invisibility_ description keys, and any other value
	/// gives 0.
	/// </summary>
	public static int GetInvisibilityDistance () {
		if (GameController.PowerupInvisibility == 1)
		{
			return 150;
		}
		else if (GameController.PowerupInvisibility == 2)
		{
			return 250;
		}
		else if (GameController.PowerupInvisibility == 3)
		{
			return 350;
		}
		else if (GameController.PowerupInvisibility == 4)
		{
			return 450;
		}
		else if (GameController.PowerupInvisibility == 5)
		{
			return 600;
		}
		return 0;
	}
	
	/// <summary>
	/// Same table as invisibility, keyed on GameController.PowerupBoost: level 2 gives 250, level 5
	/// gives 600.
	/// </summary>
	public static int GetBoostDistance () {
		if (GameController.PowerupBoost == 1)
		{
			return 150;
		}
		else if (GameController.PowerupBoost == 2)
		{
			return 250;
		}
		else if (GameController.PowerupBoost == 3)
		{
			return 350;
		}
		else if (GameController.PowerupBoost == 4)
		{
			return 450;
		}
		else if (GameController.PowerupBoost == 5)
		{
			return 600;
		}
		return 0;
	}
	
	/// <summary>
	/// Unlike the other getters, every level of 4 or more gives 450, levels 2 and 3 both give 250,
	/// and anything below 1 gives 0.
	/// </summary>
	public static int GetMagnetDuration () {
		if (GameController.PowerupMagnet == 1)
		{
			return 100;
		}
		else if (GameController.PowerupMagnet == 2)
		{
			return 250;
		}
		else if (GameController.PowerupMagnet == 3)
		{
			return 250;
		}
		else if (GameController.PowerupMagnet >= 4)
		{
			return 450;
		}
		return 0;
	}
	
	/// <summary>
	/// Reads PlayerData directly instead of GameController and gives two seconds per level, so
	/// level 3 gives 6 and level 5 gives 10; other values give 0.
	/// </summary>
	public static int GetExtraSeconds () {
		if (PlayerData.powerupExtraSeconds == 1)
		{
			return 2;
		}
		else if (PlayerData.powerupExtraSeconds == 2)
		{
			return 4;
		}
		else if (PlayerData.powerupExtraSeconds == 3)
		{
			return 6;
		}
		else if (PlayerData.powerupExtraSeconds == 4)
		{
			return 8;
		}
		else if (PlayerData.powerupExtraSeconds == 5)
		{
			return 10;
		}
		return 0;
	}
}
