/*
 * Shows one popup at a time by disabling the UI camera of the screen underneath and activating the
 * popup object. closePopup reverses both using the remembered currentPopup. Each type maps
 * separately to a camera and to an object, and either may be null. The two unlock popups are
 * throttled by counters, so most requests are skipped, and the quit popup gets its dialog text and
 * button targets filled before it is shown.
 */
using UnityEngine;
using System;
using GalrorixExtensions;

public class PopupController : MonoBehaviour
{
    private static PopupController _Instance;

    public enum PopupType : int
    {
        None = 0,
        UnlockCharacter = 1,
        UnlockAllCharacter = 2,
        QuitGame = 3,
        FinishPurchase = 4,
        FinishPurchaseCharacter = 5,
		SocialPost = 6,
    }

    public GameObject ui_unlock_char;
    public GameObject ui_unlock_all_char;
    public GameObject ui_quit_game;
    public GameObject ui_add_coin;

    public UICamera ui_gameover_cam;
    public UICamera ui_char_store_cam;
    public UICamera ui_title_cam;
    public UICamera ui_iap_cam;
    public UICamera ui_notenoughcoin_cam;
    public PopupType currentPopup;

    /// <summary>
    /// Starting at 99 lets the first request pass the check in showPopup whenever the threshold is
    /// 99 or less.
    /// </summary>
    private int unlockAllCounter = 99;
    private int unlockCharacterCounter = 99;

    void Awake()
    {
        _Instance = this;
    }

    public static PopupController GetInstance() {
        return _Instance;
    }
    
    /// <summary>
    /// FinishPurchase and FinishPurchaseCharacter have no object here, so showing them only
    /// disables a camera.
    /// </summary>
    public GameObject getObjectFromType(PopupType ptype){
        switch (ptype){
        case PopupType.UnlockCharacter:
            return ui_unlock_char;
        case PopupType.UnlockAllCharacter:
            return ui_unlock_all_char;
        case PopupType.QuitGame:
            return ui_quit_game;
        case PopupType.SocialPost:
            return ui_add_coin;
        default:
            break;
        }
        return null;
    }

    /// <summary>
    /// Returns the camera of the screen behind the popup. None and unlisted types give null.
    /// </summary>
    public UICamera getUICameraFromType(PopupType ptype){
        switch (ptype) {
        case PopupType.UnlockAllCharacter:
            return ui_char_store_cam;
        case PopupType.UnlockCharacter:
        case PopupType.SocialPost:
            return ui_gameover_cam;
        case PopupType.QuitGame:
            return ui_title_cam;
        case PopupType.FinishPurchase:
            return ui_iap_cam;
        case PopupType.FinishPurchaseCharacter:
            return ui_char_store_cam;
        default:
            break;
        }
        return null;
    }

    public void showPopup(PopupType ptype){
        switch (ptype){
        case PopupType.UnlockCharacter:
            // After a popup shows, the counter restarts at 0 and the next n+1 requests are
            // skipped, where n is numCharactersUnlocked. With 2 unlocked, calls at counters 0, 1
            // and 2 return early and the fourth call shows.
            if (unlockCharacterCounter < PlayerData.numCharactersUnlocked + 1) {
                ++unlockCharacterCounter;
                return;
            } else {
                unlockCharacterCounter = 0;
            }
            FlurryController.LogEvent("Character - Buy Character Popup Shown");
            break;
        case PopupType.UnlockAllCharacter:
            // Same throttle with threshold 2n+1: with 2 unlocked, five requests are skipped before
            // the next one shows.
            if (unlockAllCounter < PlayerData.numCharactersUnlocked*2 + 1) {
                ++unlockAllCounter;
                return;
            } else {
                unlockAllCounter = 0;
            }
            FlurryController.LogEvent("Character - AllCharacter Popup Shown");
            break;
        case PopupType.QuitGame:
            // DateTime.Parse throws if the stored first-login date does not parse. An elapsed time
            // above 0 and below 177280 seconds selects quitAppDesc1; anything else, including a
            // future date, selects quitAppDesc2.
            float secondsSinceFirstLogin = (float)(TimeManager.GetCurrentDateTime() - DateTime.Parse(PlayerData.firstTimeLoginDate)).TotalSeconds;
            if (secondsSinceFirstLogin > 0 && secondsSinceFirstLogin < 177280f)
            {
                showQuitDialog(AppConfigController.GetCurrentAppConfig().quitAppDesc1, AppConfigController.GetCurrentAppConfig().quitAppConfirmText, AppConfigController.GetCurrentAppConfig().quitAppCancelText);
            }
            else
            {
                showQuitDialog(AppConfigController.GetCurrentAppConfig().quitAppDesc2, AppConfigController.GetCurrentAppConfig().quitAppConfirmText, AppConfigController.GetCurrentAppConfig().quitAppCancelText);
            }
            break;
        case PopupType.SocialPost:
                break;
        default:
            break;
        }

        // Throttled requests have already returned, so currentPopup only changes when a popup is
        // really shown. Showing another popup replaces it, so closePopup undoes only the latest
        // one.
        currentPopup = ptype;

        if (getUICameraFromType(ptype) != null){
            getUICameraFromType(ptype).enabled = false;
        }

        if (getObjectFromType(ptype) != null){
            getObjectFromType(ptype).SetActive(true);
        }
    }

    /// <summary>
    /// Undoes showPopup for currentPopup and then resets it to None, so a second call finds nothing
    /// to undo.
    /// </summary>
    public void closePopup(){
        if (getUICameraFromType(_Instance.currentPopup) != null){
            getUICameraFromType(_Instance.currentPopup).enabled = true;
        }

        if (getObjectFromType(_Instance.currentPopup) != null){
            getObjectFromType(_Instance.currentPopup).SetActive(false);
        }

        currentPopup = PopupType.None;
    }

    /// <summary>
    /// Only fills labels and wires the buttons; showPopup activates ui_quit_game afterwards. Yes
    /// sends onAndroidQuit to GameController's object, and cancel calls closePopup here.
    /// </summary>
    private void showQuitDialog(string desc, string yes, string cancel)
    {
        UIYesCancel uiCompo = ui_quit_game.GetComponent<UIYesCancel>();

        uiCompo.uiLabel_YesCancel_desc.text = Localization.Localize(desc);
        uiCompo.uiLabel_Yes.text = Localization.Localize(yes);
        uiCompo.uiLabel_No.text = Localization.Localize(cancel);

        uiCompo.yesButton.eventReceiver = GameController.GetInstance().gameObject;
        uiCompo.yesButton.callWhenFinished = "onAndroidQuit";

        uiCompo.cancelButton.eventReceiver = _Instance.gameObject;
        uiCompo.cancelButton.callWhenFinished = "closePopup";
    }
}
