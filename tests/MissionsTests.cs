using System.Linq;
using UnityEngine;
using Xunit;
using State = GameController.gameState;
using M = MissionsController.MissionList;

/// <summary>What the missions tests and the other tests of this part share: a run from the title to its end.</summary>
static class Play
{
	/// <summary>A run from the title in spin mode, without steering.</summary>
	public static void Run()
	{
		Program.Command("tap PopupOK");
		Program.Command("tap Start");
		Program.Command("tap PlayWithSpinMode");
	}

	/// <summary>The run goes on until the player falls; the player then turns down the Life Wizard and the continue with
	/// the back key, as a player can, until the mission report or the game-over screen is up.</summary>
	public static void ToTheEnd()
	{
		for (int i = 0; i < 400; i++)
		{
			State s = GameController.GetCurrentGameState();
			if (s == State.incident || s == State.askForContinue) Program.Command("key Escape");
			else if (s == State.playing || s == State.opening) Program.Command("wait 0.5");
			else return;
		}
	}

	public static Mission Entry(M mission)
	{
		return Object.FindObjectsOfType<Mission>().First(m => m.missionType == mission && !m.reportButton);
	}
}

/// <summary>Missions.</summary>
public class MissionsTests : GameTest
{
	[Fact]
	public void MissionsDoneInARunRaiseTheMultiplierShowAToastAndAreMarkedInTheList()
	{
		Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		Do("tap PopupOK");
		Do("tap Mission");
		Assert.Equal(Program.ShowScreen().Split('\n').Count(l => l.StartsWith("  Name: ")), GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().missionAchievementList.Count);
		Assert.False(Play.Entry(M.Score10).spriteDone.gameObject.activeSelf);
		Do("tap MainMenu");

		Play.Run();
		Do("wait 4");
		Assert.Equal(State.playing, GameController.GetCurrentGameState());
		var done = MissionsController.GetInstance().accomplishedThisRun;
		Assert.Contains(M.Score10, done);
		Assert.True(PlayerData.getMission(M.Score10));
		Assert.Equal("x" + (1 + done.Count), Label("RunMultiplier"));
		Assert.Equal(MissionsController.getMissionName(done.Last()), Label("UnlockedName"));
		Assert.True(GameObject.Find("MissionUnlocked").transform.localPosition.x > -300f);

		Do("tap Pause");
		Do("tap MainMenu");
		Do("wait 0.5");
		Do("tap Mission");
		Assert.True(Play.Entry(M.Score10).spriteDone.gameObject.activeSelf);
		Assert.False(Play.Entry(M.Run2000).spriteDone.gameObject.activeSelf);
	}

	[Fact]
	public void TheReportListsTheRunsMissionsOnceAndTheNextRunStartsAtTheRaisedMultiplier()
	{
		Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		Play.Run();
		Play.ToTheEnd();
		Assert.Equal(State.missionReport, GameController.GetCurrentGameState());
		var done = MissionsController.GetInstance().accomplishedThisRun.ToList();
		Assert.NotEmpty(done);
		Assert.Equal("Multiplier:", Label("MultiplierTitle"));
		var rows = Object.FindObjectsOfType<Mission>().Where(m => m.name.StartsWith("MissionDoneButton")).Select(m => m.missionName.text);
		Assert.Equal(done.Select(MissionsController.getMissionName), rows);
		Assert.True(Object.FindObjectsOfType<Mission>().Where(m => m.name.StartsWith("MissionDoneButton")).All(m => m.spriteDone.gameObject.activeSelf));

		// The whole list is this build's, so missions from its start are done too and the report's next mission can be.
		Assert.Contains(done, m => m < M.Chance10);

		Do("tap PopupOK");
		Do("tap Restart");
		Assert.Equal(State.gameOver, GameController.GetCurrentGameState());
		// No run recording here: the game-over screen keeps its upload button hidden.
		Assert.True(Shown("ShareRun"));
		Assert.False(Shown("UploadRun"));
		Do("tap RestartImmediately");
		Do("wait 1.5");
		Assert.Equal(State.playing, GameController.GetCurrentGameState());
		Assert.Equal(1 + PlayerData.getAchievedMissionCount(), GameController.GetInstance().currentMultiplier);
		Assert.Equal("x" + (1 + done.Count), Label("RunMultiplier"));
		Do("wait 3");
		Assert.DoesNotContain(MissionsController.GetInstance().accomplishedThisRun, done.Contains);
	}
}
