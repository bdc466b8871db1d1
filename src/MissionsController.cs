/*
 * Tracks one-time missions for a running game. Each mission has a private completion flag, loaded
 * from PlayerData in Start. A check that passes sets the flag and calls missionAccomplished. Run
 * goals (score, coins, distance, stumbles, power-ups, resurrections) are tested every frame in
 * Update while the game state is playing. Account goals (characters owned, power-up levels) are
 * tested whenever GameController raises OnPrepareRun, and maths goals only when another class
 * calls checkMathsMissions. missionAccomplished awards a mission only if the current
 * GameCharSceneSetting lists it; it then saves it, plays a sound, raises the static events and
 * adds it to accomplishedThisRun, which each OnPrepareRun empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through a static instance that each Awake overwrites, so with more than one in a scene
/// GetInstance returns whichever woke last.
/// </summary>
public class MissionsController : MonoBehaviour
{
	/// <summary>
	/// Every mission that can be awarded. Entry values follow declaration order, so inserting an
	/// entry shifts the number of every later one. NONE appears in no check, and both text lookups
	/// return "?" for it.
	/// </summary>
	public enum MissionList {
		Run500,
		Coin100,
		Score25K,
		Run1000,
		Run500NoCoin,
		Score200,
		StarBonus,
		Run2500,
		Coin500,
		Resurrect,
		BasicPowers, //all prepped power item to tier 1
		Score100K,
		Coin750,
		Ahead,
		Run2500NoTrip,
		Run1000NoCoin,
		Run5000,
		Run5000NoTrip,
		Score250K,
		Resurrect2,
		Coin1000,
		Score500K,
		FullPowers, //all prepped power items to max
		Char2, //unlock 2 chars
		Score1M,
		Coin2500,
		Char3, //unlock 3 chars
		Run10000,
		Coin5000,
		Score2M500K,
		Score5M,
		Run1MNoPowerUp,
		Score100M,
		Chance10,
		Quiz5,
		Chance50,
		Quiz10,
		QuickMaths1,
		ConsecMaths50,
		Chance100,
		Quiz20,
		QuickMaths2,
		Score10,
		Score20,
		Score30,
		Score50,
		Score70,
		Score90,
		Score120,
		Score150,
		Run160,
		Run370,
		Run2000,
		Coin30,
		Coin80,
		Coin150,
		Coin250,
		Coin400,
		Coin600,
		Coin900,
		Run150NoCoin,
		Run500NoTrip,
		Run200NoCoin,
		Run1000NoTrip,
		Run1KNoPowerUp,
		NONE
	}

	/// <summary>
	/// Set in Awake and read by GetInstance; callers that run before this object's Awake find it
	/// unset.
	/// </summary>
	private static MissionsController _instance;
	/// <summary>
	/// Source of the live run values read by Update: state, score, coins, distance, stumbles,
	/// power-ups, resurrections and star level. It is assigned outside this class, and Update
	/// dereferences it every frame with no null check.
	/// </summary>
	public GameController gameController;
	/// <summary>
	/// Per-mission completion flags. Start loads each one from PlayerData.getMission, and each is
	/// set to true the first time its check passes. Every check reads the flag, not PlayerData, so
	/// a mission is awarded at most once for the life of this object.
	/// </summary>
	private bool	Score100M;
	private bool	Run1MNoPowerUp;
	private bool	Score5M;
	private bool	Score2M500K;
	private bool	Coin5000;
	private bool	Run10000;
	private bool	Char3;
	private bool	Coin2500;
	private bool	Score1M;
	private bool	Char2;
	private bool	FullPowers;
	private bool	Score500K;
	private bool	Coin1000;
	private bool	Resurrect2;
	private bool	Score250K;
	private bool	Run5000NoTrip;
	private bool	Run5000;
	private bool	Run1000NoCoin;
	private bool	Run2500NoTrip;
	private bool	Ahead;
	private bool	Run500;
	private bool	Coin100;
	private bool	Score25K;
	private bool	Run1000;
	private bool	Run500NoCoin;
	private bool	Coin250;
	private bool	Score200;
	private bool	StarBonus;
	private bool	Run2500;
	private bool	Coin500;
	private bool	Resurrect;
	private bool	BasicPowers;
	private bool	Score100K;
	private bool	Coin750;
	private bool	Chance10;
	private bool	Quiz5;
	private bool	Chance50;
	private bool	Quiz10;
	private bool	QuickMaths1;
	private bool	ConsecMaths50;
	private bool	Chance100;
	private bool	Quiz20;
	private bool	QuickMaths2;
	private bool	Score10;
	private bool	Score20;
	private bool	Score30;
	private bool	Score50;
	private bool	Score70;
	private bool	Score90;
	private bool	Score120;
	private bool	Score150;
	private bool	Run160;
	private bool	Run370;
	private bool	Run2000;
	private bool	Coin30;
	private bool	Coin80;
	private bool	Coin150;
	private bool	Coin350;
	private bool	Coin400;
	private bool	Coin600;
	private bool	Coin900;
	private bool	Run150NoCoin;
	private bool	Run500NoTrip;
	private bool	Run200NoCoin;
	private bool	Run1000NoTrip;
	private bool	Run1KNoPowerUp;

    /// <summary>
    /// Missions awarded since the last OnPrepareRun, in award order. It is cleared before
    /// checkNonGameplayMissions runs, so account missions awarded while a run is being prepared
    /// also count for that run.
    /// </summary>
    public List<MissionsController.MissionList> accomplishedThisRun = new List<MissionsController.MissionList>();

    /// <summary>
    /// Raised by missionAccomplished after the mission is saved and the sound starts. The event is
    /// static, so subscribers attach to the class rather than to an instance.
    /// </summary>
    public static event Action<MissionsController.MissionList> OnMissionCompleted;
    /// <summary>
    /// Raised just before OnMissionCompleted, with the same mission as its argument.
    /// </summary>
    public static event Action<MissionsController.MissionList> OnMissionUnlocked;
    
    
    /// <summary>
    /// Runs before Start, so the OnPrepareRun handler is live before the flags are loaded; a run
    /// prepared in that gap would see every flag as false.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        addListeners();

    }

    /// <summary>
    /// Removes both subscriptions: the one made in Awake and the one made in Start. The events are
    /// static and would otherwise keep invoking this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        removeListeners();
        PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
    }

	// Use this for initialization
	void Start () {
		// Loads the clip played on every award through the legacy audio shortcut, which needs an
		// AudioSource on the same GameObject.
		audio.clip = AudioContainer.getAudioClip("mission");
		audio.volume = PlayerData.settingsSoundVolume;
        // Later changes to the volume setting are applied to the AudioSource through
        // onSoundVolumeChanged, until OnDestroy removes it.
        PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;

        // Copies each saved completion state into its flag. Until this runs every flag is false.
        // Unity calls Start before the first Update, so the per-frame checks never see unloaded
        // flags.
        Score100M = PlayerData.getMission( MissionList.Score100M );
        Run1MNoPowerUp = PlayerData.getMission( MissionList.Run1MNoPowerUp );
        Score5M = PlayerData.getMission( MissionList.Score5M );
        Score2M500K = PlayerData.getMission( MissionList.Score2M500K );
        Coin5000 = PlayerData.getMission( MissionList.Coin5000 );
        Run10000 = PlayerData.getMission( MissionList.Run10000 );
        Char3 = PlayerData.getMission( MissionList.Char3 );
        Coin2500 = PlayerData.getMission( MissionList.Coin2500 );
        Score1M = PlayerData.getMission( MissionList.Score1M );
        Char2 = PlayerData.getMission( MissionList.Char2 );
        FullPowers = PlayerData.getMission( MissionList.FullPowers );
        Score500K = PlayerData.getMission( MissionList.Score500K );
        Coin1000 = PlayerData.getMission( MissionList.Coin1000 );
        Resurrect2 = PlayerData.getMission( MissionList.Resurrect2 );
        Score250K = PlayerData.getMission( MissionList.Score250K );
        Run5000NoTrip = PlayerData.getMission( MissionList.Run5000NoTrip );
        Run5000 = PlayerData.getMission( MissionList.Run5000 );
        Run1000NoCoin = PlayerData.getMission( MissionList.Run1000NoCoin );
        Run2500NoTrip = PlayerData.getMission( MissionList.Run2500NoTrip );
        Ahead = PlayerData.getMission( MissionList.Ahead );
        Run500 = PlayerData.getMission( MissionList.Run500 );
        Coin100 = PlayerData.getMission( MissionList.Coin100 );
        Score25K = PlayerData.getMission( MissionList.Score25K );
        Run1000 = PlayerData.getMission( MissionList.Run1000 );
        Run500NoCoin = PlayerData.getMission( MissionList.Run500NoCoin );
        Coin250 = PlayerData.getMission( MissionList.Coin250 );
        Score200 = PlayerData.getMission( MissionList.Score200 );
        StarBonus = PlayerData.getMission( MissionList.StarBonus );
        Run2500 = PlayerData.getMission( MissionList.Run2500 );
        Coin500 = PlayerData.getMission( MissionList.Coin500 );
        Resurrect = PlayerData.getMission( MissionList.Resurrect );
        BasicPowers = PlayerData.getMission( MissionList.BasicPowers );
        Score100K = PlayerData.getMission( MissionList.Score100K );
        Coin750 = PlayerData.getMission( MissionList.Coin750 );

        // Maths missions; their flags are read only by checkMathsMissions.
        Chance10 = PlayerData.getMission( MissionList.Chance10 );
        Quiz5 = PlayerData.getMission( MissionList.Quiz5 );
        Chance50 = PlayerData.getMission( MissionList.Chance50 );
        Quiz10 = PlayerData.getMission( MissionList.Quiz10 );
        QuickMaths1 = PlayerData.getMission( MissionList.QuickMaths1 );
        ConsecMaths50 = PlayerData.getMission( MissionList.ConsecMaths50 );
        Chance100 = PlayerData.getMission( MissionList.Chance100 );
        Quiz20 = PlayerData.getMission( MissionList.Quiz20 );
        QuickMaths2 = PlayerData.getMission( MissionList.QuickMaths2 );

        // Low-threshold tiers. Many share a display title with a high tier in getMissionName, but
        // each has its own flag and saved state.
        Score10 = PlayerData.getMission( MissionList.Score10 );
        Score20 = PlayerData.getMission( MissionList.Score20 );
        Score30 = PlayerData.getMission( MissionList.Score30 );
        Score50 = PlayerData.getMission( MissionList.Score50 );
        Score70 = PlayerData.getMission( MissionList.Score70 );
        Score90 = PlayerData.getMission( MissionList.Score90 );
        Score120 = PlayerData.getMission( MissionList.Score120 );
        Score150 = PlayerData.getMission( MissionList.Score150 );
        Run160 = PlayerData.getMission( MissionList.Run160 );
        Run370 = PlayerData.getMission( MissionList.Run370 );
        Run2000 = PlayerData.getMission( MissionList.Run2000 );
        Coin30 = PlayerData.getMission( MissionList.Coin30 );
        Coin80 = PlayerData.getMission( MissionList.Coin80 );
        Coin150 = PlayerData.getMission( MissionList.Coin150 );
        Coin250 = PlayerData.getMission( MissionList.Coin250 );
        Coin400 = PlayerData.getMission( MissionList.Coin400 );
        Coin600 = PlayerData.getMission( MissionList.Coin600 );
        Coin900 = PlayerData.getMission( MissionList.Coin900 );
        Run150NoCoin = PlayerData.getMission( MissionList.Run150NoCoin );
        Run500NoTrip = PlayerData.getMission( MissionList.Run500NoTrip );
        Run200NoCoin = PlayerData.getMission( MissionList.Run200NoCoin );
        Run1000NoTrip = PlayerData.getMission( MissionList.Run1000NoTrip );
        Run1KNoPowerUp = PlayerData.getMission( MissionList.Run1KNoPowerUp );
	}

    /// <summary>
    /// Even when no instance exists it returns one, after logging an error, so callers must still
    /// handle null.
    /// </summary>
    public static MissionsController GetInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("MissionsController uninitialized");
        }

        return _instance;
    }

    #region Listeners
    void addListeners()
    {
        // The handler is attached to a static event, so it stays subscribed across runs until
        // OnDestroy removes it.
        GameController.OnPrepareRun += onPrepareRun;
    }
    
    void removeListeners()
    {
        GameController.OnPrepareRun -= onPrepareRun;
    }
    #endregion

    /// <summary>
    /// Runs on every OnPrepareRun. The per-run list is emptied first, so account missions awarded
    /// by the following check belong to the new run.
    /// </summary>
    void onPrepareRun()
    {
        accomplishedThisRun.Clear();
        checkNonGameplayMissions();
    }

	/// <summary>
	/// Account missions that do not depend on play. Each test is independent, so one call can award
	/// several. For example, with 3 characters unlocked and neither mission done, Char3 and then
	/// Char2 are both awarded, in that order.
	/// </summary>
	public void checkNonGameplayMissions()
	{
		if (!Char3 && PlayerData.numCharactersUnlocked >= 3) {
			Char3 = true;
			missionAccomplished( MissionList.Char3 );
		}

		if (!Char2 && PlayerData.numCharactersUnlocked >= 2) {
			Char2 = true;
			missionAccomplished( MissionList.Char2 );
		}
		
		// All five power-up levels must be 5 or more; a single one at 4 blocks the award.
		if (!FullPowers && PlayerData.powerupBoost >= 5 && PlayerData.powerupCoinValues >= 5 && PlayerData.powerupInvisibility >= 5 && PlayerData.powerupMagnet >= 5 && PlayerData.powerupMegaCoin >= 5) {
			FullPowers = true;
			missionAccomplished( MissionList.FullPowers );
		}
		
		// Same five power-ups at level 1 or more. Because this is tested after FullPowers, a first
		// call with every level at 5 awards FullPowers and then BasicPowers.
		if (!BasicPowers && PlayerData.powerupBoost >= 1 && PlayerData.powerupCoinValues >= 1 && PlayerData.powerupInvisibility >= 1 && PlayerData.powerupMagnet >= 1 && PlayerData.powerupMegaCoin >= 1) {
			BasicPowers = true;
			missionAccomplished( MissionList.BasicPowers );
		}
	}

    /// <summary>
    /// Public and not called from this class, so the caller decides when maths totals are
    /// re-evaluated. Tiers inside each chain are joined by else if, so each chain awards at most
    /// one mission per call.
    /// </summary>
    public void checkMathsMissions()
    {
        //check for chance boxes
        int chanceCorrect = PlayerData.getCorrectMathsQuestion(IncidentController.IncidentType.Chance);
        // The highest tier is tested first. With 120 correct and no tier done, the first call
        // awards only Chance100. The next call skips it because its flag is now true and awards
        // Chance50, and a third call awards Chance10.
        if (!Chance100 && chanceCorrect >= 100)
        {
            Chance100 = true;
            missionAccomplished(MissionList.Chance100);
        }
        else if (!Chance50 && chanceCorrect >= 50)
        {
            Chance50 = true;
            missionAccomplished(MissionList.Chance50);
        }
        else if (!Chance10 && chanceCorrect >= 10)
        {
            Chance10 = true;
            missionAccomplished(MissionList.Chance10);
        }

        //check quizzes
        int correctQuiz = PlayerData.totalQuizReward;
        // Same one-per-call tiering on PlayerData.totalQuizReward. With 12 and nothing awarded,
        // Quiz10 comes first and Quiz5 on the following call.
        if (!Quiz20 && correctQuiz >= 20)
        {
            Quiz20 = true;
            missionAccomplished(MissionList.Quiz20);
        }
        else if (!Quiz10 && correctQuiz >= 10)
        {
            Quiz10 = true;
            missionAccomplished(MissionList.Quiz10);
        }
        else if (!Quiz5 && correctQuiz >= 5)
        {
            Quiz5 = true;
            missionAccomplished(MissionList.Quiz5);
        }

        //check speed
        if (!QuickMaths1 && PlayerData.ConsecutiveCorrectMathsQuestionHalfTime >= 10)
        {
            QuickMaths1 = true;
            missionAccomplished(MissionList.QuickMaths1);
        }
        // QuickMaths2 is a separate if from QuickMaths1, each reading its own PlayerData streak
        // count, so both can be awarded in one call when both counts are at least 10.
        if (!QuickMaths2 && PlayerData.ConsecutiveCorrectMathsQuestionThirdTime >= 10)
        {
            QuickMaths2 = true;
            missionAccomplished(MissionList.QuickMaths2);
        }

        //check consecutive correct answers
        if(!ConsecMaths50 && PlayerData.ConsecutiveCorrectMathsQuestion >= 50)
        {
            ConsecMaths50 = true;
            missionAccomplished(MissionList.ConsecMaths50);
        }

        //check survival
        int survivalCorrect = PlayerData.totalSurvival;
        // This chain tests the lowest tier first, so here Resurrect2 is reachable only after
        // Resurrect is set. With 25 and neither done, one call awards Resurrect and the next
        // awards Resurrect2. These flags are shared with the resurrection checks in Update, so
        // whichever path passes first awards the mission.
        if (!Resurrect && survivalCorrect >= 10)
        {
            Resurrect = true;
            missionAccomplished(MissionList.Resurrect);
        }
        else if (!Resurrect2 && survivalCorrect >= 20)
        {
            Resurrect2 = true;
            missionAccomplished(MissionList.Resurrect2);
        }


    }

    /// <summary>
    /// Per-frame checks against the current run's values; nothing happens outside the playing
    /// state. Every test is an independent if, so one frame can award several missions, and their
    /// events fire in code order. Each flag prevents a repeat award.
    /// </summary>
    void Update()
    {
        if (gameController.currentGameState == GameController.gameState.playing)
        {
            //score based
            if (!Score100M && gameController.currentScore >= 100000000)
            {
                // The flag is set before missionAccomplished is called, here and in every other
                // check. A mission the scene does not list is therefore marked done in memory but
                // not saved.
                Score100M = true;
                missionAccomplished(MissionList.Score100M);
            }
            // Needs at least one million meters with no power-up collected; the <= also passes for
            // a count at or below zero.
            if (!Run1MNoPowerUp && gameController.playerController.distanceTravelled >= 1000000 && gameController.numPowerupsCollected <= 0)
            {
                Run1MNoPowerUp = true;
                missionAccomplished(MissionList.Run1MNoPowerUp);
            }
            // Score checks are not ordered by size. A score jumping from 0 to 6,000,000 in one
            // frame awards Score5M, Score2M500K, Score1M, Score500K, Score250K, Score25K, Score200
            // and Score100K in that order, followed by the small tiers further down.
            if (!Score5M && gameController.currentScore >= 5000000)
            {
                Score5M = true;
                missionAccomplished(MissionList.Score5M);
            }
            if (!Score2M500K && gameController.currentScore >= 2500000)
            {
                Score2M500K = true;
                missionAccomplished(MissionList.Score2M500K);
            }

            //collect coin based
            if (!Coin5000 && gameController.currentCoins >= 5000)
            {
                Coin5000 = true;
                missionAccomplished(MissionList.Coin5000);
            }

            //run meter based missions
            if (!Run10000 && gameController.playerController.distanceTravelled >= 10000)
            {
                Run10000 = true;
                missionAccomplished(MissionList.Run10000);
            }

            //collect coin based
            if (!Coin2500 && gameController.currentCoins >= 2500)
            {
                Coin2500 = true;
                missionAccomplished(MissionList.Coin2500);
            }

            //score based
            if (!Score1M && gameController.currentScore >= 1000000)
            {
                Score1M = true;
                missionAccomplished(MissionList.Score1M);
            }

            //score based
            if (!Score500K && gameController.currentScore >= 500000)
            {
                Score500K = true;
                missionAccomplished(MissionList.Score500K);
            }

            //collect coin based
            if (!Coin1000 && gameController.currentCoins >= 1000)
            {
                Coin1000 = true;
                missionAccomplished(MissionList.Coin1000);
            }

            //Big point in one run
            if (!Resurrect && gameController.numResurrectUsed == 1)
            {
                Resurrect = true;
                missionAccomplished(MissionList.Resurrect);
            }
            // Both resurrection checks compare exact counts. Resurrect passes only in a frame
            // where numResurrectUsed is 1, and Resurrect2 only where it is 2. A count that goes
            // from 0 straight to 2 between frames awards Resurrect2 but not Resurrect from here.
            if (!Resurrect2 && gameController.numResurrectUsed == 2)
            {
                Resurrect2 = true;
                missionAccomplished(MissionList.Resurrect2);
            }

            //score based
            if (!Score250K && gameController.currentScore >= 250000)
            {
                Score250K = true;
                missionAccomplished(MissionList.Score250K);
            }

            //run meter based missions
            if (!Run5000NoTrip && gameController.playerController.distanceTravelled >= 5000 && gameController.numStumbles == 0)
            {
                Run5000NoTrip = true;
                missionAccomplished(MissionList.Run5000NoTrip);
            }
            if (!Run5000 && gameController.playerController.distanceTravelled >= 5000)
            {
                Run5000 = true;
                missionAccomplished(MissionList.Run5000);
            }
            // No-coin goals compare currentCoins with exactly 0. The award happens in the first
            // playing frame with at least 1000 meters and no coins, and any coin held at that
            // point blocks it.
            if (!Run1000NoCoin && gameController.playerController.distanceTravelled >= 1000 && gameController.currentCoins == 0)
            {
                Run1000NoCoin = true;
                missionAccomplished(MissionList.Run1000NoCoin);
            }
            // No-trip goals need numStumbles to be exactly 0 in the frame the distance is reached;
            // one stumble before 2500 meters keeps this goal closed while the count stays above
            // zero.
            if (!Run2500NoTrip && gameController.playerController.distanceTravelled >= 2500 && gameController.numStumbles == 0)
            {
                Run2500NoTrip = true;
                missionAccomplished(MissionList.Run2500NoTrip);
            }
            // Driven by a boolean on GameController rather than a threshold; awarded in the first
            // playing frame where isAheadUsed is true.
            if (!Ahead && gameController.isAheadUsed)
            {
                Ahead = true;
                missionAccomplished(MissionList.Ahead);
            }

            //run meter based missions
            if (!Run500 && gameController.playerController.distanceTravelled >= 500)
            {
                Run500 = true;
                missionAccomplished(MissionList.Run500);
            }

            //collect coin based
            if (!Coin100 && gameController.currentCoins >= 100)
            {
                Coin100 = true;
                missionAccomplished(MissionList.Coin100);
            }

            //score based
            if (!Score25K && gameController.currentScore >= 25000)
            {
                Score25K = true;
                missionAccomplished(MissionList.Score25K);
            }

            //run meter based missions
            if (!Run1000 && gameController.playerController.distanceTravelled >= 1000)
            {
                Run1000 = true;
                missionAccomplished(MissionList.Run1000);
            }
            // Example: at 500 meters with 0 coins and nothing awarded, this frame awards Run500
            // above and then Run500NoCoin here. Run160, Run370, Run150NoCoin and Run200NoCoin
            // follow further down in the same frame.
            if (!Run500NoCoin && gameController.playerController.distanceTravelled >= 500 && gameController.currentCoins == 0)
            {
                Run500NoCoin = true;
                missionAccomplished(MissionList.Run500NoCoin);
            }

            //collect coin based
            if (!Coin250 && gameController.currentCoins >= 250)
            {
                Coin250 = true;
                missionAccomplished(MissionList.Coin250);
            }

            //score based
            if (!Score200 && gameController.currentScore >= 200)
            {
                Score200 = true;
                missionAccomplished(MissionList.Score200);
            }
            // Score100K comes after Score200 in the code, so a frame that crosses both awards
            // Score200 first.
            if (!Score100K && gameController.currentScore >= 100000)
            {
                Score100K = true;
                missionAccomplished(MissionList.Score100K);
            }

            //run meter based missions
            if (!Run2500 && gameController.playerController.distanceTravelled >= 2500)
            {
                Run2500 = true;
                missionAccomplished(MissionList.Run2500);
            }

            //collect coin based
            if (!Coin500 && gameController.currentCoins >= 500)
            {
                Coin500 = true;
                missionAccomplished(MissionList.Coin500);
            }
            // Coin750 has its own flag and is tested after Coin500, so a frame crossing 750 coins
            // with both open awards them in that order.
            if (!Coin750 && gameController.currentCoins >= 750)
            {
                Coin750 = true;
                missionAccomplished(MissionList.Coin750);
            }

            //Big point in one run
            if (!StarBonus && gameController.starSegmentLevel >= 3)
            {
                StarBonus = true;
                missionAccomplished(MissionList.StarBonus);
            }

            //score based
            if (!Score10 && gameController.currentScore >= 10)
            {
                Score10 = true;
                missionAccomplished(MissionList.Score10);
            }
            // Small score tiers are tested in rising order. A score of 100 reached in one frame
            // awards Score10, Score20, Score30, Score50, Score70 and Score90, and leaves Score120
            // and Score150 open.
            if (!Score20 && gameController.currentScore >= 20)
            {
                Score20 = true;
                missionAccomplished(MissionList.Score20);
            }
            if (!Score30 && gameController.currentScore >= 30)
            {
                Score30 = true;
                missionAccomplished(MissionList.Score30);
            }
            if (!Score50 && gameController.currentScore >= 50)
            {
                Score50 = true;
                missionAccomplished(MissionList.Score50);
            }
            if (!Score70 && gameController.currentScore >= 70)
            {
                Score70 = true;
                missionAccomplished(MissionList.Score70);
            }
            if (!Score90 && gameController.currentScore >= 90)
            {
                Score90 = true;
                missionAccomplished(MissionList.Score90);
            }
            if (!Score120 && gameController.currentScore >= 120)
            {
                Score120 = true;
                missionAccomplished(MissionList.Score120);
            }
            if (!Score150 && gameController.currentScore >= 150)
            {
                Score150 = true;
                missionAccomplished(MissionList.Score150);
            }

            //run meter based missions
            if (!Run160 && gameController.playerController.distanceTravelled >= 160)
            {
                Run160 = true;
                missionAccomplished(MissionList.Run160);
            }
            if (!Run370 && gameController.playerController.distanceTravelled >= 370)
            {
                Run370 = true;
                missionAccomplished(MissionList.Run370);
            }
            if (!Run2000 && gameController.playerController.distanceTravelled >= 2000)
            {
                Run2000 = true;
                missionAccomplished(MissionList.Run2000);
            }

            //collect coin based
            if (!Coin30 && gameController.currentCoins >= 30)
            {
                Coin30 = true;
                missionAccomplished(MissionList.Coin30);
            }
            // Suppose 450 coins are reached in one frame with no coin mission done. Earlier
            // sections of Update award Coin100 and Coin250, then Coin30 above, then Coin80,
            // Coin150 and Coin400 here; Coin600 and Coin900 stay open.
            if (!Coin80 && gameController.currentCoins >= 80)
            {
                Coin80 = true;
                missionAccomplished(MissionList.Coin80);
            }
            if (!Coin150 && gameController.currentCoins >= 150)
            {
                Coin150 = true;
                missionAccomplished(MissionList.Coin150);
            }
            if (!Coin400 && gameController.currentCoins >= 400)
            {
                Coin400 = true;
                missionAccomplished(MissionList.Coin400);
            }
            if (!Coin600 && gameController.currentCoins >= 600)
            {
                Coin600 = true;
                missionAccomplished(MissionList.Coin600);
            }
            if (!Coin900 && gameController.currentCoins >= 900)
            {
                Coin900 = true;
                missionAccomplished(MissionList.Coin900);
            }

            //run meter based missions
            if (!Run150NoCoin && gameController.playerController.distanceTravelled >= 150 && gameController.currentCoins == 0)
            {
                Run150NoCoin = true;
                missionAccomplished(MissionList.Run150NoCoin);
            }
            // Run150NoCoin and Run200NoCoin have separate flags, so one coinless stretch past 200
            // meters can award both, in that order.
            if (!Run200NoCoin && gameController.playerController.distanceTravelled >= 200 && gameController.currentCoins == 0)
            {
                Run200NoCoin = true;
                missionAccomplished(MissionList.Run200NoCoin);
            }
            // Uses the same stumble count as the larger no-trip goals earlier in Update, so a
            // stumble-free run past 500 meters awards this and Run500 in the same frame.
            if (!Run500NoTrip && gameController.playerController.distanceTravelled >= 500 && gameController.numStumbles == 0)
            {
                Run500NoTrip = true;
                missionAccomplished(MissionList.Run500NoTrip);
            }
            if (!Run1000NoTrip && gameController.playerController.distanceTravelled >= 1000 && gameController.numStumbles == 0)
            {
                Run1000NoTrip = true;
                missionAccomplished(MissionList.Run1000NoTrip);
            }
            // Same test as Run1MNoPowerUp with a 1000 meter threshold, so in a run without
            // power-ups it is awarded long before the larger goal.
            if (!Run1KNoPowerUp && gameController.playerController.distanceTravelled >= 1000 && gameController.numPowerupsCollected <= 0)
            {
                Run1KNoPowerUp = true;
                missionAccomplished(MissionList.Run1KNoPowerUp);
            }
        }
    }

    /// <summary>
    /// Maps a mission to its display title. Several high and low tiers share a title: Run5000 and
    /// Run160 both return "The Marathon", so a title alone does not identify a mission. Any mission
    /// without a case, NONE included, gets "?".
    /// </summary>
    public static string getMissionName(MissionList mission)
    {
        switch (mission)
        {
            //run meter missions
            case MissionList.Run500:
                return "Amateur Jogger";
            case MissionList.Run1000:
                return "Average Jogger";
            case MissionList.Run2500:
            case MissionList.Run370:
                return "Survivor";
            case MissionList.Run5000:
            case MissionList.Run160:
                return "The Marathon";
            case MissionList.Run10000:
            case MissionList.Run2000:
                return "Around The World!";

            //run x without using coin
            case MissionList.Run500NoCoin:
            case MissionList.Run150NoCoin:
                return "Poor Run";
            case MissionList.Run1000NoCoin:
            case MissionList.Run200NoCoin:
                return "Money Is Evil";

            //run x without using trip
            case MissionList.Run2500NoTrip:
            case MissionList.Run500NoTrip:
                return "Stone Feet";
            case MissionList.Run5000NoTrip:
            case MissionList.Run1000NoTrip:
                return "Looking Ahead";

            //run x without power ups
            case MissionList.Run1MNoPowerUp:
            case MissionList.Run1KNoPowerUp:
                return "The Iron Runner";

            //score missions
            case MissionList.Score25K:
            case MissionList.Score10:
                return "Explorer";
            case MissionList.Score200:
                return "Collector";
            case MissionList.Score100K:
            case MissionList.Score20:
                return "Running Hero";
            case MissionList.Score250K:
            case MissionList.Score30:
                return "The Legend";
            case MissionList.Score500K:
            case MissionList.Score50:
                return "The Supreme Legend";
            case MissionList.Score1M:
            case MissionList.Score70:
                return "The Extreme Legend";
            case MissionList.Score2M500K:
            case MissionList.Score120:
                return "The Extraordinary";
            case MissionList.Score5M:
            case MissionList.Score150:
                return "Is That Even Possible?";
            case MissionList.Score100M:
            case MissionList.Score90:
                return "Off The Chart!";

            //collect coin mission
            case MissionList.Coin100:
            case MissionList.Coin30:
                return "Spare Change?";
            case MissionList.Coin250:
                return "Saving Up";
            case MissionList.Coin500:
            case MissionList.Coin80:
                return "Save Some More!";
            case MissionList.Coin750:
            case MissionList.Coin150:
                return "Coin Grabber";
            case MissionList.Coin1000:
            case MissionList.Coin400:
                return "The Baller";
            case MissionList.Coin2500:
            case MissionList.Coin600:
                return "Money is Gold";
            case MissionList.Coin5000:
            case MissionList.Coin900:
                return "Money is Life";

            //big point missions
            case MissionList.StarBonus:
                return "Bonus FTW!";
            case MissionList.Resurrect:
                // The title depends on the current GameController's isMathsFortuneTeller flag. It
                // therefore needs a GameController instance, and the same saved mission can show
                // different titles in different modes.
                if (GameController.GetInstance().isMathsFortuneTeller) return "Sines of Life";
                else return "Resurrected!";
            case MissionList.BasicPowers:
                return "All Prepped";
            case MissionList.Ahead:
                return "Getting Ahead";
            case MissionList.Resurrect2:
                if (GameController.GetInstance().isMathsFortuneTeller) return "Infinity!";
                else return "Resurrected Again!";
            case MissionList.FullPowers:
                return "Power Runner";
            case MissionList.Char2:
                return "A Companion";
            case MissionList.Char3:
                return "The Three Muskateers";

            //chance missions
            case MissionList.Chance10:
                return "A Chance Encounter";
            case MissionList.Chance50:
                return "Schrodinger's Boost";
            case MissionList.Chance100:
                return "Math-e-magic";

            //consecutive maths
            case MissionList.ConsecMaths50:
                return "Honor Roll";

            //quiz
            case MissionList.Quiz5:
                return "Mathletic";
            case MissionList.Quiz10:
                return "Math-a-thon Runner";
            case MissionList.Quiz20:
                return "MATH-errific!";

            case MissionList.QuickMaths1:
                return "The Count!";
            case MissionList.QuickMaths2:
                return "Problem Solver";
        }
        return "?";
    }
	
    /// <summary>
    /// Returns the description for a mission. Unlike the titles, each mission with a case here has
    /// its own text, and NONE falls through to "?".
    /// </summary>
    public static string getMissionInfo(MissionList mission)
    {
        switch (mission)
        {
            //run meter missions
            case MissionList.Run500:
                return "Run 500 meters";
            case MissionList.Run1000:
                return "Run 1000 meters";
            case MissionList.Run2500:
                return "Run 2500 meters";
            case MissionList.Run5000:
                return "Run 5000 meters";
            case MissionList.Run10000:
                return "Run 10000 meters";
            case MissionList.Run160:
                return "Run 160 meters";
            case MissionList.Run370:
                return "Run 370 meters";
            case MissionList.Run2000:
                return "Run 2000 meters";

            //run x without using coin
            case MissionList.Run500NoCoin:
                return "Collect 0 coins within 500 meters";
            case MissionList.Run1000NoCoin:
                return "Collect 0 coins within 1000 meters";
            case MissionList.Run150NoCoin:
                return "Collect 0 coins within 150 meters";
            case MissionList.Run200NoCoin:
                return "Collect 0 coins within 200 meters";

            //run x without using trip
            case MissionList.Run500NoTrip:
                return "Run 500 meters without tripping";
            case MissionList.Run1000NoTrip:
                return "Run 1000 meters without tripping";
            case MissionList.Run2500NoTrip:
                return "Run 2500 meters without tripping";
            case MissionList.Run5000NoTrip:
                return "Run 5000 meters without tripping";

            //run x without power ups
            case MissionList.Run1MNoPowerUp:
                return "Run 1 mil meters without Power Ups";
            case MissionList.Run1KNoPowerUp:
                return "Run 1k meters without Power Ups";

            //score missions
            case MissionList.Score25K:
                return "Score 25000 points";
            case MissionList.Score200:
                return "Score 200 points";
            case MissionList.Score100K:
                return "Score 100000 points";
            case MissionList.Score250K:
                return "Score 250000 points";
            case MissionList.Score500K:
                return "Score 500000 points";
            case MissionList.Score1M:
                return "Score 1000000 points";
            case MissionList.Score2M500K:
                return "Score 2500000 points";
            case MissionList.Score5M:
                return "Score 5000000 points";
            case MissionList.Score100M:
                return "Score 10000000 points";
            case MissionList.Score10:
                return "Score 10 points";
            case MissionList.Score20:
                return "Score 20 points";
            case MissionList.Score30:
                return "Score 30 points";
            case MissionList.Score50:
                return "Score 50 points";
            case MissionList.Score70:
                return "Score 70 points";
            case MissionList.Score90:
                return "Score 90 points";
            case MissionList.Score120:
                return "Score 120 points";
            case MissionList.Score150:
                return "Score 150 points";

            //collect coin mission
            case MissionList.Coin100:
                return "Collect 100 coins";
            case MissionList.Coin250:
                return "Collect 250 coins";
            case MissionList.Coin500:
                return "Collect 500 coins";
            case MissionList.Coin750:
                return "Collect 750 coins";
            case MissionList.Coin1000:
                return "Collect 1000 coins";
            case MissionList.Coin2500:
                return "Collect 2500 coins";
            case MissionList.Coin5000:
                return "Collect 5000 coins";
            case MissionList.Coin30:
                return "Collect 30 coins";
            case MissionList.Coin80:
                return "Collect 80 coins";
            case MissionList.Coin150:
                return "Collect 150 coins";
            case MissionList.Coin400:
                return "Collect 400 coins";
            case MissionList.Coin600:
                return "Collect 600 coins";
            case MissionList.Coin900:
                return "Collect 900 coins";

            //big point missions
            case MissionList.StarBonus:
                return "Fill Star Meter 3 times in a row";
            case MissionList.Resurrect:
                // Follows the same isMathsFortuneTeller switch as the title. The maths text names
                // 10, the threshold checkMathsMissions applies to PlayerData.totalSurvival; the
                // other names a single use, which Update tests.
                if (GameController.GetInstance().isMathsFortuneTeller) return "Cheat death 10 times with Maths Skills.";
                else return "Use Resurrection 1 time";
            case MissionList.BasicPowers:
                return "Upgrade all Power Ups to level 1";
            case MissionList.Ahead:
                return "Use an Ahead Power Ups";
            case MissionList.Resurrect2:
                if (GameController.GetInstance().isMathsFortuneTeller) return "Cheat death 20 times with Maths Skills.";
                else return "Use Resurrection 2 times";
            case MissionList.FullPowers:
                return "Upgrade all Power Ups to max level";
            case MissionList.Char2:
                return "Own 2 characters";
            case MissionList.Char3:
                return "Own 3 characters";

            //chance missions
            case MissionList.Chance10:
                return "Pick up a total of 10 Random Boost Cube.";
            case MissionList.Chance50:
                return "Pick up a total of 50 Random Boost Cube.";
            case MissionList.Chance100:
                return "Pick up a total of 100 Random Boost Cube.";

            //consecutive maths
            case MissionList.ConsecMaths50:
                return "Answer 50 questions in a row correctly.";

            //quiz
            case MissionList.Quiz5:
                return "Ace 5 quizzes in a row!";
            case MissionList.Quiz10:
                return "Ace 10 quizzes in a row!";
            case MissionList.Quiz20:
                return "Ace 20 quizzes in a row!";

            case MissionList.QuickMaths1:
                return "Answer 10 questions in just 5 seconds.";
            case MissionList.QuickMaths2:
                return "Answer 10 questions in just 3 seconds.";
        }
        return "?";
    }
	
    /// <summary>
    /// Shared award path for every check. Callers set their flag first, and this method decides
    /// whether the award counts. The steps run in a fixed order: analytics, save,
    /// OnMissionUnlocked, sound, OnMissionCompleted, then the per-run list.
    /// </summary>
    private void missionAccomplished(MissionList mission)
    {
        bool accomplishableMission = false;
        // Linear scan of the mission list configured for the current character scene; it stops at
        // the first entry whose missionKey matches.
        foreach (MissionAchievement ma in GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().missionAchievementList)
        {
            if (ma.missionKey == mission)
            {
                accomplishableMission = true;
                break;
            }
        }
        // Missions the scene does not list are dropped, with no save and no events. The caller's
        // flag is already true, so such a mission is not retried until Start reloads the flags
        // from PlayerData.
        if (!accomplishableMission) return;

		// Records the award as an analytics event, with the enum name as the Type value.
		FlurryController.LogEvent("Mission - Mission Accomplished", "Type", mission.ToString());
		
        // Saves the completion so the next Start loads this flag as true.
        PlayerData.setMission(mission, true);
        
        // An event with no subscribers is null, hence the check before each raise.
        if (OnMissionUnlocked != null)
            OnMissionUnlocked(mission);
        
        // Replays the clip loaded in Start. Several awards in one frame each call Play, which
        // restarts the same source, so the clip is heard starting once.
        audio.Play();
		if( OnMissionCompleted != null ) OnMissionCompleted( mission );

        // Added last, so handlers of both events run before the mission appears in
        // accomplishedThisRun.
        accomplishedThisRun.Add(mission);
    }

    /// <summary>
    /// Handler for PlayerData.OnSoundVolumeChanged, subscribed in Start and removed in OnDestroy;
    /// it copies the new setting straight onto the AudioSource.
    /// </summary>
    private void onSoundVolumeChanged(float volume)
    {
        audio.volume = volume;
    }

}
