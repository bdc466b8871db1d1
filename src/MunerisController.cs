/*
 * Wraps the Muneris SDK in a scene-surviving singleton. It reports app events that open offers,
 * support, more-apps, rating, featured takeovers and banners, and it starts store queries and
 * purchases unless the game is premium. Events passed to Report are queued rather than sent. The
 * reportEvents coroutine drains the queues once a non-title UI transition finishes and the game
 * state allows it, or at once on pause or quit. Game state changes put reporting on hold again
 * and, in flappy mode, show or hide the banner and the featured takeover. MunerisCallback receives
 * SDK callbacks and keeps the latest banner response for ShowBanner and HideBanner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Muneris;
using Muneris.Takeover;
using Muneris.BannerAd;
using Muneris.AppEvent;
using Muneris.NativeUIView;
using System.Threading;
using Muneris.VirtualStore;

public class AppEventParams
{
    public string name;
    public Hashtable param;
}

public class MunerisController : MonoBehaviour {

	#region singleton

	/// <summary>
	/// Set in init during Awake, so GetInstance returns null before the first controller's Awake
	/// has run.
	/// </summary>
	private static MunerisController 						_instance;

	/// <summary>
	/// Logs an error but still returns null when no controller is set, so callers that read
	/// .enabled will throw in that case.
	/// </summary>
	public static MunerisController GetInstance()
	{
		if (_instance == null){
            Debug.LogError("MunerisController not yet initialized");
        }
        return _instance;
	}

	#endregion

	private void Awake()
	{
		// FindObjectsOfType also counts this object, so a count above 1 means another controller
		// already exists. The newcomer destroys itself before registering listeners or taking the
		// instance.
		if (FindObjectsOfType(typeof(MunerisController)).Length > 1){
			Debug.LogWarning("More than 1 MunerisController?");
			DestroyImmediate(gameObject);
			return;
		}
        // Listeners go on before the instance is set. Both happen in Awake, ahead of the SDK
        // registration in Start.
        addListeners();
		init();		
        DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		onGameInit();
	}

	private void OnDestroy()
	{
		removeListeners();
		if (oThread != null){
			oThread.Abort();
			oThread.Join();
		}
	}

    /// <summary>
    /// Initialization
    /// </summary>
	private void init()
	{
		_callback = new MunerisCallback();
		_instance = this;
	}

    /// <summary>
    /// Show Offers
    /// </summary>
	public void ShowOffers()
	{
        // GetInstance().enabled reads the public enabled field declared below, not the component's
        // enabled state.
        if (GetInstance().enabled){
            AppEvents.Report("offers");
        }
	}

    /// <summary>
    /// Show Custermer Support UI
    /// </summary>
    public void ShowCustomerSupport()
    {
        if (GetInstance().enabled){
            AppEvents.Report("customersupport");
        }
    }

    /// <summary>
    /// Show More App UI
    /// </summary>
    public void ShowMoreApps()
    {
        if (GetInstance().enabled){
            AppEvents.Report("moreapps");
        }
    }
    
    /// <summary>
    /// Show Rate UI
    /// </summary>
    public void ShowRateUs()
    {
        if (GetInstance().enabled)
        {
            AppEvents.Report("rateus");
        }
    }

    /// <summary>
    /// Check if offerwall has new offer
    /// </summary>
    /// <returns></returns>
	public bool HasOffers()
	{
	    // Always returns false.
	    return false;
	}

    public static System.Action OnPurchaseBegan;
    public static System.Action OnPurchaseFinished;

    #region BannerAd
    /// <summary>
    /// Tracks whether the first ShowBanner call has already reported the "banner" event.
    /// </summary>
    private bool _isShowingAD = false;
    private bool _isBannerInitTried = false;

    public void ShowBanner()
    {
        if (GetInstance().enabled){
            // The first call only reports the "banner" event. The view is shown once
            // MunerisCallback.OnBannerAdLoad stores a response, and later calls show that stored
            // response at the top centre.
            if (!_isBannerInitTried){
                AppEvents.Report("banner");
                _isBannerInitTried = true;
            }else{
                if (_callback.BannerAdResponse != null){
                    _callback.BannerAdResponse.BannerAdView.Show(UIPosition.TOP_CENTER);
                }else{
                    Debug.Log("ad responese is null.(show)");
                }
            }
        }
    }

    public void HideBanner()
    {
        if (GetInstance().enabled){
            if (_callback.BannerAdResponse != null){
                _callback.BannerAdResponse.BannerAdView.Hide();

            }else{
                Debug.Log("ad responese is null.");
            }
        }
    }

    
    #endregion

    #region TakeOver
    public void ShowFeatured()
    {
        // Turns the built-in takeover UI on even when the controller is disabled.
        // OnGameStateChanged turns it off again when the options state is left.
        Takeovers.ShowBuiltinUI = true;
        if (GetInstance().enabled){
            AppEvents.Report("featured");
        }
    }
    #endregion

    #region In-App Purchase
    public void QueryProductPackage(string packageName)
    {
		// Premium games never query or purchase. A single package name is wrapped in a one-element
		// array for the SDK.
		if (!GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().isPremium && GetInstance().enabled)
		{
            VirtualStore.QueryProductPackages(new string[] { packageName });
		}
    }

	/// <summary>
	/// This field hides the inherited Behaviour.enabled, so every GetInstance().enabled check in
	/// these files tests this flag rather than whether the component is active.
	/// </summary>
	public bool enabled = true;

    public void QueryProductPackages()
    {
		if (!GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().isPremium 
		 && !GameController.GetInstance().isFlappy && GetInstance().enabled)
		{
            // Passes an empty name array. This path is also skipped in flappy mode, unlike the
            // single-package query.
            VirtualStore.QueryProductPackages(new string[] { });
		}
    }

    public void RequestPurchase(string packageName)
    {
        if (!GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().isPremium && GetInstance().enabled)
		{
            VirtualStore.Purchase(packageName);
		}
    }

    #endregion

    #region Facebook
    public bool IsFacebookLoggedIn()
    {
        return Muneris.Facebook.Facebook.IsLoggedIn();
    }
    #endregion

	/// <summary>
	/// Two pending queues: plain event names, and AppEventParams entries carrying parameters. Both
	/// are drained by reportEvents.
	/// </summary>
	private ArrayList appEvents = new ArrayList();
	private ArrayList appEventParams = new ArrayList();

	/// <summary>
	/// Only queues the name. It is sent the next time reportEvents runs, which needs a qualifying
	/// UI transition, a pause or a quit.
	/// </summary>
	public void Report(string name)
	{
        appEvents.Add(name);
	}

	public void Report(string name, Hashtable param)
	{
        AppEventParams eventParams = new AppEventParams();
        eventParams.name = name;
        eventParams.param = param;
        appEventParams.Add(eventParams);
	}

    /// <summary>
    /// Stops a second coroutine from draining the queues at the same time. A coroutine started
    /// while this is true ends at once.
    /// </summary>
    private bool reportEventsRunning = false;

    private GameController.gameState currentGameState;
    /// <summary>
    /// Starts on hold. It is released only by onUITransFinished and set again on every game state
    /// change.
    /// </summary>
    private bool reportEventsOnHold = true;
	/// <summary>
	/// False during pause or quit. Each wait in reportEvents checks it, so a flush already in
	/// progress stops waiting when it next resumes.
	/// </summary>
	private bool reportEventsWaitFrames = true;
    /// <summary>
    /// Drains the plain queue first and then the parameter queue, always taking the last entry, so
    /// events go out newest first. It sends one per frame while waiting is allowed. With waiting
    /// off there are no yields, so StartCoroutine sends everything before it returns.
    /// </summary>
    private IEnumerator reportEvents()
    {
        if (!reportEventsRunning){
            reportEventsRunning = true;
            if (reportEventsWaitFrames){
                yield return new WaitForFixedUpdate();
            }
            while (appEvents.Count > 0){
                // Holds the event while the game is in none, opening, playing or the character
                // store. The same states are checked before each event.
                while ((currentGameState == GameController.gameState.none || 
                    currentGameState == GameController.gameState.opening ||
                    currentGameState == GameController.gameState.playing ||
                    currentGameState == GameController.gameState.characterStore) && reportEventsWaitFrames){
                    yield return null;
                }
                while (reportEventsOnHold && reportEventsWaitFrames){
                    yield return null;
                }
                // Reads the name from the end of the list before sending, then removes that same
                // entry after the report call.
                LogController.Log("Reporting app event: " + (appEvents[appEvents.Count - 1] as string));
                AppEvents.Report(appEvents[appEvents.Count - 1] as string);
                appEvents.RemoveAt(appEvents.Count - 1);
			    if (reportEventsWaitFrames){
			        yield return null;
			    }
            }

			while (appEventParams.Count > 0){
                while ((currentGameState == GameController.gameState.none || 
                    currentGameState == GameController.gameState.opening ||
                    currentGameState == GameController.gameState.playing ||
                    currentGameState == GameController.gameState.characterStore) && reportEventsWaitFrames){
                    yield return null;
                }
                while (reportEventsOnHold && reportEventsWaitFrames){
                    yield return null;
                }
                LogController.Log("Reporting app event: " + (appEventParams[appEventParams.Count - 1] as AppEventParams).name);
                AppEvents.Report((appEventParams[appEventParams.Count - 1] as AppEventParams).name,
                    (appEventParams[appEventParams.Count - 1] as AppEventParams).param);
                appEventParams.RemoveAt(appEventParams.Count - 1);
                if (reportEventsWaitFrames){
                    yield return null;
                }
			}
			
			// Restores normal waiting for the next run after a pause or quit flush, then frees the
			// guard.
			reportEventsWaitFrames = true;
            reportEventsRunning = false;
        }
    }

    /// <summary>
    /// Every state change puts queued reporting on hold until the next qualifying UI transition.
    /// </summary>
    private void OnGameStateChanged(GameController.gameState lastgameState, GameController.gameState gameState)
    {
        currentGameState = gameState;
        reportEventsOnHold = true;
        // Flappy mode only. Entering gameOver shows the banner, and entering options (except from
        // none) shows the featured takeover. Leaving those states hides the banner or turns the
        // built-in takeover UI off. Example: options to gameOver runs ShowBanner and then sets
        // ShowBuiltinUI to false.
        if (GameController.GetInstance().isFlappy){
            if (gameState == GameController.gameState.gameOver){
                Debug.Log("ready to show banner");
                ShowBanner();
            }
            else if (gameState == GameController.gameState.options && lastgameState != GameController.gameState.none){
                ShowFeatured();
            }

            if (lastgameState == GameController.gameState.gameOver){
                HideBanner();
            }else if (lastgameState == GameController.gameState.options){
                Takeovers.ShowBuiltinUI = false;
            }
        }
    }

	public int numOfGameToShowTakeOver = 1;

    private void onUITransFinished(UIViewType type)
    {
        // Title and None transitions keep the hold. Any other finished transition releases it and
        // starts a flush, which ends at once if one is already running.
        if (type != UIViewType.Title && type != UIViewType.None){
            reportEventsOnHold = false;
            StartCoroutine(reportEvents());
        }
    }

    private void OnApplicationQuit()
    {
		// Turns off all waiting before starting a flush, so the queues are sent within this
		// callback.
		reportEventsWaitFrames = false;
        if (!reportEventsRunning){
            StartCoroutine(reportEvents());
        }
    }

    private void OnApplicationPause(bool b)
    {
		// Same immediate flush as on quit, for both pausing and resuming.
		reportEventsWaitFrames = false;
        if (!reportEventsRunning){
            StartCoroutine(reportEvents());
        }
    }

    #region GameEventTracking

    private void addListeners()
    {
        // Subscribed in Awake and removed in OnDestroy. The duplicate that destroys itself in
        // Awake never subscribes.
        PPAController.OnPPACompleted += onPPACompleted;
        GameController.OnGameStateChanged += OnGameStateChanged;
        UIViewComponent.OnTransitionFinished_on += onUITransFinished; 
    }

    private void removeListeners()
    {
        PPAController.OnPPACompleted -= onPPACompleted;
        GameController.OnGameStateChanged -= OnGameStateChanged;
        UIViewComponent.OnTransitionFinished_on -= onUITransFinished;
    }

    private void onGameInit()
	{
		// Removes any earlier registration of the same callback object before adding it, then
		// enables the built-in takeover UI and registers a 320x50 banner.
		Muneris.Muneris.RemoveCallback(_callback);
        Muneris.Muneris.AddCallback(_callback);
        Takeovers.ShowBuiltinUI = true;
		BannerAds.RegisterBannerAd(BannerSize.Size320x50);
    }
    #endregion

    private void onPPACompleted(string number)
    {
        // Sends the given string as the event name at once, without going through the queues.
        AppEvents.Report(number);
    }

    #region private vars
    
    private MunerisCallback _callback;

    #endregion

    #region Memory Control
    private MunerisThread mThread;
    private Thread oThread;
    #endregion
}
public class MunerisThread
{
    /// <summary>
    /// Names queued by Report, guarded by locking the list itself.
    /// </summary>
    private ArrayList events = new ArrayList();

    public void ThreadStart()
    {
        LogController.Log("[Muneris thread] start");
        // Polls forever. When names are present, it locks the list, reports each in order and
        // clears it, so Report waits for a batch to finish.
        while (true)
        {
            if (events.Count > 0)
            {
                lock (events)
                {
                    for (int i = 0; i < events.Count; i++)
                    {
                        LogController.Log("[Muneris thread] report " + (string)events[i]);
                        AppEvents.Report((string)events[i]);
                    }
                    events.Clear();
                }
            }
        }

    }

    public void Report(String name)
    {
        lock (events)
        {
            events.Add(name);
        }
    }
}

/// <summary>
/// Receives SDK callbacks. Only the banner load, init, dismiss and failure, takeover load and one
/// takeover failure overload do any work.
/// </summary>
public class MunerisCallback : IMunerisCallback, ITakeoverCallback, IAppEventCallback, IBannerAdCallback
{
    /// <summary>
    /// Latest loaded banner. It stays null until the first OnBannerAdLoad, and ShowBanner and
    /// HideBanner skip their view calls until then.
    /// </summary>
    public Muneris.BannerAd.BannerAdResponse BannerAdResponse { get; private set; }

    #region ITakeoverCallback

    public void OnTakeoverRequestStart(Muneris.Takeover.TakeoverEvent takeoverEvent)
    {
    }

    public void OnBannerAdFail(Muneris.BannerAd.BannerAdEvent bannerAdEvent, BannerAdException e)
    {
    }


    public void OnTakeoverFail(Muneris.Takeover.TakeoverEvent takeoverEvent, Muneris.Takeover.TakeoverException exception)
	{
	}

    public void OnTakeoverLoaded(Muneris.Takeover.TakeoverEvent takeoverEvent)
	{
		Debug.Log(takeoverEvent.Event);

	}

    public void OnTakeoverDismiss(Muneris.Takeover.TakeoverEvent takeoverEvent)
    {
    }



	/// <summary>
	/// The overload taking a MunerisException logs its message, source and stack trace. The other
	/// OnTakeoverFail does nothing.
	/// </summary>
	public void OnTakeoverFail(Muneris.Takeover.TakeoverEvent takeoverEvent, MunerisException munerisException)
	{
		LogController.Log("OnTakeoverFail: \n "+munerisException.Message + "\n"+munerisException.Source +"\n"+ munerisException.StackTrace);
	}

    public void OnTakeoveRequestEnd(Muneris.Takeover.TakeoverEvent takeoverEvent)
    {
    }

    #endregion

    public void OnEvent(string eventName, Hashtable args)
    {
    }

    #region BannerAd

    public void OnBannerAdInit(BannerAdEvent bannerAdEvent)
	{
		Debug.Log(bannerAdEvent.Event);
		LogController.Log("OnBannerAdInit: " + bannerAdEvent.ToString());
    }


    public void OnBannerAdLoad(BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse)
    {
        BannerAdResponse = bannerAdResponse;
        LogController.Log("OnBannerAdLoad" + bannerAdEvent.ToString());
		LogController.Log(bannerAdResponse.ToString());
		Debug.Log("OnBannerAdLoad @ " + GameController.GetCurrentGameState().ToString());
        // Shows the banner at once if it loads while the game is in gameOver. This covers the
        // first ShowBanner call, which only requested it.
        if (GameController.GetCurrentGameState() == GameController.gameState.gameOver)
        {
            bannerAdResponse.BannerAdView.Show(UIPosition.TOP_CENTER);
        }
    }

    public void OnBannerAdDismiss(BannerAdEvent bannerAdEvent)
    {
        LogController.Log("OnBannerAdDismiss" + bannerAdEvent.ToString());
    }

    public void OnBannerAdFail(BannerAdEvent bannerAdEvent, MunerisException e)
    {
        LogController.Log(" OnBannerAdFail: " + bannerAdEvent.ToString());
        LogController.Log(e.Message);
    }
    #endregion

}
