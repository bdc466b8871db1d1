/*
 * Runs in-app and coin purchases as a scene-surviving singleton that registers itself with Muneris
 * when the game initialises. For non-premium, non-flappy games it restores purchases once per
 * player and queries package prices. Purchases announce a loading state with a 10-second timeout,
 * and the complete, fail and cancel callbacks end that state. Prices go into PlayerData, and
 * delivered or restored products become coins or unlocked characters through interpretIAPSucceed.
 * Results reach the UI through the static events.
 */
using UnityEngine;
using System.Collections;
using Muneris.VirtualStore;
using System.Collections.Generic;
using Muneris;

public class PurchaseController : MonoBehaviour,
    IMunerisCallback,
    IProductMessageCallback,
    IPurchaseStatusCallback,
    IVirtualStoreCallback
{

#region Singleton

    private static PurchaseController _Instance;

    private void Awake()
    {
        // FindObjectsOfType includes this object, so more than one means a controller already
        // exists. The duplicate destroys itself without subscribing or taking the instance.
        if (FindObjectsOfType(typeof(PurchaseController)).Length > 1)
        {
            Debug.LogWarning("More than 1 PurchaseController?");
            DestroyImmediate(gameObject);
        }
        else
        {
            _Instance = this;
            DontDestroyOnLoad(gameObject);
            GameController.OnGameInit += onGameInit;
        }
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added is a no-op in C#, so this is fine for the
        // destroyed duplicate too.
        GameController.OnGameInit -= onGameInit;
    }

    private void onGameInit()
	{
        // Registered on every game init, before the premium and flappy checks.
        Muneris.Muneris.AddCallback(this);
		if (!GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().isPremium
		    && !GameController.GetInstance().isFlappy)
		{
	        // The restore runs once, guarded by a PlayerData flag that is set before the call. The
	        // price query then runs whether or not the restore ran.
	        if (MunerisController.GetInstance().enabled && !PlayerData.isRestorePopupShown)
	        {
	            PlayerData.isRestorePopupShown = true;
	            VirtualStore.Restore();
	        }	    
	        MunerisController.GetInstance().QueryProductPackages();
		}
    }


    #endregion

    public static PurchaseController GetInstance()
    {
        return _Instance;
    }


    public int[] purchaseAmount;

    /// <summary>
    /// Indexes purchaseAmount directly, so a packNum outside the array throws.
    /// </summary>
    public int getPackage(int packNum){
        return purchaseAmount[packNum];
    }


	#region IVirtualStoreCallback implementation
	public void OnProductsQuery (System.Collections.Generic.List<global::Muneris.VirtualStore.Product> products, global::Muneris.VirtualStore.VirtualStoreException exception)
	{
	}

	public void OnProductPackagesQuery (System.Collections.Generic.List<global::Muneris.VirtualStore.ProductPackage> productPackages, global::Muneris.VirtualStore.VirtualStoreException exception)
	{
	}

	public void OnProductPackagePurchase (ProductPackage productPackage, VirtualStoreException exception)
	{
	}
	public void OnProductPackageRestore (List<ProductPackage> productPackages, VirtualStoreException exception)
	{
	}
	public void OnProductPackageDefer (ProductPackage productPackage, VirtualStoreException exception)
	{
	}	
	#endregion

	public static event System.Action OnPurchaseLoading;
	public static event System.Action OnPurchaseFinished;
	public static event System.Action OnPriceUpdated;
	public static event System.Action<int> OnCreditsReceived;
	public static event System.Action OnFinishPurchaseAllChar;
	public static event System.Action OnPurchasedCharNotEnoughCoins;
	public static event System.Action OnReadyPurchaseChar;
	public static System.Action<string> OnFinishPurchaseChar = null;

	/// <summary>
	/// The loading state and the 10-second timeout start only if something listens to
	/// OnPurchaseLoading. The purchase request is sent either way, and MunerisController skips it
	/// for premium games or when disabled.
	/// </summary>
	public static void PurchaseInAppProduct(string productIndex){
        FlurryController.LogEvent("IAP - Purchase Requested", "Package Name", productIndex);
		if (OnPurchaseLoading != null){
			_Instance.isLoadingStarted = true;
			OnPurchaseLoading();
			_Instance.Invoke("OnWaitingTooLong", 10);
		}
		MunerisController.GetInstance().RequestPurchase(productIndex);
	}

	private bool isLoadingStarted = false;

	/// <summary>
	/// Runs by name 10 seconds after a request. If no complete, fail or cancel callback has cleared
	/// isLoadingStarted by then, it logs a no-response event and ends the loading state.
	/// </summary>
	private void OnWaitingTooLong(){
		if (isLoadingStarted){
			FlurryController.LogEvent("IAP - No Response");
			if (OnPurchaseFinished != null){
				OnPurchaseFinished();
			}
			isLoadingStarted = false;
		}
	}

	#region IMunerisCallback implementation

	public void OnProductPackagesQueryComplete (System.Collections.Generic.List<global::Muneris.VirtualStore.ProductPackage> productPackages)
	{
        Debug.Log("OnProductPackagesQueryComplete");
        foreach (var t_package in productPackages)
        {
            Debug.Log(t_package.Name + ": " + t_package.AppStoreInfo.LocalPriceWithCurrency + ".");
            // Prefers the store's localised price string. If that is null or empty, it stores "USD
            // " followed by the package's own Price, for example "USD 0.99".
            if (t_package.AppStoreInfo.LocalPriceWithCurrency != null && t_package.AppStoreInfo.LocalPriceWithCurrency != string.Empty)
            {
                PlayerData.setPriceById(t_package.PackageId, t_package.AppStoreInfo.LocalPriceWithCurrency);
                Debug.Log("Can Load Price");
            }
            else
            {
                PlayerData.setPriceById(t_package.PackageId, "USD " + t_package.Price);
                Debug.Log("Cannot Load Price, using Envars price: USD" + t_package.Price);
            }
        }
		if (OnPriceUpdated != null){
			OnPriceUpdated();
		}
	}

	public void OnProductPackagesQueryFail (global::Muneris.VirtualStore.VirtualStoreException e)
	{
        Debug.Log("OnProductPackagesQueryFail");
		// Fires the price event on failure too, so listeners refresh with whatever prices
		// PlayerData already holds.
		if (OnPriceUpdated != null){
			OnPriceUpdated();
		}
	}

	public void OnProductsQueryComplete (System.Collections.Generic.List<global::Muneris.VirtualStore.Product> products)
	{
        Debug.Log("OnProductsQueryComplete");
	}

	public void OnProductsQueryFail (global::Muneris.VirtualStore.VirtualStoreException e)
	{
        Debug.Log("OnProductsQueryFail");
	}

	public void OnProductMessageReceive (global::Muneris.VirtualStore.ProductMessage productMessage)
	{
        // Grants only the first bundle of the message. The analytics event also reads bundle 0's
        // ProductId, so a message with no bundles throws.
        interpretIAPSucceed(productMessage);
		LogController.Log("OnProductMessageReceive: " + productMessage.ToString());
        FlurryController.LogEvent("IAP - Product Receive", "Product ID", productMessage.ProductPackageBundles[0].Product.ProductId);
	}

	public void OnProductPurchaseComplete (global::Muneris.VirtualStore.ProductPackage productPackage)
	{
		// Each end callback closes the loading state only if this controller opened one. It also
		// cancels the pending timeout so OnWaitingTooLong cannot fire a second finish.
		if (OnPurchaseFinished != null && isLoadingStarted){
			OnPurchaseFinished();
			isLoadingStarted = false;
			CancelInvoke("OnWaitingTooLong");
		}
		LogController.Log("OnProductPurchaseComplete: " + productPackage.ToString());
        FlurryController.LogEvent("IAP - Purchase Complete", "Package ID", productPackage.PackageId);
	}

	public void OnProductPurchaseFail (global::Muneris.VirtualStore.ProductPackage productPackage, global::Muneris.VirtualStore.VirtualStoreException e)
	{
		if (OnPurchaseFinished != null && isLoadingStarted){
			OnPurchaseFinished();
			isLoadingStarted = false;
			CancelInvoke("OnWaitingTooLong");
		}
        // Shows the failure popup after ending the loading state.
        interpretIAPFailed(productPackage);
		LogController.Log(e.ToString());
		LogController.Log("OnProductPurchaseFail: " + productPackage.ToString());
        FlurryController.LogEvent("IAP - Purchase Fail", "Package ID", productPackage.PackageId);
	}

	public void OnProductPurchaseCancel (global::Muneris.VirtualStore.ProductPackage productPackage)
	{
		if (OnPurchaseFinished != null && isLoadingStarted){
			OnPurchaseFinished();
			isLoadingStarted = false;
			CancelInvoke("OnWaitingTooLong");
		}
		LogController.Log("OnProductPurchaseCancel: " + productPackage.ToString());
        FlurryController.LogEvent("IAP - Purchase Cancel", "Package ID", productPackage.PackageId);
	}

	public void OnProductRestoreComplete (System.Collections.ArrayList productPackages)
	{
		foreach (ProductPackage p in productPackages)
		{
			LogController.Log(p.ToString());
			foreach (ProductPackageBundle bundle in p.ProductPackageBundles){
				LogController.Log("This package is:"+bundle.Product.ProductType.ToString());
				// Compares the product type's name as text, so consumables are skipped and only
				// other types are granted again.
				if(bundle.Product.ProductType.ToString()=="Consumable"){
					LogController.Log(bundle.Product.ProductId+" will not restore");
					continue;
				}
				// Uses the product Name as the key when ProductId is null or empty, the same
				// fallback used when messages are received.
				if (string.IsNullOrEmpty(bundle.Product.ProductId)){
					interpretIAPSucceed(bundle.Product.Name, bundle.Quantity);
				}
				else{
					interpretIAPSucceed(bundle.Product.ProductId, bundle.Quantity);
				}
			}
		}
		LogController.Log("OnProductRestoreComplete: ");
        FlurryController.LogEvent("IAP - Restore Complete");
	}

	public void OnProductRestoreFail (global::Muneris.VirtualStore.VirtualStoreException e)
	{
		LogController.Log("OnProductRestoreFail: " + e);
        FlurryController.LogEvent("IAP - Restore Fail");
	}
	#endregion

    private void interpretIAPSucceed(string productId, int? quantity)
    {
        // "Coins" and "Money" grant the quantity as credits. The quantity must have a value here,
        // because quantity.Value throws when it is null.
        if (productId == "Coins" || productId == "Money")
        {
            var amount = quantity.Value;
            if (OnCreditsReceived != null)
            {
                OnCreditsReceived(amount);
            }
        }
        else if (productId == "AllAnimal")
        {
            LogController.Log("finish purchase character: All");
            // "AllAnimal" unlocks every entry in the shop's preview order, fires the per-character
            // event for each, and then fires the all-characters event once.
            foreach (var t_place in CharacterShopController.GetInstance().previewOrder)
            {
                PlayerData.setCharacterUnlocked(t_place, true);
                if (OnFinishPurchaseChar != null)
                {
                    OnFinishPurchaseChar(t_place);
                }
            }
            if (OnFinishPurchaseAllChar != null)
            {
                OnFinishPurchaseAllChar();
            }
            
        }
        else
        {
            string characterStr = GameCharSceneSetting.GetGameCharSceneSetting().productIdToChar(productId);
            // Product IDs that map to no character are logged and ignored, with no events fired.
            if (characterStr == null)
            {
                LogController.Log("unknown productID");
                return;
            }
            LogController.Log("finish purchase character: " + characterStr);
            PlayerData.setCharacterUnlocked(characterStr, true);
			
            if (OnFinishPurchaseChar != null)
            {
                OnFinishPurchaseChar(characterStr);
            }
            // Fires the all-characters event once the unlocked count reaches the preview order
            // length. For example, with 8 preview entries it fires on the purchase that makes 8
            // unlocked.
            if (PlayerData.numCharactersUnlocked >= CharacterShopController.GetInstance().previewOrder.Length)
            {
                if (OnFinishPurchaseAllChar != null)
                {
                    OnFinishPurchaseAllChar();
                }
            }
        }
    }

    private void interpretIAPSucceed(ProductMessage p)
    {
        if (string.IsNullOrEmpty(p.ProductPackageBundles[0].Product.ProductId))
        {
            interpretIAPSucceed(p.ProductPackageBundles[0].Product.Name, p.ProductPackageBundles[0].Quantity);
        }
        else
        {
            interpretIAPSucceed(p.ProductPackageBundles[0].Product.ProductId, p.ProductPackageBundles[0].Quantity);
        }
    }

    private void interpretIAPSucceed(ProductPackage p)
    {
        foreach (ProductPackageBundle p_bundle in p.ProductPackageBundles)
        {
            if (string.IsNullOrEmpty(p_bundle.Product.ProductId))
            {
                interpretIAPSucceed(p_bundle.Product.Name, p_bundle.Quantity);
                return;
            }
            else
            {
                interpretIAPSucceed(p_bundle.Product.ProductId, p_bundle.Quantity);
            }
        }
    }

    private void interpretIAPFailed(ProductPackage p)
    {
        // The popup only appears when a menu controller exists and the platform is not Amazon. It
        // offers the IAP finish popup during the IAP state and the character finish popup
        // everywhere else.
        if (MenuController.GetInstance() != null &&
            AppConfigController.GetCurrentAppConfig().platform != Platform.Amazon)
        {
            MenuController.ShowPopUP("Purchase Failed.");
            if (GameController.GetInstance().currentGameState == GameController.gameState.IAP)
            {
                PopupController.GetInstance().showPopup(PopupController.PopupType.FinishPurchase);
            }
            else
            {
                PopupController.GetInstance().showPopup(PopupController.PopupType.FinishPurchaseCharacter);
            }
        }
    }

    /// <summary>
    /// Picks a store prefix from the runtime platform, with Android split by the Amazon config, and
    /// appends the index. For example, Android on a non-Amazon config with "pack1" gives:
    /// googleiap: package "pack1
    /// </summary>
    public static string GetPurchaseFlurryEventSuffix(string productIndex){
        string t_store = string.Empty;
        if (Application.platform == RuntimePlatform.Android){
            if (AppConfigController.GetCurrentAppConfig().platform == Platform.Amazon){
                t_store = "amazoniap: package \"";
            }
            else{
                t_store = "googleiap: package \"";
            }
        }else if (Application.platform == RuntimePlatform.IPhonePlayer){
            t_store = "itunesiap: package \"";
        }else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
            t_store = "editoriap: package \"";
        }else{
            t_store = "iap: package \"";
        }

        return t_store + productIndex;
    }
	
	public void purchaseCharacter(string character){
        // Coin characters are paid from PlayerData.currency. Example: with 500 coins and a price
        // of 300, the balance becomes 200 and the character unlocks. Already-unlocked characters
        // cost 0, so they are simply unlocked again and the event fires.
        if (GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character) == CurrencyType.Coins){
		    //if the character can be bought by coins
    		int money = PlayerData.currency;
    		int requireMoney = getRequiredCoinsForPurchase(character);
    		//give out pop up if not enough money
    		if (requireMoney > money){
    			Debug.Log("Not enough money");
                if (OnPurchasedCharNotEnoughCoins != null){
                    OnPurchasedCharNotEnoughCoins();
                }
                FlurryController.LogEvent("Game - Not Enough Coins", "From Character Store Buy Char", character.ToString());
    			return;
    		}
    		//minus the money required
    		PlayerData.currency -= requireMoney;
    		// change playerdata
    		PlayerData.setCharacterUnlocked(character, true);

			// calls event saying that character has been buy
			if (OnFinishPurchaseChar != null)
			{
				OnFinishPurchaseChar(character);
			}
        }else if (GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character) == CurrencyType.IAP){
            //if character can be bought by IAP
            string purchaseIndex = GameCharSceneSetting.GetGameCharSceneSetting().getPurchaseCharIAPIndex(character);
            //give out the purchase code
            if (!string.IsNullOrEmpty(purchaseIndex)){
                if (OnReadyPurchaseChar != null){
                    OnReadyPurchaseChar();
                }
                string t_packageId = GameCharSceneSetting.GetGameCharSceneSetting().charToPackageId(character);
                if (!string.IsNullOrEmpty(t_packageId)){
                    PurchaseInAppProduct(t_packageId);
                }
            }
        }
	}
	
	public int getRequiredCoinsForPurchase(string character)
	{
		//if the character is unlocked
    	if (PlayerData.getCharacterUnlocked(character))
		{
			//cost nothing
			return 0;
		}
		//return the required price
		return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(character);
	}
	
	/// <summary>
	/// Returns null for an unlocked character, otherwise the IAP price from the scene settings.
	/// </summary>
	public string getRequiredIAPForPurchase(string character)
	{
		//if the character is unlocked
		if (PlayerData.getCharacterUnlocked(character))
		{
			//cost nothing
			return null;
		}
		//return the required price
		return GameCharSceneSetting.GetGameCharSceneSetting().getCharIAPPricing(character);
	}

}
