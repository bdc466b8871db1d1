using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>The game's scenes, built in code as the engine's scene loader would build them from the scene files.</summary>
public static partial class Scenes
{
	public const string Boot = "Boot";
	public const string Game = "Game";
	public const string BundleID = "com.example.game";
	public static readonly string[] Characters = { "panda", "penguin", "lizard", "hamster", "rabbit" };

	public static void Register()
	{
		Host.RegisterScene(Boot, BuildBoot);
		Host.RegisterScene(Game, BuildGame);
	}

	/// <summary>The boot scene: the build's settings, the objects kept across scenes, and InitController.</summary>
	static void BuildBoot()
	{
		GameObject settings = Make("GameCharSceneSetting", null);
		Localization localization = settings.AddComponent<Localization>();
		GameCharSceneSetting setting = settings.AddComponent<GameCharSceneSetting>();
		setting.localization = localization;
		setting.GameCharSceneInfoList = new List<GameCharSceneInfo> { BuildInfo() };

		DevicesLanguageChecking language = Add<DevicesLanguageChecking>("DevicesLanguageChecking", null);
		language.localization = localization;
		// The game's font hands on to a replacement for the language: Korean, Thai, a dynamic one else.
		language.fontReferences = new[] { Prefab("GameFont", typeof(UIFont)).GetComponent<UIFont>() };
		language.koreanFontReplacements = new[] { Prefab("GameFont_Korean", typeof(UIFont)).GetComponent<UIFont>() };
		language.thaiFontReplacements = new[] { Prefab("GameFont_Thai", typeof(UIFont)).GetComponent<UIFont>() };
		language.dynamicFontReplacements = new[] { Prefab("GameFont_Dynamic", typeof(UIFont)).GetComponent<UIFont>() };

		LogController log = Add<LogController>("LogController", null);
		log.logDisplay = Make("LogDisplay", log.gameObject);
		log.uiLabel_log = Add<UILabel>("Log", log.logDisplay);
		log.uiLabel_message = Add<UILabel>("LogCommand", log.logDisplay);
		UIInput command = log.uiLabel_message.gameObject.AddComponent<UIInput>();
		command.label = log.uiLabel_message;
		command.eventReceiver = log.gameObject;
		log.logDisplay.SetActive(false);
		Add<MunerisController>("MunerisController", null);
		Add<PurchaseController>("PurchaseController", null).purchaseAmount = new[] { 1000, 5000, 12000, 30000, 80000 };
		Add<GameServiceController>("GameServiceController", null);
		Add<GoogleGameController>("GoogleGameController", null);
		Add<TurnBaseController>("TurnBaseController", null);
		Add<FBLeaderboardController>("FBLeaderboardController", null);
		Add<InitController>("InitController", null);
	}

	/// <summary>This build's settings: its characters and their prices, its products, languages and options.</summary>
	static GameCharSceneInfo BuildInfo()
	{
		GameCharSceneInfo info = new GameCharSceneInfo();
		info.bundleID = BundleID;
		info.gameSeries = GameSeries.EinsteinBoy_Run;
		info.ownedChar = "panda";
		info.gameScene = Game;
		info.gameControlType = GameControlType.Swipe;
		info.leaderBoardID = "leaderboard_total";
		info.canContinue = true;
		info.canGooglePlayServices = true;
		info.isPremium = false;
		info.language = new[] { Resources.Load("English", typeof(TextAsset)) as TextAsset, Resources.Load("Korean", typeof(TextAsset)) as TextAsset };
		info.charPricing = new List<CharPricingInfo>();
		int[] prices = { 0, 5000, 10000, 15000, 20000 };
		for (int i = 0; i < Characters.Length; i++)
		{
			info.charPricing.Add(new CharPricingInfo { charType = Characters[i], currencyType = CurrencyType.Coins, price = prices[i],
				iapIndex = Characters[i] + "_pack", productId = Characters[i], iapPricing = "" });
		}
		info.iapInfo = new List<IAPInfo>();
		foreach (string package in new[] { "coinPack1", "coinPack2", "coinPack3", "coinPack4", "coinPack5", "fullPack" })
			info.iapInfo.Add(new IAPInfo { packageId = package, priceWithCurreny = "" });
		info.missionAchievementList = new List<MissionAchievement>();
		// This build's missions: the whole list, from the enum's first value as PlayerData.getNextMission walks it, each an achievement.
		for (var m = MissionsController.MissionList.Run500; m < MissionsController.MissionList.NONE; m++)
			info.missionAchievementList.Add(new MissionAchievement { missionKey = m, missionGoogleKey = "achievement_" + m });
		return info;
	}
}
