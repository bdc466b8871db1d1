/*
 * Plays the stores and popups through Do from the title, with the coins set by AtTitleWith, and
 * checks PlayerData balances, levels and unlocks against the screens' labels. Coin packs and the
 * all-characters pack are granted only through VirtualStore.DeliverPurchase. The daily bonus is
 * driven by the saved next-stamp time and by LeaveAndComeBack, which pauses and resumes the host.
 */
using Muneris.VirtualStore;
using UnityEngine;
using Xunit;

/// <summary>Stores and economy, through the game started from its scenes: the power-up store, consumables and gear,
/// the character store, in-app purchases, the daily bonus and the popups; then the rules they rest on.</summary>
public class StoreTests : GameTest
{
	/// <summary>
	/// Read on each use, so every assert sees the state left by the last command.
	/// </summary>
	static GameController.gameState State { get { return GameController.GetCurrentGameState(); } }

	/// <summary>The title, the sign-in message closed, with the given coins saved.</summary>
	static void AtTitleWith(int coins)
	{
		StartGame();
		Do("tap PopupOK");
		// Saved once the title is up, so the test starts from exactly this balance.
		PlayerData.currency = coins;
	}

	/// <summary>The player leaves the game and comes back to it.</summary>
	static void LeaveAndComeBack()
	{
		Host.Pause(true);
		Host.Pause(false);
		// The wait lets the checks made on resume, such as the daily bonus, run before state is
		// read.
		Do("wait 1");
	}

	[Fact]
	public void PowerUpStoreUpgradesTheMagnetForItsPriceUpToLevelFive()
	{
		AtTitleWith(2300);
		Assert.Equal("touched Store", Do("tap Store"));
		// Costs show as four zero-padded digits and coins as six, so 100 reads 0100 and 2200 reads
		// 002200.
		Assert.Equal("0100", Label("MagnetCost"));
		Do("tap UpgradeMagnet");
		Assert.Equal(1, PlayerData.powerupMagnet);
		Assert.Equal(2200, PlayerData.currency);
		Assert.Equal("002200", Label("StoreCoins"));
		Assert.Equal("0200", Label("MagnetCost"));
		Assert.Equal("Magnet lasts 100 m", Label("MagnetNow"));
		// One power bar is lit per level, so level 1 shows power1_B but not power2_B.
		Assert.NotNull(GameObject.Find("UpgradeMagnet/power1_B"));
		Assert.Null(GameObject.Find("UpgradeMagnet/power2_B"));

		// Past level five nothing more is charged.
		for (int i = 0; i < 5; i++) Do("tap UpgradeMagnet");
		// Of the five taps, four upgrade the magnet to level five for 1000 in all, taking the
		// balance from 2200 to 1200; the fifth charges nothing.
		Assert.Equal(5, PlayerData.powerupMagnet);
		Assert.Equal(1200, PlayerData.currency);
		Assert.Equal("0000", Label("MagnetCost"));
	}

	[Fact]
	public void ConsumablesAndGearLevelsAreBoughtWithCoins()
	{
		AtTitleWith(1200);
		Do("tap Store");
		Do("tap BuyAhead1000");
		Assert.Equal(1, PlayerData.utilsAhead1000);
		// The head start costs 1000, so 1200 leaves 200.
		Assert.Equal(200, PlayerData.currency);
		Assert.Equal("01", Label("Ahead1000Owned"));

		Do("tap StoreToCharacters");
		Assert.Equal("100", Label("HelmetRow/uiLabel_ItemPrice"));
		Do("tap UpgradeHelmet");
		Assert.Equal(1, PlayerData.utilsHelmet);
		Assert.Equal(100, PlayerData.currency);
		Assert.Equal("Lv 01", Label("HelmetRow/uiLabel_ItemLv"));
		Assert.Equal("200", Label("HelmetRow/uiLabel_ItemPrice"));
		Assert.Equal("On", Label("HelmetRow/uiLabel_ItemOnOff"));
		Do("tap EquipHelmet");
		// Buying the helmet switched it on, so the first equip tap turns it off.
		Assert.False(PlayerData.isUtilsHelmetEquipied);
		Assert.Equal("Off", Label("HelmetRow/uiLabel_ItemOnOff"));
	}

