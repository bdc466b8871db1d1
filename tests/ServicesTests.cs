/*
 * Drives the title's menus through Do to check Google Play sign-in, achievements and leaderboards,
 * turn-based challenges, the Facebook friends' ranking and analytics events. Results are read from
 * labels, game state, the captured engine log and AppEvents.Reported. Challenge tests reach a
 * match through NewChallenge, then feed the other player's turns to GPGTurnBasedMultiplayer or
 * straight to the result panel as ';'-separated turn data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Muneris.AppEvent;
using State = GameController.gameState;

/// <summary>Google Play, challenges, the friends' ranking, analytics and ads.</summary>
public class ServicesTests : GameTest
{
	/// <summary>From the title, the sign-in message closed, a new challenge: the device answers with its match.</summary>
	static void NewChallenge()
	{
		Do("tap PopupOK");
		Do("tap Challenge");
		Do("tap NewChallenge");
		// Two seconds let the simulated device answer the new-match request before state is read.
		Do("wait 2");
	}

	[Fact]
	public void SignInSendsTheDoneMissionsAsAchievementsAndTheLeaderboardFollowsTheRunsMode()
	{
		// What an earlier session left: best scores and a mission done.
		PlayerData.highestScore = 900;
		PlayerData.highestScoreWithSpin = 700;
		PlayerData.setMission(MissionsController.MissionList.Score10, true);
		string log = Logged(() =>
		{
			StartGame();
			FinishRoadStartup();
			Do("tap PopupOK");
			Do("tap Options");
			Do("tap GooglePlayAchievement");
			Do("tap GooglePlayLeaderBoard");
			Do("tap AllLeaderboards");
			// The Play Games controller writes what it does in the popup, which holds the screen until closed.
			Do("tap PopupOK");
			Do("tap MainMenu");
			Do("wait 0.5");
			Play.Run();
			Do("wait 2");
			Do("tap Pause");
			Do("tap MainMenu");
			Do("wait 0.5");
			Do("tap LeaderBoard");
		});
		// Score10 was saved as done before the start, so sign-in reports it as an achievement.
		Assert.Contains("[Play Games] Achievements unlocked: achievement_Score10", log);
		Assert.Contains("[Play Games] Leaderboard leaderboard_total: no score", log);
		Assert.Contains("[Play Games] Leaderboards: YOUR_TOTAL_SCORE_LEADERBOARD_ID 900", log);
		Assert.Contains("[Play Games] Leaderboard YOUR_SPIN_SCORE_LEADERBOARD_ID: your best 700", log);
		// The final leaderboard tap submits the saved best of 900 to the total-score leaderboard.
		Assert.Contains("submitScore YOUR_TOTAL_SCORE_LEADERBOARD_ID 900", log);
	}

	[Fact]
	public void AChallengeRoundIsPlayedItsScoreSentAndTheOtherPlayersTurnBringsTheNextRound()
	{
		UnityEngine.Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		NewChallenge();
		Assert.Equal(State.challenge, GameController.GetCurrentGameState());
		Assert.Equal("Your Turn", Label("ChallengeCaption"));
		Assert.Equal("Play", Label("ChallengeNext/Label"));

		Do("tap ChallengeNext");
		Play.ToTheEnd();
		// Whether the run ends on a mission report depends on what it achieved; closing it and
		// tapping Restart returns to the challenge screen.
		if (GameController.GetCurrentGameState() == State.missionReport)
		{
			Do("tap PopupOK");
			Do("tap Restart");
		}
		Do("wait 0.5");
		Assert.Equal(State.challenge, GameController.GetCurrentGameState());
		int score = GameController.GetInstance().currentScore;
		Assert.Equal(score + " pts", Label("Turn1/Score"));
		Assert.Equal("Waiting", Label("ChallengeCaption"));
		Assert.Equal("Quit Match", Label("ChallengeNext/Label"));

		GPGTurnBasedMatch match = TurnBaseController.instance._currentMatch;
		Turn mine = TurnBaseController.instance.turnList[0];
		// Turn data is a flat ';' list with four fields per turn: player, score, turn number and
		// level. My turn is repeated, then p_2 follows with one point more on the same turn and
		// level, so a score of 120 gives p_2;121.
		string data = mine.playerID + ";" + mine.score + ";" + mine.turnNum + ";" + mine.turnLevel + ";p_2;" + (score + 1) + ";" + mine.turnNum + ";" + mine.turnLevel;
		GPGTurnBasedMultiplayer.PlayOtherTurn(match.matchId, Encoding.UTF8.GetBytes(data));
		Do("wait 2");
		Assert.Equal((score + 1) + " pts", Label("Turn2/Score"));
		Assert.Equal(Color.yellow, GameObject.Find("Turn2/Score").GetComponent<UILabel>().color);
		Assert.Equal("Your Turn", Label("ChallengeCaption"));
		Assert.Equal("Play", Label("ChallengeNext/Label"));
		// Both players have now played round one, so the challenge moves to round two.
		Assert.Equal(2, GameController.GetInstance().ChallengeRoundNumber);
	}

	[Fact]
	public void TheResultsGoByTotalsAfterThreeRoundsAndQuittingGoesBackToTheTitle()
	{
		StartGame();
		NewChallenge();
		ChallengeResultPanel panel = TurnBaseController.resultPanel;
		string me = TurnBaseController.playerID;
		// Two rounds to one for me, but the other player's totals are higher.
		var turns = Turn.ParseToList(me + ";10;0;5;p_2;5;0;5;" + me + ";1;1;7;p_2;50;1;7;" + me + ";10;2;9;p_2;5;2;9;" + me + ";1");
		// Six complete turns parse and the trailing partial me;1 is dropped. The rounds go 10–5,
		// 1–50 and 10–5, two to me, but the totals are 21 to 60, so the result is a loss.
		Assert.Equal(6, turns.Count);
		panel.UpdateRoundUI(turns, false, false);
		Assert.Equal("You lose", Label("ChallengeCaption"));
		Assert.Equal("Player2Win", panel.ChallengeResult);
		Assert.False(Shown("ChallengeNext"));
		// Index 3 is p_2's second turn, and 11 there makes p_2's total 5+11+5=21, equal to mine,
		// hence Draw.
		turns[3].score = 11;
		panel.UpdateRoundUI(turns, false, false);
		Assert.Equal("Draw", panel.ChallengeResult);
		// A match ended after three turns goes by the totals of the turns it has.
		panel.UpdateRoundUI(turns.Take(3).ToList(), false, true);
		// Of the first three turns, mine total 10+1=11 against p_2's 5, so the caption shows a
		// win.
		Assert.Equal("You win", Label("ChallengeCaption"));

		// Not my turn: the button quits the match and goes back to the title.
		panel.UpdateRoundUI(turns.Take(1).ToList(), false, false);
		Do("tap ChallengeNext");
		Assert.Equal(State.startMenu, GameController.GetCurrentGameState());
	}

	[Fact]
	public void TheInboxReopensTheMatchOnThePlayersTurn()
	{
		StartGame();
		NewChallenge();
		Do("tap MainMenu");
		Do("tap Challenge");
		Do("tap ContinueChallenge");
		Do("wait 2");
		Assert.Equal(State.challenge, GameController.GetCurrentGameState());
		Assert.Equal("Your Turn", Label("ChallengeCaption"));
	}

	[Fact]
	public void TheFriendsRankingOpensWithTheFacebookLoginButton()
	{
		string log = Logged(() =>
		{
			StartGame();
			Do("tap PopupOK");
			Do("tap Options");
			Do("tap Facebook");
			Assert.Equal(State.facebookList, GameController.GetCurrentGameState());
			Assert.True(Shown("FriendsRanking"));
			Assert.Equal("Login Facebook", Label("LoginLabel"));
			Assert.False(GameObject.Find("Loading").GetComponent<UILabel>().enabled);
			Do("tap FacebookLogin");
			Do("tap MainMenu");
		});
		// Opening the ranking initialises the Facebook leaderboard, which writes this line to the
		// log.
		Assert.Contains("FB Leaderboard: init", log);
		Assert.Equal(State.startMenu, GameController.GetCurrentGameState());
	}

	[Fact]
	public void LoggedInToFacebookTheNewBestIsPostedTheRankingShowsItAndLogoutBringsBackTheLogin()
	{
		UnityEngine.Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		Do("tap PopupOK");
		Do("tap Options");
		Do("tap Facebook");
		Do("tap FacebookLogin");
		Do("tap MainMenu");
		Do("tap Options");
		Assert.Equal("Logout Facebook", Label("LoginFb/Wording"));
		Do("tap MainMenu");
		Play.Run();
		Play.ToTheEnd();
		// Once the post is answered, the next new best may be posted.
		Assert.Equal(0, PlayerData.pendToPostHighestScore);
		// After the post is answered, posting the same best is accepted again.
		Assert.True(FBLeaderboardController.GetInstance().postScore(PlayerData.highestScore));
		Do("tap PopupOK");
		Do("tap Restart");
		Do("tap BackMenuFromGameOver");
		Do("tap UnlockCharacterClose");
		Do("tap Options");
		Do("tap Facebook");
		// The logged-in row shows the machine's user name with the saved best score.
		Assert.Equal(Environment.UserName, Label("FriendRow(Clone)/UserName"));
		Assert.Equal(PlayerData.highestScore.ToString(), Label("FriendRow(Clone)/Score"));
		Assert.False(Shown("FacebookLogin"));

		Do("tap MainMenu");
		Do("tap Options");
		// While logged in, LoginFb logs out, so the ranking shows the login button again.
		Do("tap LoginFb");
		Do("tap Facebook");
		Assert.True(Shown("FacebookLogin"));
	}

	[Fact]
	public void AnalyticsEventsGoOutAfterAScreensShowAndTheSecondDayIsReported()
	{
		// A first login 25 hours ago makes this start count as the second day.
		PlayerData.firstTimeLoginDate = DateTime.Now.AddHours(-25).ToString();
		StartGame();
		Assert.Contains("Playto2ndDay", AppEvents.Reported);
		Do("tap PopupOK");
		Do("tap Mission");
		// The Mission screen's event waits for the screen's show to end, so it is reported only
		// after the wait.
		Assert.DoesNotContain("Mission - Check Mission", AppEvents.Reported);
		Do("wait 2");
		Assert.Contains("Mission - Check Mission", AppEvents.Reported);
		Assert.Contains("Game - Session Start", AppEvents.Reported);

		// Back on the third day: that day is reported, not a distance never run.
		PlayerData.firstTimeLoginDate = DateTime.Now.AddHours(-50).ToString();
		// Pausing and resuming counts as coming back, and 50 hours since the first login is the
		// third day.
		Host.Pause(true);
		Host.Pause(false);
		Assert.Contains("Playto3rdDay", AppEvents.Reported);
		Assert.DoesNotContain("Run3000MetersInMathRun", AppEvents.Reported);
	}
}
