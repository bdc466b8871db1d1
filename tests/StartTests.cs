/*
 * Checks start-up from the boot scene: the game scene replaces the boot's InitController, every
 * character in Scenes.Characters is unlocked, the build settings are read, and the title shows the
 * saved best score and plays its music.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start-up, from the boot scene to the title.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void BootLoadsTheGameSceneAndUnlocksEveryPricedCharacter()
	{
		StartGame();
		Assert.Equal(Scenes.Game, Application.loadedLevelName);
		// Each character is checked on its own, with its name given as the failure message.
		Assert.All(Scenes.Characters, c => Assert.True(PlayerData.getCharacterUnlocked(c), c));
		Assert.Null(Object.FindObjectOfType<InitController>());
	}

	[Fact]
	public void BuildSettingsComeFromTheInfoFiledUnderTheBundleID()
	{
		StartGame();
		GameCharSceneSetting setting = GameCharSceneSetting.GetGameCharSceneSetting();
		Assert.Equal(Scenes.Game, setting.getGameCharSceneInfo().gameScene);
		// Prices come from the build's settings; lizard costs 10000 coins.
		Assert.Equal(10000, setting.getCharPricing("lizard"));
	}

	[Fact]
	public void TheTitleShowsTheOwnedCharacterTheBestScoreTheMultiplierAndTheVersionWithItsMusic()
	{
		PlayerData.highestScore = 1234;
		StartGame();
		Assert.Equal(GameController.gameState.startMenu, GameController.GetCurrentGameState());
		Assert.Equal("panda", GameController.GetInstance().playerController.playerCharacter);
		Assert.Equal("1234", Label("TopScore"));
		Assert.Equal("x1", Label("Multiplier"));
		Assert.Equal("v1.0.0", Label("uiLabel_VersionNum"));
		AudioSource music = GameController.GetInstance().audio;
		Assert.True(music.isPlaying);
		Assert.Equal("title", music.clip.name);
		Assert.NotNull(Object.FindObjectOfType<PPAController>());
	}
}
