/*
 * Drives one character-shop upgrade button for the helmet, boots or shield chosen by utilityType.
 * Levels, equip flags and coins live in PlayerData. upgradeItem spends coins and raises the level,
 * and equipItem toggles the equip flag. Each change refreshes the labels and sprites and raises a
 * static event. The info-panel toggle state is static, so every instance shares it.
 */
using UnityEngine;
using System;

public class UpgradeBtnController : MonoBehaviour {
	public enum UtilityType{Helmet = 0,Boots,Shield}
	public UtilityType utilityType;
	public UILabel uiLabel_ItemName, uiLabel_ItemLv, uiLabel_ItemOnOff, uiLabel_ItemPrice;
	public UILabel uiLabel_InfoDesc,uiLabel_infoTitle;
	public UISlicedSprite uis_ItemOnOff, uis_itemIcon, uis_upgradeIcon, uis_coinsIcon, uis_InfoIcon;

	public static event Action<UtilityType> OnUtilUpgraded;
	public static event Action<UtilityType,bool> OnUtilEquiped;
	public static event Action OnPurchaseUpgradeNotEnoughCoins;
	
	private static bool _openedInfoDesc = false;
	private string itemOnBtnName = "UI_button_h_on", itemOffBtnName = "UI_button_h_off";
	private string infoDescOn = "UI_button_n_on", infoDescOff = "UI_button_n_off";
	/// <summary>
	/// Indexed by level. Its length sets the cap, which is Length - 1, and entries after index 0
	/// are appended to a character prefix.
	/// </summary>
	public string[] itemIconName;
	public CharacterShopController characterShopController;
	public UISlicedSprite infoDescBox;
	public BoxCollider infoCancelBox;

	private UILocalizeWithFont _UILocalizeWithFont_itemOnOff,_UILocalizeWithFont_infoDesc;
	private void initLocalize(){
	}
	/**
	 * call by character store on view enable
	 **/
	public void initUpgradeBtn(){
		equip(isEquipped());
		setDescription();
		enableInfoDesc(false);
	}
	