	[Fact]
	public void CharacterStoreBrowsesBuysAndSelectsACharacter()
	{
		AtTitleWith(6000);
		PlayerData.setCharacterUnlocked("penguin", false);
		Do("tap CharacterStore");
		Assert.Equal(GameController.gameState.characterStore, State);
		// The first visit opens on page 1 of 5 with a two-page tutorial, which two Next taps
		// close.
		Assert.Equal("1/5", Label("CharacterPage"));
		Assert.NotNull(GameObject.Find("TutorialPage1"));
		Do("tap TutorialNext");
		Do("tap TutorialNext");
		Assert.Null(GameObject.Find("CharacterStoreTutorial"));
		Assert.False(PlayerData.isFirstTimeInCharStore);

		Do("tap NextCharacter");
		Assert.Equal("2/5", Label("CharacterPage"));
		Assert.Equal("5,000", Label("CharacterPrice"));
		Assert.Equal("panda", PlayerData.currentCharacter);
		Do("tap CharacterInfoToggle");
		Assert.StartsWith("Addition (no carrying)", Label("CharacterInfoText"));
		Do("tap BuyCharacter");
		Assert.True(PlayerData.getCharacterUnlocked("penguin"));
		// The penguin costs 5,000, so 6000 leaves 1000, and buying also selects it.
		Assert.Equal(1000, PlayerData.currency);
		Assert.Null(GameObject.Find("BuyCharacter"));
		Assert.Equal("penguin", PlayerData.currentCharacter);

		Do("tap CharacterStoreBack");
		Assert.Equal(GameController.gameState.startMenu, State);
		Assert.Equal("penguin", GameController.GetInstance().playerController.playerCharacter);
	}

	[Fact]
	public void TheGearPanelStaysOpenAfterATripToTheCoinPacks()
	{
		AtTitleWith(0);
		PlayerData.isFirstTimeInCharStore = false;
		Do("tap CharacterStore");
		Do("tap UpgradeToggle");
		Do("tap CharacterStoreToIAP");
		Do("tap IAPBack");
		// The gear panel opened before the trip to the coin packs is still open on return, and one
		// more toggle closes it.
		Assert.NotNull(GameObject.Find("UpgradeHelmet"));
		Do("tap UpgradeToggle");
		Assert.Null(GameObject.Find("UpgradeHelmet"));
	}

	[Fact]
	public void ACoinPackIsGrantedOnlyWhenTheStoreDeliversIt()
	{
		AtTitleWith(0);
		Do("tap IAP");
		Assert.Equal(GameController.gameState.IAP, State);
		Do("tap CoinPack1");
		// Without a delivery the tap only shows the failure popup, and while that is up, the other
		// pack buttons refuse taps.
		Assert.Equal("Purchase Failed.", Label("PopupText"));
		Assert.Equal(0, PlayerData.currency);
		Assert.Equal("CoinPack2 cannot be touched", Do("tap CoinPack2"));
		Do("tap PopupOK");

		// The delivery grants the pack's 1000 coins and opens its own popup after the short wait.
		VirtualStore.DeliverPurchase("coinPack1", "Coins", 1000);
		Do("wait 0.2");
		Assert.Equal(1000, PlayerData.currency);
		Assert.Equal("You have recieved 1000 Coins", Label("PopupText"));
		Do("tap PopupOK");
		Assert.Equal("001000", Label("IAPCoins"));
		Assert.Equal("touched IAPBack", Do("tap IAPBack"));
		Assert.Equal(GameController.gameState.startMenu, State);
	}

	[Fact]
	public void TheThirdDailyStampPlaysTheGiftAndGivesAHeadStart()
	{
		// A day after the second stamp the player starts the game: the third shows after the sign-in.
		PlayerData.numCollectedStamp = 2;
		// A next-stamp time already past makes this start show the bonus.
		PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(-1).ToString();
		AtTitleWith(0);
		Assert.Equal(GameController.gameState.dailyBonus, State);
		Assert.Equal(3, PlayerData.numCollectedStamp);
		Assert.NotNull(GameObject.Find("Stamp3"));
		Do("wait 3");
		// The gift is one head start of either kind, so the two counts sum to one.
		Assert.Equal(1, PlayerData.utilsAhead1000 + PlayerData.utilsAhead2500);
		Assert.Equal("+1", Label("IncreaseItem"));
		Do("wait 3");
		// After the third stamp the count starts over at 0, and the title comes back.
		Assert.Equal(0, PlayerData.numCollectedStamp);
		Assert.Equal(GameController.gameState.startMenu, State);
	}

