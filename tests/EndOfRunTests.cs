/*
 * Tests that take a run from the player's death through the Life Wizard, the continue offer, the
 * mission report and the game-over screen, checking game state, labels and PlayerData along the
 * way. Each test seeds Unity's Random with 5, starts the game, finishes the road startup and
 * begins a spin-mode run with Play.Run. UntilDeath, DeclineTheWizard and ToTheReport then move it
 * on in that order, using timed waits and the back key. Each of these helpers assumes the state
 * the one before it left.
 */
using UnityEngine;
using Xunit;
using State = GameController.gameState;

/// <summary>Death, continue and the end of a run.</summary>
public class EndOfRunTests : GameTest
{
	/// <summary>The run goes on, unsteered, until the player falls.</summary>
	static void UntilDeath()
	{
		// At most 200 half-second waits, which is 100 seconds of game time. The loop stops as soon
		// as the state leaves playing and opening. If the runner has not fallen by then, the
		// caller's state assertions fail.
		for (int i = 0; i < 200 && (GameController.GetCurrentGameState() == State.playing || GameController.GetCurrentGameState() == State.opening); i++)
			Do("wait 0.5");
	}

	/// <summary>The player turns the Life Wizard down with the back key.</summary>
	static void DeclineTheWizard()
	{
		Do("key Escape");
		// The three seconds let the game leave the incident state before the caller checks for
		// askForContinue or taps a continue button.
		Do("wait 3");
	}

	[Fact]
	public void ADeathOffersTheWizardThenAContinueAndEndsOnTheGameOverScreenWithItsReason()
	{
		// The fixed seed makes the unsteered run, and so where it ends, repeat from one test run
		// to the next.
		Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		Play.Run();
		UntilDeath();
		Assert.Equal(State.incident, GameController.GetCurrentGameState());
		// The death reason comes from whatever ended the run, so none here would mean the run
		// stopped without a recorded collision.
		Assert.NotEqual(PlayerController.playerCollisionResult.none, GameController.GetInstance().playerController.deathReason);
		DeclineTheWizard();
		Assert.Equal(State.askForContinue, GameController.GetCurrentGameState());
		Assert.Equal("100", Label("ContinuePrice"));
		Do("tap MissionReport");
		Assert.Equal(State.missionReport, GameController.GetCurrentGameState());
		Assert.Equal(1, PlayerData.totalGames);
		Do("tap PopupOK");
		Do("tap Restart");
		Assert.Equal(State.gameOver, GameController.GetCurrentGameState());
		Assert.NotEqual("", Label("DeathReason"));
		Assert.StartsWith("UI_gameover_pic_", GameController.GetInstance().gameOverDeathPic.spriteName);
	}

	/// <summary>
	/// The worked numbers go like this. 250 coins pay the first continue at 100, which leaves 150.
	/// The second continue costs 200, so with 150 coins the tap stays on the offer. A 1000-coin
	/// pack makes 1150, and paying 200 leaves 950.
	/// </summary>
	[Fact]
	public void EachContinueCostsOneStepMoreAndBoughtCoinsLetItGoOn()
	{
		Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		PlayerData.currency = 250;
		Play.Run();
		UntilDeath();
		DeclineTheWizard();
		Do("tap Continue");
		Assert.Equal(State.playing, GameController.GetCurrentGameState());
		Assert.Equal(150, PlayerData.currency);

		UntilDeath();
		DeclineTheWizard();
		Assert.Equal("200", Label("ContinuePrice"));
		Do("tap Continue");
		Assert.Equal(State.askForContinue, GameController.GetCurrentGameState());
		Assert.Equal(150, PlayerData.currency);

		// The coin pack bought on the offer lets the run go on.
		Do("tap ContinueCoins");
		// This stands in for the store handing over the bought coin pack. PopupOK then dismisses
		// the purchase message.
		Muneris.VirtualStore.VirtualStore.DeliverPurchase("coinPack1", "Coins", 1000);
		Do("tap PopupOK");
		Assert.Equal("1150", Label("OwnedCoins"));
		Do("tap Continue");
		Assert.Equal(State.playing, GameController.GetCurrentGameState());
		Assert.Equal(950, PlayerData.currency);
	}

	/// <summary>From a death to the mission report, turning down the wizard and the continue.</summary>
	static void ToTheReport()
	{
		UntilDeath();
		DeclineTheWizard();
		// The second back key turns down the continue offer, so the run goes to the mission
		// report.
		Do("key Escape");
	}