	public void upgradeItem(){

		int _charCoins = PlayerData.currency;
		int _reqCoins = getRequiredCoinsForUpgrade();		
		// Coins are checked before anything changes. When they fall short, the event fires, an
		// analytics event logs the character and the type with its level, and nothing is spent.
		if(_reqCoins > _charCoins){
			Debug.Log("Not enough money");

			if(OnPurchaseUpgradeNotEnoughCoins != null)
				OnPurchaseUpgradeNotEnoughCoins();

			FlurryController.LogEvent("Game - Not Enough Coins","From Character Store Upgrade " + characterShopController.getCurrentPlayerCharacter(), utilityType.ToString()+"_"+getCurrentItemLv());
			return;
		}
		PlayerData.currency -= _reqCoins;
		
		Upgrade();
		
	}
	private void Upgrade(){
		//reach max lv
		if(getCurrentItemLv() >= itemIconName.Length - 1){
			return;
		}
		if(utilityType == UtilityType.Boots){
			PlayerData.utilsBoots++;
			FlurryController.LogEvent("Character - Upgrade", utilityType.ToString(), PlayerData.utilsBoots.ToString());
		}
		if(utilityType == UtilityType.Helmet){
			PlayerData.utilsHelmet++;
			FlurryController.LogEvent("Character - Upgrade", utilityType.ToString(), PlayerData.utilsHelmet.ToString());
		}
		if(utilityType == UtilityType.Shield){
			PlayerData.utilsShield++;
			FlurryController.LogEvent("Character - Upgrade", utilityType.ToString(), PlayerData.utilsShield.ToString());
		}
		
		//Refresh View => Lv,ItemIcon,Price 
		setDescription();
		
		// Listeners are told after the labels refresh, and then the On/Off label is resynced from
		// PlayerData.
		if(OnUtilUpgraded != null)
			OnUtilUpgraded(utilityType);

		updateEquipItem();
	}
	private int getRequiredCoinsForUpgrade(){
		// Price of the next level by current level: 0 costs 100, 1 to 3 cost 200, 4 costs 400, and
		// any other level gives 0.
		if(getCurrentItemLv() == 0) return 100;
		if(getCurrentItemLv() == 1) return 200;
		if(getCurrentItemLv() == 2) return 200;
		if(getCurrentItemLv() == 3) return 200;
		if(getCurrentItemLv() == 4) return 400;
		return 0;
	}
	private int getCurrentItemLv(){
		int _lv = 0;
		if(utilityType == UtilityType.Boots){
			_lv = PlayerData.utilsBoots;
		}else if(utilityType == UtilityType.Shield){
			_lv = PlayerData.utilsShield;
		}else if(utilityType == UtilityType.Helmet){
			_lv = PlayerData.utilsHelmet;
		}
		return _lv;
	}
	private void setDescription(){
		string _itemName = string.Empty;
		switch (utilityType) {
		case UtilityType.Boots:
			_itemName = "Boots";
			// The level shows two digits, so 3 reads "Lv 03".
			uiLabel_ItemLv.text = "Lv " + PlayerData.utilsBoots.ToString("d2");
			break;
		case UtilityType.Helmet:
			_itemName = "Helmet";
			uiLabel_ItemLv.text = "Lv " + PlayerData.utilsHelmet.ToString("d2");
			break;
		case UtilityType.Shield:
			_itemName = "Shield";
			uiLabel_ItemLv.text = "Lv " + PlayerData.utilsShield.ToString("d2");			
			break;
		}
		// Level 0 shows the bare first icon name. Higher levels add the character prefix, so
		// "panda" at level 2 uses "Panda_" plus itemIconName[2].
		if(getCurrentItemLv() == 0){
			uiLabel_ItemName.enabled = false;
			uis_itemIcon.enabled = true;
			uis_itemIcon.spriteName = itemIconName[0];
		}else{
			uiLabel_ItemName.enabled = false;
			uis_itemIcon.enabled = true;
			uis_itemIcon.spriteName = getItemIconName() + itemIconName[getCurrentItemLv()];
		}
		
		if(getCurrentItemLv() >= itemIconName.Length - 1){
			uiLabel_ItemPrice.text = "Max Lv";
			uis_upgradeIcon.enabled = false;
			uis_coinsIcon.enabled = false;
		}else{
			// The price gets thousands separators, so 1200 reads "1,200". At the cap, "Max Lv"
			// replaces it and the coin icons are hidden.
			uiLabel_ItemPrice.text = getRequiredCoinsForUpgrade().ToString("#,##0");
			uis_upgradeIcon.enabled = true;
			uis_coinsIcon.enabled = true;			
		}
	}
	private string getItemIconName(){
		string _name = string.Empty;
		// A character not listed here gives an empty prefix, leaving just the icon entry.
		switch(characterShopController.getCurrentPlayerCharacter()){
		case "panda":
			_name = "Panda_";
			break;
		case "penguin":
			_name = "Penguin_";
			break;
		case "lizard":
			_name = "Lizard_";
			break;
		case "hamster":
			_name = "Hamster_";
			break;
		case "rabbit":
			_name = "Rabbit_";
			break;
		case "penguin_xmas":
			_name = "Penguin_Xmas_";
			break;
		case "AstroBoy":
			_name = "atom_";
			break;
		case "Uran":
			_name = "uran_";
			break;
		}
		return _name;
	}
	/// <summary>
	/// Reads the stored flag and redraws the On/Off state without writing it or raising
	/// OnUtilEquiped, unlike equip.
	/// </summary>
	public void updateEquipItem(){
		bool _isEquiped = false;
		if(utilityType == UtilityType.Boots){
			_isEquiped = PlayerData.isUtilsBootsEquipied;
		}
		if(utilityType == UtilityType.Helmet){
			_isEquiped = PlayerData.isUtilsHelmetEquipied;
		}
		if(utilityType == UtilityType.Shield){
			_isEquiped = PlayerData.isUtilsShieldEquipied;
		}
		//ItemOnOff Div
		uis_ItemOnOff.spriteName = _isEquiped ? itemOnBtnName : itemOffBtnName;
		
		initLocalize();
		
		Localization localization = Localization.instance;
		uiLabel_ItemOnOff.text = localization.Get(_isEquiped ? "On" : "Off");
	}
	public void equipItem(){
		
		// An item at level 0 cannot be equipped; the analytics event logs the state being switched
		// to.
		if(getCurrentItemLv() == 0) return;
		
		FlurryController.LogEvent("Character - Equip", (!isEquipped()).ToString(), utilityType.ToString());
		equip(!isEquipped());
	}
	
