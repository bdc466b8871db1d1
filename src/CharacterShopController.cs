/*
 * Drives the character shop screen, showing one character at a time from a configured preview
 * order. It keeps the camera, lock icon, price, page text, coins and upgrade panel in step with
 * that character, and opens or closes as the game state changes. Awake builds the lookup from
 * character type to scene data and subscribes to upgrade, purchase and game-state events, and
 * OnDestroy removes those subscriptions. switchCharacter sets the selected type and the active
 * PlayerController, and updateShopPageInfo then refreshes every widget from them. Two flags
 * remember a trip to a purchase dialog, and a first visit runs a paged tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterShopController : MonoBehaviour {
    [System.Serializable]
    public class CharacterData {
        public string charType;
        public PlayerController playerController;
        public Transform camFocusPoint;
        public Transform camFocusPoint_upgrade;
    }

    public GameController gameController;
    public CameraController cameraController;
    public GameObject root_UI;
    public GameObject root_objects;
    public GameObject tutor_UI;
    public Camera tutor_Cam;
    
    /// <summary>
    /// Character types in paging order; the paging buttons, page text and next/previous stepping
    /// all index into this array.
    /// </summary>
    public string[] previewOrder;
    public CharacterData[] storeCharacterData;
    /// <summary>
    /// Built in Awake from storeCharacterData keyed by charType; a duplicate charType keeps the
    /// later entry because the indexer overwrites.
    /// </summary>
    private Dictionary<string, CharacterData> _characterData;

    /// <summary>
    /// Model of the character on display; only switchCharacter sets it, so the handlers that use it
    /// rely on a character having been shown first.
    /// </summary>
    private PlayerController _playerController;

    /// <summary>
    /// Type on display, which may be locked; PlayerData.currentCharacter follows it only when the
    /// shown character is unlocked.
    /// </summary>
    private string _currentSelectedCharType;

    public StoreCharacter storeCharacter;
    public UILabel uiLabel_CharcterPage;
    public UILabel uiLabel_OwnedCoins;

    public UILabel uiLabel_upgrade;
    public UISlicedSprite uis_upgrade;
    public UISlicedSprite uis_lockCharacter;
    public UpgradeBtnController[] upgradeBtnController;
    public CharacterStoreUpgradeBtn characterStoreUpgradeBtn;

    public UISlicedSprite nextBtn;
    public UISlicedSprite previousBtn;

    public BoxCollider nextBtnColl;
    public BoxCollider previousBtnColl;

    public GameObject upGradeBtn;
    public GameObject goBtn;

    /// <summary>
    /// True while the upgrade panel is open; enableUpgradePanel forces it false for a locked
    /// character.
    /// </summary>
    private bool _isInUpgradePanel;

    public Camera ui_Camera;
    public UICamera ui_CameraDetector;

    /// <summary>
    /// Set when a purchase dialog opens from the shop; the next enableShop(true) reopens on
    /// _currentSelectedCharType instead of the saved character, then clears it.
    /// </summary>
    private bool _isBackFromPurchasePage;
    /// <summary>
    /// Copy of _isInUpgradePanel taken when the dialog opened, so enableShop can reopen the upgrade
    /// panel on return.
    /// </summary>
    private bool _isBackFromPurchaseWithUpgradePage;
    
    [System.Serializable]
    public class CharacterStoreTutorData {
        public GameObject characterTutorPage;
        public Transform characterShadowStart;
        public Transform characterShadowEnd;
        public TweenTransform tt_tutor;
    }

    public bool inTutorial;
    public CharacterStoreTutorData[] characterStoreTutorData;
    /// <summary>
    /// Index into characterStoreTutorData; enableShop resets it to 0 on a first visit and
    /// clickedTutorNextPage advances it.
    /// </summary>
    int _currentTutorPage;
    public TweenTransform tt_shadowPage;

    /// <summary>
    /// Applied to the upgrade label and sprite: mid grey for a locked character, plain white for an
    /// unlocked one.
    /// </summary>
    private Color _lockedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    private Color _unlockedColor = new Color(1f, 1f, 1f, 1f);
     
    public GameObject infoDisplay;
    public UILabel infoLabel;
    public GameObject infoBtn;
    public bool isDisplay = false;
    
    private static CharacterShopController _instance;
    /// <summary>
    /// Returns the instance that ran Awake last; before any Awake it logs an error and returns
    /// null.
    /// </summary>
    public static CharacterShopController GetInstance() {
        if (_instance == null) {
            Debug.LogError("CharacterShopController uninitialized");
        }
        return _instance;
    }
    private void Awake() {
        _instance = this;
        _characterData = new Dictionary<string, CharacterData>();
        foreach(CharacterData charData in storeCharacterData) {
            _characterData[charData.charType] = charData;
        }
        // Subscriptions last from Awake to OnDestroy, so the handlers run even while the shop
        // roots are inactive.
        addListeners();
    }

    private void OnDestroy() {
        removeListeners();
    }

    private void addListeners() {
        UpgradeBtnController.OnUtilUpgraded += onUtilUpgraded;
        UpgradeBtnController.OnUtilEquiped += onUtilEquiped;
        StoreCharacter.OnPurchasedChar += onPurchasedChar;
        PurchaseController.OnReadyPurchaseChar += onReadyPurchaseChar;
        GameController.OnInPurchaseDialog += onInPurchaseDialog;
        GameController.OnInPurchaseDialogFromCharStore += onInPurchaseDialogFromStore;
        GameController.OnGameStateChanged += onGameStateChanged;
    }

    private void removeListeners() {
        UpgradeBtnController.OnUtilUpgraded -= onUtilUpgraded;
        UpgradeBtnController.OnUtilEquiped -= onUtilEquiped;
        StoreCharacter.OnPurchasedChar -= onPurchasedChar;
        PurchaseController.OnReadyPurchaseChar -= onReadyPurchaseChar;
        GameController.OnInPurchaseDialog -= onInPurchaseDialog;
        GameController.OnInPurchaseDialogFromCharStore -= onInPurchaseDialogFromStore;
        GameController.OnGameStateChanged -= onGameStateChanged;
    }

    /// <summary>
    /// Any change to a state other than characterStore closes the shop, including changes between
    /// two other states.
    /// </summary>
    private void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState) {
        if (newState == GameController.gameState.characterStore) {
            enableShop(true);
        } else {
            enableShop(false);
        }
    }

    /// <summary>
    /// The model's gear follows the upgrade only while the shop is open, but the coin label is
    /// refreshed in any state.
    /// </summary>
    private void onUtilUpgraded(UpgradeBtnController.UtilityType utilityType) {
        if (gameController.currentGameState == GameController.gameState.characterStore) {
            enableUtil(utilityType, true);
        }
        updateOwnedCoin();
    }

    private void onUtilEquiped(UpgradeBtnController.UtilityType utilityType, bool isEquiped) {
        if (gameController.currentGameState == GameController.gameState.characterStore) {
            enableUtil(utilityType, isEquiped);
        }
    }

    private void OnApplicationPause(bool pauseStatus) {
    }

    /// <summary>
    /// Marks the next opening as a return from a purchase page without recording the upgrade panel
    /// state.
    /// </summary>
    private void onReadyPurchaseChar() {
        _isBackFromPurchasePage = true;
    }

    /// <summary>
    /// Makes the shown character current, plays its activation then idle animation, and refreshes
    /// every widget for its new state.
    /// </summary>
    private void onPurchasedChar() {
        Debug.Log("current selected Char Type after purchase: " + _currentSelectedCharType);
        PlayerData.currentCharacter = _currentSelectedCharType;
        Debug.Log("Player data using current Charactor: " + PlayerData.currentCharacter);
        _playerController.playRandomAnimation(_playerController.clipsActivated);
        _playerController.playRandomAnimationQueued(_playerController.clipsIdle);
        updateShopPageInfo();
    }

    /// <summary>
    /// Only dialogs opened in the characterStore state record the return;
    /// onInPurchaseDialogFromStore records it whatever the state.
    /// </summary>
    private void onInPurchaseDialog(GameController.gameState gs) {
        if (gs == GameController.gameState.characterStore) {
            Debug.Log("On purchase dialog");
            _isBackFromPurchasePage = true;
            _isBackFromPurchaseWithUpgradePage = _isInUpgradePanel;
        }
    }

    private void onInPurchaseDialogFromStore() {
        Debug.Log("On purchase dialog from store");
        _isBackFromPurchasePage = true;
        _isBackFromPurchaseWithUpgradePage = _isInUpgradePanel;
    }

    /// <summary>
    /// Writes the equipped flag to PlayerData and toggles the matching gear on the shown model; any
    /// other utility type changes no gear.
    /// </summary>
    private void enableUtil(UpgradeBtnController.UtilityType utilityType, bool enable) {
        switch(utilityType) {
            case UpgradeBtnController.UtilityType.Helmet:
                PlayerData.isUtilsHelmetEquipied = enable;
                _playerController.enableHelmet(enable);
                break;
            case UpgradeBtnController.UtilityType.Boots:
                PlayerData.isUtilsBootsEquipied = enable;
                _playerController.enableBoots(enable);
                break;
            case UpgradeBtnController.UtilityType.Shield:
                PlayerData.isUtilsShieldEquipied = enable;
                _playerController.enableShield(enable);
                break;
        }
        //if enable the animation of activation.
        if (enable) {
            _playerController.playRandomAnimation(_playerController.clipsActivated);
            _playerController.playRandomAnimationQueued(_playerController.clipsIdle);
        }
    }

    /// <summary>
    /// Steps forward and wraps from the last type to the first: with order [a, b, c] and c shown,
    /// it switches to a. If the shown type is not in previewOrder, nothing happens.
    /// </summary>
    public void switchToNextCharacter() {
        for(int i = 0; i < previewOrder.Length; i++) {
            if (_currentSelectedCharType == previewOrder[i]) {
                if(i == previewOrder.Length - 1) {
                    switchCharacter(previewOrder[0]);
                } else {
                    switchCharacter(previewOrder[i+1]);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Steps back and wraps from the first type to the last: with order [a, b, c] and a shown, it
    /// switches to c.
    /// </summary>
    public void switchToPreviousCharacter() {
        for(int i = 0; i < previewOrder.Length; i++) {
            if (_currentSelectedCharType == previewOrder[i]) {
                if (i == 0) {
                    switchCharacter(previewOrder[previewOrder.Length - 1]);
                } else {
                    switchCharacter(previewOrder[i - 1]);
                }
                break;
            }
        }
    }

    /// <summary>
    /// The dictionary indexer throws if _currentSelectedCharType is not a registered key, so a
    /// registered character must already be shown.
    /// </summary>
    public void toUpgradeMode() {
        cameraController.camMode = CameraController.cameraMode.characterStore_upgrade;
        cameraController.targetTransform = _characterData[_currentSelectedCharType].camFocusPoint_upgrade;
    }

    public void toNormalMode() {
        cameraController.camMode = CameraController.cameraMode.characterStore;
        cameraController.targetTransform = _characterData[_currentSelectedCharType].camFocusPoint;
    }

    /// <summary>
    /// Opening picks the character: after a purchase dialog it keeps the one already shown,
    /// otherwise it takes a pending nextCharacter (except on a first visit) or the current
    /// character. Closing stops the tutorial only on a first visit, folds the upgrade panel and
    /// hides both roots.
    /// </summary>
    public void enableShop(bool enable) {
        if (enable) {
            CancelInvoke("closeShop");
            ui_Camera.enabled = true;
            root_objects.SetActive(true);
            root_UI.SetActive(true);
            // Provisional; switchCharacter then calls updateGoBtn, which also requires the
            // character to be unlocked.
            goBtn.SetActive(gameController.isRestartingGame);

            if (!_isBackFromPurchasePage) {
                if (PlayerData.nextCharacter != string.Empty && !PlayerData.isFirstTimeInCharStore) {
                    switchCharacter(PlayerData.nextCharacter);
                    // Consumed once, so later openings fall back to currentCharacter.
                    PlayerData.nextCharacter = string.Empty;
                } else {
                    switchCharacter(PlayerData.currentCharacter);
                }
            } else {
                switchCharacter(_currentSelectedCharType);
            }

            // The upgrade panel opens on a first visit (alongside the tutorial), on a restart, or
            // on return to a purchase started from that panel.
            if (PlayerData.isFirstTimeInCharStore) {
                displayUpgradeWhenLogin();
                _currentTutorPage = 0;
                StartCoroutine("startTutorial");
            } else if (gameController.isRestartingGame || _isBackFromPurchaseWithUpgradePage) {
                displayUpgradeWhenLogin();
            } 

            // Cleared after use, so the next opening picks the character from PlayerData again.
            _isBackFromPurchasePage = false;
            _isBackFromPurchaseWithUpgradePage = false;
        } else {
            if (PlayerData.isFirstTimeInCharStore) {
                StopCoroutine("startTutorial");
                tutor_UI.SetActive(false);
                tutor_Cam.enabled = false;
            }
            resetUpgrade();
            ui_Camera.enabled = false;
            closeShop();
        }
    }

    private void closeShop() {
        root_objects.SetActive(false);
        root_UI.SetActive(false);
    }

    /// <summary>
    /// Plays the hide tween and folds the panel, but only if it is open.
    /// </summary>
    private void resetUpgrade() {
        if (_isInUpgradePanel) {
            characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
            enableUpgradePanel(false);
        }
    }

    /// <summary>
    /// Sets the flag before enableUpgradePanel, which still clears it and keeps the panel closed
    /// for a locked character.
    /// </summary>
    private void displayUpgradeWhenLogin() {
        _isInUpgradePanel = true;
        characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.Play(true);
        enableUpgradePanel(true);
    }

    /// <summary>
    /// Refreshes the price, paging, page text, coins, lock icon and go button, then the upgrade
    /// panel last, which may also move the camera.
    /// </summary>
    private void updateShopPageInfo() {
        updateCharPrice();
        updateNextPreviousPageBtn();
        updateCurrentPageDisplayText();
        updateOwnedCoin();
        updateLockCharacterIcon();
        updateGoBtn();
        initStoreUpgradeBtn();
    }

    private void updateCharPrice() {
        storeCharacter.updatePriceBtn(_currentSelectedCharType);
    }

    /// <summary>
    /// The go button shows only when the game is restarting and the shown character is unlocked.
    /// </summary>
    private void updateGoBtn() {
        goBtn.SetActive(PlayerData.getCharacterUnlocked(_currentSelectedCharType) && gameController.isRestartingGame);
    }

    /// <summary>
    /// Re-initialises each upgrade button for the character now shown; runs each time the panel
    /// opens.
    /// </summary>
    private void updateCharUpgradeItem() {
        for (int i = 0; i < upgradeBtnController.Length; i++)
            upgradeBtnController[i].initUpgradeBtn();
    }

    /// <summary>
    /// A locked character always forces the panel closed and the camera back to normal, whatever enable
    /// asks for.
    /// </summary>
    private void enableUpgradePanel(bool enable) {
        if (!PlayerData.getCharacterUnlocked(_currentSelectedCharType)) {
            _isInUpgradePanel = false;
            characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = false;
            characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = false;
            characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
            toNormalMode();
            return;
        }
        // While open, only the hide tween is enabled; while closed, only the display tween.
        if (enable) {
            _isInUpgradePanel = true;
            updateCharUpgradeItem();
            characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = false;
            characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = true;
            // Opening the panel closes the info display, and switchInfoDisplay folds the panel
            // when the info display opens, so these two paths never leave both showing.
            closeInfoDisplay();
            toUpgradeMode();
        } else {
            _isInUpgradePanel = false;
            characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = true;
            characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = false;
            characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
            toNormalMode();
        }
    }

    /// <summary>
    /// For a locked character the panel stays closed whichever way this toggles.
    /// </summary>
    public void toggleUpgradePanel() {
        enableUpgradePanel(!_isInUpgradePanel);
    }

    /// <summary>
    /// For a locked character, upGradeBtn is hidden and characterStoreUpgradeBtn is greyed and
    /// unclickable. For an unlocked one, the current panel state is re-applied, so paging between
    /// unlocked characters keeps the panel open with the camera on the new character.
    /// </summary>
    private void initStoreUpgradeBtn() {
        upGradeBtn.SetActive(PlayerData.getCharacterUnlocked(_currentSelectedCharType));
        if (PlayerData.getCharacterUnlocked(_currentSelectedCharType)) {
            characterStoreUpgradeBtn.canClick = true;
            uiLabel_upgrade.color = _unlockedColor;
            uis_upgrade.color = _unlockedColor;
            enableUpgradePanel(_isInUpgradePanel);
        } else {
            characterStoreUpgradeBtn.canClick = false;
            uiLabel_upgrade.color = _lockedColor;
            uis_upgrade.color = _lockedColor;
            if (_isInUpgradePanel) {
                characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
                enableUpgradePanel(false);
            }
            else
                enableUpgradePanel(_isInUpgradePanel);
        }
    }

    private void updateLockCharacterIcon() {
        uis_lockCharacter.enabled = !PlayerData.getCharacterUnlocked(_currentSelectedCharType);
    }

    /// <summary>
    /// Unlike next/previous stepping, the paging buttons switch off at the ends. With 3 characters,
    /// position 0 disables previous and position 2 disables next. A type missing from previewOrder
    /// gives position -1, which leaves both enabled.
    /// </summary>
    private void updateNextPreviousPageBtn() {
        previousBtnColl.enabled = previousBtn.enabled = (getCurrentCharacterPos() != 0);

        nextBtnColl.enabled = nextBtn.enabled = (getCurrentCharacterPos() < getTotalCharactersInStore() - 1);
    }

    private void updateCurrentPageDisplayText() {
        // Shows a one-based position: index 1 of 5 characters reads "2/5".
        uiLabel_CharcterPage.text = (getCurrentCharacterPos() + 1).ToString() + "/" + getTotalCharactersInStore().ToString();
    }

    public void updateOwnedCoin() {
        // The "#,##0" format groups thousands, so 12345 shows as "12,345" when the current culture
        // uses a comma separator.
        uiLabel_OwnedCoins.text = PlayerData.currency.ToString("#,##0");
    }

    /// <summary>
    /// Linear scan of previewOrder; returns -1 when the shown type is not listed.
    /// </summary>
    public int getCurrentCharacterPos() {
        for(int i = 0; i < previewOrder.Length; i++) {
            if (_currentSelectedCharType == previewOrder[i]) {
                return i;
            }
        }
        return -1;
    }

    public int getTotalCharactersInStore() {
        return previewOrder.Length;
    }

    public string getCurrentPlayerCharacter() {
        return _currentSelectedCharType;
    }

    /// <summary>
    /// An unregistered type falls back to the scene's owned character if that one is registered,
    /// otherwise it returns and keeps the previous selection. Showing an unlocked character also
    /// makes it PlayerData.currentCharacter, so browsing onto it selects it for play.
    /// </summary>
    private void switchCharacter(string charType) {
        if (!_characterData.ContainsKey(charType)) {
            Debug.LogWarning("character not registered to shop: " + charType);
            if (_characterData.ContainsKey(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar))
                switchCharacter(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar);
            return;
        }
        if (PlayerData.getCharacterUnlocked(charType)) {
            PlayerData.currentCharacter = charType;
        }
        _currentSelectedCharType = charType;
        _playerController = _characterData[charType].playerController;
        // Wings are always switched off for display in the shop.
        _playerController.enableWings(false);
        // Only the current character shows its equipped upgrades; a character shown only for
        // preview has its boots, helmet and shield off.
        if (PlayerData.currentCharacter == charType) {
            _playerController.checkAndEnableUpgrades();
        } else {
            _playerController.enableBoots(false);
            _playerController.enableHelmet(false);
            _playerController.enableShield(false);
        }
        _playerController.playRandomAnimation(_playerController.clipsActivated);
        _playerController.playRandomAnimationQueued(_playerController.clipsIdle);
        updateShopPageInfo();

        // The info text is rebuilt after the page, so its description matches the new character.
        updateInfoDisplay();
	}

    /// <summary>
    /// Shows the tutorial UI, waits one frame, then activates the page at _currentTutorPage and
    /// enables the tutorial camera.
    /// </summary>
    private IEnumerator startTutorial() {
        inTutorial = true;
        tutor_UI.SetActive(true);
        
        yield return null;
        initTutor();
        tutor_Cam.enabled = true;
    }

    private void initTutor() {
        activeTutor(_currentTutorPage);
    }

    /// <summary>
    /// Hides every tutorial page and the shadow page.
    /// </summary>
    private void disableTutor() {
        CharacterStoreTutorData tutorData = null;
        for (int i = 0; i < characterStoreTutorData.Length; i++) {
            tutorData = characterStoreTutorData[i];
            tutorData.characterTutorPage.SetActive(false);

            if (tt_shadowPage.gameObject.active) {
                tt_shadowPage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A page past the last one ends the tutorial. That hides its UI, clears inTutorial and clears
    /// the first-visit flag, so later openings skip the tutorial. Otherwise only the given page is
    /// shown and its tween, if any, restarts from the beginning.
    /// </summary>
    private void activeTutor(int page) {
        if (page >= characterStoreTutorData.Length) {
            tutor_UI.SetActive(false);
            inTutorial = false;
            PlayerData.isFirstTimeInCharStore = false;
            return;
        }
        for (int i = 0; i < characterStoreTutorData.Length; i++) {
            CharacterStoreTutorData tutorData = characterStoreTutorData[i];
            tutorData.characterTutorPage.SetActive(i==page);

            if (i == page && tutorData.tt_tutor != null) {
                tutorData.tt_tutor.Reset();
                tutorData.tt_tutor.Play(true);
            }
        }
        CharacterStoreTutorData tutorData_current = characterStoreTutorData[page];
        // A page without a shadow start leaves the shadow page as the previous page left it.
        if (tutorData_current.characterShadowStart != null) {
            if (!tt_shadowPage.gameObject.active) {
                tt_shadowPage.gameObject.SetActive(true);
            }
            tt_shadowPage.from = tutorData_current.characterShadowStart;
            tt_shadowPage.to = tutorData_current.characterShadowEnd;
            tt_shadowPage.Reset();
            tt_shadowPage.Play(true);
        }
    }

    public void clickedTutorNextPage() {
        _currentTutorPage++;
        activeTutor(_currentTutorPage);
    }

    /// <summary>
    /// Toggles the info display; opening it also folds the upgrade panel if it is open.
    /// </summary>
    public void switchInfoDisplay() {
        isDisplay = !isDisplay;
        updateInfoDisplay();
        if (isDisplay) {
            if (_isInUpgradePanel) {
                enableUpgradePanel(false);
            }
        }
    }

    public void closeInfoDisplay() {
        isDisplay = false;

        updateInfoDisplay();
    }

    /// <summary>
    /// Sets the button sprite and panel visibility from isDisplay, logs an analytics event only on
    /// opening, and reads the shown character through the static instance.
    /// </summary>
    private void updateInfoDisplay() {
        infoBtn.GetComponent<UISprite>().spriteName = (isDisplay? "UI_button_n_on":"UI_button_n_off");
        infoDisplay.SetActive(isDisplay);
        string returnInfo = string.Empty;
        if (isDisplay) {
            FlurryController.LogEvent("Character - Watched Character Info", "Character", GetInstance().getCurrentPlayerCharacter());
        }
        // The label text is rebuilt even while hidden, so it is ready when the display opens; the
        // "\n" entries also pass through Localization.Localize.
        List<string> infoList = getDescriptionByCharacter(GetInstance().getCurrentPlayerCharacter());
        foreach(string s in infoList) {
            returnInfo += Localization.Localize(s);
        }
        infoLabel.text = returnInfo;
    }

    /// <summary>
    /// Returns localization keys and line breaks in display order for each known type; any other
    /// type gives an empty list, which leaves the label empty.
    /// </summary>
    private List<string> getDescriptionByCharacter(string character) {
        List<string> info = new List<string>();
        switch (character) {
            case "panda":
                info.Add("Addition");
                info.Add("\n");
                info.Add("within 10");
                info.Add("\n");
                info.Add("within 18");
                info.Add("\n\n");
                info.Add("Subtraction");
                info.Add("\n");
                info.Add("within 10");
                info.Add("\n");
                info.Add("within 18");
                info.Add("\n\n");
                info.Add("Addition");
                info.Add("\n");
                info.Add("Subtraction");
                info.Add("\n");
                info.Add("three numbers");
                break;
            case "penguin":
                info.Add("Addition (no carrying)");
                info.Add("\n");
                info.Add("Addition with 1 carrying");
                info.Add("\n");
                info.Add("Addition with 2 carrying");
                info.Add("\n\n");
                info.Add("adding 1 digit numbers to 2 digit numbers");
                info.Add("\n");
                info.Add("adding 2 digit numbers to 2 digit numbers");
                info.Add("\n");
                info.Add("adding 2 digit numbers to 3 digit numbers");
                break;
            case "lizard":
                info.Add("Subtraction (no borrowing)");
                info.Add("\n");
                info.Add("Subtraction with 1 borrowing");
                info.Add("\n");
                info.Add("Subtraction with 2 borrowing");
                info.Add("\n\n");
                info.Add("subtracting 1 digit numbers from 2 digit numbers");
                info.Add("\n");
                info.Add("subtracting 2 digit numbers from 2 digit numbers");
                info.Add("\n");
                info.Add("subtracting 2 digit numbers from 3 digit numbers");
                break;
            case "hamster":
                info.Add("Basic multiplication");
                info.Add("\n");
                info.Add("multiply by 2, 5, and 10");
                info.Add("\n");
                info.Add("multiply by 4 and 8");
                info.Add("\n");
                info.Add("multiply by 3 and 6");
                info.Add("\n");
                info.Add("multiply by 7, 9, and 1");
                info.Add("\n\n");
                info.Add("Multiplication");
                info.Add("\n");
                info.Add("2 digit numbers");
                break;
            case "rabbit":
                info.Add("Division");
                info.Add("\n");
                info.Add("divided by 2");
                info.Add("\n");
                info.Add("divided by 5 and 10");
                info.Add("\n");
                info.Add("divided by 4 and 8");
                info.Add("\n");
                info.Add("divided by 3 and 6");
                info.Add("\n");
                info.Add("divided by 7, 9, and 1");
                info.Add("\n\n");
                info.Add("Division");
                info.Add("\n");
                info.Add("3 digit numbers");
                break;
        }
        return info;
    }
}
