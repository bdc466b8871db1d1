/*
 * Tests of the maths quizzes, driven through the running game with the shared command helpers.
 * MathsMCController's random questions are checked by evaluating each equation with every choice
 * filled in. The fortune teller's question pages are then exercised after a death, on a chance box
 * and on a map quiz, covering timing, colours, ratings, reports and the continue question.
 * StartRun and Die bring a run to the teller's first question, and Answer taps a button chosen by
 * whether its choice is the marked one. The constructor runs before each test and clears the
 * game's static events first.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>The maths quizzes, through the game started from the scenes.</summary>
public class MathsTests : GameTest
{
	/// <summary>A fresh game: no handler of an earlier test's objects is left in the game's static events.</summary>
	public MathsTests()
	{
		// Static events outlive the scene objects that subscribed to them. Without clearing,
		// handlers on an earlier test's destroyed objects would still be called.
		PlayerController.PlayerEvent = null;
		InputController.InputEvent = null;
		IncidentController.IncidentEvent = null;
		CoinsController.CoinControllerEvent = null;
	}

	/// <summary>Whether the question's equation holds with the blank filled by the choice.</summary>
	static bool Holds(string question, string choice)
	{
		// The blank is filled with the choice, "x" becomes "*", and the text is split at "=". For
		// example, "3x_=6" with choice "2" becomes "3*2" and "6", which both compute to 6, so the
		// result is true. A question with no "=" makes sides[1] throw.
		string[] sides = question.Replace("_", choice).Replace("x", "*").Split('=');
		var table = new DataTable();
		// DataTable.Compute evaluates each side as an arithmetic expression. The two results are
		// compared exactly as doubles.
		return Convert.ToDouble(table.Compute(sides[0], "")) == Convert.ToDouble(table.Compute(sides[1], ""));
	}

	/// <summary>
	/// Both properties look the singleton up on every read, so after a scene load they return the
	/// current instance.
	/// </summary>
	static GameController Game { get { return GameController.GetInstance(); } }
	static FortuneTellerController Teller { get { return FortuneTellerController.GetInstance(); } }

	/// <summary>A run of the first character, past its opening, with the question draws fixed.</summary>
	static void StartRun()
	{
		// Seed 7 fixes which questions are drawn, so the texts, countdowns and timings the tests
		// read repeat from run to run.
		UnityEngine.Random.seed = 7;
		StartGame();
		FinishRoadStartup();
		Do("tap PopupOK");
		Do("tap Start");
		Do("tap PlayWithSpinMode");
		// The three-second wait takes the run past its opening into the playing state.
		Do("wait 3");
	}

	static void Die()
	{
		Game.playerController.killPlayer(PlayerController.playerCollisionResult.caughtByMonster);
		// The wait gives the fortune teller time to open its first question after the death.
		Do("wait 3");
	}

	/// <summary>Taps the fortune teller's answer button that shows the marked choice (or one that does not).</summary>
	static FortuneTellerBtn Answer(bool right)
	{
		// The button is picked by comparing its choice ID with the current question's answer ID.
		// Passing false takes the first button that does not match. First throws if no button
		// qualifies.
		FortuneTellerBtn b = Teller.uiGrid_Ans.GetComponentsInChildren<FortuneTellerBtn>().First(x => (x.currentChoice.ID == Teller.currentQA.answerID) == right);
		// The tap command answers "touched" plus the name, which confirms that the tap reached
		// that button.
		Assert.Equal("touched " + b.name, Do("tap " + b.name));
		return b;
	}

	[Fact]
	public void EachCharacterAndLevelAsksAQuestionWhoseMarkedChoiceIsTheOnlyRightOne()
	{
		StartGame();
		MathsMCController maths = GameObject.Find("MathsControllers").GetComponent<MathsMCController>();
		Assert.Same(MathsMCController.GetInstance(), maths);
		foreach (string character in Scenes.Characters)
			for (int level = 1; level <= 3; level++)
				for (int i = 0; i < 20; i++)
				{
					// The first argument alternates between true and false across the 20 draws.
					// That makes 60 draws for each character, 20 at each of three levels.
					MathsMultipleChoiceQuestionAnswer qa = maths.getRandomQA(i % 2 == 0, character, level);
					Assert.Equal(3, qa.choices.Count);
					// isAnswerCorrect gets only an ID, so it judges against the question just
					// drawn. It must agree with the evaluated equation for every choice.
					foreach (MathsMultipleChoiceQuestionAnswer.Choice c in qa.choices)
						Assert.Equal(maths.isAnswerCorrect(c.ID), Holds(qa.question, c.text));
				}
	}

	[Fact]
	public void ADrawPastALevelsWeightsAsksThePlainQuestionWithItsAnswerMarkedEvenTwiceInARow()
	{
		StartGame();
		MathsMCController maths = MathsMCController.GetInstance();
		string real = Host.resourcesPath;
		// Questions are read from a copy of the properties file under the data path. The finally
		// block puts the real path back so later tests see the unedited data.
		Host.resourcesPath = Path.Combine(Host.dataPath, "Resources");
		Directory.CreateDirectory(Host.resourcesPath);
		XElement data = XElement.Load(Path.Combine(real, "FortuneTellerProperties.xml"));
		XElement character = data.Elements("Character").First();
		XElement level = character.Elements("Level").First();
		// Only the first entry of the first level is kept, and its weight is set to 0.5. The
		// level's weights then add up to 0.5, so a draw can fall past them.
		level.Elements().Skip(1).Remove();
		level.Elements().First().SetAttributeValue("weight", "0.5");
		data.Save(Path.Combine(Host.resourcesPath, "FortuneTellerProperties.xml"));
		try
		{
			int pastInARow = 0;
			// Drawing stops once two past-the-weights draws come in a row, and a draw within the
			// weights resets the count. The assertion after the loop shows that the count was
			// reached rather than the 100 draws running out.
			for (int i = 0; i < 100 && pastInARow < 2; i++)
			{
				MathsMultipleChoiceQuestionAnswer qa = null;
				// A draw is known to have fallen past the weights by the warning it logs.
				bool past = Logged(() => qa = maths.getRandomQA(false, (string)character.Attribute("id"), 1)).Contains("the sum of weight should be 1");
				pastInARow = past ? pastInARow + 1 : 0;
				if (past)
				{
					// The plain fallback question is "1+1", with "2" as its marked answer and a
					// ten-second time-out.
					Assert.Equal("1+1", qa.question);
					Assert.Equal("2", qa.choices.Single(c => maths.isAnswerCorrect(c.ID)).text);
					Assert.Equal(10f, qa.timeOut);
				}
			}
			Assert.Equal(2, pastInARow);
		}
		finally { Host.resourcesPath = real; }
	}

	[Fact]
	public void TheFortuneTellerAsksATimedQuestionAndJudgesTheTappedAnswer()
	{
		StartRun();
		Die();
		Assert.Equal(GameController.gameState.incident, Game.currentGameState);
		Assert.Equal("The Life Wizard can bring you back: answer 4 questions in time!", Label("Description"));
		Assert.Equal(Teller.currentQA.question, Label("QuestionText"));
		Assert.Equal(Teller.currentQA.choices.Select(c => c.text), Teller.uiGrid_Ans.GetComponentsInChildren<UILabel>().Select(l => l.text));
		int shown = int.Parse(Label("CountDown"));
		Do("wait 2");
		// The range allows for rounding in the displayed seconds after two seconds of game time.
		Assert.InRange(int.Parse(Label("CountDown")), shown - 3, shown - 1);
		// With under five seconds left the timer's frame flashes.
		Do("wait " + (int.Parse(Label("CountDown")) - 4));
		var frames = new System.Collections.Generic.HashSet<string>();
		// Fifteen steps of 1/30 second cover half a second. Seeing two frame sprite names in that
		// time shows that the frame alternates.
		for (int i = 0; i < 15; i++) { Host.Step(1f / 30f); frames.Add(Teller.countdown_frame_sprite.spriteName); }
		Assert.Equal(2, frames.Count);

		Assert.Equal(new Color(0f, 0.8f, 0f, 1f), Answer(true).bgSprite.color);
		Assert.Equal("3 more to go!", Label("Description"));
		Do("wait 1");
		// One second after the right answer, the next question's buttons are back to white.
		Assert.Equal(Color.white, Teller.uiGrid_Ans.GetComponentsInChildren<FortuneTellerBtn>()[0].bgSprite.color);
		Answer(false);
		Assert.Equal(new Color(0.8f, 0f, 0f, 1f), Teller.uiGrid_Ans.GetComponentsInChildren<FortuneTellerBtn>().First(b => b.currentChoice.ID == Teller.currentQA.answerID).bgSprite.color);
		Assert.Equal("Not this time: no second life.", Label("Description"));
		Do("wait 2");
		Assert.Equal(GameController.gameState.askForContinue, Game.currentGameState);
	}

	[Fact]
	public void TheLifeWizardRevivesTheRunnerAfterFourRightAnswersWithLessTimeNextDeath()
	{
		StartRun();
		Die();
		// The first death allows 20 seconds. After one revival the next death allows 18, two
		// seconds less.
		Assert.Equal(20f, Teller.timeLeft);
		// Each answer is followed by a one-second wait, which gives the teller time to show its
		// result and the next question.
		for (int i = 0; i < 4; i++) { Answer(true); Do("wait 1"); }
		Do("wait 1");
		Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		Assert.Equal(1, PlayerData.totalSurvival);
		Assert.Equal(1, Game.currentHelpByLifeWizard);
		Do("wait 2");
		Assert.True(Game.playerController.distanceTravelled > 0);
		Die();
		Assert.Equal(18f, Teller.timeLeft);
	}

	[Fact]
	public void TheEasySettingGivesMoreTimeAndLessSpeedAndAnswersRateTheRun()
	{
		UnityEngine.Random.seed = 7;
		StartGame();
		FinishRoadStartup();
		Do("tap PopupOK");
		Do("tap Options");
		Do("tap EasyMaths");
		Assert.Equal("Easy", PlayerData.mathsDifficulty);
		// Easy maths scales the start speed by 0.75, so 1.5 becomes 1.125. It is compared to four
		// decimal places.
		Assert.Equal(1.5f * 0.75f, GlobalSettings.GetInstance().playerSpeedStart, 4);
		Do("key Escape");
		Do("tap Start");
		Do("tap PlayWithSpinMode");
		Do("wait 3");
		Die();
		// Easy maths gives 40 seconds, against the 20 of the normal setting in the Life Wizard
		// tests.
		Assert.Equal(40f, Teller.timeLeft);

		Answer(true);
		Assert.Equal(1, Game.currentMathsCorrect);
		int rating = Game.currentMathsRating;
		Assert.True(rating > 500, "a fast right answer rates above 500: " + rating);
		Assert.Equal(rating, PlayerData.mathsRating);
		Do("wait 1");
		Answer(false);
		Assert.Equal(2, Game.currentMathsAttempt);
		// A wrong answer takes 100 off the rating that the first right answer gave.
		Assert.Equal(rating - 100, Game.currentMathsRating);
		Assert.Equal(2, PlayerData.totalAttemptMathsQuestion);
		Assert.Equal(1, PlayerData.totalCorrectMathsQuestion);
		Assert.Equal(0, PlayerData.ConsecutiveCorrectMathsQuestion);
		Assert.Equal(1, Game.getMathsLevel());
	}

	[Fact]
	public void TheMathsReportShowsTheRunAndTheMathsPageListsIt()
	{
		StartRun();
		Die();
		Answer(true); Do("wait 1");
		Answer(true); Do("wait 1");
		string missed = Teller.currentQA.question;
		Answer(false); Do("wait 3");
		Do("key Escape");
		Assert.Equal(GameController.gameState.missionReport, Game.currentGameState);
		Do("tap PopupOK");
		Do("key Escape");
		Assert.Equal(GameController.gameState.gameOver, Game.currentGameState);
		Do("tap UnlockCharacterClose");
		Do("tap MathsReport");
		Do("wait 2");
		Assert.Equal(GameController.gameState.mathsReport, Game.currentGameState);
		// Three attempts with two right give grade C. The one missed question is listed in the
		// missed grid.
		Assert.Equal("3", Label("TotalAttempt"));
		Assert.Equal("2", Label("TotalCorrect"));
		Assert.Equal("C", Label("Grade"));
		Assert.Equal(missed, GameObject.Find("MissedGrid").GetComponentInChildren<UILabel>().text);
		MathsReportBtn[] topics = GameObject.Find("SyllabusGrid").GetComponentsInChildren<MathsReportBtn>();
		Assert.Equal(6, topics.Length);
		// Of the six syllabus topics, only the first two are marked done after this run.
		Assert.Equal(new[] { true, true, false, false, false, false }, topics.Select(t => t.spriteDone.gameObject.activeSelf));
		Assert.Equal("within 18", topics[2].missionInfo.text);

		Do("tap Maths");
		Assert.Equal(GameController.gameState.maths, Game.currentGameState);
		RunStatBtn last = GameObject.Find("LastRunsGrid").GetComponentInChildren<RunStatBtn>();
		Assert.Equal("3", last.totalAttempt.text);
		Assert.Equal("C", last.grade.text);
		Assert.Equal("BABY MATH", last.mathsLabel.text);
		Assert.Equal("1", GameObject.Find("BestRunsGrid").GetComponentInChildren<RunStatBtn>().rank.text);
	}

	[Fact]
	public void TheContinueScreenAsksAQuestionFromItsDataFileAndARightAnswerContinues()
	{
		StartRun();
		Die();
		Answer(false);
		Do("wait 3");
		Assert.Equal(GameController.gameState.askForContinue, Game.currentGameState);
		QuestionContinueController q = GameObject.Find("ContinueQuestion").GetComponent<QuestionContinueController>();
		// The continue question is drawn from MultipleChoiceController's question list, not from
		// the fortune teller's.
		Assert.Contains(q.currentQA, MultipleChoiceController.GetInstance().multipleChoiceQAs);
		Assert.Equal(q.currentQA.question, Label("ContinueQuestionText"));
		Assert.Equal("9", Label("ContinueCountDown"));
		// The answer buttons are numbered from 1, so a list index of 0 maps to the button named
		// "ContinueAnswer1".
		int right = q.currentQA.choices.FindIndex(c => c.ID == q.currentQA.answerID) + 1;
		Assert.Equal(q.currentQA.choices[right - 1].text, Label("ContinueAnswer" + right + "/Label"));
		Do("tap ContinueAnswer" + right);
		Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		// A run that continues has not ended, so no game is counted.
		Assert.Equal(0, PlayerData.totalGames);
	}

	/// <summary>The runner jumps on a chance box of gear (Util) laid where it runs.</summary>
	static void JumpOnAGearBox()
	{
		// The chance box is placed at the runner's position, so the jump lands on it.
		IncidentController.GetInstance().placeIncidentBtn(IncidentController.IncidentType.Chance, Game.playerController.transform.position, Quaternion.identity);
		// The prize type is set to Util after placing, so a right round is expected to raise the
		// gear total.
		GameObject.Find("ChanceBox(Clone)").GetComponent<ChanceButton>().chanceType = QuickMathWizard.ChanceType.Util;
		Do("swipe up");
		Assert.Equal("A chance box! Answer 4 questions in time and its prize is yours.", Label("Description"));
	}

	/// <summary>
	/// Gear is the sum of helm, shield and boots health, cast to int, so a prize shows as a rise of
	/// one.
	/// </summary>
	static int Gear { get { return (int)(Game.HealthHelm + Game.HealthShield + Game.HealthBoots); } }

	[Fact]
	public void QuickMathsGivesTheBoxPrizeOnlyForFourRightAnswers()
	{
		StartRun();
		int gear = Gear;
		JumpOnAGearBox();
		Do("tap ChanceSkip");
		Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		Do("wait 1");
		JumpOnAGearBox();
		Do("tap ChanceAccept");
		for (int i = 0; i < 3; i++) { Answer(true); Do("wait 1"); }
		Answer(false);
		Do("wait 2");
		Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		// Three right answers and then a wrong one leave the gear unchanged.
		Assert.Equal(gear, Gear);
		JumpOnAGearBox();
		Do("tap ChanceAccept");
		for (int i = 0; i < 4; i++) { Answer(true); Do("wait 1"); }
		Do("wait 1.5");
		Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		Assert.Equal(gear + 1, Gear);
		// Both accepted boxes are counted, the lost round and the won one alike.
		Assert.Equal(2, Game.acceptHelpFromQuickMathWizard);
	}

	[Fact]
	public void RunningOutOfTimeCountsAsAWrongAnswer()
	{
		StartRun();
		Die();
		// At 18.5 seconds into the 20 allowed, the question is still open. The next 1.5 seconds
		// pass the limit.
		Do("wait 18.5");
		Assert.Equal(GameController.gameState.incident, Game.currentGameState);
		Do("wait 1.5");
		Assert.Equal("Not this time: no second life.", Label("Description"));
		Do("wait 2");
		Assert.Equal(GameController.gameState.askForContinue, Game.currentGameState);
		// The continue question asked again has its whole time anew, and runs out once.
		QuestionContinueController q = GameObject.Find("ContinueQuestion").GetComponent<QuestionContinueController>();
		Do("wait 5");
		// The question is closed and asked again five seconds in. The following 6 seconds would
		// total 11, past the count of 9 shown, so the state only stays askForContinue if the timer
		// started over.
		q.closeQuestionPage();
		q.updateQuestion(q.currentQA);
		Do("wait 6");
		Assert.Equal(GameController.gameState.askForContinue, Game.currentGameState);
		Do("wait 4.5");
		// A further 4.5 seconds takes the restarted timer past its count, and the run ends once.
		Assert.Equal(1, PlayerData.totalGames);
	}

	[Fact]
	public void TheMapWizardBoostsForTwoRightAnswersAndTheLevelNeedsBothAnswersAndThemes()
	{
		StartRun();
		// Fewer cells per theme bring the next theme change, and with it the next quiz, sooner
		// while the runner steers itself.
		GlobalSettings.GetInstance().numCellsToSwitchTheme = 12;
		Game.playerController.auto = true;
		// The loop waits up to 60 seconds, one second at a time, for the next incident.
		for (int i = 0; i < 60 && Game.currentGameState != GameController.gameState.incident; i++) Do("wait 1");
		Assert.Equal(IncidentController.IncidentType.Quiz, Teller.currentIncident);
		Do("tap QuizAccept");
		for (int i = 0; i < 11; i++) { Answer(true); Do("wait 1"); }
		Answer(false);
		Do("wait 2.5");
		Assert.True(Game.playerController.isBoosting);
		Assert.Equal(1, Game.getMathsLevel());

		for (int i = 0; i < 60 && Game.currentGameState != GameController.gameState.incident; i++) Do("wait 1");
		Assert.Equal(2, Game.getMathsLevel());
		Do("tap QuizAccept");
		// The second quiz begins with the earlier boost over. One right answer followed by a wrong
		// one does not start a boost.
		Assert.False(Game.playerController.isBoosting);
		Answer(true); Do("wait 1");
		Answer(false);
		Do("wait 2.5");
		Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		Assert.False(Game.playerController.isBoosting);
		Assert.Equal(2, PlayerData.totalQuizReward);
	}
}