	[Fact]
	public void TheBackKeyAtTheTitleAsksBeforeQuitting()
	{
		AtTitleWith(0);
		Do("key Escape");
		Assert.Equal(AppConfigController.GetCurrentAppConfig().quitAppDesc1, Label("QuitText"));
		// While the quit popup is up, the store button cannot be touched.
		Assert.Equal("Store cannot be touched", Do("tap Store"));
		Do("tap QuitCancel");
		Assert.Null(GameObject.Find("QuitPopup"));
		Assert.False(Host.quitRequested);
		Assert.Equal(PopupController.PopupType.None, PopupController.GetInstance().currentPopup);

		Do("key Escape");
		Do("tap QuitYes");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void TooFewCoinsLeadToTheOfferAndSpendNothing()
	{
		AtTitleWith(50);
		PlayerData.setCharacterUnlocked("penguin", false);
		Do("tap Store");
		Do("tap UpgradeMagnet");
		// With 50 coins, the 100-coin magnet opens the not-enough-coins offer instead of charging.
		Assert.Equal(GameController.gameState.notEnoughCoins, State);
		Assert.NotNull(GameObject.Find("NotEnoughCoinsText"));
		Do("tap NotEnoughCoinsBack");
		Do("tap BuyResurrect");
		Assert.Equal(GameController.gameState.notEnoughCoins, State);
		Do("tap GetMoreCoins");
		Assert.Equal(GameController.gameState.IAP, State);
		Do("tap IAPBack");
		// Back from the coin packs returns to the store the offer came from.
		Assert.Equal(GameController.gameState.store, State);
		Assert.Equal(0, PlayerData.powerupMagnet + PlayerData.utilsResurrect);

		Do("tap StoreToCharacters");
		Do("tap NextCharacter");
		Do("tap BuyCharacter");
		Assert.Equal(GameController.gameState.notEnoughCoins, State);
		Do("tap NotEnoughCoinsBack");
		Assert.Equal(GameController.gameState.characterStore, State);
		// Back from the offer keeps the character store on the same page.
		Assert.Equal("2/5", Label("CharacterPage"));
		Assert.False(PlayerData.getCharacterUnlocked("penguin"));
		Assert.Equal(50, PlayerData.currency);
	}

	[Fact]
	public void TheAllCharactersPackUnlocksOnlyWhenDelivered()
	{
		AtTitleWith(0);
		PlayerData.setCharacterUnlocked("penguin", false);
		PlayerData.setCharacterUnlocked("rabbit", false);
		Do("tap IAP");
		Do("tap AllCharacters");
		Do("tap PopupOK");
		Do("tap IAPBack");
		Do("tap CharacterStore");
		Do("tap RestorePurchases");
		// Tapping the pack and restoring purchases unlock nothing until the store delivers it.
		Assert.False(PlayerData.getCharacterUnlocked("penguin") || PlayerData.getCharacterUnlocked("rabbit"));
		Assert.False(PlayerData.isAllCharactersUnlocked);

		VirtualStore.DeliverPurchase("fullPack", "AllAnimal", 1);
		Do("tap PopupOK");
		Assert.True(PlayerData.getCharacterUnlocked("penguin") && PlayerData.getCharacterUnlocked("rabbit"));
		Assert.True(PlayerData.isAllCharactersUnlocked);
		// Once every character is owned, the pack's IAP button hides and no buy button shows.
		Assert.False(GameController.GetInstance().iapBtnAllChar.activeSelf);
		Do("tap NextCharacter");
		Assert.Null(GameObject.Find("BuyCharacter"));
		Assert.Equal(0, PlayerData.currency);
	}

	[Fact]
	public void TheDailyBonusComesOnceADay()
	{
		PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(-1).ToString();
		AtTitleWith(0);
		Assert.Equal(GameController.gameState.dailyBonus, State);
		Assert.Equal(1, PlayerData.numCollectedStamp);
		Do("tap DailyBonusBack");
		LeaveAndComeBack();
		Assert.Equal(GameController.gameState.startMenu, State);
		// Coming back the same day brings no second stamp.
		Assert.Equal(1, PlayerData.numCollectedStamp);

		// A day later: the saved time of the next stamp has come.
		PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(-1).ToString();
		LeaveAndComeBack();
		Assert.Equal(GameController.gameState.dailyBonus, State);
		Assert.Equal(2, PlayerData.numCollectedStamp);
	}
}
