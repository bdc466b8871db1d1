/*
 * Store button that plays a click sound, then either opens the offers screen through
 * MunerisController for the Free type or starts an in-app purchase of the package ID mapped from
 * its type. Its price label refreshes whenever PurchaseController reports updated prices.
 */
using UnityEngine;

public class IAPBtn : MonoBehaviour {
	
	public IAPType iapType;
	public UILabel priceLabel;
	public string chingAudioName = "generic";
	public string activeAudioName = "mission";
	
	private AudioClip audioChing;
	private AudioClip audioActivate;
	
	
	void Awake() {
		// Subscribed in Awake and removed in OnDestroy, so a disabled button still receives price
		// updates.
		PurchaseController.OnPriceUpdated += onPriceUpdated;
	}
	
	void OnDestroy() {
		PurchaseController.OnPriceUpdated -= onPriceUpdated;
	}
	
	public void onPriceUpdated() {
		if(priceLabel != null) {
			// Free and unmatched types map to an empty package ID, which is then passed to
			// getPriceById.
			priceLabel.text = PlayerData.getPriceById( getPackageString() );
		}
	}
	
	private void OnEnable() {
		// Clips and volume are fetched again on each enable, so a volume change applies the next
		// time the button is enabled.
		audioChing = AudioContainer.getAudioClip(chingAudioName);
		audioActivate = AudioContainer.getAudioClip(activeAudioName);

		this.gameObject.audio.volume = PlayerData.settingsSoundVolume;
	}

	private void OnClick()
	{
		audio.clip = audioChing;
		if(audio.clip != null) {audio.Play();}

		purchaseItem();
	}
	
	private void purchaseItem() {
		if(iapType == IAPType.Free) {
			MunerisController.GetInstance().ShowOffers();
		} else {
			PurchaseController.PurchaseInAppProduct(getPackageString());
		}
	}
	
	/// <summary>
	/// Maps Pack1 to Pack5 to coinPack1 to coinPack5 and AllCharacter to fullPack; Free falls
	/// through to the empty default.
	/// </summary>
	private string getPackageString() {
		switch(iapType) {
			case IAPType.Pack1 : return "coinPack1";
			case IAPType.Pack2 : return "coinPack2";
			case IAPType.Pack3 : return "coinPack3";
			case IAPType.Pack4 : return "coinPack4";
			case IAPType.Pack5 : return "coinPack5";
			case IAPType.AllCharacter : return "fullPack";
			default : return string.Empty;
		}
	}

	public enum IAPType {Pack1, Pack2, Pack3, Pack4, Pack5, Free, AllCharacter}
}
