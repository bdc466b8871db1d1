/*
 * Keeps one persistent Unity object that links the game to Google Play Game Services through
 * PlayGameServices calls and GPGManager events. Awake claims the static instance and subscribes to
 * the events, and OnDestroy unsubscribes. A request to show leaderboards or achievements while
 * isServiceReady is false starts sign-in instead, and isLeaderboardOpening holds a pending
 * leaderboard request until sign-in succeeds. Each successful sign-in submits the stored highest
 * score and unlocks coin achievements from the saved coin total. LeaderboardBtn passes a click on
 * to the shared instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameServiceController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; later copies destroy themselves, so every caller of
    /// sharedInstance reaches this one object.
    /// </summary>
    private static GameServiceController _instance;

    /// <summary>
    /// Set when a leaderboard is requested; cleared once it is shown, either at once or by
    /// authenticationSucceeded after sign-in.
    /// </summary>
    bool isLeaderboardOpening;
    bool isCurrentLogin = false;

    public GameController gameController;

    /// <summary>
    /// Before any Awake has run, this logs a warning and returns null, so callers must not run
    /// earlier than that.
    /// </summary>
    public static GameServiceController sharedInstance()
    {
        if (_instance == null)
        {
            Debug.LogWarning("-- GameServiceController not Initialized");
        }
        return _instance;
    }

    /// <summary>
    /// Asks PlayGameServices on every read; isCurrentLogin is not consulted here.
    /// </summary>
    public bool isServiceReady
    {
        get
        {
            return PlayGameServices.isSignedIn();
        }
    }

    void Awake() {

        // A second controller destroys its own GameObject and returns before subscribing, so each
        // GPGManager event reaches a single handler.
        if (_instance != null) {

            Destroy(gameObject);
            return;
        }

        _instance = this;
        // Keeps the controller and its event subscriptions alive across scene loads.
        DontDestroyOnLoad(gameObject);

        //init flag.
        isLeaderboardOpening = false;

        //add listener.
        addListener();
    }

    void addListener()
    {
        // The method group picks whichever authenticationSucceededEvent overload matches this
        // event's delegate type.
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        GPGManager.userSignedOutEvent += userSignedOutEvent;

        GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
        GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
        
    }

    void OnDestroy() {
        
        // Also runs for a duplicate destroyed in Awake; its handlers are bound to itself, so
        // removing them leaves the first instance's subscriptions intact.
        removeListener();
    }

    void removeListener()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        GPGManager.userSignedOutEvent -= userSignedOutEvent;
        
        GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
        GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
    }

    #region GoogleProject Events

    void authenticationSucceededEvent(string e)
    {
        Debug.Log("-- authenticationFailedEvent (): " + e);
        authenticationSucceeded();
    }

    void authenticationSucceededEvent()
    {

        Debug.Log("-- authenticationSucceededEvent ()");
        authenticationSucceeded();
    }

    /// <summary>
    /// Runs on every successful sign-in, so the score and achievements are sent again each time.
    /// </summary>
    void authenticationSucceeded()
    {
        
        isCurrentLogin = true;
        // Sends the saved best score, which covers any submission skipped in SubmitScore while
        // signed out.
        Debug.Log("-- hightestscore:" + PlayerData.highestScore);
        //once game service authenticate  successfully.
        SubmitScore(GameServiceController.GetGlobalLeaderboardID(LeaderboardItem.TotalScore), PlayerData.highestScore);

        // The thresholds are tested independently, not with else-if: a total of 100000 coins
        // unlocks level one (10000) and level two (30000) but not level three (90000).
        if (PlayerData.totalCoins >= 10000)
        {
            UnlockAchievement(GetGlobalAchievementID(AchievementItem.coinslevelone));
        }

        if (PlayerData.totalCoins >= 30000)
        {
            UnlockAchievement(GetGlobalAchievementID(AchievementItem.coinsleveltwo));
        }

        if (PlayerData.totalCoins >= 90000)
        {
            UnlockAchievement(GetGlobalAchievementID(AchievementItem.coinslevelthree));
        }

        if (PlayerData.totalCoins >= 180000)
        {
            UnlockAchievement(GetGlobalAchievementID(AchievementItem.coinslevelfour));
        }

        if (PlayerData.totalCoins >= 360000)
        {
            UnlockAchievement(GetGlobalAchievementID(AchievementItem.coinslevelfive));
        }


        // Finishes a leaderboard request that had to sign in first; this always opens the
        // all-leaderboards view, even when the request came from the identifier overload.
        if (isLeaderboardOpening)
        {
            GameServiceController.sharedInstance().ShowLeaderbroad();
            isLeaderboardOpening = false;
        }
    }

    void authenticationFailedEvent(string e)
    {

        Debug.Log("-- authenticationFailedEvent (): " + e);
        isCurrentLogin = false;
    }

    void userSignedOutEvent()
    {
        Debug.Log("-- userSignedOutEvent ()");
        isCurrentLogin = false;
    }


    void submitScoreSucceededEvent(string id, Dictionary<string, object> data)
    {
        Debug.Log("-- submitScoreSucceededEvent ()");
    }

    void submitScoreFailedEvent(string id, string e)
    {
        Debug.Log("-- submitScoreFailedEvent ( " + id + " ): " + e);
    }

    #endregion

    void Start()
    {

    }

    public void Authenticate()
    {
        Debug.Log("-- authentication ()");

        PlayGameServices.authenticate();
    }

    /// <summary>
    /// Submits the score.
    /// </summary>
    /// <param name="identifier">Identifier.</param>
    /// <param name="score">Score.</param>
    public void SubmitScore(string identifier, long score)
    {

        Debug.Log("-- SubmitScore (" + identifier + ", " + score + ")");

        // Calls made while signed out are dropped, not queued.
        if (!isServiceReady)
        {
            Debug.Log("-- Game service not ready.");
            return;
        }

        PlayGameServices.submitScore(identifier, score);
   }

    public void ShowLeaderbroad()
    {

        // Runs before the sign-in check, so while signed out this submit is skipped and
        // authenticationSucceeded sends the score instead.
        SubmitScore(GameServiceController.GetGlobalLeaderboardID(LeaderboardItem.TotalScore), PlayerData.highestScore);

        MunerisController.GetInstance().Report("@Leaderboard");
        Debug.Log("-- ShowLeaderbroad()");
        //Open the leaderboards after the player logs in.
        isLeaderboardOpening = true;
        // The flag is set before branching: if sign-in is needed it stays set for
        // authenticationSucceeded, otherwise it is cleared right after the view opens.
        if (!isServiceReady)
        {
            Debug.Log("!isServiceReady -> Authenticate ()");
            Authenticate();
        }
        else
        {
            Debug.Log("-- Android show leaerboard");
            PlayGameServices.showLeaderboards();
            isLeaderboardOpening = false;
        }
    }

    /// <summary>
    /// The int score widens to long when passed to SubmitScore; this overload opens the single
    /// leaderboard named by identifier.
    /// </summary>
    public void ShowLeaderbroad(string identifier, int score)
    {

        Debug.Log("ShowLeaderbroad " + identifier + " " + score);
        
        //submit score.
        SubmitScore(identifier, score);

        MunerisController.GetInstance().Report("@Leaderboard");
        Debug.Log("-- ShowLeaderbroad()");
        //Open the leaderboards after the player logs in.
        isLeaderboardOpening = true;
        if (!isServiceReady)
        {
            Debug.Log("!isServiceReady -> Authenticate ()");
            Authenticate();
             
        }
        else
        {
            Debug.Log("-- Android show leaerboard");
            PlayGameServices.showLeaderboard(identifier);
            isLeaderboardOpening = false;
        }
    }

    /// <summary>
    /// Get the global leaderboard id.
    /// </summary>
    /// <returns>The global leaderboard ID.</returns>
    /// <param name="item">Leaderboard item.</param>
    public static string GetGlobalLeaderboardID(LeaderboardItem item)
    {

        switch (item)
        {
            case LeaderboardItem.TotalScore:
                return "YOUR_TOTAL_SCORE_LEADERBOARD_ID";
            case LeaderboardItem.SwingScore:
                return "YOUR_SWING_SCORE_LEADERBOARD_ID";
            case LeaderboardItem.SpinScore:
                return "YOUR_SPIN_SCORE_LEADERBOARD_ID";
            case LeaderboardItem.TwirlScore:
                return "YOUR_TWIRL_SCORE_LEADERBOARD_ID";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Unlocks the achievement.
    /// </summary>
    /// <param name="identifier">Identifier.</param>
    public void UnlockAchievement(string identifier)
    {

        Debug.Log("-- UnlockAchievement (" + identifier + ")");

        if (!isServiceReady)
        {
            Debug.Log("Game service not ready.");
            return;
        }

        PlayGameServices.unlockAchievement(identifier, true);

    }

    /// <summary>
    /// Show the achievements screen.
    /// </summary>
    public void ShowAchievement()
    {

        MunerisController.GetInstance().Report("@Achievement");

        Debug.Log("-- ShowAchievement()");

        // No pending flag is kept here, so after sign-in the achievements screen does not open by
        // itself and must be requested again.
        if (!isServiceReady)
        {
            Authenticate();
        }
        else
        {

            PlayGameServices.showAchievements();
        }
    }

    /// <summary>
    /// Get the global achievement id.
    /// </summary>
    /// <returns>The global achievement ID.</returns>
    /// <param name="item">Achievement item.</param>
    public static string GetGlobalAchievementID(AchievementItem item)
    {

        Debug.Log("-- GetGlobalAchievementID()");

        // authenticationSucceeded calls this once for each coin threshold the total reaches.
        switch (item)
        {
            case AchievementItem.coinslevelone:
                return "YOUR_COINS_LEVEL_ONE_ACHIEVEMENT_ID";
            case AchievementItem.coinsleveltwo:
                return "YOUR_COINS_LEVEL_TWO_ACHIEVEMENT_ID";
            case AchievementItem.coinslevelthree:
                return "YOUR_COINS_LEVEL_THREE_ACHIEVEMENT_ID";
            case AchievementItem.coinslevelfour:
                return "YOUR_COINS_LEVEL_FOUR_ACHIEVEMENT_ID";
            case AchievementItem.coinslevelfive:
                return "YOUR_COINS_LEVEL_FIVE_ACHIEVEMENT_ID";
            default:
                return string.Empty;
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}

public class LeaderboardBtn : MonoBehaviour {

    void Start ()
    {
    }

    /// <summary>
    /// Uses the shared controller without a null check, so a GameServiceController must have woken
    /// before the button is clicked.
    /// </summary>
    void OnClick ()
    {
        Debug.Log("-- leaderbroad button clicked");
        GameServiceController.sharedInstance ().ShowLeaderbroad(); 
    }
}
