/*
 * Shows the price of the character on display and starts its purchase on click.
 * CharacterShopController calls updatePriceBtn on each character switch, which points the button
 * at that type and either hides it once the character is unlocked or shows a coin or in-app price.
 * When PurchaseController reports a finished purchase, the button refreshes itself and raises
 * OnPurchasedChar, and the shop then makes the bought character current.
 */
using UnityEngine;

public class StoreCharacter : MonoBehaviour {
    public static event System.Action OnPurchasedChar;

    public string character;
    public UILabel costLabel;
    public UILabel iapLabel;
    public UISprite uis_coinIcon;

    private string purchasingItemName;

    public AudioClip audioChing;
    public AudioClip audioActivate;

    public string activateAudioName = "error";
    public string chingAudioName = "ui_purchase";

    private void Awake() {
        addListener();
    }

    private void Start() {
        audioChing = AudioContainer.getAudioClip(chingAudioName);
        audioActivate = AudioContainer.getAudioClip(activateAudioName);
		
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
        
    }

    private void addListener() {
        PurchaseController.OnFinishPurchaseChar += onFinishedPurchaseChar;
    }

    private void removeListener() {
        PurchaseController.OnFinishPurchaseChar -= onFinishedPurchaseChar;
    }

    private void OnDestroy() {
        removeListener();
    }

    /// <summary>
    /// Any finished purchase refreshes the button, whatever item name arrives.
    /// </summary>
    private void onFinishedPurchaseChar(string itemName) {
        finishPurchasing();
    }

    private void OnClick() {
        PurchaseController.GetInstance().purchaseCharacter(character);
    }

    private void finishPurchasing() {
        // The button is refreshed before the event is raised, so it already reflects the purchase
        // when listeners run.
        updatePriceBtn(character);
        if (OnPurchasedChar != null)
            OnPurchasedChar();
    }

    /// <summary>
    /// Also retargets the button to charType, so a later click buys the character now shown.
    /// </summary>
    public void updatePriceBtn(string charType)  {
        character = charType;
        // An unlocked character hides this button and its children; otherwise the currency type
        // picks the labels. Coins show the cost label and icon with the required coin count, while
        // in-app shows the price string looked up by index. Any other currency type leaves the
        // labels as they were.
        if (PlayerData.getCharacterUnlocked(character)) {
            gameObject.SetActiveRecursively(false);
        } else {
            gameObject.SetActiveRecursively(true);
            if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(charType) == CurrencyType.Coins) {
                costLabel.enabled = true;
                if(uis_coinIcon != null)
                    uis_coinIcon.enabled = true;
                if (iapLabel != null)
                    iapLabel.enabled = false;
                costLabel.text = PurchaseController.GetInstance().getRequiredCoinsForPurchase(character).ToString("#,##0");
            }else if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(charType) == CurrencyType.IAP) {
                costLabel.enabled = false;
                if (uis_coinIcon != null)
                    uis_coinIcon.enabled = false;
                if (iapLabel != null) {
                    iapLabel.enabled = true;
                    iapLabel.text = PlayerData.getPriceById(GameCharSceneSetting.GetGameCharSceneSetting().getPurchaseCharIAPIndex(character));
                }
            }
        }
    }
}