	/// <summary>
	/// Writes the flag for this type, redraws the On/Off sprite and label, then raises
	/// OnUtilEquiped. initUpgradeBtn passes isEquipped(), so a level-0 item has its stored flag
	/// cleared there.
	/// </summary>
	private void equip(bool equipped){
		
		if(utilityType == UtilityType.Boots){
			PlayerData.isUtilsBootsEquipied = equipped;
		}
		if(utilityType == UtilityType.Helmet){
			PlayerData.isUtilsHelmetEquipied = equipped;
		}
		if(utilityType == UtilityType.Shield){
			PlayerData.isUtilsShieldEquipied = equipped;
		}
		
		uis_ItemOnOff.spriteName = equipped ? itemOnBtnName : itemOffBtnName;
		
		initLocalize();
		Localization localization = Localization.instance;
		uiLabel_ItemOnOff.text = localization.Get(equipped ? "On" : "Off");
		
		
		if(OnUtilEquiped != null)
			OnUtilEquiped(utilityType, equipped);
	}
	
	private bool isEquipped(){
		// Level 0 reports unequipped, whatever the stored flag says.
		if(getCurrentItemLv() == 0) return false;
		
		if(utilityType == UtilityType.Boots)
			return PlayerData.isUtilsBootsEquipied;
		if(utilityType == UtilityType.Helmet)
			return PlayerData.isUtilsHelmetEquipied;
		if(utilityType == UtilityType.Shield)
			return PlayerData.isUtilsShieldEquipied;
		
		return false;
	}
	
	public void showInfoDesc(){

		// Toggles from the static flag, which any instance may have set.
		enableInfoDesc(!_openedInfoDesc);
	}
	/// <summary>
	/// Shows or hides the backdrop, text, title and the collider used to dismiss it, and swaps the
	/// info icon. Opening also loads the localized description and adds a TypewriterEffect at 60
	/// characters per second to type it out.
	/// </summary>
	private void enableInfoDesc(bool enable){
		_openedInfoDesc = enable;
		//bg
		infoDescBox.enabled = enable;
		//info
		uiLabel_InfoDesc.enabled = enable;
		uiLabel_infoTitle.enabled = enable;
		//cancel box
		infoCancelBox.enabled = enable;
		uis_InfoIcon.spriteName = _openedInfoDesc ? infoDescOn : infoDescOff;
		if(enable){
			Localization localization = Localization.instance;
			uiLabel_InfoDesc.text = localization.Get(getInfoDescMsgKey());
			TypewriterEffect typewriter =  uiLabel_InfoDesc.gameObject.AddComponent<TypewriterEffect>();
			typewriter.charsPerSecond = 60;

		}
	}
	/// <summary>
	/// Localization keys for each type's description.
	/// </summary>
	private string getInfoDescMsgKey(){
		string _msg = string.Empty;
		switch(utilityType){
		case UtilityType.Boots:
			_msg = "shoe_desc";
			break;
		case UtilityType.Helmet:
			_msg = "hat_desc";
			break;
		case UtilityType.Shield:
			_msg = "shield_desc";
			break;
		}
		return _msg;
		
	}
	
	
}