	[Fact]
	public void TheEndOfARunBanksItsCoinsKeepsTheModesBestRecordsItAndAsksForARatingAfterTheSecond()
	{
		Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		Play.Run();
		ToTheReport();
		Assert.Equal(State.missionReport, GameController.GetCurrentGameState());
		// The run's coins and score are read at the report, before later screens can change them.
		int coins = GameController.GetInstance().currentCoins, score = GameController.GetInstance().currentScore;
		Assert.True(coins > 0 && score > 0);
		Assert.Equal(1, PlayerData.totalGames);
		// The owned coins equal the run's coins here, because the player started this test with
		// none.
		Assert.Equal(coins, PlayerData.currency);
		Assert.Equal(score, PlayerData.highestScoreWithSpin);
		Assert.Equal(0, PlayerData.highestScoreWithTwirl);
		// Each finished run adds one entry to the last maths results, so this is 1 here and 2
		// after the second run.
		Assert.Single(PlayerData.getLast10MathsResult());
		// After the first run no dialog waits. After the second run the rating request is pending.
		Assert.False(DialogManager.Instance.HasPendingDialog);

		Do("tap PopupOK");
		Do("tap Restart");
		Do("tap UnlockCharacterClose");
		Do("tap BackMenuFromGameOver");
		// The title shows the new best at once, it waits to be posted to the friends' ranking, and no owned coins are
		// misread from the run's.
		Assert.Equal(score.ToString(), Label("TopScore"));
		Assert.Equal(score, PlayerData.pendToPostHighestScore);
		Assert.DoesNotContain("\n  Coins: ", Program.ShowScreen());
		Do("tap Start");
		Do("tap PlayWithTwirlMode");
		ToTheReport();
		Assert.Equal(2, PlayerData.totalGames);
		Assert.Equal(GameController.GetInstance().currentScore, PlayerData.highestScoreWithTwirl);
		Assert.Equal(score, PlayerData.highestScoreWithSpin);
		Assert.Equal(2, PlayerData.getLast10MathsResult().Count);
		Assert.Equal("Please rate us in the store.", DialogManager.Instance.PendingMessage);
	}

	[Fact]
	public void ARunThatDoesNoMissionButBeatsTheBestEndsOnceOnTheGameOverScreenWithItsReason()
	{
		Random.seed = 5;
		// Every mission is marked done before the game starts, so this run can complete none of
		// them.
		foreach (MissionsController.MissionList m in System.Enum.GetValues(typeof(MissionsController.MissionList))) PlayerData.setMission(m, true);
		StartGame();
		FinishRoadStartup();
		Play.Run();
		Do("wait 3");
		// The run is ended from code three seconds in, so it does not depend on where the
		// unsteered runner would fall.
		GameController.GetInstance().playerController.killPlayer(PlayerController.playerCollisionResult.noTurn);
		ToTheReport();
		Assert.Equal(State.gameOver, GameController.GetCurrentGameState());
		Assert.DoesNotContain("gameover_", Label("DeathReason"));
		Assert.Equal(1, PlayerData.totalGames);
		Assert.Equal(GameController.GetInstance().currentCoins, PlayerData.currency);
	}

	[Fact]
	public void TheGameOverScreenRestartsInTheSameModeOrGoesBackToTheMenu()
	{
		Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		Do("tap PopupOK");
		Do("tap Start");
		Do("tap PlayWithSwingMode");
		ToTheReport();
		Do("tap PopupOK");
		Do("tap Restart");
		Assert.Equal(State.gameOver, GameController.GetCurrentGameState());
		Do("tap UnlockCharacterClose");
		Do("tap RestartImmediately");
		Do("wait 1.5");
		Assert.Equal(State.playing, GameController.GetCurrentGameState());
		Assert.Equal(CameraController.RunningCameraMode.Swing, GameController.GetInstance().cameracontroller.runningCameraMode);
		// Restarting immediately keeps the swing camera mode but begins the new run with zero
		// coins.
		Assert.Equal(0, GameController.GetInstance().currentCoins);
		ToTheReport();
		Do("tap PopupOK");
		Do("tap Restart");
		Do("tap BackMenuFromGameOver");
		Assert.Equal(State.startMenu, GameController.GetCurrentGameState());
		Assert.NotNull(GameObject.Find("Start"));
	}

	[Fact]
	public void ADeathAfterTheGameSceneIsLoadedAgainOpensTheWizardOnce()
	{
		Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		// The game scene is loaded again; the first scene's controller is gone and must hear no more of the player.
		Application.LoadLevel(Scenes.Game);
		// Half a second of game time lets the reloaded scene come up before its road startup is
		// finished.
		Host.Run(0.5f);
		FinishRoadStartup();
		Play.Run();
		UntilDeath();
		Assert.Equal(State.incident, GameController.GetCurrentGameState());
		// A count of exactly 1 shows that one death opened the wizard once, even though a second
		// scene's controller was loaded.
		Assert.Equal(1, GameController.GetInstance().lifeWizardAppeared);
	}
}
