/*
 * Keeps a keyed store of menu display values, such as formatted coins, score, health and star
 * flags, and pushes every change to UI components through the static OnPropertyChanged event.
 * Start seeds each property once from GameController and PlayerData. After that, handlers
 * subscribed in Awake turn GameController events into changeProperty calls, which only update keys
 * that Start already added. Game state changes are mapped to view types and rebroadcast as
 * OnViewChanged, and may also trigger unlock popups, continue info or an offers refresh. The class
 * also tracks owned views, drives a message popup and a yes/cancel dialog, and blocks the back
 * button while a purchase loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GalrorixExtensions;

/// <summary>
/// Serializable so the inspector can show each property's name and last value as plain strings.
/// </summary>
[Serializable]
public class UIPropertyWatch
{
    public string name;
    public string value;
}

/// <summary>
/// Awake overwrites the static _instance, so the last MenuController to wake is the one that
/// GetInstance and the static helpers use.
/// </summary>
public class MenuController : MonoBehaviour
{
    private static MenuController _instance;

    /// <summary>
    /// Values are boxed, and their runtime type depends on the key: float, string, int or bool, as
    /// Start seeds them. Readers must cast to the type used when the key was added.
    /// </summary>
    private Dictionary<UIPropertyType, object> _dict_properties = new Dictionary<UIPropertyType, object>();

    /// <summary>
    /// String mirror of _dict_properties. addProperty appends an entry to it and changeProperty
    /// updates that entry.
    /// </summary>
    public List<UIPropertyWatch> list_watch_properties = new List<UIPropertyWatch>();

    /// <summary>
    /// Raised on every addProperty and changeProperty with the key and its new boxed value, even
    /// when the value did not change.
    /// </summary>
    public static Action<UIPropertyType, object> OnPropertyChanged;
    /// <summary>
    /// Arguments are (previous view, new view), both mapped from game states by
    /// getViewTypeFromState.
    /// </summary>
    public static Action<UIViewType, UIViewType> OnViewChanged;
    /// <summary>
    /// Raised by AddView only when the type was not already owned.
    /// </summary>
    public static Action<UIViewType> OnViewAdded;
    /// <summary>
    /// Raised by RemoveView only when the type was actually owned.
    /// </summary>
    public static Action<UIViewType> OnViewRemoved;
    public static Action<UIViewType, bool> OnEnableView;
    public static Action<UIViewType, bool> OnViewTweeningFinish;

    /// <summary>
    /// Updated on each game state change before OnViewChanged fires.
    /// </summary>
    public UIViewType currentView = UIViewType.Title;

    //--POPUP
    public GameObject ui_POPUP;
    /// <summary>
    /// Set true by ShowPopUP and false by ClosePopUp.
    /// </summary>
    public bool _isPopUp = false;
    public UILabel uiLable_PopUp;

    public UIYesCancel ui_YESCANCEL;

    public UISlicedSprite uiss_continueBtn;
    public Color color_avaliable;
    public Color color_unavaliable;

    /// <summary>
    /// AddView never adds a type that is already present, so each view appears at most once through
    /// it.
    /// </summary>
    public List<UIViewType> ownedViews = new List<UIViewType>();

    /// <summary>
    /// Optional: updateContinueInfo skips it when it is null.
    /// </summary>
    public IAPBtn iapBtn;

    /// <summary>
    /// Returns null, with a warning, until some MenuController has run Awake.
    /// </summary>
    public static MenuController GetInstance()
    {
        if (_instance == null)
        {
            Debug.LogWarning("MenuController uninitialized");
        }
        return _instance;
    }

    /// <summary>
    /// For a key Start has not added yet, this returns null and logs an error, so callers reading
    /// before Start finishes get null rather than an exception.
    /// </summary>
    public object GetProperty(UIPropertyType type)
    {
        if (!_dict_properties.ContainsKey(type))
        {
            Debug.LogError("MenuController does not contain property: " + type);
            return null;
        }

        return _dict_properties[type];
    }

    void Awake()
    {
        // The instance is published here in Awake, but properties are only seeded in Start, so a
        // GetProperty call made between the two returns null.
        _instance = this;
        init();
    }

    void OnDestroy()
    {
        // The events are static, so without this their delegates would keep pointing at the
        // destroyed instance.
        removeListeners();
    }

    public void init()
    {
        addListeners();
    }

    /// <summary>
    /// Seeds every property exactly once. addProperty rejects a second add of the same key, so
    /// later updates must go through changeProperty. Handlers that fire before Start runs find no
    /// key and are dropped with an error.
    /// </summary>
    void Start()
    {
        // Uses the second entry of comboBonusRequirement, cast to float to match the float that
        // the change handler later stores.
        addProperty(UIPropertyType.float_CoinComboBonusRequirement, ((float)GameController.GetInstance().comboBonusRequirement[1]));
        addProperty(UIPropertyType.float_CoinsToNextStarSegment, 0f);

        // D4 zero-pads to at least four digits: 42 coins becomes "0042", while 12345 stays
        // "12345".
        addProperty(UIPropertyType.string_Coins, GameController.GetInstance().currentCoins.ToString("D4"));
        addProperty(UIPropertyType.string_Score, GameController.GetInstance().currentScore.ToString("D4"));
        addProperty(UIPropertyType.string_TopScore, PlayerData.highestScore.ToString());

        addProperty(UIPropertyType.string_TopScoreWithSpin, PlayerData.highestScoreWithSpin.ToString());
        addProperty(UIPropertyType.string_TopScoreWithSwing, PlayerData.highestScoreWithSwing.ToString());
        addProperty(UIPropertyType.string_TopScoreWithTwirl, PlayerData.highestScoreWithTwirl.ToString());

        // The multiplier gets an x prefix: a multiplier of 3 becomes "x3".
        addProperty(UIPropertyType.string_Multiplier, "x" + GameController.GetInstance().currentMultiplier);
        addProperty(UIPropertyType.int_Distance, 0);

        // Health starts as the string "0", matching the string form that the health handlers later
        // write.
        addProperty(UIPropertyType.string_HealthHelm, "0");
        addProperty(UIPropertyType.string_HealthShield, "0");
        addProperty(UIPropertyType.string_HealthBoots, "0");

        addProperty(UIPropertyType.bool_StarTop, false);
        addProperty(UIPropertyType.bool_StarCentre, false);
        addProperty(UIPropertyType.bool_StarBottom, false);

        addProperty(UIPropertyType.bool_Boost1000Button, false);
        addProperty(UIPropertyType.bool_Boost2500Button, false);
        addProperty(UIPropertyType.bool_ResurrectButton, false);

        // Continue price and owned coins stay empty until updateContinueInfo runs on entering the
        // continue state.
        addProperty(UIPropertyType.string_ContinuePrice, string.Empty);
        addProperty(UIPropertyType.string_OwnedCoins, string.Empty);
        addProperty(UIPropertyType.bool_HasContinues, false);

        addProperty(UIPropertyType.bool_HasGameCentre, false);
        addProperty(UIPropertyType.bool_HasMunerisOffers, MunerisController.GetInstance().HasOffers());
        // Shows correct answers over attempts, e.g. "3 / 4".
        addProperty(UIPropertyType.string_MathsCorrect, GameController.GetInstance().currentMathsCorrect.ToString() + " / " + GameController.GetInstance().currentMathsAttempt.ToString());
		// Divided as floats, as the change handler does: 3 correct of 4 gives 75.00%.
		addProperty(UIPropertyType.string_MathsAccuracy, (GameController.GetInstance().currentMathsAttempt==0?0:(float)GameController.GetInstance().currentMathsCorrect/GameController.GetInstance().currentMathsAttempt*100).ToString("F2")+"%");
		// Fired last, after all properties exist, so a listener that reads properties on this view
		// change finds them present.
		if (OnViewChanged != null)
			OnViewChanged.Invoke(UIViewType.None, UIViewType.Title);
    }

    /// <summary>
    /// Every subscription here has a matching removal in removeListeners. Adding one without the
    /// other leaves a stale delegate on a static event.
    /// </summary>
    private void addListeners()
    {
        GameController.OnComboBonusRequirementChanged += HandleGameControllerOnComboBonusRequirementChanged;
        GameController.OnCoinsToNextStarSegmentChanged += HandleGameControllerOnCoinsToNextStarSegmentChanged;
        GameController.OnCoinsChanged += HandleGameControllerOnCoinsChanged;
        GameController.OnScoreChanged += HandleGameControllerOnScoreChanged;
        GameController.OnNewHighscore += HandleGameControllerOnNewHighscore;
        GameController.OnAchievedMissionsChanged += HandleGameControllerOnAchievedMissionsChanged;
        GameController.OnDistanceChanged += HandleGameControllerOnDistanceChanged;
        GameController.OnHealthHelmChanged += HandleGameControllerOnHealthHelmChanged;
        GameController.OnHealthShieldChanged += HandleGameControllerOnHealthShieldChanged;
        GameController.OnHealthBootsChanged += HandleGameControllerOnHealthBootsChanged;

        GameController.OnAhead1000Visible += HandleGameControllerOnAhead1000Visible;
        GameController.OnAhead2500Visible += HandleGameControllerOnAhead2500Visible;
        GameController.OnResurrectVisible += HandleGameControllerOnResurrectVisible;

        GameController.OnStarSegmentLevelChanged += HandleGameControllerOnStarSegmentLevelChanged;
        GameController.OnMathsChanged += HandleGameControllerOnMathsChanged;

        GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
        // Purchase loading and finishing toggle the StoreLoading view and the back-button block.
        PurchaseController.OnPurchaseLoading += onPurchaseLoading;
        PurchaseController.OnPurchaseFinished += onPurchaseFinished;
    }

    void HandleGameControllerOnGameStateChanged(GameController.gameState oldState, GameController.gameState currentState)
    {
        Debug.Log("-- HandleGameControllerOnGameStateChanged");
        Debug.Log("-- oldState:" + oldState);
        Debug.Log("-- currentState:" + currentState);

        // currentView is assigned before the event, so listeners that read it see the new view.
        currentView = getViewTypeFromState(currentState);
        if (OnViewChanged != null)
            OnViewChanged.Invoke(getViewTypeFromState(oldState), getViewTypeFromState(currentState));

        // Entering the continue prompt refreshes price, coins and availability, so the Continue
        // view shows current numbers.
        if (currentState == GameController.gameState.askForContinue)
        {
            updateContinueInfo();
        }

        // Unlock prompts are only considered when maths fortune teller mode is on and the current
        // character is not premium. PopupController then decides, by its own counters, whether
        // each request actually shows.
        if (GameController.GetInstance().isMathsFortuneTeller && !GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().isPremium)
        {
            // Game over prompts to unlock a character unless the previous state was IAP or every
            // character is already unlocked.
            if (currentState == GameController.gameState.gameOver && (oldState != GameController.gameState.IAP && !PlayerData.isAllCharactersUnlocked)) 
            {
                PopupController.GetInstance().showPopup(PopupController.PopupType.UnlockCharacter);
            }
            // Reaching the character store straight from the maths report prompts to unlock all
            // characters, except on the first store visit or when all are unlocked.
            if (currentState == GameController.gameState.characterStore && oldState == GameController.gameState.mathsReport && !PlayerData.isFirstTimeInCharStore && !PlayerData.isAllCharactersUnlocked) 
            {
                PopupController.GetInstance().showPopup(PopupController.PopupType.UnlockAllCharacter);
            }
        }

        // The offers flag is only re-queried on entering these four states, so it can be stale in
        // between.
        if (currentState == GameController.gameState.IAP
            || currentState == GameController.gameState.store
            || currentState == GameController.gameState.opening
            || currentState == GameController.gameState.characterStore){
            changeProperty(UIPropertyType.bool_HasMunerisOffers, MunerisController.GetInstance().HasOffers());
        }
    }

    /// <summary>
    /// Maps each game state to the view shown for it. Opening and any state not listed both give
    /// None.
    /// </summary>
    public UIViewType getViewTypeFromState(GameController.gameState state)
    {
        switch (state)
        {
            case GameController.gameState.askForContinue:
                return UIViewType.Continue;
            case GameController.gameState.characterStore:
                return UIViewType.CharacterStore;
            case GameController.gameState.dailyBonus:
                return UIViewType.DailyBonus;
            case GameController.gameState.facebookList:
                return UIViewType.Facebook;
            case GameController.gameState.gameOver:
                return UIViewType.GameOver;
            case GameController.gameState.IAP:
                return UIViewType.IAP;
            case GameController.gameState.leaderboard:
                return UIViewType.Leaderboard;
            case GameController.gameState.missionReport:
                return UIViewType.MissionReport;
            case GameController.gameState.missions:
                return UIViewType.Mission;
            case GameController.gameState.notEnoughCoins:
                return UIViewType.NotEnoughCoins;
            case GameController.gameState.opening:
                return UIViewType.None;
            case GameController.gameState.options:
                return UIViewType.Options;
            case GameController.gameState.pauseMenu:
                return UIViewType.Pause;
            case GameController.gameState.playing:
                return UIViewType.InGame;
            case GameController.gameState.startMenu:
                return UIViewType.Title;
            case GameController.gameState.stats:
                return UIViewType.Stats;
            case GameController.gameState.store:
                return UIViewType.Store;
            case GameController.gameState.maths:
                return UIViewType.Maths;
            case GameController.gameState.incident:
                return UIViewType.Incident;
            case GameController.gameState.levelSelection:
                return UIViewType.LevelSelection;
            case GameController.gameState.mathsReport:
                return UIViewType.MathsReport;
            case GameController.gameState.privacy:
                return UIViewType.Privacy;
            case GameController.gameState.challenge:
                return UIViewType.Challenge;
            default:
                return UIViewType.None;
        }
    }

    /// <summary>
    /// The mission count argument is ignored; the multiplier is read again from GameController.
    /// </summary>
    private void HandleGameControllerOnAchievedMissionsChanged(int achievedMissionCount)
    {
        changeProperty(UIPropertyType.string_Multiplier, "x" + GameController.GetInstance().currentMultiplier);
    }

    private void HandleGameControllerOnResurrectVisible(bool visible)
    {
        changeProperty(UIPropertyType.bool_ResurrectButton, visible);
    }

    private void HandleGameControllerOnAhead2500Visible(bool visible)
    {
        changeProperty(UIPropertyType.bool_Boost2500Button, visible);
    }

    private void HandleGameControllerOnAhead1000Visible(bool visible)
    {
        changeProperty(UIPropertyType.bool_Boost1000Button, visible);
    }

    /// <summary>
    /// Negative health is clamped to zero before formatting: -2.5 becomes "0", and 3 becomes "3".
    /// </summary>
    private void HandleGameControllerOnHealthBootsChanged(float health)
    {
        changeProperty(UIPropertyType.string_HealthBoots, (health >= 0f ? health : 0f).ToString());
    }

    private void HandleGameControllerOnHealthShieldChanged(float health)
    {
        changeProperty(UIPropertyType.string_HealthShield, (health >= 0f ? health : 0f).ToString());
    }

    private void HandleGameControllerOnHealthHelmChanged(float health)
    {
        changeProperty(UIPropertyType.string_HealthHelm, (health >= 0f ? health : 0f).ToString());
    }

    private void HandleGameControllerOnDistanceChanged(int distance)
    {
        changeProperty(UIPropertyType.int_Distance, distance);
    }

    /// <summary>
    /// Level counts lit stars from the top. Level 2 sets top and centre true and bottom false;
    /// level 0 or below clears all three; level 3 or above lights all three.
    /// </summary>
    private void HandleGameControllerOnStarSegmentLevelChanged(int level)
    {
        changeProperty(UIPropertyType.bool_StarTop, level > 0);
        changeProperty(UIPropertyType.bool_StarCentre, level > 1);
        changeProperty(UIPropertyType.bool_StarBottom, level > 2);
    }

    private void HandleGameControllerOnNewHighscore(int score, CameraController.RunningCameraMode mode)
    {
        // SelfRotation is stored as the twirl score and ReleaseMode as the spin score. Any other
        // mode updates only the overall top score below.
        if (mode == CameraController.RunningCameraMode.SelfRotation)
        {
            changeProperty(UIPropertyType.string_TopScoreWithTwirl, score.ToString());
        }
        else if(mode == CameraController.RunningCameraMode.Swing)
        {
            changeProperty(UIPropertyType.string_TopScoreWithSwing, score.ToString());
        }
        else if(mode == CameraController.RunningCameraMode.ReleaseMode)
        {
            changeProperty(UIPropertyType.string_TopScoreWithSpin, score.ToString());
        }

        // updateStats has already stored a new overall best, so the top score rises when this score
        // is that best.
        if (score >= PlayerData.highestScore)
        {
            changeProperty(UIPropertyType.string_TopScore, score.ToString());
        }
    }

    private void HandleGameControllerOnScoreChanged(int score)
    {
        // Flappy mode pads the score to four digits and other modes to eight, so 1234 shows as
        // "1234" or "00001234".
        if (GameController.GetInstance().isFlappy)
        {
            changeProperty(UIPropertyType.string_Score, score.ToString("D4"));
        }
        else
        {
            changeProperty(UIPropertyType.string_Score, score.ToString("D8"));
        }
    }

    private void HandleGameControllerOnCoinsChanged(int coins)
    {
        changeProperty(UIPropertyType.string_Coins, coins.ToString("D4"));
    }

    /// <summary>
    /// Converted to float to keep the type that Start seeded for this key.
    /// </summary>
    private void HandleGameControllerOnCoinsToNextStarSegmentChanged(int coins)
    {
        changeProperty(UIPropertyType.float_CoinsToNextStarSegment, ((float)coins));
    }

    private void HandleGameControllerOnComboBonusRequirementChanged(float requirement)
    {
        changeProperty(UIPropertyType.float_CoinComboBonusRequirement, requirement);
    }

    private void HandleGameControllerOnMathsChanged()
    {
        changeProperty(UIPropertyType.string_MathsCorrect, GameController.GetInstance().currentMathsCorrect.ToString() + " / " + GameController.GetInstance().currentMathsAttempt.ToString());
        // With no attempts the ternary yields 0, giving "0.00%" instead of dividing by zero.
        changeProperty(UIPropertyType.string_MathsAccuracy, (GameController.GetInstance().currentMathsAttempt==0?0:(float)GameController.GetInstance().currentMathsCorrect/GameController.GetInstance().currentMathsAttempt*100).ToString("F2")+"%");
    }

    /// <summary>
    /// Must mirror addListeners one for one.
    /// </summary>
    private void removeListeners()
    {
        GameController.OnComboBonusRequirementChanged -= HandleGameControllerOnComboBonusRequirementChanged;
        GameController.OnCoinsToNextStarSegmentChanged -= HandleGameControllerOnCoinsToNextStarSegmentChanged;
        GameController.OnCoinsChanged -= HandleGameControllerOnCoinsChanged;
        GameController.OnScoreChanged -= HandleGameControllerOnScoreChanged;
        GameController.OnNewHighscore -= HandleGameControllerOnNewHighscore;
        GameController.OnAchievedMissionsChanged -= HandleGameControllerOnAchievedMissionsChanged;
        GameController.OnDistanceChanged -= HandleGameControllerOnDistanceChanged;
        GameController.OnHealthHelmChanged -= HandleGameControllerOnHealthHelmChanged;
        GameController.OnHealthShieldChanged -= HandleGameControllerOnHealthShieldChanged;
        GameController.OnHealthBootsChanged -= HandleGameControllerOnHealthBootsChanged;

        GameController.OnAhead1000Visible -= HandleGameControllerOnAhead1000Visible;
        GameController.OnAhead2500Visible -= HandleGameControllerOnAhead2500Visible;
        GameController.OnResurrectVisible -= HandleGameControllerOnResurrectVisible;

        GameController.OnStarSegmentLevelChanged -= HandleGameControllerOnStarSegmentLevelChanged;
        GameController.OnMathsChanged -=HandleGameControllerOnMathsChanged;

        GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
        PurchaseController.OnPurchaseLoading -= onPurchaseLoading;
        PurchaseController.OnPurchaseFinished -= onPurchaseFinished;
    }

    /// <summary>
    /// A duplicate key is logged and ignored, keeping the first value and sending no event.
    /// Otherwise the value is stored, broadcast, and then recorded in the watch list.
    /// </summary>
    private void addProperty(UIPropertyType property, object value)
    {
        if (_dict_properties.ContainsKey(property))
        {
            Debug.LogError("MenuController already has property: " + property);
            return;
        }

        _dict_properties.Add(property, value);
        if (OnPropertyChanged != null)
            OnPropertyChanged.Invoke(property, value);

        UIPropertyWatch p_watch = new UIPropertyWatch();
        p_watch.name = property.ToString();
        // value must not be null, or ToString throws after it is already stored and
        // broadcast.
        p_watch.value = value.ToString();
        list_watch_properties.Add(p_watch);
    }

    private void changeProperty(UIPropertyType property, object value)
    {
        // Keys never added by addProperty are rejected with an error and no event, so every key
        // needs a seed in Start.
        if (!_dict_properties.ContainsKey(property))
        {
            Debug.LogError("MenuController does not contain / did not initialize property: " + property);
            return;
        }

        // Overwrites without comparing, so OnPropertyChanged fires even when the value is the
        // same.
        _dict_properties[property] = value;
        if (OnPropertyChanged != null)
            OnPropertyChanged.Invoke(property, value);

        // Linear scan for the enum name string that addProperty stored. It stops at the first
        // match, since addProperty creates one entry per key.
        foreach (UIPropertyWatch p_watch in list_watch_properties)
        {
            if (p_watch.name.ToString() == property.ToString())
            {
                p_watch.value = value.ToString();
                break;
            }
        }
    }

    /// <summary>
    /// Returns true and raises OnViewAdded only when the type was not already owned. A repeated add
    /// returns false without an event.
    /// </summary>
    public bool AddView(UIViewType type)
    {
        if (ownedViews.Contains(type))
        {
            return false;
        }
        ownedViews.Add(type);
        if (OnViewAdded != null)
            OnViewAdded.Invoke(type);
        return true;
    }

    /// <summary>
    /// Mirrors AddView: it returns false without an event when the type is not owned.
    /// </summary>
    public bool RemoveView(UIViewType type)
    {
        if (!ownedViews.Contains(type))
        {
            return false;
        }
        ownedViews.Remove(type);
        if (OnViewRemoved != null)
            OnViewRemoved.Invoke(type);
        return true;
    }

    public bool ContainsView(UIViewType type)
    {
        return ownedViews.Contains(type);
    }

    private void enablePopUP(bool b)
    {
        ui_POPUP.SetActive(b);
    }

    /// <summary>
    /// Static, and uses _instance directly, so it needs a MenuController that has run Awake. str is
    /// passed to Localization as a key.
    /// </summary>
    public static void ShowPopUP(string str)
    {
        _instance.uiLable_PopUp.text = Localization.Localize(str);
        _instance._isPopUp = true;
        _instance.enablePopUP(true);
    }

    public static void ClosePopUp()
    {
        _instance._isPopUp = false;
        _instance.enablePopUP(false);
    }

    /// <summary>
    /// Called by the state handler on entering askForContinue, and public for other callers.
    /// </summary>
    public void updateContinueInfo()
    {
        changeProperty(UIPropertyType.string_ContinuePrice, GameController.GetInstance().getContinuePrice().ToString());
        changeProperty(UIPropertyType.string_OwnedCoins, PlayerData.currency.ToString());

        bool hasContinues = GameController.GetInstance().canContinue();
        changeProperty(UIPropertyType.bool_HasContinues, hasContinues);

        // When no continue is available, the IAP button is set to the IAP type that GameController
        // returns.
        if (!hasContinues && iapBtn != null)
        {
            iapBtn.iapType = GameController.GetInstance().getIAPType();
        }

        // Tints the continue button sprite with the available or unavailable colour to match
        // hasContinues.
        uiss_continueBtn.color = hasContinues ? color_avaliable : color_unavaliable;
    }

    /// <summary>
    /// callback is a method name sent to caller when the yes button finishes, while cancel is
    /// routed back to onYesNoDialogCancel on this object. Nothing here hides the dialog on yes.
    /// </summary>
    public static void showYesCancelDialog(GameObject caller, string callback, string desc, string yes, string cancel)
    {
        _instance.ui_YESCANCEL.uiLabel_YesCancel_desc.text = Localization.Localize(desc);
        _instance.ui_YESCANCEL.uiLabel_Yes.text = Localization.Localize(yes);
        _instance.ui_YESCANCEL.uiLabel_No.text = Localization.Localize(cancel);

        // The target object and method are named by string, so callback must match a method on
        // caller exactly.
        _instance.ui_YESCANCEL.yesButton.eventReceiver = caller;
        _instance.ui_YESCANCEL.yesButton.callWhenFinished = callback;

        _instance.ui_YESCANCEL.cancelButton.eventReceiver = _instance.gameObject;
        _instance.ui_YESCANCEL.cancelButton.callWhenFinished = "onYesNoDialogCancel";

        // Labels and targets are all set before the dialog is activated.
        _instance.ui_YESCANCEL.gameObject.SetActive(true);
    }

    void onYesNoDialogCancel()
    {
        ui_YESCANCEL.gameObject.SetActive(false);
    }

    /// <summary>
    /// AddView's return value means the back button is blocked only when StoreLoading was not
    /// already shown.
    /// </summary>
    void onPurchaseLoading() {
        if (AddView(UIViewType.StoreLoading)) { 
            GameController.GetInstance().blockBackBtn = true;
        }
    }

    /// <summary>
    /// Clears the block only if the loading view was present, pairing with onPurchaseLoading.
    /// </summary>
    void onPurchaseFinished() {
        if (RemoveView(UIViewType.StoreLoading)) 
        {
            GameController.GetInstance().blockBackBtn = false;
        }
    }
}
