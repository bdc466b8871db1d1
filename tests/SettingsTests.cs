using System.Globalization;
using UnityEngine;
using Xunit;
using Muneris.AppEvent;

/// <summary>Settings, language and the views.</summary>
public class SettingsTests : GameTest
{
	[Fact]
	public void SlidersSetMusicSoundAndSensitivityAndTheGameUsesThem()
	{
		StartGame();
		// The game is started again: the first start's mission sound, now gone, follows the setting no more.
		AudioSource gone = MissionsController.GetInstance().audio;
		float goneVolume = gone.volume;
		Host.Reset();
		StartGame();
		Do("tap PopupOK");
		Do("tap Options");
		Do("slide MusicVolume 0.3");
		Do("slide SoundVolume 0.4");
		Do("slide Sensitivity 0.5");
		Assert.Equal(0.3f, PlayerData.settingsMusicVolume);
		Assert.Equal(0.4f, PlayerData.settingsSoundVolume);
		Assert.Equal(0.5f, PlayerData.settingsSensitivity);
		Assert.Equal(0.3f, GameController.GetInstance().audio.volume);
		Assert.Equal(0.4f, MissionsController.GetInstance().audio.volume);
		Assert.Equal(goneVolume, gone.volume);
		Do("tap MainMenu");
		Assert.Equal(0.4f, GameObject.Find("MainMenu").audio.volume);
	}

	[Fact]
	public void SettingsButtonsAskForSupportMoreGamesRatingAndOpenThePrivacyPolicy()
	{
		string log = Logged(() =>
		{
			StartGame();
			Do("tap PopupOK");
			Do("tap Options");
			Do("tap Support");
			Do("tap MoreGame");
			Do("tap RateUs");
			Do("tap LoginFb");
			Do("tap Privacy");
		});
		Assert.Contains("customersupport", AppEvents.Reported);
		Assert.Contains("moreapps", AppEvents.Reported);
		Assert.Contains("rateus", AppEvents.Reported);
		Assert.Equal("Logout Facebook", Label("LoginFb/Wording"));
		Assert.Equal("Example Games Privacy Policy", Label("PrivacyPolicyLabel"));
		Assert.Contains("OpenURL: https://example.com/privacy", log);
	}

	[Fact]
	public void TheDeviceLanguagePicksTheTextAndFontsAndOneTheBuildLacksFallsBackToEnglish()
	{
		CultureInfo machine = CultureInfo.CurrentUICulture;
		try
		{
			// A machine in German, which the build lacks: English.
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			StartGame();
			Assert.Equal("English", Localization.instance.currentLanguage);
			Assert.Equal("Play", Label("PlayLabel"));
			Assert.Equal("Font_Korean", LocalizedFontSettings.Fonts["Korean"].name);

			// A machine in Korean: the boot scene's font references (kept as assets) hand on to the Korean set.
			Host.Reset();
			CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
			Scenes.Register();
			Host.Start(Scenes.Boot);
			Assert.Equal("Korean", Localization.instance.currentLanguage);
			Assert.Equal("GameFont_Korean", Object.FindObjectOfType<DevicesLanguageChecking>().fontReferences[0].replacement.name);
			Host.Run(1.5f);
			Do("tap PopupOK");
			Do("tap Store");
			Assert.Equal("잠금 해제: 코인이 당신에게 날아옵니다.", Label("MagnetNext"));
			// The language changes with the store open: its text follows.
			Localization.instance.currentLanguage = "English";
			Do("wait 0.1");
			Assert.Equal("Unlock: coins fly to you.", Label("MagnetNext"));

			// A machine in English: English has no font set of its own and takes the dynamic one, not Thai's.
			Host.Reset();
			CultureInfo.CurrentUICulture = new CultureInfo("en-US");
			Scenes.Register();
			Host.Start(Scenes.Boot);
			Assert.Equal("GameFont_Dynamic", Object.FindObjectOfType<DevicesLanguageChecking>().fontReferences[0].replacement.name);
		}
		finally { CultureInfo.CurrentUICulture = machine; }
	}

	[Fact]
	public void AViewScalesInWhenShownAndHidesOnlyWhenItsOffTweenEnds()
	{
		StartGame();
		Do("tap PopupOK");
		int reported = AppEvents.Reported.Count;
		Do("tap Options");
		GameObject settings = GameObject.Find("Settings");
		Assert.True(settings.transform.localScale.x < 1f);
		Assert.Equal(reported, AppEvents.Reported.Count);
		Do("wait 0.5");
		Assert.Equal(1f, settings.transform.localScale.x);
		// The end of a view's show lets the analytics events wait for it go out.
		Assert.Contains("Game - Session Start", AppEvents.Reported);

		Do("tap MainMenu");
		Assert.True(settings.activeSelf);
		Assert.True(settings.transform.localScale.x < 1f);
		Do("wait 0.5");
		Assert.False(settings.activeSelf);
		Assert.Equal(GameController.gameState.startMenu, GameController.GetCurrentGameState());
		Assert.True(Shown("Title"));
	}

	[Fact]
	public void TheMapBetweenThemesScalesInCountsTheWayToTheNextAndSlidesOut()
	{
		UnityEngine.Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		GlobalSettings.GetInstance().numCellsToSwitchTheme = 4;
		Play.Run();
		for (int i = 0; i < 40 && !Shown("ThemeMap"); i++) Do("wait 0.5");
		Assert.Equal("Desert", Label("ThemeName"));
		Assert.False(GameController.GetInstance().playerController.turnEnable);
		Do("wait 1.5");
		Assert.Equal("40M", Label("DistanceToNext"));
		Do("wait 3");
		Assert.False(Shown("ThemeMap"));
		Assert.Equal(GameController.gameState.playing, GameController.GetCurrentGameState());
	}
}
