/*
 * Runs a game session from one MonoBehaviour kept in a static instance. It builds the player
 * character, turns menu and back-button input into gameState changes, and takes each round from
 * the opening effect through per-frame scoring to the mission report. Coin, powerup, maths,
 * mission and player events arrive through static events. Awake subscribes most of them, and the
 * player event is hooked on the first Update after the road is ready. These handlers update
 * per-run counters whose wrapper properties raise static change events for the UI. At the end of a
 * run, toMissionReport folds the run into PlayerData, submits the mode's best score and logs
 * bucketed analytics before choosing the next screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Scene controller whose static helpers (GetInstance, GetCurrentGameState, the purchase callbacks)
/// all read _Instance, so they assume Awake has already run on an instance in the scene.
/// </summary>
public class GameController : MonoBehaviour {
    public GameController() { }
    /// <summary>
    /// Set in Awake to the GameController that woke last. Static callbacks such as
    /// onVenderPointsReceived and IntrepretMunerisAlertOption dereference it without checking for
    /// null.
    /// </summary>
    static private GameController _Instance;

    [HideInInspector]
    public PlayerController playerController;
    /// <summary>
    /// The live character instance. createCharacter destroys it before instantiating the next one,
    /// so only one character object exists at a time.
    /// </summary>
    private GameObject _playerObject;

    public ChaserController chaserController;
    /// <summary>
    /// Prefabs searched by their PlayerController.playerCharacter name in instantiateCharacter. The
    /// first entry is the fallback when no name matches, so the array needs at least one element.
    /// </summary>
    public GameObject[] characters;
    public Camera ui_GAME_Camera;
    public GameObject floor;
    /// <summary>
    /// Change this through changeGameState so OnGameStateChanged listeners receive both the old and
    /// the new value. Assigning the field directly skips them.
    /// </summary>
    public gameState currentGameState = gameState.startMenu;

    public UILabel gameoverDeathReason;
    public UISprite gameOverDeathPic;
    UILocalizeWithFont _UILocalizeWithFont_gameoverReason = null;

    public UISprite puMagnet;
    public UISprite puInvis;
    public UISprite puBoost;

    public TweenColor tc_Magnet;
    public TweenColor tc_Invis;
    public TweenColor tc_Boost;
    

    /// <summary>
    /// The three fly-off lists are parallel pools indexed by the same _flyOffCoinIndex in
    /// coinEvent. They must have the same length and order, because one index picks a sprite
    /// together with its colour tween and its button tween.
    /// </summary>
    public List<UISprite> flyOffCoins;
    public List<TweenColor> flyOffCoinsTweenColor;
    public List<UIButtonTween> flyOffCoinsButtonTween;
    public GameObject missionButton;
    public GameObject p_openingEffect;

    /// <summary>
    /// Guards initialise so that the PlayerEvent handler is added only once. Only initialise writes
    /// it, and only to true.
    /// </summary>
    private bool _playerInitialised = false;
    /// <summary>
    /// True from the start of a prepare coroutine until just after setupUtils. TapToStart and the
    /// play-mode cases check it so a second press during the opening does not launch a second
    /// coroutine.
    /// </summary>
    private bool _isPreparingRun = false;
    /// <summary>
    /// Incremented once by each prepare coroutine and exposed through GetGamesPlayed.
    /// </summary>
    private int _numGamesPlayed = 0;
    public int numOfGameToShowTakeOver = 1;
    private bool _isShowingAD = false;
     
     /// <summary>
     /// Snapshot of the PlayerData powerup levels taken by UpdateSnapshotPowerups when a run is
     /// prepared. coinEvent and powerupEvent read these copies, so a PlayerData change after the
     /// snapshot is not seen until the next run starts.
     /// </summary>
     public static int PowerupMagnet;
     public static int PowerupMagaCoin;     
     public static int PowerupInvisibility;    
     public static int PowerupBoost;
     public static int PowerupCoinsValue;

    private int _currentDistanceRun = 0;

    private int _currentMathsCorrect = 0;
    private int _currentMathsAttempt = 0;
    /// <summary>
    /// Like every capitalised wrapper below, the setter stores the value and then raises a change
    /// event. Code in this class writes through the wrapper so listeners stay in step; writing the
    /// lowercase field directly would skip the event.
    /// </summary>
    private int _CurrentMathsAttempt
    {
        get { return _currentMathsAttempt; }
        set { 
            _currentMathsAttempt = value;
            if (OnMathsChanged != null)
                OnMathsChanged();
        }
    }
    private int _CurrentMathsCorrect
    {
        get { return _currentMathsCorrect; }
        set { 
            _currentMathsCorrect = value;
            if (OnMathsChanged != null)
                OnMathsChanged();
        }
    }
    
    private float _currentMathsTime = 0;
    private float _CurrentMathsTime
    {
        get { return _currentMathsTime; }
        set { 
            _currentMathsTime = value;
            if (OnMathsChanged != null)
                OnMathsChanged();
        }
    }

    private int _currentMathsRating = 0;
    /// <summary>
    /// A negative value is clamped to 0, so wrong answers can lower the run's rating but never
    /// below zero. PlayerData.mathsRating, which mathsEvent changes alongside it, gets no such
    /// clamp here.
    /// </summary>
    private int _CurrentMathsRating
    {
        get { return _currentMathsRating; }
        set {
            if (value < 0)
                value = 0;
            _currentMathsRating = value;
            if (OnMathsChanged != null)
                OnMathsChanged();
        }
    }

    private int _currentCoins = 0;
    private int _CurrentCoins
    {
        get { return _currentCoins; }
        set { 
            _currentCoins = value;
            if (OnCoinsChanged != null)
                OnCoinsChanged(_currentCoins);
        }
    }

    private int _currentScore = 0;
    /// <summary>
    /// Unlike the other wrappers, the event is raised before the field is stored, and only when the
    /// value actually differs, because UpdateScore reassigns the score every frame. A handler that
    /// reads currentScore during the event therefore still sees the previous value.
    /// </summary>
    private int _CurrentScore
    {
        get { return _currentScore; }
        set
        {
            if (OnScoreChanged != null)
                if(_currentScore!=value)
                    OnScoreChanged(value);
            _currentScore = value;
        }
    }
    private int _CurrentDistanceRun
    {
        get { return _currentDistanceRun; }
        set { 
            _currentDistanceRun = value;
            if (OnDistanceChanged != null)
                OnDistanceChanged(_currentDistanceRun);
        }
    }

    private int _coinsToNextStarSegment = 0;
    /// <summary>
    /// Coins gathered toward the next star level. coinEvent sets it back to 0 on every level-up,
    /// and a stumble in playerEvent also clears it.
    /// </summary>
    private int _CoinsToNextStarSegment
    {
        get { return _coinsToNextStarSegment; }
        set { 
            _coinsToNextStarSegment = value;
            if (OnCoinsToNextStarSegmentChanged != null)
                OnCoinsToNextStarSegmentChanged(_coinsToNextStarSegment);
        }
    }
    
    private int _starSegmentLevel = 0;
    /// <summary>
    /// Current star level, 0 to 3. It only rises inside coinEvent, one level per coin at most, and
    /// falls back to 0 on a stumble or at the start of a run.
    /// </summary>
    private int _StarSegmentLevel
    {
        get { return _starSegmentLevel; }
        set { 
            _starSegmentLevel = value;
            if (OnStarSegmentLevelChanged != null)
                OnStarSegmentLevelChanged(_starSegmentLevel);
        }
    }
    
    /// <summary>
    /// How many times each star level was reached in this run. UpdateScore weights them by
    /// comboGetBonusScore[1], [2] and [3].
    /// </summary>
    private int _starLevel1Count = 0;
    private int _starLevel2Count = 0;
    private int _starLevel3Count = 0;

    /// <summary>
    /// Coin value gathered from pickups, including the magnet multiplier. UpdateScore uses it in
    /// whole hundreds: 250 counts as 2.
    /// </summary>
    private int _normalCoinsCollected;
    private int _NormalCoinsCollected
    {
        get { return _normalCoinsCollected; }
        set { 
            _normalCoinsCollected = value;
            if (OnNormalCoinsCollectedChanged != null)
                OnNormalCoinsCollectedChanged(_normalCoinsCollected);
        }
    }

    /// <summary>
    /// Counts pickup events, not coin value. A coin tripled by the magnet adds 3 to the coin totals
    /// but only 1 here.
    /// </summary>
    private int _numCoinsUsedInThisRound;
    private int _NumCoinsUsedInThisRound
    {
        get { return _numCoinsUsedInThisRound; }
        set { 
            _numCoinsUsedInThisRound = value;
            if (OnNumCoinsUsedInThisRoundChanged != null)
                OnNumCoinsUsedInThisRoundChanged(_numCoinsUsedInThisRound);
        }
    }
    
    /// <summary>
    /// Serves as the score multiplier for the run. It is set to currentMultiplier when the run is
    /// prepared, and each unlockMission adds 1.
    /// </summary>
    private int _achievedMissionCount = 0;
    private int _AchievedMissionCount
    {
        get { return _achievedMissionCount; }
        set { 
            _achievedMissionCount = value;
            if (OnAchievedMissionsChanged != null)
                OnAchievedMissionsChanged(_achievedMissionCount);
        }
    }

    /// <summary>
    /// Questions answered wrongly this run. mathsEvent appends to the list and the prepare
    /// coroutines clear it; neither raises OnMathsChanged, because only replacing the whole list
    /// goes through the wrapper's setter.
    /// </summary>
    private List<String> _currentWrongAnswerList = new List<string>();

    private List<String> _CurrentWrongAnswerList
    {
        get { return _currentWrongAnswerList; }
        set
        {
            _currentWrongAnswerList = value;
            if (OnMathsChanged != null)
                OnMathsChanged();
        }
    }

    public bool isUtilButtonPressed { get; set; }

    /// <summary>
    /// Countdown for the ahead-offer buttons. setupUtils sets it to 1.0 and updateUtils drains 0.2
    /// per second, so an offer stays up for about 5 seconds unless it is used first.
    /// </summary>
    private float _ahead1000Visible;
    private float _ahead2500Visible;

    public bool playerInitialised { get { return _playerInitialised; } }   

    /// <summary>
    /// Text from the current road cell, set on a CellMessage event. _cellMessageFade starts at 1.0
    /// and Update drains it at 0.25 per second, so it runs out after 4 seconds.
    /// </summary>
    private string _cellMessage;
    private float _cellMessageFade;
    private AudioSource _music;
    /// <summary>
    /// Inspector scales of the three powerup icons, captured in Start before any run can change
    /// them, and exposed through the puXScale properties.
    /// </summary>
    private Vector3 _puMagnetScale;
    private Vector3 _puInvisScale;
    private Vector3 _puBoostScale;
    /// <summary>
    /// Ring index into the fly-off pools. coinEvent advances it before use and wraps it to 0 at the
    /// pool length.
    /// </summary>
    private int _flyOffCoinIndex = 0;
    private Mission _mission;
    private float _missionDisplayTimeOut;
	/// <summary>
	/// Localisation key shown on the game-over screen. toMissionReport replaces it with a key
	/// picked from the death reason.
	/// </summary>
	private string _deathMessageKey = "gameover_generic_1";

    public ParticleSystem ps_SliderBarStar;
    public ParticleSystem ps_SliderBarStarLayout;
    /// <summary>
    /// Seconds of slider sparkle left. Each coin sets it to 0.5, and sliderBarEffChecking counts it
    /// down and emits while it is above zero.
    /// </summary>
    private float coinSliderBarEffTimeRemain = 0;
    public Transform tran_StarUpgrade;
    /// <summary>
    /// Indexed by the new star level (1 to 3) in starUpgradeEff, so it needs at least four entries.
    /// Entry 0 is not read in this class.
    /// </summary>
    public GameObject[] go_StarUpgradeEff;
    /// <summary>
    /// Bonus per star level, read at indices 1 to 3 by UpdateScore and by starUpgradeEff for the
    /// "+N" label.
    /// </summary>
    public int[] comboGetBonusScore;
    /// <summary>
    /// Coins needed to leave each star level: index L+1 applies while at level L. Index 3 also
    /// repeats as the reward cycle once level 3 is reached.
    /// </summary>
    public int[] comboBonusRequirement;
    public UIButtonTween uibt_ComboScoreAdd;
    public TweenColor tc_ComboScoreAdd;
    public TweenTransform tt_ComboScoreAdd;
    public TweenScale ts_ComboScoreAdd;
    public UILabel uiLabel_ComboSoreAdd;

    public bool isShowingMap;
    public bool isRestartingGame;
    /// <summary>
    /// Paid continues in this run. It raises getContinuePrice and is set back to 0 whenever a run
    /// is started.
    /// </summary>
    private int _continuousTimes = 0;
    /// <summary>
    /// Maths variant flag. In this variant a death opens a maths incident instead of the continue
    /// prompt, and mathsEvent is subscribed. Because addListener reads it in Awake, it must be set
    /// before Awake, for example in the Inspector.
    /// </summary>
    public bool isMathsFortuneTeller;
    public GameObject pauseButton;
    /// <summary>
    /// Variant flag. It changes the score formula (divided by 100, no multiplier), skips the pause
    /// on app pause and the store prompts, shortens the opening, and alters analytics buckets.
    /// </summary>
    public bool isFlappy;
    public GameObject iapBtnAllChar;
    /// <summary>
    /// While true, checkBackBtnClicked ignores the Escape key entirely.
    /// </summary>
    public bool blockBackBtn;
    public UILabel privacyPolicyLabel;
    /// <summary>
    /// Time.time when the run finished preparing. getTimeRange measures the run length from it.
    /// </summary>
    private float startRunTime;

    /// <summary>
    /// Per-run counters written by other controllers. The prepare coroutines reset them, and
    /// logFlurryEachRun reports them in the maths variant.
    /// </summary>
    public int currentHelpByLifeWizard;
    public int currentHelpByMapWizard;
    public int currentHelpByQuickMathWizard;
    public int mapWizardAppeared;
    public int lifeWizardAppeared;
    public int chanceBoxPlaced;
    public int chanceBoxCollected;
    public int acceptHelpFromQuickMathWizard;
    public int acceptHelpFromMapWizard;

    public bool usingNextPeer;
    public GameObject nextpeerButtonsSet;
    public GameObject normalButtonsSet;
    public CameraController cameracontroller;
    public ChallengeBtn challengbtn;
    public GameObject NewGameBtn;
    public GameObject ContinueBtn;
    /// <summary>
    /// Passed to CameraController.randomCameraMode when prepareRun picks a camera mode. Start sets
    /// it to 0.
    /// </summary>
    public int ChallengeRoundNumber;
    public StartBtn startbtn;
    public UILabel[] topScoreDescriptionLabels;

    /// <summary>
    /// Stack of states to return to after an IAP or not-enough-coins screen. The IAP case and
    /// showNotEnoughCoins push onto it, and ToPreviousState pops the top entry.
    /// </summary>
    private List<gameState> _previousIAPRoutineState = new List<gameState>();
    private string _nextThemeName = string.Empty;

    public Vector3 puMagnetScale { get { return _puMagnetScale; } }
    public Vector3 puInvisScale { get { return _puInvisScale; } }
    public Vector3 puBoostScale { get { return _puBoostScale; } }

    public int currentMathsAttempt { get { return _CurrentMathsAttempt; } }
    public List<String> currentWrongAnswerList { get { return _CurrentWrongAnswerList; } }
    public int currentMathsCorrect { get { return _CurrentMathsCorrect; } }
    public int currentMathsRating { get { return _CurrentMathsRating; } }
    public float currentMathsTime { get { return _CurrentMathsTime; } }
    public int currentCoins { get { return _CurrentCoins; } }
    public int currentDistance { get { return _CurrentDistanceRun; } }
    public int currentScore { get { return _CurrentScore; } }
    public int starSegmentLevel { get { return _StarSegmentLevel; } }
    /// <summary>
    /// One more than the missions PlayerData reports as achieved, so 3 achieved missions give a
    /// multiplier of 4.
    /// </summary>
    public int currentMultiplier { get { return 1 + PlayerData.getAchievedMissionCount(); } }
    public bool ahead1000Active { get; set; }
    public bool ahead2500Active { get; set; }
	private MissionsController.MissionList _lastAchievedMission = MissionsController.MissionList.NONE;
    
    /// <summary>
    /// Durability of the equipped helmet, copied from PlayerData in setupUtils. The shield and
    /// boots below follow the same pattern, and each setter raises its event with the int widened
    /// to float.
    /// </summary>
    private int healthHelm = 0;
    public int HealthHelm
    {
        get { return healthHelm; }
        set {
            healthHelm = value;
            if (OnHealthHelmChanged != null)
                OnHealthHelmChanged(healthHelm);
        }
    }

    private int healthShield = 0;
    public int HealthShield
    {
        get { return healthShield; }
        set {
            healthShield = value;
            if (OnHealthShieldChanged != null)
                OnHealthShieldChanged(healthShield);
        }
    }

    private int healthBoots = 0;
    public int HealthBoots
    {
        get { return healthBoots; }
        set {
            healthBoots = value;
            if (OnHealthBootsChanged != null)
                OnHealthBootsChanged(healthBoots);
        }
    }

    /// <summary>
    /// Editor context-menu action that wipes every PlayerPrefs key, which erases all saved
    /// progress.
    /// </summary>
    [ContextMenu("Delete All Saves")]
    private void ResetAll()
    {
        PlayerPrefs.DeleteAll();
    }
    
    /// <summary>
    /// Editor context-menu action that adds 50000 to PlayerData.currency.
    /// </summary>
    [ContextMenu("Add Coins")]
    private void addCoins()
    {
        PlayerData.currency +=  50000;
    }
	
	public static event System.Action OnInPurchaseDialogFromCharStore;    
	public static event System.Action<gameState> OnInPurchaseDialog;
	public static event System.Action<int> OnGameFinishedDistance;
	public static event System.Action<int> OnGameFinishedMaths;
	/// <summary>
	/// Raised by changeGameState with the previous state first and the new state second.
	/// </summary>
	public static event System.Action<gameState, gameState> OnGameStateChanged;
    public static event System.Action OnPrepareRun;
    public static event System.Action OnGameStarted;
    public static event System.Action<int, CameraController.RunningCameraMode> OnNewHighscore;
    /// <summary>
    /// Carries the coin requirement of the next star level after a level change, so a UI bar can
    /// rescale.
    /// </summary>
    public static event System.Action<float> OnComboBonusRequirementChanged;
    public static event System.Action<int> OnCoinsToNextStarSegmentChanged;
    public static event System.Action<int> OnCoinsChanged;
    public static event System.Action OnMathsChanged;
    public static event System.Action<int> OnScoreChanged;
    public static event System.Action<int> OnAchievedMissionsChanged;
    public static event System.Action<int> OnDistanceChanged;
    public static event System.Action<int> OnStarSegmentLevelChanged;
    public static event System.Action<int> OnNormalCoinsCollectedChanged;
    public static event System.Action<int> OnNumCoinsUsedInThisRoundChanged;
    public static event System.Action<float> OnHealthHelmChanged;
    public static event System.Action<float> OnHealthShieldChanged;
    public static event System.Action<float> OnHealthBootsChanged;
    public static event System.Action<bool> OnAhead1000Visible;
    public static event System.Action<bool> OnAhead2500Visible;
    public static event System.Action<bool> OnResurrectVisible;

    public bool isAheadUsed { get; set; }
    public int numResurrectUsed { get; set; }
    public int numStumbles { get; set; }
    public int numPowerupsCollected { get; set; }
    
    /// <summary>
    /// Reads the field directly, skipping the wrapper, with the same result.
    /// </summary>
    public int AchievedMissionsCount {get{ return _achievedMissionCount;}}
    public static event System.Action OnGameInit;


    public int numCoinsUsedLastRound { get { return _NumCoinsUsedInThisRound; } }

    /// <summary>
    /// Unity calls this with true when the app is backgrounded and with false when it returns.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            // Only a standard-variant run in progress is sent to the pause menu. Flappy runs and
            // menu screens are left as they are.
            if (currentGameState == gameState.playing && isFlappy == false)
            {
                guiEvent(GuiEvents.GuiEventType.Pause);
            }

            SetGUIStates();
            
        }
        else
        {
            // Returning to the app starts a new session count. Each prepared run adds 1 to it.
            _numOfRunPerSession = 0;
        }
    }

    // when object initialises
    private void Awake()
    {
        // The instance must be set before addListener, because the static handlers it subscribes
        // reach the controller through _Instance.
        _Instance = this;

        // Fog is turned on in both variants. updateThemeChange then blends its colour every frame.
        if (isFlappy)
        {
            RenderSettings.fog = true;
        }
        else
        {
            RenderSettings.fog = true;
        }

        // Paired with removeListener in OnDestroy. isMathsFortuneTeller must not change between
        // the two, or the maths subscription is left behind.
        addListener();
    }

    private void OnDestroy()
    {
        removeListener();
        // The player event is removed here separately because initialise, not addListener, added
        // it.
        PlayerController.PlayerEvent -= playerEvent;
    }

    private void Start()
    {
        Localization localization = Localization.instance;

        // Counts theme changes in this game for getMathsLevel. The prepare coroutines clear it
        // again for each run.
        _numOfThemePerGame = 0; //for maths evaluation only

        // Add an AudioController to GameController if needed
        if (audio == null && GetComponentInChildren<AudioController>() == null)
        {
            GameObject audioGameObject = new GameObject();
            audioGameObject.transform.parent = transform;
            audioGameObject.AddComponent<AudioController>();
        }
        
        else if( audio != null && GetComponent<AudioController>() == null)
        {
            gameObject.AddComponent<AudioController>();
        }

        // The scene's owned character is marked unlocked before the first character is built, so
        // it is always available to select.
        string spawn = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar;

        PlayerData.setCharacterUnlocked(spawn, true);

        // Builds PlayerData.currentCharacter. The icon scales are captured after this, and before
        // any run can tween the icons.
        createCharacter();

        _puBoostScale = puBoost.transform.localScale;
        _puInvisScale = puInvis.transform.localScale;
        _puMagnetScale = puMagnet.transform.localScale;

        // Ensures exactly one PPAController child exists under this object.
        if (GetComponentInChildren<PPAController>() == null)
        {
            GameObject ppaGO = new GameObject("PPAController");
            ppaGO.AddComponent<PPAController>();
            ppaGO.transform.parent = transform;
        }
        privacyPolicyLabel.text = AppConfigController.GetCurrentAppConfig().publisher + " Privacy Policy";

        // Raised at the end of Start, after the character and helper objects exist.
        if (OnGameInit != null)
            OnGameInit();

        // The challenge round counter starts at 0 for each scene load.
        ChallengeRoundNumber = 0;
    }

    // each update frame
    private void Update()
    {
        // Hooks the player on the first frame where the road is ready. It runs before scoring so
        // player events are wired before any score is computed.
        initialise();

        if (_cellMessageFade > 0)
            _cellMessageFade -= Time.deltaTime * 0.25f;

        // GUI and score are refreshed each frame. The score is only recomputed while playing and
        // the player is alive.
        UpdateGUI();
        UpdateScore();

        updateUtils();

        checkBackBtnClicked();

        checkSpecialKey();

        // Runs in every state, so the background and fog colours keep easing toward the current
        // theme even in menus.
        updateThemeChange();

    }

    public int GetGamesPlayed()
    {
        return _numGamesPlayed;
    }

    /// <summary>
    /// Start of the run, reset powerup snapshot from player stats.
    /// </summary>
    public static void UpdateSnapshotPowerups()
    {
        // Called from both prepare coroutines before the player is reset, so the whole run uses
        // these levels.
        PowerupMagnet = PlayerData.powerupMagnet;

        PowerupMagaCoin = PlayerData.powerupMegaCoin;
       
        PowerupBoost= PlayerData.powerupBoost;
        
        PowerupCoinsValue = PlayerData.powerupCoinValues;

        PowerupInvisibility = PlayerData.powerupInvisibility;

    }

    /// <summary>
    /// Every unlock, whichever mission it is, adds 1 to the run multiplier. UpdateScore applies it
    /// from the next frame. The flag in PlayerData is cleared so the achievement is reported again.
    /// </summary>
    public void unlockMission(MissionsController.MissionList mission)
    {
            PlayerData.lastTimeHaveSentAchievement = false;
            _AchievedMissionCount++;
    }

    /// <summary>
    /// Spends one Ahead1000 item. Both ahead offers are hidden, so only one ahead boost can be
    /// taken per run. It boosts for 400, against 800 in boost2500, and registers as a Boost pickup.
    /// </summary>
    public void boost1000()
    {
        FlurryController.LogEvent("Utility - Utility Usage", "Type", StoreUtil.UtilityType.Ahead1000.ToString());

        ahead1000Active = true;
        isAheadUsed = true;

        if (OnAhead1000Visible != null)
            OnAhead1000Visible(false);

        if (OnAhead2500Visible != null)
            OnAhead2500Visible(false);

        puBoost.gameObject.SetActiveRecursively(true);
        playerController.startBoost(400);

        // Stock is decremented without a check here. setupUtils only shows the offer when the
        // stock is above zero.
        PlayerData.utilsAhead1000--;
        playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));

        playerController.pickPowerup(PowerupsController.PowerupType.Boost);
    }

    public void boost2500()
    {
        FlurryController.LogEvent("Utility - Utility Usage", "Type", StoreUtil.UtilityType.Ahead2500.ToString());

        ahead2500Active = true;
        isAheadUsed = true;

        if (OnAhead2500Visible != null)
            OnAhead2500Visible(false);

        if (OnAhead1000Visible != null)
            OnAhead1000Visible(false);

        puBoost.gameObject.SetActiveRecursively(true);
        playerController.startBoost(800);

        PlayerData.utilsAhead2500--;
        playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));

        playerController.pickPowerup(PowerupsController.PowerupType.Boost);
    }

    /// <summary>
    /// Spends one resurrect item: the wings are enabled and the offer is hidden. SetGUIStates later
    /// shows the offer again only while stock remains.
    /// </summary>
    public void resurrect()
    {
        if (OnResurrectVisible != null)
            OnResurrectVisible(false);

        playerController.enableWings(true);
        playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));

        PlayerData.utilsResurrect--;
        numResurrectUsed++;
    }

    public void utilButtonPressed(bool isPressed)
    {
        isUtilButtonPressed = isPressed;
    }

    /// <summary>
    /// Acts only when the chosen option text equals the configured quit-confirm text and the game
    /// is on the start menu. Every other option or state is ignored.
    /// </summary>
    public static void IntrepretMunerisAlertOption(string option)
    {
        Debug.Log("- Alert Option Clicked: " + option);
        if (option == AppConfigController.GetCurrentAppConfig().quitAppConfirmText)
        {
            switch (_Instance.currentGameState)
            {
                case GameController.gameState.startMenu:
                    Application.Quit();
                    break;
                default:
                    break;
            }
        }
    }
	
    /// <summary>
    /// Static purchase callback. It hides the all-characters purchase button and records the unlock
    /// in PlayerData.
    /// </summary>
    static void onFinishPurchaseAllChar()
    {
        Debug.Log("- Unlocked All Character");
        _Instance.iapBtnAllChar.SetActive(false);
        PlayerData.isAllCharactersUnlocked = true;
    }

    /// <summary>
    /// Static purchase callback that credits coins straight to PlayerData.currency.
    /// </summary>
    static void onVenderPointsReceived(int amount)
    {
        Debug.Log("- Collected Vendor Points: " + amount);

        PlayerData.currency += amount;
        
        // On the continue prompt the shown price and affordability depend on currency, so the
        // prompt is refreshed.
        if (_Instance.currentGameState == gameState.askForContinue)
        {
            MenuController.GetInstance().updateContinueInfo();
        }
        

        // A confirmation popup is shown on every platform except Samsung_Apps.
        if (AppConfigController.GetCurrentAppConfig().platform != Platform.Samsung_Apps)
        {
           MenuController.ShowPopUP("You have recieved " + amount + " Coins");
           PopupController.GetInstance().showPopup(PopupController.PopupType.FinishPurchase);
        }
    }
	/// <summary>
	/// Lerp with Time.deltaTime as the factor moves a fixed share of the remaining gap each frame.
	/// At 60 fps about 1/60 of the difference closes per frame, so the colour eases in rather than
	/// snapping.
	/// </summary>
	private void updateThemeChange()
    {
        Camera.mainCamera.backgroundColor = Color.Lerp(Camera.mainCamera.backgroundColor, RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].backGroundColor, Time.deltaTime);
        RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].backGroundColor, Time.deltaTime);
    }

	/// <summary>
	/// Tears down the current character and builds PlayerData.currentCharacter. Called from Start
	/// and on every MainMenu event, so a character change takes effect when the menu is re-entered.
	/// </summary>
	private void createCharacter()
    {
        //Reset Character to be created
        if (playerController != null)
        {
            // The old controller is unhooked before its object is destroyed, and the reference is
            // cleared, so no event reaches a controller that is being destroyed.
            playerController.UnHook();
            playerController = null;
        }

        if (_playerObject != null)
            Destroy(_playerObject);

        _playerObject = instantiateCharacter(PlayerData.currentCharacter);
        playerController = (PlayerController)_playerObject.transform.GetComponent(typeof(PlayerController));
        // Gives the new controller its back-reference and applies owned upgrades before the first
        // reset.
        playerController.gameController = this;

        playerController.checkAndEnableUpgrades();

    }

    // function instantiates a character object instance
    //
    // RETURNS: the instance just created
    // IN:      character - name of the character to create
    private GameObject instantiateCharacter(String character)
    {
        GameSeries gameSeries = GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType();

        // Returns a new instance of the first prefab whose PlayerController name matches.
        // Otherwise it falls back to the first prefab, logging an error when the array is empty.
        foreach (GameObject obj in characters)
        {
            if (obj.GetComponent<PlayerController>().playerCharacter == character)
                return (GameObject)Instantiate(obj);
        }

        if (characters.Length == 0)
            Debug.LogError("GameController does not contain any characters");
        return (GameObject)Instantiate(characters[0]);
    }


    // initiate the player object
    private void initialise()
    {
        // we want the player contorller to hook onto the playerEvent
        // and only do it once
        if (playerController != null && _playerInitialised == false && RoadController.GetInstance().initialized)
        {
            // start the player controller
            playerController.reset();

            // uses the observable pattern to hook some events from player controller to this script
            // a much cleaner way to expand the code on for 'listeners' to work with the player controller without
            // having to manually change much
            PlayerController.PlayerEvent += new PlayerController.PlayerEventHandler(playerEvent);
            // Set after subscribing so later frames skip this block.
            _playerInitialised = true;
        }
    }

    // update the gui every frame
    private void UpdateGUI()
    {
        // Each fly-off coin slides toward UI position (35, 375) and shrinks to zero by a per-frame
        // share: 5×deltaTime of the distance and 2.5×deltaTime of the scale. Shrinking is slower,
        // so coins are still visible when they arrive.
        if (currentGameState == gameState.playing)
        {
            sliderBarEffChecking();

            for (int i = 0; i < flyOffCoins.Count; i++)
            {
                flyOffCoins[i].transform.localPosition = Vector3.Slerp(flyOffCoins[i].transform.localPosition, new Vector3(35, 375, -1), Time.deltaTime * 5);
                flyOffCoins[i].transform.localScale = Vector3.Slerp(flyOffCoins[i].transform.localScale, Vector3.zero, Time.deltaTime * 2.5f);

            }
        }

        if (currentGameState == gameState.gameOver)
        {
			// This branch runs on every frame while the state is gameOver; sending the turn end
			// clears isInChallengeGame, so it is sent once per run.
			if (TurnBaseController.isInChallengeGame)
            {
                Debug.Log("--isnotlocalplayerturn");
				 Debug.Log("--endgameinchallenge");
                TurnBaseController.EndTurnWithScore(currentScore);

            }
            
            // The death text is re-localised every frame on game over, so it follows the key
            // chosen in toMissionReport.
            Localization localization = Localization.instance;
            gameoverDeathReason.text = localization.Get(_deathMessageKey);
        }
    }

    /// <summary>
    /// Emission stays at 5 while the half-second window from the last coin lasts, then drops to 0.
    /// A steady coin stream keeps the sparkle on.
    /// </summary>
    private void sliderBarEffChecking()
    {
        if (coinSliderBarEffTimeRemain > 0)
        {
            coinSliderBarEffTimeRemain -= Time.deltaTime;
            
            ps_SliderBarStarLayout.emissionRate = 5;
            ps_SliderBarStar.emissionRate = 5;
        }
        else
        {
            ps_SliderBarStarLayout.emissionRate = 0;
            ps_SliderBarStar.emissionRate = 0;
        }
    }

    /// <summary>
    /// Called near the end of run preparation. It clears the ahead flags and wings, then offers
    /// each consumable the player owns.
    /// </summary>
    private void setupUtils()
    {
        ahead1000Active = false;
        ahead2500Active = false;

        playerController.enableWings(false);

        // The offers appear only with stock, and both get the same 5-second window drained by
        // updateUtils.
        if (PlayerData.utilsAhead2500 > 0)
        {
            _ahead2500Visible = 1.0f;
            if (OnAhead2500Visible != null)
                OnAhead2500Visible(true);
        }

        if (PlayerData.utilsAhead1000 > 0)
        {
            _ahead1000Visible = 1.0f;
            if (OnAhead1000Visible != null)
                OnAhead1000Visible(true);
        }

        if (PlayerData.utilsResurrect > 0)
        {
            if (OnResurrectVisible != null)
                OnResurrectVisible(true);
        }

        //Shields, Boots and Helmets
        playerController.enableHelmet(false);
        playerController.enableShield(false);
        playerController.enableBoots(false);

        //Helmets
        if(PlayerData.utilsHelmet > 0 && PlayerData.isUtilsHelmetEquipied==true)
        {
            // Health starts at the owned durability count. When the item is not equipped or not
            // owned, health is 0 and the armour stays hidden.
            HealthHelm = PlayerData.utilsHelmet;
            playerController.enableHelmet(true);
        }
        else
        {
            HealthHelm =0;
        }

        //Shields
        if(PlayerData.utilsShield > 0 && PlayerData.isUtilsShieldEquipied==true)
        {
            HealthShield = PlayerData.utilsShield;
            playerController.enableShield(true);
        }
        else
        {
            HealthShield = 0;
        }            
        
        //Boots
        if(PlayerData.utilsBoots > 0 && PlayerData.isUtilsBootsEquipied==true)
        {
            HealthBoots = PlayerData.utilsBoots;
            playerController.enableBoots(true);
        }
        else
        {
            HealthBoots = 0;
        }
    }

    /// <summary>
    /// Each countdown falls 0.2 per second, so 1.0 lasts 5 seconds. The hide event fires once, on
    /// the frame the value first reaches zero or below.
    /// </summary>
    private void updateUtils()
    {
        if (_ahead1000Visible > 0)
        {
            _ahead1000Visible -= Time.deltaTime * 0.2f;
            if (_ahead1000Visible <= 0)
                if (OnAhead1000Visible != null)
                    OnAhead1000Visible(false);
        }

        if (_ahead2500Visible > 0)
        {
            _ahead2500Visible -= Time.deltaTime * 0.2f;

            if (_ahead2500Visible <= 0)
                if (OnAhead2500Visible != null)
                    OnAhead2500Visible(false);
        }

    }

    private void UpdateScore()
    {
        // The score is frozen once the player is dying or dead, so continue screens show the score
        // at death.
        if (currentGameState == gameState.playing &&
            playerController.currentAction != PlayerController.playerAction.dead &&
            playerController.currentAction != PlayerController.playerAction.dying)
        {
            // Example with a multiplier of 2, distance 1000, 50 coins, no stars, 50 normal coins
            // (0 hundreds) and 2 powerups: 1000 + 250 + 0 + 50 = 1300, times 2 gives 2600. In the
            // flappy variant it is 1300 / 100 = 13, using integer division.
            int multiplier = _AchievedMissionCount;
            int distance = _CurrentDistanceRun;
            int coins = _CurrentCoins;
            int mathsCorrect = _CurrentMathsCorrect;
            int mathsAttempt = _CurrentMathsAttempt;
            int starLevel1 = _starLevel1Count;
            int starLevel2 = _starLevel2Count;
            int starLevel3 = _starLevel3Count;
            // Only whole hundreds of normal coin value count, each worth 500, so 199 counts as 1.
            int normalCoins = _NormalCoinsCollected / 100;
            int numPUsCollected = numPowerupsCollected;

            if (isFlappy)
            {
                _CurrentScore = (distance + 5 * coins + comboGetBonusScore[1] * starLevel1 + comboGetBonusScore[2] * starLevel2 + comboGetBonusScore[3] * starLevel3 + 500 * normalCoins + 25 * numPUsCollected) / 100;
            }
            else
            {
                _CurrentScore = multiplier * (distance + 5 * coins + comboGetBonusScore[1] * starLevel1 + comboGetBonusScore[2] * starLevel2 + comboGetBonusScore[3] * starLevel3 + 500 * normalCoins + 25 * numPUsCollected);
            }
        }
    }


    private void checkSpecialKey()
    { 
     
    }

    /// <summary>
    /// Handles the Escape key, which is the Android back button. An open popup is closed first and
    /// consumes the press. Otherwise each state maps to its own back-navigation event.
    /// </summary>
    private void checkBackBtnClicked()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && blockBackBtn == false)
        {
            if (PopupController.GetInstance().currentPopup != PopupController.PopupType.None)
            {
                PopupController.GetInstance().closePopup();
                return;
            }
            switch (_Instance.currentGameState)
            {
                case GameController.gameState.characterStore:
                    // Leaving the character store is blocked while its tutorial is running.
                    if (CharacterShopController.GetInstance().inTutorial == false)
                    {
                        CharacterShopController.GetInstance().enableShop(false);
                        _Instance.guiEvent(GuiEvents.GuiEventType.BackMenuFromCharacterStore);
                    }
                    break;
                case GameController.gameState.levelSelection:
                    break;
                case GameController.gameState.askForContinue:
                    _Instance.guiEvent(GuiEvents.GuiEventType.MissionReport);
                    break;
                case GameController.gameState.incident:
                    // During an incident, back skips a question or dismisses a dialog instead of
                    // leaving the incident.
                    if (FortuneTellerController.GetInstance().questionState == FortuneTellerController.State.Question)
                    {
                        FortuneTellerController.GetInstance().clickedAns("Skip");
                    }
                    else if (FortuneTellerController.GetInstance().questionState == FortuneTellerController.State.Dialog)
                    {
                        FortuneTellerController.GetInstance().questionState = FortuneTellerController.State.None;
                        FortuneTellerController.GetInstance().updateUI();
                    }
                    break;
                case GameController.gameState.IAP:
                    _Instance.guiEvent(GuiEvents.GuiEventType.ToPreviousState);
                    break;
                case GameController.gameState.stats:
                case GameController.gameState.maths:
                    _Instance.guiEvent(GuiEvents.GuiEventType.Options);
                    break;
                case GameController.gameState.pauseMenu:
                    _Instance.guiEvent(GuiEvents.GuiEventType.Resume);
                    break;
                case GameController.gameState.missionReport:
                    // MainMenu rebuilds the character, then GameOver moves to the game-over
                    // screen, so back from the report ends on game over.
                    _Instance.guiEvent(GuiEvents.GuiEventType.MainMenu);
                    _Instance.guiEvent(GuiEvents.GuiEventType.GameOver);
                    break;
                case GameController.gameState.gameOver:
                    if (isFlappy)
                    {
                        _Instance.guiEvent(GuiEvents.GuiEventType.MainMenu);
                    }
                    else
                    {
                        _Instance.guiEvent(GuiEvents.GuiEventType.MathsReport);
                    }
                    break;
                case GameController.gameState.mathsReport:
                        _Instance.guiEvent(GuiEvents.GuiEventType.CharacterStore);
                    break;
                case GameController.gameState.startMenu:

                    // A first back press collapses expanded start or challenge buttons. Only a
                    // press with both collapsed asks to quit.
                    if (challengbtn.isShowing == true ||
                        startbtn.isShowing == true)
                    {
                        ChallengeBtn.getInstance().ResetButton();
                        StartBtn.getInstance().ResetButton();
                    }
                    else
                    {
                        PopupController.GetInstance().showPopup(PopupController.PopupType.QuitGame);
                    }

                    break;
                case GameController.gameState.playing:
                    // Pausing via back is allowed only while the pause button is shown. Incidents
                    // in the maths variant hide it.
                    if (pauseButton.activeSelf == true)
                        _Instance.guiEvent(GuiEvents.GuiEventType.Pause);
                    break;
                default:
                    _Instance.guiEvent(GuiEvents.GuiEventType.MainMenu);
                    break;
            }
        }

    }

    private void onAndroidQuit()
    {
        Application.Quit();
    }


	/// <summary>
	/// Records one maths answer in both the lifetime PlayerData totals and the per-run counters,
	/// adjusts two separate ratings, logs the result and rechecks maths missions.
	/// </summary>
	public void mathsEvent(IncidentController.IncidentType incidentType, bool isCorrect)
    {
        PlayerData.totalAttemptMathsQuestion++;
        PlayerData.addAttemptMathsQuestion(incidentType);
        _CurrentMathsAttempt ++;

        float usedTime = MathsMCController.GetInstance().getUsedTime();
        _CurrentMathsTime += usedTime;
        
        if (isCorrect == true)
        {
            PlayerData.totalCorrectMathsQuestion++;
            PlayerData.ConsecutiveCorrectMathsQuestion++;
            // Streaks for fast answers: under 3 seconds counts as half time and under 2 seconds as
            // third time. A wrong answer resets all three streaks.
            if (usedTime < 3)
            {
                PlayerData.ConsecutiveCorrectMathsQuestionHalfTime++;
            }
            if (usedTime < 2)
            {
                PlayerData.ConsecutiveCorrectMathsQuestionThirdTime++;
            }
            PlayerData.addCorrectMathsQuestion(incidentType);
            
            _CurrentMathsCorrect ++;

            PlayerData.addAverageCorrectTime(usedTime);

            // The reward falls with the square root of the time. At 4 seconds, 500/√4 = 250 goes
            // to both the run rating and PlayerData.mathsRating, and at 1 second it is 500.
            _CurrentMathsRating += (int)(500 / System.Math.Sqrt(usedTime));
            PlayerData.mathsRating += (int)(500 / System.Math.Sqrt(usedTime));
        }
        else
        {
            _CurrentWrongAnswerList.Add(FortuneTellerController.GetInstance().currentQA.question);
            PlayerData.ConsecutiveCorrectMathsQuestion = 0;
            PlayerData.ConsecutiveCorrectMathsQuestionHalfTime = 0;
            PlayerData.ConsecutiveCorrectMathsQuestionThirdTime = 0;
            
            // The two penalties differ. At 4 seconds the run rating loses min(100, 250) = 100,
            // while PlayerData loses max(10, 100/16 = 6) = 10. At 1 second both lose 100.
            _CurrentMathsRating -= System.Math.Min(100, (int)(500 / System.Math.Sqrt(usedTime)));
            PlayerData.mathsRating -= System.Math.Max(10, (int)(100 / System.Math.Pow(usedTime, 2)));
        }
        
        // The logged level comes from getMathsLevel, and the time is truncated to whole seconds.
        FlurryController.LogEvent("Math - MathQuestion (" + PlayerData.currentCharacter+")", "Time Used (Level " + getMathsLevel() + ")(" + (isCorrect ? "Correct" : "Not Correct") + ")", ((int)(usedTime)).ToString());

        MissionsController.GetInstance().checkMathsMissions();
    }

	/// <summary>
	/// Music-fade flags, cleared by the prepare coroutines for each run.
	/// </summary>
	private bool _isFadingOutMusic = false;
	private bool _isFadingInMusic = false;
	/// <summary>
	/// Theme changes this run, read by getMathsLevel.
	/// </summary>
	private int _numOfThemePerGame = 0;
	/// <summary>
	/// Runs since the app last resumed from a pause, counted up by the prepare coroutines.
	/// </summary>
	private int _numOfRunPerSession = 0;

    /// <summary>
    /// Adds coins straight to the run total, without counting toward normal coins, star segments or
    /// the pickup count.
    /// </summary>
    public void addCoin(int number)
    {
        _CurrentCoins += number;
    }

    /// <summary>
    /// Handles one coin pickup. It credits coin value, animates a fly-off icon, advances the
    /// star-segment combo and tells the combo UI.
    /// </summary>
    public void coinEvent(CoinController.CoinValue coinValue, Vector3 worldPos)
    {
        //update comboBonus
        int originStarSegmentLevel = _StarSegmentLevel; //bug prevention
        int coin_level = 0;
        // Coin value is 1 to 3, and 0 for any other CoinValue.
        if (coinValue == CoinController.CoinValue.One) coin_level = 1;
        if (coinValue == CoinController.CoinValue.Two) coin_level = 2;
        if (coinValue == CoinController.CoinValue.Three) coin_level = 3;

        // The magnet multiplies value by level: level 5 triples, levels 3 and 4 double, and lower
        // levels leave it unchanged. A Two coin at magnet level 4 gives 4.
        if (playerController.magnetActive == true)
        {
            if (PowerupMagnet == 5)
            {
                coin_level *= 3;
            }
            else if (PowerupMagnet >= 3)
            {
                coin_level *= 2;
            }
        }

        _CurrentCoins += coin_level;
        _NormalCoinsCollected += coin_level;

        // Counts one per pickup, whatever the multiplied value.
        _NumCoinsUsedInThisRound++;

        //effect
        try
        {
            // The position goes from the main camera's viewport into the UI camera's world space.
            // With the magnet active the player's position is used instead of the coin's, since
            // the coin is pulled to the player.
            Vector3 pos = Camera.mainCamera.WorldToViewportPoint(playerController.magnetActive == true ? playerController.rootTransform.position : worldPos);
            pos.z = 0;
            Vector3 posWorld = ui_GAME_Camera.ViewportToWorldPoint(pos);
            posWorld.z = 0;

            // The index advances before use, so the first coin uses pool slot 1, and slot 0 comes
            // next after the wrap.
            _flyOffCoinIndex++;
            if (_flyOffCoinIndex == flyOffCoins.Count)
                _flyOffCoinIndex = 0;

            flyOffCoins[_flyOffCoinIndex].transform.position = posWorld;

            if (coinValue == CoinController.CoinValue.One)
            {
                flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l";
                // Smaller scale for the One coin, a wider one for the Two and Three coins.
                flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(60, 60, 1);
            }
            if (coinValue == CoinController.CoinValue.Two)
            {
                flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l2";
                flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(100, 80, 1);
            }
            if (coinValue == CoinController.CoinValue.Three)
            {
                flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l3";
                flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(100, 80, 1);
            }

            // The colour tween is reset and the button tween replayed so a reused slot restarts
            // its animation from the beginning.
            flyOffCoinsTweenColor[_flyOffCoinIndex].Reset();
            flyOffCoinsButtonTween[_flyOffCoinIndex].Play(true);
        }
        catch (Exception)
        {

        }
        
        // Leaving level L takes comboBonusRequirement[L+1] coins, and the counter goes back to 0
        // on each level-up, so a coin can raise the level by at most one. At level 3 each further
        // [3] coins adds another level-3 bonus. For example, with requirements {0, 20, 40, 60},
        // level 1 comes at 20 coins and level 2 after 40 more.
        _CoinsToNextStarSegment += coin_level;

        if (_CoinsToNextStarSegment >= comboBonusRequirement[3] && _StarSegmentLevel == 3)
        {
            _CoinsToNextStarSegment = 0;
            _starLevel3Count++;
            starUpgradeEff();
            playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
        }
        else if (_CoinsToNextStarSegment >= comboBonusRequirement[3] && _StarSegmentLevel == 2)
        {
            _CoinsToNextStarSegment = 0;
            _StarSegmentLevel = 3;
            _starLevel3Count++;
            starUpgradeEff();
            playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
        }
        else if (_CoinsToNextStarSegment >= comboBonusRequirement[2] && _StarSegmentLevel == 1)
        {
            _CoinsToNextStarSegment = 0;
            _StarSegmentLevel = 2;
            _starLevel2Count++;
            starUpgradeEff();
            playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
        }
        else if (_CoinsToNextStarSegment >= comboBonusRequirement[1] && _StarSegmentLevel == 0)
        {
            _CoinsToNextStarSegment = 0;
            _StarSegmentLevel = 1;
            _starLevel1Count++;
            starUpgradeEff();
            // Reaching the first star level plays a different sound from the later levels.
            playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_wow"));
        }

        float maxCoins = 100;
        if (_StarSegmentLevel == 0)
        {
            maxCoins = comboBonusRequirement[1];
        }
        if (_StarSegmentLevel == 1)
        {
            maxCoins = comboBonusRequirement[2];
        }
        if (_StarSegmentLevel >= 2)
        {
            maxCoins = comboBonusRequirement[3];
        }


        //sliderBar eff checking
        coinSliderBarEffTimeRemain = 0.5f;

        // On a level change the requirement of the next level is sent, clamped to [3] once level 3
        // is reached. The current count is then sent again after it, so a listener that rescaled
        // has the current value.
        if (_StarSegmentLevel != originStarSegmentLevel)
        {
            if (OnComboBonusRequirementChanged != null)
            {
                OnComboBonusRequirementChanged(_StarSegmentLevel > 2 ? comboBonusRequirement[3] : comboBonusRequirement[_StarSegmentLevel + 1]);
            }
        }

        if (OnCoinsToNextStarSegmentChanged != null)
            OnCoinsToNextStarSegmentChanged(_CoinsToNextStarSegment);
    }

    /// <summary>
    /// Plays the level-up effect for the current star level. It is a no-op at level 0, which is
    /// only possible before any upgrade.
    /// </summary>
    private void starUpgradeEff()
    {
        if (_StarSegmentLevel <= 0)
            return;

        // The effect prefab for this level is parented under tran_StarUpgrade at local zero, so it
        // follows that UI anchor.
        GameObject go_eff = (GameObject)Instantiate(go_StarUpgradeEff[ _StarSegmentLevel]);
        go_eff.transform.parent = tran_StarUpgrade;
        go_eff.transform.localPosition = Vector3.zero;

        uiLabel_ComboSoreAdd.color = new Color(1, 1, 1, 1);
        uiLabel_ComboSoreAdd.text = "+" + comboGetBonusScore[ _StarSegmentLevel].ToString();

        // All three tweens are reset and the scale tween's coroutines stopped before replaying. A
        // level-up that arrives mid-animation then restarts cleanly.
        tc_ComboScoreAdd.Reset();
        tt_ComboScoreAdd.Reset();
        ts_ComboScoreAdd.StopAllCoroutines();
        ts_ComboScoreAdd.Reset();

        uibt_ComboScoreAdd.Play(true);
    }

    /// <summary>
    /// Applies a collected powerup and counts it for the score, which gives 25 per powerup.
    /// </summary>
    public void powerupEvent(PowerupsController.PowerupType powerupType)
    {
        numPowerupsCollected++;
        if (powerupType == PowerupsController.PowerupType.MegaCoin)
        {
            // Mega coin adds 50, 75, 100, 125 or 150 for snapshot levels 1 to 5, and nothing for
            // any other level. The amount goes to coins only, not to normal coins or star
            // segments.
            if (PowerupMagaCoin == 1)
                _CurrentCoins += 50;
            if (PowerupMagaCoin == 2)
                _CurrentCoins += 75;
            if (PowerupMagaCoin == 3)
                _CurrentCoins += 100;
            if (PowerupMagaCoin == 4)
                _CurrentCoins += 125;
            if (PowerupMagaCoin == 5)
                _CurrentCoins += 150;
        }

        if (powerupType == PowerupsController.PowerupType.Invisible)
        {
            playerController.makeInvisible(StorePowerup.GetInvisibilityDistance());
        }

        if (powerupType == PowerupsController.PowerupType.ShortInvisible)
        {
            // The short invisibility uses a fixed 50, the same value continueGame uses after a
            // revive.
            playerController.makeInvisible(50);
        }
        

        if (powerupType == PowerupsController.PowerupType.Boost)
        {
            playerController.startBoost(StorePowerup.GetBoostDistance());
        }

        if (powerupType == PowerupsController.PowerupType.Magnet)
        {
            playerController.startMagnet(StorePowerup.GetMagnetDuration());
        }
        if (powerupType == PowerupsController.PowerupType.Helmet)
        {
            playerController.enableHelmet(true);
        }
        if (powerupType == PowerupsController.PowerupType.Shield)
        {
            playerController.enableShield(true);
        }
        if (powerupType == PowerupsController.PowerupType.Boots)
        {
            playerController.enableBoots(true);
        }
    }


    /// <summary>
    /// Opens a fortune-teller incident. The pause button is shown again because
    /// onThemeChangeCompleted hides it in the maths variant.
    /// </summary>
    public void incidentEvent(IncidentController.IncidentType incidentType)
    {
        pauseButton.SetActive(true);
        FortuneTellerController.GetInstance().init(incidentType);

        changeGameState(gameState.incident);

        SetGUIStates();
    }

    
    
	// function to handle the events of the player
	// 
	// IN: eventType - the type of event
	// 	   player - the part of the player causing the event
	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		// On death the order of checks is: the global infinite-life setting revives at once; a
		// continue-capable scene asks to continue, or in the maths variant opens a death incident;
		// otherwise the run ends at the mission report.
		if (eventType == PlayerController.playerEventType.playerDied)
		{
            if (GlobalSettings.GetInstance().infinityLife == true)
            {
                // Revives immediately and returns, so SetGUIStates below is skipped on this path.
                continueGame();
                pauseButton.SetActive(true);
                return;
            }
			else if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canContinue)
			{
                if (isMathsFortuneTeller == false)
                {
                    changeGameState(gameState.askForContinue);
                }
                else
                {
                    incidentEvent(IncidentController.IncidentType.Death);
                }
			}
            else
            {
                toMissionReport();
            }
            SetGUIStates();
        }
		if (eventType == PlayerController.playerEventType.CellMessage)
		{
			_cellMessage = playerController.currentCell.cellMessage;
			_cellMessageFade = 1.0f;
		}

		if (eventType == PlayerController.playerEventType.stateChange)
		{
			// Distance is only refreshed on player state changes, so the score uses the last
			// reported distance between those events.
			_CurrentDistanceRun = playerController.distanceTravelled;
		}
		
		if (eventType == PlayerController.playerEventType.playerStumbled)
		{
            // A stumble drops the combo back to level 0 with an empty counter. Star counts already
            // earned are kept.
            _CoinsToNextStarSegment = 0;
            _StarSegmentLevel = 0;
            numStumbles++;
		}
	}

	/// <summary>
	/// The event is raised even when the new state equals the old one.
	/// </summary>
	public void changeGameState(gameState gs)
	{
        Debug.Log("-- changeGameState:" + gs);
		gameState oldGameState = currentGameState;
        
		currentGameState = gs;
        
		if (OnGameStateChanged != null)
        {
            Debug.Log("-- OnGameStateChanged != null");
			OnGameStateChanged (oldGameState, currentGameState);
        }
	}

    /// <summary>
    /// Coroutine for the spin, twirl and swing buttons. It waits 0.2 s, spawns the opening effect,
    /// waits another 0.8 s outside flappy, then resets everything for a new run and switches to
    /// playing.
    /// </summary>
    IEnumerator prepareRunWithMode(CameraController.RunningCameraMode mode)
    {
        // The camera mode is fixed by the caller here, whereas prepareRun picks it at random.
        cameracontroller.runningCameraMode = mode;
        _numGamesPlayed++;
        Debug.Log("UsingNextPeer : " + usingNextPeer);
        _isPreparingRun = true;
	    usingNextPeer = false;
		missionButton.transform.localPosition = new Vector3(-300, 115, 0);

        yield return new WaitForSeconds(0.2f);

        Instantiate(p_openingEffect, playerController.transform.position, playerController.transform.rotation);

        if(isFlappy == false)
            yield return new WaitForSeconds(0.8f);

        if (OnPrepareRun != null)
            OnPrepareRun();

        // The powerup snapshot is taken before the player reset, so the whole run sees the same
        // levels.
        UpdateSnapshotPowerups();
        RoadTutorialController.SaveTutorialsDone();

        playerController.reset();
        chaserController.reset();
        playerController.playRandomAnimation(playerController.clipsRun);

        // Set before the score counters are cleared. The run's multiplier starts from the missions
        // already achieved plus one.
        _AchievedMissionCount = currentMultiplier;

        _CurrentCoins = 0;
        _CurrentScore = 0;
        _CurrentDistanceRun = 0;
        _NormalCoinsCollected = 0;
        _CoinsToNextStarSegment = 0;
        _StarSegmentLevel = 0;
        _starLevel1Count = 0;
        _starLevel2Count = 0;
        _starLevel3Count = 0;
        // Both ahead countdowns are cleared here, and setupUtils below re-arms them only for owned
        // items.
        _ahead1000Visible = 0;
        _ahead2500Visible = 0;
        _CurrentMathsAttempt = 0;
        _CurrentMathsCorrect = 0;
        _CurrentMathsRating = 0;
        _CurrentMathsTime = 0;
        _CurrentWrongAnswerList.Clear();
        currentHelpByLifeWizard = 0;
        currentHelpByMapWizard = 0;
        currentHelpByQuickMathWizard = 0;
        mapWizardAppeared = 0;
        lifeWizardAppeared = 0;
        chanceBoxPlaced = 0;
        chanceBoxCollected = 0;
        acceptHelpFromQuickMathWizard = 0;
        acceptHelpFromMapWizard = 0;

        isAheadUsed = false;
        numResurrectUsed = 0;
        numStumbles = 0;
        numPowerupsCollected = 0;
        _NumCoinsUsedInThisRound = 0;

        _isFadingInMusic = false;
        _isFadingOutMusic = false;
        _numOfThemePerGame = 0;
        _numOfRunPerSession ++;

        uiLabel_ComboSoreAdd.text = String.Empty;
        // Playing is entered only after every counter is zeroed, so the first UpdateScore starts
        // from a clean run.
        changeGameState(gameState.playing);
        SetGUIStates();
        resetMagnet();
        resetInvi();
        resetBoost();

        puBoost.gameObject.SetActive(false);
        puInvis.gameObject.SetActive(false);
        puMagnet.gameObject.SetActive(false);

        for (int i = 0; i < flyOffCoins.Count; i++)
        {
            flyOffCoins[i].transform.localPosition = new Vector3(50, 750, 1);
        }

        // Runs after the state change so the consumable offers appear at the start of play.
        setupUtils();

        // Cleared before the tutorial wait, so a new start can be accepted during those 2 seconds.
        _isPreparingRun = false;
        startRunTime = Time.time;

        // Only the standard variant waits 2 more seconds and then triggers the first road tutorial
        // if it has not been shown.
        if (isMathsFortuneTeller == false && isFlappy == false)
        {
            yield return new WaitForSeconds(2f);

            RoadTutorialController.TriggerTutorialIfNotShownYet(0, RoadCell.cellDirection.north);
        }
        // Updates the top-score labels to name this run's camera mode. This step runs only on the
        // mode-specific path.
        UpdateTopScoreDescriptionLabel();
    }

    /// <summary>
    /// Same sequence as prepareRunWithMode, except that the camera mode is chosen by
    /// randomCameraMode with Random.Range(1, 3), which gives 1 or 2, and the top-score labels are
    /// not updated.
    /// </summary>
    IEnumerator prepareRun()
    {
        cameracontroller.randomCameraMode(UnityEngine.Random.Range(1, 3), ChallengeRoundNumber);
        _numGamesPlayed++;
        Debug.Log("UsingNextPeer : " + usingNextPeer);
        _isPreparingRun = true;
        usingNextPeer = false;
        missionButton.transform.localPosition = new Vector3(-300, 115, 0);

        yield return new WaitForSeconds(0.2f);

        Instantiate(p_openingEffect, playerController.transform.position, playerController.transform.rotation);

        if (isFlappy == false)
            yield return new WaitForSeconds(0.8f);

        if (OnPrepareRun != null)
            OnPrepareRun();

        UpdateSnapshotPowerups();
        RoadTutorialController.SaveTutorialsDone();

        playerController.reset();
        chaserController.reset();
        playerController.playRandomAnimation(playerController.clipsRun);

        _AchievedMissionCount = currentMultiplier;

        _CurrentCoins = 0;
        _CurrentScore = 0;
        _CurrentDistanceRun = 0;
        _NormalCoinsCollected = 0;
        _CoinsToNextStarSegment = 0;
        _StarSegmentLevel = 0;
        _starLevel1Count = 0;
        _starLevel2Count = 0;
        _starLevel3Count = 0;
        _ahead1000Visible = 0;
        _ahead2500Visible = 0;
        _CurrentMathsAttempt = 0;
        _CurrentMathsCorrect = 0;
        _CurrentMathsRating = 0;
        _CurrentMathsTime = 0;
        _CurrentWrongAnswerList.Clear();
        currentHelpByLifeWizard = 0;
        currentHelpByMapWizard = 0;
        currentHelpByQuickMathWizard = 0;
        mapWizardAppeared = 0;
        lifeWizardAppeared = 0;
        chanceBoxPlaced = 0;
        chanceBoxCollected = 0;
        acceptHelpFromQuickMathWizard = 0;
        acceptHelpFromMapWizard = 0;

        isAheadUsed = false;
        numResurrectUsed = 0;
        numStumbles = 0;
        numPowerupsCollected = 0;
        _NumCoinsUsedInThisRound = 0;

        _isFadingInMusic = false;
        _isFadingOutMusic = false;
        _numOfThemePerGame = 0;
        _numOfRunPerSession++;

        uiLabel_ComboSoreAdd.text = String.Empty;
        changeGameState(gameState.playing);
        SetGUIStates();
        resetMagnet();
        resetInvi();
        resetBoost();

        puBoost.gameObject.SetActive(false);
        puInvis.gameObject.SetActive(false);
        puMagnet.gameObject.SetActive(false);

        for (int i = 0; i < flyOffCoins.Count; i++)
        {
            flyOffCoins[i].transform.localPosition = new Vector3(50, 750, 1);
        }

        setupUtils();

        _isPreparingRun = false;
        startRunTime = Time.time;

        if (isMathsFortuneTeller == false && isFlappy == false)
        {
            yield return new WaitForSeconds(2f);

            RoadTutorialController.TriggerTutorialIfNotShownYet(0, RoadCell.cellDirection.north);
        }
        
    }

	/// <summary>
	/// Starts a run with a random camera mode. The animations and coroutine start only when no run
	/// is preparing, but the continue count reset and the switch to opening happen either way.
	/// </summary>
	public void TapToStart()
	{
		FlurryController.LogEvent("Run - Run With Character", "Character", PlayerData.currentCharacter);
		if (_isPreparingRun == false)
		{
			playerController.playAnimation("active_0");
			chaserController.animation.CrossFade("active_0");
            if (OnGameStarted != null)
                OnGameStarted();

			Debug.Log ("after launch Dashboard");

            StartCoroutine(prepareRun());
		}
        _continuousTimes = 0;
        isRestartingGame = false;
        changeGameState(gameState.opening);
        SetGUIStates();
    }


    

	public void guiEvent(GuiEvents.GuiEventType guiEventType)
	{
        // Every GUI event, including the nested ones that Restart and MainMenu trigger, is ignored
        // while the MenuController popup flag is set.
        if (MenuController.GetInstance()._isPopUp == true)
            return;
       
		switch (guiEventType)
		{
            case GuiEvents.GuiEventType.Restart:
				// Restart rebuilds the character on the main menu, then shows the game-over screen
				// instead of starting a run.
				guiEvent(GuiEvents.GuiEventType.MainMenu);
				
                guiEvent(GuiEvents.GuiEventType.GameOver);
			break;
            case GuiEvents.GuiEventType.SelectRunMode:
                break;
            // This case only collapses expanded start or challenge buttons. Runs are started by
            // the play-mode cases or by TapToStart.
            case GuiEvents.GuiEventType.TapToStart:
            if (challengbtn.isShowing == true ||
                        startbtn.isShowing == true)
            {
                ChallengeBtn.getInstance().ResetButton();
                StartBtn.getInstance().ResetButton();
            }
                break;
				
            case GuiEvents.GuiEventType.PlayWithSpinMode: //run spin
                // A spin run starts only when both the new-game and continue buttons are inactive.
                // Otherwise the press just collapses the expanded buttons.
                if (NewGameBtn.active == false && this.ContinueBtn.active == false)
                {
                    FlurryController.LogEvent("Run - Run With Character", "Character", PlayerData.currentCharacter);
                    if (_isPreparingRun == false)
                    {
                        playerController.playAnimation("active_0");
                        chaserController.animation.CrossFade("active_0");
                        if (OnGameStarted != null)
                            OnGameStarted();

                        Debug.Log("after launch Dashboard");

                        StartCoroutine(prepareRunWithMode(CameraController.RunningCameraMode.ReleaseMode));
                    }
                    _continuousTimes = 0;
                    isRestartingGame = false;
                    changeGameState(gameState.opening);
                    SetGUIStates();
                }
                else
                {
                    ChallengeBtn.getInstance().ResetButton();
                    StartBtn.getInstance().ResetButton();
                }
                break;

            // Same flow as the spin case, with the SelfRotation camera mode.
            case GuiEvents.GuiEventType.PlayWithTwirlMode://run twirl
                if (NewGameBtn.active == false && this.ContinueBtn.active == false)
                {
                    FlurryController.LogEvent("Run - Run With Character", "Character", PlayerData.currentCharacter);
                    if (_isPreparingRun == false)
                    {
                        playerController.playAnimation("active_0");
                        chaserController.animation.CrossFade("active_0");
                        if (OnGameStarted != null)
                            OnGameStarted();

                        Debug.Log("after launch Dashboard");

                        StartCoroutine(prepareRunWithMode(CameraController.RunningCameraMode.SelfRotation));
                    }
                    _continuousTimes = 0;
                    isRestartingGame = false;
                    changeGameState(gameState.opening);
                    SetGUIStates();
                }
                else
                {
                    ChallengeBtn.getInstance().ResetButton();
                    StartBtn.getInstance().ResetButton();
                }
                break;

            // Same flow as the spin case, with the Swing camera mode.
            case GuiEvents.GuiEventType.PlayWithSwingMode: //run swing
                if (NewGameBtn.active == false && this.ContinueBtn.active == false)
                {
                    FlurryController.LogEvent("Run - Run With Character", "Character", PlayerData.currentCharacter);
                    if (_isPreparingRun == false)
                    {
                        playerController.playAnimation("active_0");
                        chaserController.animation.CrossFade("active_0");
                        if (OnGameStarted != null)
                            OnGameStarted();

                        Debug.Log("after launch Dashboard");

                        StartCoroutine(prepareRunWithMode(CameraController.RunningCameraMode.Swing));
                    }
                    _continuousTimes = 0;
                    isRestartingGame = false;
                    changeGameState(gameState.opening);
                    SetGUIStates();
                }
                else
                {
                    ChallengeBtn.getInstance().ResetButton();
                    StartBtn.getInstance().ResetButton();
                }
                break;

            case GuiEvents.GuiEventType.ChallengeStart:            
                Debug.Log("-- ChallengeStart");
                TurnBaseController.instance.StartGame();

                break;
            case GuiEvents.GuiEventType.Continue:
			clickedContinue();
			break;

            case GuiEvents.GuiEventType.MissionReport:
            toMissionReport();
			break;

            case GuiEvents.GuiEventType.MathsReport:
			FlurryController.LogEvent("Math - Check Maths Report");
			changeGameState(gameState.mathsReport);
			break;

            case GuiEvents.GuiEventType.CharStoreToStart:
			// MainMenu followed by the TapToStart case, which only collapses the start buttons, so
			// this lands on the start menu.
			guiEvent(GuiEvents.GuiEventType.MainMenu);
            guiEvent(GuiEvents.GuiEventType.TapToStart);
			break;

            case GuiEvents.GuiEventType.MainMenu:
			// The character is rebuilt on every return to the menu, which picks up a character
			// chosen in the store, and is then reset.
			createCharacter ();
			playerController.reset();
            chaserController.animation.Stop();
            chaserController.animation.CrossFade("standby_0");
			changeGameState(gameState.startMenu);
            SetGUIStates();

            challengbtn.ResetButton();
            StartBtn.getInstance().ResetButton();
			break;

            case GuiEvents.GuiEventType.Pause:
			changeGameState(gameState.pauseMenu);
            SetGUIStates();
			break;

            case GuiEvents.GuiEventType.Resume:
			changeGameState(gameState.playing);
            SetGUIStates();
			break;

            case GuiEvents.GuiEventType.Options:
			changeGameState(gameState.options);
            SetGUIStates();
            Debug.Log("GuiEvents.GuiEventType.Options");
			break;

            case GuiEvents.GuiEventType.Mission:
			changeGameState(gameState.missions);
			FlurryController.LogEvent("Mission - Check Mission");
            SetGUIStates();
			break;
            case GuiEvents.GuiEventType.Privacy:
			FlurryController.LogEvent("Feedback - Open Privacy Policy");
            Application.OpenURL(AppConfigController.GetCurrentAppConfig().privacyPolicyLink);
            break;
            case GuiEvents.GuiEventType.Store:
			changeGameState(gameState.store);
            SetGUIStates();
			break;

            case GuiEvents.GuiEventType.IAP:
			// The current state is saved as a return point unless it is already in the list or is
			// notEnoughCoins, so this case never pushes duplicates.
			if (_previousIAPRoutineState.Contains(currentGameState) == false && currentGameState != gameState.notEnoughCoins)
				_previousIAPRoutineState.Add(currentGameState);

            if (currentGameState == GameController.gameState.characterStore && OnInPurchaseDialogFromCharStore != null)
            {
                OnInPurchaseDialogFromCharStore();
            }
			changeGameState(gameState.IAP);
            SetGUIStates();
			break;

            case GuiEvents.GuiEventType.GameOver:
            UpdateTopScoreDescriptionLabel();
			// Marks that the game-over screen is showing. The BackMenu cases clear it before
			// returning to the menu.
			isRestartingGame = true;
			changeGameState(gameState.gameOver);
            SetGUIStates();
			break;

            case GuiEvents.GuiEventType.Stats:
			FlurryController.LogEvent("Game - Check Stats Page");
			changeGameState(gameState.stats);
            SetGUIStates();
			break;

            case GuiEvents.GuiEventType.Maths:
			FlurryController.LogEvent("Math - Check Maths Stats Page");
			changeGameState(gameState.maths);
            SetGUIStates();
			break;

            case GuiEvents.GuiEventType.PostScoreFB:
            break;

            case GuiEvents.GuiEventType.CharacterStore:
            changeGameState(gameState.characterStore);
            SetGUIStates();
            break;

            case GuiEvents.GuiEventType.LeaderBoard:
                Debug.Log("-- leaderboardbtn clicked");
                LeaderboardItem item = LeaderboardItem.TotalScore;
                // Shows the leaderboard for the current camera mode with that mode's best score,
                // or the total-score board for any other mode.
                int score = PlayerData.highestScore;
                switch (cameracontroller.runningCameraMode)
                {
                    case CameraController.RunningCameraMode.Swing:
                        item = LeaderboardItem.SwingScore;
                        score = PlayerData.highestScoreWithSwing;
                        break;
                    case CameraController.RunningCameraMode.SelfRotation:
                        item = LeaderboardItem.TwirlScore;
                        score = PlayerData.highestScoreWithTwirl;
                        break;
                    case CameraController.RunningCameraMode.ReleaseMode:
                        item = LeaderboardItem.SpinScore;
                        score = PlayerData.highestScoreWithSpin;
                        break;
                    default: break;
                }
                GameServiceController.sharedInstance().ShowLeaderbroad(GameServiceController.GetGlobalLeaderboardID(item), score);
            break;

            case GuiEvents.GuiEventType.Facebook:
            changeGameState(gameState.facebookList);
            
            SetGUIStates();
            break;

            case GuiEvents.GuiEventType.ToPreviousState:
                // Returns to the most recently saved state and pops it. The list must hold at
                // least one entry. States without a dedicated branch fall back to the main menu.
                if (_previousIAPRoutineState[_previousIAPRoutineState.Count - 1] == gameState.startMenu)
                {
                    
                    guiEvent(GuiEvents.GuiEventType.MainMenu);
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count -1 , 0));
                }
                else if (_previousIAPRoutineState[_previousIAPRoutineState.Count - 1] == gameState.store)
                {
                    guiEvent(GuiEvents.GuiEventType.Store);
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count - 1, 0));
                }
                else if (_previousIAPRoutineState[_previousIAPRoutineState.Count - 1] == gameState.characterStore)
                {
                    guiEvent(GuiEvents.GuiEventType.CharacterStore);
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count - 1, 0));
                }
                else if (_previousIAPRoutineState[_previousIAPRoutineState.Count - 1] == gameState.gameOver)
                {
                    guiEvent(GuiEvents.GuiEventType.GameOver);
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count - 1, 0));
                }
                else
                {
                    guiEvent(GuiEvents.GuiEventType.MainMenu);
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count - 1, 0));
                }
                break;
            case GuiEvents.GuiEventType.DailyBonus:
                changeGameState(gameState.dailyBonus);
            SetGUIStates();
            break;

            case GuiEvents.GuiEventType.BackMenuFromCharacterStore:
                if (isRestartingGame)
                {
                    isRestartingGame = false;
                }
                guiEvent(GuiEvents.GuiEventType.MainMenu);
                break;

            case GuiEvents.GuiEventType.BackMenuFromGameOver:
                if (isRestartingGame)
                {
                    isRestartingGame = false;
                }
                guiEvent(GuiEvents.GuiEventType.MainMenu);
                break;

            case GuiEvents.GuiEventType.LikeFacebook:
            break;

            case GuiEvents.GuiEventType.RestartImmediately:
                // Only the flappy variant logs the restart, but both variants restart.
                if (isFlappy)
                {
                    FlurryController.LogEvent("Each Run - Restart Immediately");
                }
                // The run is rebuilt on the main menu and then replayed in the same camera mode.
                // The play-mode cases still require the new-game and continue buttons to be
                // inactive.
                guiEvent(GuiEvents.GuiEventType.MainMenu);

                switch (cameracontroller.runningCameraMode)
                {
                    case CameraController.RunningCameraMode.Swing:
                        guiEvent(GuiEvents.GuiEventType.PlayWithSwingMode);
                        break;
                    case CameraController.RunningCameraMode.SelfRotation:
                        guiEvent(GuiEvents.GuiEventType.PlayWithTwirlMode);
                        break;
                    case CameraController.RunningCameraMode.ReleaseMode:
                        guiEvent(GuiEvents.GuiEventType.PlayWithSpinMode);
                        break;
                    default:
                        // For other camera modes the TapToStart case only collapses buttons, so no
                        // run starts from this branch.
                        guiEvent(GuiEvents.GuiEventType.TapToStart);
                        break;
                }
            break;

            case GuiEvents.GuiEventType.tournamentResult:
            break;

            case GuiEvents.GuiEventType.Challenge:
                Debug.Log("--FindChallenge 1--");
                TurnBaseController.FindChallenge();
                Debug.Log("--FindChallenge 2--");
                break;

            case GuiEvents.GuiEventType.ChallengePanel:

                // The challenge panel opens only when ChallengePanelTweenControl allows it, and
                // the challenge game-over flag is then cleared.
                if (ChallengePanelTweenControl() == true)
                {
                    changeGameState(gameState.challenge);
                    SetGUIStates();
                    TurnBaseController.isChallengeGameOver = false;
                }
                break;

            case GuiEvents.GuiEventType.ContinueChallenge:
                TurnBaseController.FindCurrentChallenge();
                break;
		}
	}

    /// <summary>
    /// Allows the challenge panel from the start menu, and from game over only once the challenge
    /// game itself is over. During play and in every other state it refuses.
    /// </summary>
    bool ChallengePanelTweenControl()
    {
        Debug.Log("-- In ChallengePanelTweenControl:");
        Debug.Log("-- currentGameState:" + GetInstance().currentGameState);
        Debug.Log("-- isInChallengeGame:" + TurnBaseController.isInChallengeGame);
        Debug.Log("-- TurnBaseController.isChallengeGameOver:" + TurnBaseController.isChallengeGameOver);

        if (GetInstance().currentGameState == GameController.gameState.playing)
        {
            return false;
        }
        else if (GetInstance().currentGameState == GameController.gameState.gameOver)
        {
            if (TurnBaseController.isChallengeGameOver)
                return true;

            return false;
        }
        else if (GetInstance().currentGameState == GameController.gameState.startMenu)
        {
            return true;
        }

        return false;
    }

    private void loginSucceededEvent()
    {
        if (currentGameState == gameState.gameOver)
        {
            shareScoreToFB();
        }
    }

    private void shareScoreToFB()
    {
    }

    /// <summary>
    /// Shows each powerup icon and enables its blinking tween only while that powerup is active on
    /// the player. The resurrect offer is shown whenever stock remains.
    /// </summary>
    private void SetGUIStates()
	{
		if (playerController)
		{
            puMagnet.transform.gameObject.SetActiveRecursively(playerController.magnetActive);
            puInvis.transform.gameObject.SetActiveRecursively(playerController.isInvisible);
            puBoost.transform.gameObject.SetActiveRecursively(playerController.isBoosting);

            tc_Magnet.enabled = playerController.magnetActive;
            tc_Invis.enabled = playerController.isInvisible;
            tc_Boost.enabled = playerController.isBoosting;

            if (OnResurrectVisible != null)
                OnResurrectVisible(PlayerData.utilsResurrect > 0);
		}
	}

    /// <summary>
    /// Folds the finished run into PlayerData: games played, currency, coin and distance records,
    /// multiplier record and per-mode high scores. It then submits the current mode's best score to
    /// the leaderboard.
    /// </summary>
    private void updateStats()
    {
        PlayerData.totalGames++;
        // Coins earned in the run are credited to spendable currency only here, at the end of the
        // run.
        PlayerData.currency += _CurrentCoins;
        PlayerData.totalCoins += _CurrentCoins;
        if (_CurrentCoins > PlayerData.mostCoins)
            PlayerData.mostCoins = _CurrentCoins;

        switch (cameracontroller.runningCameraMode)
        {
            case CameraController.RunningCameraMode.Swing:

                // The overall best is only checked inside a mode branch when that mode's best is
                // beaten. A swing score of 5000 over a swing best of 4000 and an overall best of
                // 6000 sets swing to 5000, leaves the overall best alone, and still raises
                // OnNewHighscore.
                if (_CurrentScore > PlayerData.highestScoreWithSwing)
                {
                    PlayerData.highestScoreWithSwing = _CurrentScore;
                    if (_CurrentScore > PlayerData.highestScore)
                        PlayerData.highestScore = _CurrentScore;
                    if (OnNewHighscore != null)
                        OnNewHighscore(_CurrentScore, cameracontroller.runningCameraMode);
                }
                break;
            case CameraController.RunningCameraMode.ReleaseMode:
                if (_CurrentScore > PlayerData.highestScoreWithSpin)
                {
                    PlayerData.highestScoreWithSpin = _CurrentScore;
                    if (_CurrentScore > PlayerData.highestScore)
                        PlayerData.highestScore = _CurrentScore;
                    if (OnNewHighscore != null)
                        OnNewHighscore(_CurrentScore, cameracontroller.runningCameraMode);
                }
                break;
            case CameraController.RunningCameraMode.SelfRotation:
                if (_CurrentScore > Mathf.Max(PlayerData.highestScoreWithTwirl))
                {
                    PlayerData.highestScoreWithTwirl = _CurrentScore;
                    if (_CurrentScore > PlayerData.highestScore)
                        PlayerData.highestScore = _CurrentScore;
                    if (OnNewHighscore != null)
                        OnNewHighscore(_CurrentScore, cameracontroller.runningCameraMode);
                }
                break;
            default:
                if (_CurrentScore > PlayerData.highestScore)
                {
                    PlayerData.highestScore = _CurrentScore;
                    if (OnNewHighscore != null)
                        OnNewHighscore(_CurrentScore, cameracontroller.runningCameraMode);
                }
                break;
        }

        if (_CurrentDistanceRun > PlayerData.longestRun)
            PlayerData.longestRun = _CurrentDistanceRun;
        PlayerData.totalDistance += _CurrentDistanceRun;

        if (_AchievedMissionCount > PlayerData.highestMultiplier)
            PlayerData.highestMultiplier = _AchievedMissionCount;

        LeaderboardItem item = LeaderboardItem.TotalScore;
        // The submitted value is the stored best for the mode, not this run's score, so it is sent
        // even when no record was set.
        int score = PlayerData.highestScore;
        switch (cameracontroller.runningCameraMode)
        {
            case CameraController.RunningCameraMode.Swing:
                item = LeaderboardItem.SwingScore;
                score = PlayerData.highestScoreWithSwing;
                break;
            case CameraController.RunningCameraMode.SelfRotation:
                item = LeaderboardItem.TwirlScore;
                score = PlayerData.highestScoreWithTwirl;
                break;
            case CameraController.RunningCameraMode.ReleaseMode:
                item = LeaderboardItem.SpinScore;
                score = PlayerData.highestScoreWithSpin;
                break;
            default: break;
        }
        GameServiceController.sharedInstance().SubmitScore(GameServiceController.GetGlobalLeaderboardID(item), score);
    }

    string getDeathReasonDescriptionKey()
    {
        // Random.Range with int arguments excludes the upper bound, so rn is 1, 2 or 3.
        int rn = UnityEngine.Random.Range(1, 4);
        switch (playerController.deathReason)
        {
            case PlayerController.playerCollisionResult.hitBomb:
                if (rn == 1)
                    return "Bang! and the bird is gone.";
                else if (rn == 2)
                    return "My legs! I can't feel my legs!";
                else if (rn == 3)
                    return "Ouch.";
                else if (rn == 4)
                    return "Jump or lean to avoid bombs!";
                break;
            case PlayerController.playerCollisionResult.noDuck:
                if (rn == 1)
                    return "gameover_noDuck_1";
				else if (rn == 2)
					return "gameover_noDuck_2";
				else if (rn == 3)
					return "gameover_noDuck_3";
				else if (rn == 4)
					return "gameover_noDuck_4";
                break;
            case PlayerController.playerCollisionResult.noJumpGap:
				if (rn == 1)
					return "gameover_noJumpGap_1";
				else if (rn == 2)
					return "gameover_noJumpGap_2";
				else if (rn == 3)
					return "gameover_noJumpGap_3";
				else if (rn == 4)
					return "gameover_noJumpGap_4";
                break;
            case PlayerController.playerCollisionResult.noJumpGapAlmost:
				if (rn == 1)
					return "gameover_noJumpGapAlmost_1";
				else if (rn == 2)
					return "gameover_noJumpGapAlmost_2";
				else if (rn == 3)
					return "gameover_noJumpGapAlmost_3";
				else if (rn == 4)
					return "gameover_noJumpGapAlmost_4";
                break;
            case PlayerController.playerCollisionResult.noJumpObstacle:
				if (rn == 1)
					return "gameover_noJumpObstacle_1";
				else if (rn == 2)
					return "gameover_noJumpObstacle_2";
				else if (rn == 3)
					return "gameover_noJumpObstacle_3";
				else if (rn == 4)
					return "gameover_noJumpObstacle_4";
                break;
            case PlayerController.playerCollisionResult.noLean:
				if (rn == 1)
					return "gameover_noLean_1";
				else if (rn == 2)
					return "gameover_noLean_2";
				else if (rn == 3)
					return "gameover_noLean_3";
				else if (rn == 4)
					return "gameover_noLean_4";
                break;
            case PlayerController.playerCollisionResult.noTurn:
				if (rn == 1)
					return "gameover_noTurn_1";
				else if (rn == 2)
					return "gameover_noTurn_2";
				else if (rn == 3)
					return "gameover_noTurn_3";
				else if (rn == 4)
					return "gameover_noTurn_4";
                break;
        }
        // Returned for any death reason without a case above.
        return "death_wrong_1"; //unkown reason
    }

	void getRandomDeathPic()
	{
		// Picks 0 or 1 for one of two game-over pictures. The flappy variant leaves the sprite as
		// set in the scene.
		int val = UnityEngine.Random.Range (0,2);

        if (isFlappy) { 
           
        }
        else if (val == 0)
		{
			gameOverDeathPic.spriteName = "UI_gameover_pic_19_color";
            gameOverDeathPic.MakePixelPerfect();
		}
		else if(val == 1)
		{
			gameOverDeathPic.spriteName = "UI_gameover_pic_20_color";
			gameOverDeathPic.MakePixelPerfect();
		}
	}

    /// <summary>
    /// All of these are static events, so the matching removals in removeListener are needed.
    /// Without them a destroyed controller would stay referenced and keep receiving calls.
    /// </summary>
    private void addListener()
    {
        PurchaseController.OnCreditsReceived += onVenderPointsReceived;
        PurchaseController.OnFinishPurchaseAllChar += onFinishPurchaseAllChar;
        RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
        DailyBonusController.OnFinishGetBonusGift += onFinishGetBonusGift;
        PurchaseController.OnPurchasedCharNotEnoughCoins += onPurchaseCharNotEnoughCoins;
        UpgradeBtnController.OnPurchaseUpgradeNotEnoughCoins += onPurchaseUpgradeNotEnoughCoins;
        StoreUtil.OnPurchaseStoreNotEnoughCoins += onPurchaseStoreNotEnoughCoins;
        StorePowerup.OnPurchasePowerUpNotEnoughCoins += onPurchasePowerUpNotEnoughCoins;
        EtceteraAndroidManager.askForReviewDontAskAgainEvent += androidAskForReviewDontAskAgain;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent += androidAskForReviewRemindLater;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent += androidAskForReviewOpenMarket;

        MissionsController.OnMissionUnlocked += unlockMission;

        CoinController.CoinEvent += coinEvent;
        PowerupsController.PowerupEvent += powerupEvent;

        // The maths subscription depends on the flag as it is at Awake.
        if (isMathsFortuneTeller == true)
        {
            FortuneTellerController.MathsEvent += mathsEvent;
        }
    }

    private void removeListener()
    {
        PurchaseController.OnCreditsReceived -= onVenderPointsReceived;
        PurchaseController.OnFinishPurchaseAllChar -= onFinishPurchaseAllChar;
        RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
        DailyBonusController.OnFinishGetBonusGift -= onFinishGetBonusGift;
        PurchaseController.OnPurchasedCharNotEnoughCoins -= onPurchaseCharNotEnoughCoins;
        UpgradeBtnController.OnPurchaseUpgradeNotEnoughCoins -= onPurchaseUpgradeNotEnoughCoins;
        StoreUtil.OnPurchaseStoreNotEnoughCoins -= onPurchaseStoreNotEnoughCoins;
        StorePowerup.OnPurchasePowerUpNotEnoughCoins -= onPurchasePowerUpNotEnoughCoins;
        EtceteraAndroidManager.askForReviewDontAskAgainEvent -= androidAskForReviewDontAskAgain;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= androidAskForReviewRemindLater;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= androidAskForReviewOpenMarket;

        MissionsController.OnMissionUnlocked -= unlockMission;

        CoinController.CoinEvent -= coinEvent;
        PowerupsController.PowerupEvent -= powerupEvent;

        if (isMathsFortuneTeller == true)
        {
            FortuneTellerController.MathsEvent -= mathsEvent;
        }
    }

    /// <summary>
    /// Counts each completed theme change for getMathsLevel. In the maths variant the pause button
    /// is hidden until incidentEvent shows it again.
    /// </summary>
    void onThemeChangeCompleted(RoadTheme rt)
    {
        if (isMathsFortuneTeller == true)
        {
            pauseButton.SetActive(false);
        }

        _numOfThemePerGame++;
    }

    /// <summary>
    /// After a daily bonus gift the game returns to the main menu.
    /// </summary>
    void onFinishGetBonusGift()
    {
        guiEvent(GuiEvents.GuiEventType.MainMenu);
    }

    private void onPurchaseCharNotEnoughCoins()
    {
        showNotEnoughCoins();
    }

    private void onPurchaseUpgradeNotEnoughCoins()
    {
        showNotEnoughCoins();
    }

    private void onPurchaseStoreNotEnoughCoins()
    {
        showNotEnoughCoins();
    }

    private void onPurchasePowerUpNotEnoughCoins()
    {
        showNotEnoughCoins();
    }

    /// <summary>
    /// Opens the not-enough-coins screen from any store. It is skipped for premium scenes and the
    /// flappy variant, and the current state is pushed as a return point without the duplicate
    /// check the IAP case uses.
    /// </summary>
    void showNotEnoughCoins()
    {
        if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().isPremium == false && isFlappy == false)
        {
            if (OnInPurchaseDialog != null)
            {
                OnInPurchaseDialog(currentGameState);
            }

            _previousIAPRoutineState.Add(currentGameState);
            changeGameState(gameState.notEnoughCoins);
            SetGUIStates();
        }
    }

    /// <summary>
    /// Static shortcut that needs _Instance to have been set in Awake.
    /// </summary>
    static public gameState GetCurrentGameState()
    {
        return _Instance.currentGameState;
    }

    static public GameController GetInstance()
    {
        return _Instance;
    }

	
	//powerup's timer
    public void countDownMagnet()
    {
        // Starts the icon's colour tween if it is not running, and leaves a running tween
        // untouched.
        if (tc_Magnet.enabled == false)
            tc_Magnet.enabled = true;
    }

    public void countDownInvi()
    {
        if (tc_Invis.enabled == false)
            tc_Invis.enabled = true;
    }

    public void countDownBoost()
    {
        if (tc_Boost.enabled == false)
            tc_Boost.enabled = true;
    }

    public void resetMagnet()
    {
        // Restores full white opacity and stops the tween, so the icon is not left mid-fade when
        // the next run begins.
        puMagnet.color = new Color(1, 1, 1, 1);
        tc_Magnet.enabled = false;
    }

    public void resetInvi()
    {
        puInvis.color = new Color(1, 1, 1, 1);
        tc_Invis.enabled = false;
    }

    public void resetBoost()
    {
        puBoost.color = new Color(1, 1, 1, 1);
        tc_Boost.enabled = false;
    }
    
    private string getFlappyScoreRate()
    {
        // Scores up to 40 are logged as exact values. Higher scores are grouped by the bucket
        // formula below.
        if (_CurrentScore <= 40)
        {
            return _CurrentScore.ToString();
        }
        else
        {
            // Above 40, the score is reported in buckets of five. For example, 47 gives "46 - 50",
            // and 45 gives "41 - 45" because (45-1)/5*5 = 40.
            return ( ((_currentScore-1)/5)*5+1).ToString() + " - " + (((_currentScore-1) / 5) * 5 + 5).ToString();
        }
    }

    /// <summary>
    /// Maps the run score to a fixed analytics bucket. Lower bounds are inclusive, so 2999 gives
    /// "1000 - 2999" and 3000 gives "3000 - 4999".
    /// </summary>
    private string getScoreRate()
    {
        if (_CurrentScore < 1000)
        {
            return "0 - 999";
        }
        else  if (_CurrentScore < 3000)
        {
            return "1000 - 2999";
        }
        else  if (_CurrentScore < 5000)
        {
            return "3000 - 4999";
        }
        else  if (_CurrentScore < 10000)
        {
            return "5000 - 9999";
        }
        else  if (_CurrentScore < 20000)
        {
            return "10000 - 19999";
        }
        else  if (_CurrentScore < 35000)
        {
            return "20000 - 34999";
        }
        else  if (_CurrentScore < 50000)
        {
            return "35000 - 49999";
        }
        else  if (_CurrentScore < 75000)
        {
            return "50000 - 74999";
        }
        else  if (_CurrentScore < 100000)
        {
            return "75000 - 99999";
        }
        else  if (_CurrentScore < 150000)
        {
            return "100000 - 149999";
        }
        else  if (_CurrentScore < 200000)
        {
            return "150000 - 199999";
        }
        else  if (_CurrentScore < 300000)
        {
            return "200000 - 299999";
        }
        else  if (_CurrentScore < 500000)
        {
            return "300000 - 499999";
        }
        else  if (_CurrentScore < 650000)
        {
            return "500000 - 649999";
        }
        else  if (_CurrentScore < 800000)
        {
            return "650000 - 799999";
        }
        else  if (_CurrentScore < 1000000)
        {
            return "800000 - 999999";
        }
        else  if (_CurrentScore < 1200000)
        {
            return "1000000 - 1199999";
        }
        else  if (_CurrentScore < 1500000)
        {
            return "1200000 - 1499999";
        }
        else  if (_CurrentScore < 2000000)
        {
            return "1500000 - 1999999";
        }
        else  if (_CurrentScore < 3000000)
        {
            return "2000000 - 2999999";
        }
        else  if (_CurrentScore < 5000000)
        {
            return "3000000 - 4999999";
        }
        else  if (_CurrentScore < 7500000)
        {
            return "5000000 - 7499999";
        }
        else  if (_CurrentScore < 10000000)
        {
            return "7500000 - 9999999";
        }
        else  if (_CurrentScore < 15000000)
        {
            return "10000000 - 14999999";
        }
        else  if (_CurrentScore < 20000000)
        {
            return "15000000 - 19999999";
        }
        else  if (_CurrentScore < 30000000)
        {
            return "20000000 - 29999999";
        }
        else  if (_CurrentScore < 50000000)
        {
            return "30000000 - 49999999";
        }
        else  if (_CurrentScore < 75000000)
        {
            return "50000000 - 74999999";
        }
        else  if (_CurrentScore < 100000000)
        {
            return "75000000 - 99999999";
        }
        else  if (_CurrentScore < 250000000)
        {
            return "100000000 - 249999999";
        }
        else  if (_CurrentScore < 500000000)
        {
            return "250000000 - 499999999";
        }
        else
        {
            return "500000000+";
        }
    }

    private string getCoinRate()
    {
        // Zero coins get their own bucket, so "0 - 49" actually covers 1 to 49.
        if (_CurrentCoins == 0)
        {
            return "0";
        }
        else if (_CurrentCoins < 50)
        {
            return "0 - 49";
        }
        else  if (_CurrentCoins < 100)
        {
            return "50 - 99";
        }
        else  if (_CurrentCoins < 150)
        {
            return "100 - 149";
        }
        else  if (_CurrentCoins < 200)
        {
            return "150 - 199";
        }
        else  if (_CurrentCoins < 300)
        {
            return "200 - 299";
        }
        else  if (_CurrentCoins < 500)
        {
            return "300 - 499";
        }
        else  if (_CurrentCoins < 750)
        {
            return "500 - 749";
        }
        else  if (_CurrentCoins < 1000)
        {
            return "750 - 999";
        }
        else  if (_CurrentCoins < 1500)
        {
            return "1000 - 1499";
        }
        else  if (_CurrentCoins < 2000)
        {
            return "1500 - 1999";
        }
        else  if (_CurrentCoins < 2500)
        {
            return "2000 - 2499";
        }
        else  if (_CurrentCoins < 3000)
        {
            return "2500 - 2999";
        }
        else  if (_CurrentCoins < 3500)
        {
            return "3000 - 3499";
        }
        else  if (_CurrentCoins < 4000)
        {
            return "3500 - 3999";
        }
        else  if (_CurrentCoins < 4500)
        {
            return "4000 - 4499";
        }
        else  if (_CurrentCoins < 5000)
        {
            return "4500 - 4999";
        }
        else  if (_CurrentCoins < 5500)
        {
            return "5000 - 5499";
        }
        else  if (_CurrentCoins < 6000)
        {
            return "5500 - 5999";
        }
        else  if (_CurrentCoins < 6500)
        {
            return "6000 - 6499";
        }
        else  if (_CurrentCoins < 7000)
        {
            return "6500 - 6999";
        }
        else  if (_CurrentCoins < 7500)
        {
            return "7000 - 7499";
        }
        else  if (_CurrentCoins < 8000)
        {
            return "7500 - 7999";
        }
        else  if (_CurrentCoins < 8500)
        {
            return "8000 - 8499";
        }
        else  if (_CurrentCoins < 9000)
        {
            return "8500 - 8999";
        }
        else  if (_CurrentCoins < 9500)
        {
            return "9000 - 9499";
        }
        else  if (_CurrentCoins < 10000)
        {
            return "9500 - 9999";
        }
        else
        {
            return "10000+";
        }
    }

    private string getMathsRate()
    {
        float accurate;
        // Accuracy is a percentage, and no attempts counts as 0. For example, 7 correct of 8 is
        // 87.5, giving "75 - 90".
        if (_CurrentMathsAttempt == 0)
            accurate = 0;
        else
            accurate = ((float)_CurrentMathsCorrect / _CurrentMathsAttempt) * 100.0f;

        if (accurate < 1.0f)
        {
            return "< 1";
        }
        else  if (accurate < 10.0f)
        {
            return "1 - 10";
        }
        else  if (accurate < 25.0f)
        {
            return "10 - 25";
        }
        else  if (accurate < 50.0f)
        {
            return "25 - 50";
        }
        else  if (accurate < 75.0f)
        {
            return "50 - 75";
        }
        else  if (accurate < 90.0f)
        {
            return "75 - 90";
        }
        else  if (accurate < 99.0f)
        {
            return "90 - 99";
        }
        else
        {
            return "> 99";
        }
    }

    /// <summary>
    /// Level 2 needs more than 10 correct answers and at least 2 theme changes. Another level needs
    /// more than 30 correct and at least 4 themes. So 12 correct after 2 themes gives 2, and 31
    /// correct after 3 themes also gives 2.
    /// </summary>
    public int getMathsLevel()
    {
        int level = 1;

        if (currentMathsCorrect > 10 && _numOfThemePerGame >= 2)
        {
            level++;
        }

        if (currentMathsCorrect > 30 && _numOfThemePerGame >= 4) //This mean it is third Group
        {
            level++;
        }

        return level;
    }

    /// <summary>
    /// Buckets an answer time in seconds: one bucket under 1 second, then 2-second buckets up to
    /// 30.
    /// </summary>
    public string getUsedTimeRange(float usedTime)
    {
        if (usedTime < 1.0f)
        {
            return "< 1";
        }
        else  if (usedTime < 2.0f)
        {
            return "1 - 2";
        }
        else  if (usedTime < 4.0f)
        {
            return "2 - 4";
        }
        else  if (usedTime < 6.0f)
        {
            return "4 - 6";
        }
        else  if (usedTime < 8.0f)
        {
            return "6 - 8";
        }
        else  if (usedTime < 10.0f)
        {
            return "8 - 10";
        }
        else  if (usedTime < 12.0f)
        {
            return "10 - 12";
        }
        else  if (usedTime < 14.0f)
        {
            return "12 - 14";
        }
        else  if (usedTime < 16.0f)
        {
            return "14 - 16";
        }
        else  if (usedTime < 18.0f)
        {
            return "16 - 18";
        }
        else  if (usedTime < 20.0f)
        {
            return "18 - 20";
        }
        else  if (usedTime < 22.0f)
        {
            return "20 - 22";
        }
        else  if (usedTime < 24.0f)
        {
            return "22 - 24";
        }
        else  if (usedTime < 26.0f)
        {
            return "24 - 26";
        }
        else  if (usedTime < 28.0f)
        {
            return "26 - 28";
        }
        else  if (usedTime < 30.0f)
        {
            return "28 - 30";
        }
        else
        {
            return "> 30";
        }
    }

    private string getTimeRange()
    {
        // Seconds since the run finished preparing.
        var runTime = Time.time - startRunTime;
        
        if (isFlappy == true)
        {
            if (runTime < 300.0f)
            {
                // Flappy runs use 5-second buckets under 300 seconds, so 137 gives "135 - 140".
                // From 300 seconds on the buckets are 300 seconds wide.
                int range = ((int)(runTime / 5) * 5);
                return range.ToString() + " - " + (range + 5).ToString();

            }
            else
            {
                int range = ((int)(runTime / (60 * 5)) * (60 * 5));
                return range.ToString() + " - " + (range + (60 * 5)).ToString();
            }
        }
        else
        {
            if (runTime < 2400.0f)
            {
                // Standard runs use 20-second buckets under 2400 seconds and 600-second buckets
                // after, so 2700 gives "2400 - 3000".
                int range = ((int)(runTime / 20) * 20);
                return range.ToString() + " - " + (range + 20).ToString();

            }
            else
            {
                int range = ((int)(runTime / 600) * 600);
                return range.ToString() + " - " + (range + 600).ToString();
            }
        }
    }

    private string getMathTimeRange()
    {
        var mathsTime = _CurrentMathsTime;
        
        // Total maths time uses 10-second buckets below 1200 seconds, so 95.5 gives "90 - 100".
        // From 1200 seconds on the buckets are 600 seconds wide.
        if (mathsTime < 20 * 60f)
        {
            int range = ((int)(mathsTime / 10) * 10);
            return range.ToString() + " - " + (range + 10).ToString();

        }
        else
        {
            int range = ((int)(mathsTime / (60 * 10)) * (60 * 10));
            return range.ToString() + " - " + (range + (60 * 10)).ToString();
        }
    }

    private string getDistanceRate()
    {
        // Distance buckets widen as distance grows. Lower bounds are inclusive, and anything from
        // 1000000 up is one bucket.
        if (_CurrentDistanceRun < 100)
        {
            return "0 - 99";
        }
        else if (_CurrentDistanceRun < 200)
        {
            return "100 - 199";
        }
        else  if (_CurrentDistanceRun < 350)
        {
            return "200 - 349";
        }
        else  if (_CurrentDistanceRun < 500)
        {
            return "350 - 499";
        }
        else  if (_CurrentDistanceRun < 750)
        {
            return "500 - 749";
        }
        else  if (_CurrentDistanceRun < 1000)
        {
            return "750 - 999";
        }
        else  if (_CurrentDistanceRun < 1250)
        {
            return "1000 - 1249";
        }
        else  if (_CurrentDistanceRun < 1500)
        {
            return "1250 - 1499";
        }
        else  if (_CurrentDistanceRun < 1750)
        {
            return "1500 - 1749";
        }
        else  if (_CurrentDistanceRun < 2000)
        {
            return "1750 - 1999";
        }
        else  if (_CurrentDistanceRun < 2250)
        {
            return "2000 - 2249";
        }
        else  if (_CurrentDistanceRun < 2500)
        {
            return "2250 - 2499";
        }
        else  if (_CurrentDistanceRun < 2750)
        {
            return "2500 - 2749";
        }
        else  if (_CurrentDistanceRun < 3000)
        {
            return "2750 - 2999";
        }
        else  if (_CurrentDistanceRun < 3500)
        {
            return "3000 - 3499";
        }
        else  if (_CurrentDistanceRun < 4000)
        {
            return "3500 - 3999";
        }
        else  if (_CurrentDistanceRun < 4500)
        {
            return "4000 - 4499";
        }
        else  if (_CurrentDistanceRun < 5000)
        {
            return "4500 - 4999";
        }
        else  if (_CurrentDistanceRun < 5500)
        {
            return "5000 - 5499";
        }
        else  if (_CurrentDistanceRun < 6000)
        {
            return "5500 - 5999";
        }
        else  if (_CurrentDistanceRun < 6500)
        {
            return "6000 - 6499";
        }
        else  if (_CurrentDistanceRun < 7000)
        {
            return "6500 - 6999";
        }
        else  if (_CurrentDistanceRun < 7500)
        {
            return "7000 - 7499";
        }
        else  if (_CurrentDistanceRun < 8000)
        {
            return "7500 - 7999";
        }
        else  if (_CurrentDistanceRun < 8500)
        {
            return "8000 - 8499";
        }
        else  if (_CurrentDistanceRun < 9000)
        {
            return "8500 - 8999";
        }
        else  if (_CurrentDistanceRun < 9500)
        {
            return "9000 - 9499";
        }
        else  if (_CurrentDistanceRun < 10000)
        {
            return "9500 - 9999";
        }
        else  if (_CurrentDistanceRun < 11000)
        {
            return "10000 - 10999";
        }
        else  if (_CurrentDistanceRun < 12000)
        {
            return "11000 - 11999";
        }
        else  if (_CurrentDistanceRun < 13000)
        {
            return "12000 - 12999";
        }
        else  if (_CurrentDistanceRun < 14000)
        {
            return "13000 - 13999";
        }
        else  if (_CurrentDistanceRun < 15000)
        {
            return "14000 - 14999";
        }
        else  if (_CurrentDistanceRun < 16000)
        {
            return "15000 - 15999";
        }
        else  if (_CurrentDistanceRun < 17000)
        {
            return "16000 - 16999";
        }
        else  if (_CurrentDistanceRun < 18000)
        {
            return "17000 - 17999";
        }
        else  if (_CurrentDistanceRun < 19000)
        {
            return "18000 - 18999";
        }
        else  if (_CurrentDistanceRun < 20000)
        {
            return "19000 - 19999";
        }
        else  if (_CurrentDistanceRun < 22000)
        {
            return "20000 - 21999";
        }
        else  if (_CurrentDistanceRun < 24000)
        {
            return "22000 - 23999";
        }
        else  if (_CurrentDistanceRun < 26000)
        {
            return "24000 - 25999";
        }
        else  if (_CurrentDistanceRun < 28000)
        {
            return "26000 - 27999";
        }
        else  if (_CurrentDistanceRun < 30000)
        {
            return "28000 - 29999";
        }
        else  if (_CurrentDistanceRun < 35000)
        {
            return "30000 - 34999";
        }
        else  if (_CurrentDistanceRun < 40000)
        {
            return "35000 - 39999";
        }
        else  if (_CurrentDistanceRun < 45000)
        {
            return "40000 - 44999";
        }
        else  if (_CurrentDistanceRun < 50000)
        {
            return "45000 - 49999";
        }
        else  if (_CurrentDistanceRun < 55000)
        {
            return "50000 - 54999";
        }
        else  if (_CurrentDistanceRun < 60000)
        {
            return "55000 - 59999";
        }
        else  if (_CurrentDistanceRun < 65000)
        {
            return "60000 - 64999";
        }
        else  if (_CurrentDistanceRun < 70000)
        {
            return "65000 - 69999";
        }
        else  if (_CurrentDistanceRun < 75000)
        {
            return "70000 - 74999";
        }
        else  if (_CurrentDistanceRun < 80000)
        {
            return "75000 - 79999";
        }
        else  if (_CurrentDistanceRun < 85000)
        {
            return "80000 - 84999";
        }
        else  if (_CurrentDistanceRun < 90000)
        {
            return "85000 - 89999";
        }
        else  if (_CurrentDistanceRun < 95000)
        {
            return "90000 - 94999";
        }
        else  if (_CurrentDistanceRun < 100000)
        {
            return "95000 - 99999";
        }
        else  if (_CurrentDistanceRun < 110000)
        {
            return "100000 - 109999";
        }
        else  if (_CurrentDistanceRun < 120000)
        {
            return "110000 - 119999";
        }
        else  if (_CurrentDistanceRun < 130000)
        {
            return "120000 - 129999";
        }
        else  if (_CurrentDistanceRun < 140000)
        {
            return "130000 - 139999";
        }
        else  if (_CurrentDistanceRun < 150000)
        {
            return "140000 - 149999";
        }
        else  if (_CurrentDistanceRun < 175000)
        {
            return "150000 - 174999";
        }
        else  if (_CurrentDistanceRun < 200000)
        {
            return "175000 - 199999";
        }
        else  if (_CurrentDistanceRun < 300000)
        {
            return "200000 - 299999";
        }
        else  if (_CurrentDistanceRun < 400000)
        {
            return "300000 - 399999";
        }
        else  if (_CurrentDistanceRun < 500000)
        {
            return "400000 - 499999";
        }
        else  if (_CurrentDistanceRun < 750000)
        {
            return "500000 - 749999";
        }
        else  if (_CurrentDistanceRun < 1000000)
        {
            return "750000 - 999999";
        }
        else
        {
            return "1000000+";
        }
    }

    //Review
    void androidAskForReviewDontAskAgain()
    {
        // Declining the review stops future prompts in the same way as rating does.
        neverRemind();
        FlurryController.LogEvent("Feedback - Ask For Review","Action", "No");
    }

    void androidAskForReviewRemindLater()
    {
        remindLater();
        FlurryController.LogEvent("Feedback - Ask For Review","Action", "Remind Later");
    }

    void androidAskForReviewOpenMarket()
    {
        reviewed();
        FlurryController.LogEvent("Feedback - Ask For Review", "Action", "Rated");
    }
    
    private void neverRemind()
    {
        PlayerData.isReviewed = true;
    }

    private void reviewed()
    {

        PlayerData.isReviewed = true;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            MenuController.ShowPopUP("Thank you!");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            MenuController.ShowPopUP("Thank you!");
        }
    }
    private void remindLater()
    {
            // Pushes the next prompt 8 × 60 × 60 = 28800 seconds, that is 8 hours, past the target
            // time from TimeManager.
            PlayerData.nextReviewTime = TimeManager.GetTargetDateTime(8 * 60 * 60).ToString();
    }



    /// <summary>
    /// Prompts for a review once at least 4 games have been played, the player has not reviewed,
    /// and the stored next-review time has passed.
    /// </summary>
    public static void askForRanking()
    {
        if(PlayerData.totalGames < 4)
        {
            return;
        }

        // An empty stored time is set to now, so the first eligible check prompts at once. The
        // time is saved with DateTime.ToString and read back with DateTime.Parse, so both use the
        // current culture.
        if (PlayerData.nextReviewTime == String.Empty)
            PlayerData.nextReviewTime = DateTime.Now.ToString();

        if (PlayerData.isReviewed == false && (TimeManager.GetRemainingTime(DateTime.Parse(PlayerData.nextReviewTime)) <= 0))
        {
            Debug.Log("Review now!!");
            // The prompt below is never shown on iPhone.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return;
            }

            // The last argument to askForReviewNow is true only on the Samsung_Apps platform.
            if (AppConfigController.GetCurrentAppConfig().platform == Platform.Samsung_Apps)
                EtceteraAndroid.askForReviewNow(Localization.Localize(AppConfigController.GetCurrentAppConfig().reviewAppTitle),
                                                Localization.Localize(AppConfigController.GetCurrentAppConfig().reviewAppDesc), true);
            else
                EtceteraAndroid.askForReviewNow(Localization.Localize(AppConfigController.GetCurrentAppConfig().reviewAppTitle),
                                                Localization.Localize(AppConfigController.GetCurrentAppConfig().reviewAppDesc), false);
        }
    }

    #region Utility

    public int getContinuePrice()
    {
        // The price grows linearly with paid continues: continuePrice × (1 + continues). With the
        // default of 100 that is 100, then 200, then 300.
        return continuePrice + _continuousTimes * continuePrice;
    }

    public bool canContinue()
    {
        return PlayerData.currency >= getContinuePrice();
    }

    public IAPBtn.IAPType getIAPType()
    {
        // Picks the smallest coin pack from PurchaseController that covers the shortfall for the
        // next continue. A shortfall beyond pack 4 still maps to Pack5, and a player who can
        // already afford it gets Pack1.
        var deficit = getContinuePrice() - PlayerData.currency;
        if (deficit <= PurchaseController.GetInstance().getPackage(0))
            return IAPBtn.IAPType.Pack1;
        else if (deficit <= PurchaseController.GetInstance().getPackage(1))
            return IAPBtn.IAPType.Pack2;
        else if (deficit <= PurchaseController.GetInstance().getPackage(2))
            return IAPBtn.IAPType.Pack3;
        else if (deficit <= PurchaseController.GetInstance().getPackage(3))
            return IAPBtn.IAPType.Pack4;
        else if (deficit <= PurchaseController.GetInstance().getPackage(4))
            return IAPBtn.IAPType.Pack5;
        else
            return IAPBtn.IAPType.Pack5;
    }

    /// <summary>
    /// Ends a run. It records stats, stores a maths run record, chooses the death text and picture,
    /// raises the finish events, logs analytics and picks the next screen by variant.
    /// </summary>
    public void toMissionReport()
    {
        bool isReviewDisplay = false;
        updateStats();

        // updateStats has just incremented totalGames, so the rating dialog appears at the end of
        // the second game.
        if (PlayerData.totalGames == 2)
        {
            DialogManager.Instance.SetLabel(Localization.instance.Get("Rate now"), Localization.instance.Get("No, thanks"), "Close");
            DialogManager.Instance.ShowSelectDialog(Localization.instance.Get("Please rate us in the store."), (bool result) =>
            {
                if (result == true)
                {
                    MunerisController.GetInstance().ShowRateUs();
                }
            });
        }
         System.DateTime serverDT = TimeManager.GetCurrentDateTime();
         // The record's timestamp is built as "yyyy-MM-dd HH:mm" from TimeManager's current time,
         // with zero-padded fields.
         string dateTime = serverDT.Year.ToString("D4") + "-" + serverDT.Month.ToString("D2") + "-" + serverDT.Day.ToString("D2") + " " + serverDT.Hour.ToString("D2") + ":" + serverDT.Minute.ToString("D2");
         PlayerData.addMathsRunRecord(new MathsDisplay.MathsResult(currentMathsCorrect, currentMathsAttempt, (int)currentMathsTime, dateTime, playerController.playerCharacter));

        // The key picked here is what UpdateGUI localises every frame on the game-over screen.
        _deathMessageKey = getDeathReasonDescriptionKey();
        getRandomDeathPic();
        SetGUIStates();
        
        if (OnGameFinishedDistance != null)
            OnGameFinishedDistance(_CurrentDistanceRun);
        if (OnGameFinishedMaths != null)
            OnGameFinishedMaths(_CurrentMathsCorrect);

        if (isFlappy == false)
        {
            askForRanking();
        }

        FlurryController.LogEvent("Each Run", "Type", "Finished");
        logFlurryEachRun();

        // Flappy goes straight to game over. The maths variant shows the mission report only when
        // missions were accomplished this run, and otherwise restarts. The standard variant always
        // shows the mission report.
        if (isFlappy)
        {
            changeGameState(gameState.gameOver);
        }
        else if (isMathsFortuneTeller)
        {
            if (MissionsController.GetInstance().accomplishedThisRun.Count > 0)
            {
                changeGameState(gameState.missionReport);
            }
            else
            {
                // A popup raised by updateStats (the score submit's log) would make guiEvent drop the Restart.
                MenuController.ClosePopUp();
                guiEvent(GuiEvents.GuiEventType.Restart);
            }
        }
        else
            changeGameState(gameState.missionReport);
    }

    /// <summary>
    /// Sends one analytics event per statistic, each value bucketed by the helpers above. The maths
    /// counters are added only in the maths variant.
    /// </summary>
    public void logFlurryEachRun() 
    {
        FlurryController.LogEvent("Each Run - Stats", "Coins", getCoinRate());
        FlurryController.LogEvent("Each Run - Stats", "Total Gameplay Time", getTimeRange());

        if (isFlappy == true)
        {
            FlurryController.LogEvent("Each Run - Stats", "Distance ", getDistanceRate());
            FlurryController.LogEvent("Each Run - Stats", "Score", getFlappyScoreRate());
        }
        else
        {
            FlurryController.LogEvent("Each Run - Stats", "Score", getScoreRate());
            FlurryController.LogEvent("Each Run - Stats", "Distance (" + PlayerData.currentCharacter + ")", getDistanceRate());
        }

        if (isMathsFortuneTeller == true)
        {
            FlurryController.LogEvent("Each Run - Maths (" + PlayerData.currentCharacter + ")", "Total Math Time", getMathTimeRange());
            FlurryController.LogEvent("Each Run - Maths (" + PlayerData.currentCharacter + ")", "Total Correct Answer", _CurrentMathsCorrect.ToString());
            FlurryController.LogEvent("Each Run - Maths (" + PlayerData.currentCharacter + ")", "Total Accuracy in percentage", getMathsRate());
            FlurryController.LogEvent("Each Run - Maths (" + PlayerData.currentCharacter + ")", "Helped by Life Wizard", currentHelpByLifeWizard.ToString());
            FlurryController.LogEvent("Each Run - Maths (" + PlayerData.currentCharacter + ")", "Helped by Map Wizard", currentHelpByMapWizard.ToString());
            FlurryController.LogEvent("Each Run - Maths (" + PlayerData.currentCharacter + ")", "Helped by Quick Map Wizard", currentHelpByQuickMathWizard.ToString());
            FlurryController.LogEvent("Each Run - Maths", "Map Wizard Appeared",mapWizardAppeared.ToString());
            FlurryController.LogEvent("Each Run - Maths", "Life Wizard Appeared",lifeWizardAppeared.ToString());
            FlurryController.LogEvent("Each Run - Maths", "Chance Box Placed",chanceBoxPlaced.ToString());
            FlurryController.LogEvent("Each Run - Maths", "Chance Box Collected",chanceBoxCollected.ToString());
            FlurryController.LogEvent("Each Run - Maths", "Accept Help from Map Wizard",acceptHelpFromMapWizard.ToString());
            FlurryController.LogEvent("Each Run - Maths", "Accept Help from Quick Math Wizard",acceptHelpFromQuickMathWizard.ToString());
        }
    }

    private void clickedContinue()
    {
        // Without enough currency the press does nothing, and the continue prompt stays open.
        if (canContinue() == false)
        {
            return;
        }
        FlurryController.LogEvent("Run - Continue By Paying Coins", "Coins", getContinuePrice().ToString());
        // The price is read before the count goes up, so the first continue costs continuePrice
        // and the second twice that.
        PlayerData.currency -= getContinuePrice();
        _continuousTimes++;
        continueGame();
    }

    public void continueGame()
    {
        // A short invisibility right after resurrecting keeps the player from dying again on the
        // same obstacle. Both paid continues and infinite life use this path.
        playerController.makeInvisible(50);
        playerController.resurrect();
        changeGameState(gameState.playing);
        SetGUIStates();
    }

    void UpdateTopScoreDescriptionLabel()
    {
        string runMode = string.Empty;
        switch (cameracontroller.runningCameraMode)
        {
            case CameraController.RunningCameraMode.Swing:
                runMode = "("+Localization.Localize("Swing")+")";
                break;
            case CameraController.RunningCameraMode.SelfRotation:
                runMode = "(" + Localization.Localize("Twirl") + ")";
                break;
            case CameraController.RunningCameraMode.ReleaseMode:
                runMode = "(" + Localization.Localize("Spin") + ")";
                break;
            default: break;
        }
        // Every label gets the same "Top Score (mode):" text. For modes without a case the
        // parentheses are left out and a double space remains.
        foreach(UILabel label in topScoreDescriptionLabels)
        {
            label.text = Localization.Localize("Top Score") + " " + runMode + ":";
        }
    }

    public int getContinueTimes()
    {
        return _continuousTimes;
    }

    #endregion Utility

    /// <summary>
    /// Returns the MD5 digest of the UTF-8 bytes of input as 32 lowercase hex characters. A new MD5
    /// instance is created on each call.
    /// </summary>
    static public string GetMd5Hash(string input)
    {
        MD5 md5Hash = MD5.Create();

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }

    // Verify a hash against a string.
    static public bool VerifyMd5Hash(string input, string hash)
    {
        // Hash the input.
        string hashOfInput = GetMd5Hash(input);

        // Create a StringComparer an compare the hashes.
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;

        // The comparison ignores case, so an uppercase hex digest also matches.
        if (0 == comparer.Compare(hashOfInput, hash))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Public entry to the private purchase callback, with the same effects as a real credit:
    /// currency added, continue info refreshed and popup shown.
    /// </summary>
    public static void d_OnVenderPointsReceived(int amount)
    {
        onVenderPointsReceived(amount);
    }

    /// <summary>
    /// Base price of the first continue. getContinuePrice scales it by the number of continues
    /// already paid.
    /// </summary>
    public int continuePrice = 100;

    /// <summary>
    /// Each state has an explicit number, so reordering the members does not change the integer
    /// value of any state.
    /// </summary>
    public enum gameState
    {
        startMenu = 0,
        pauseMenu = 1,
        playing = 2,
        options = 3,
        missions = 4,
        store = 5,
        missionReport = 6,
        gameOver = 7,
        stats = 8,
        IAP = 9,
        characterStore = 10,
        leaderboard = 11,
        facebookList = 12,
        opening = 13,
        dailyBonus = 14,
        notEnoughCoins = 15,
        askForContinue = 16,
        maths = 17,
        incident = 18,
        levelSelection = 19,
        mathsReport = 20,
        privacy = 21,
        challenge = 22,
        runModeSelection = 23,
        none = 24,
        demo = 25,
    }
}
