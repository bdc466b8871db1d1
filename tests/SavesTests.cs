/*
 * Checks that coins, best score, missions and settings are saved to PlayerPrefs encrypted and come
 * back after Host.Reset restarts the engine. It also checks that edited or oversized coin balances
 * are refused or cut, and that ESXMLSerializer round-trips objects through PlayerPrefs as plain or
 * encrypted XML.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The player's data in PlayerPrefs and the XML saves.</summary>
public class SavesTests : GameTest
{
	/// <summary>
	/// The key the tests give TEA to read and write the encrypted PlayerPrefs values.
	/// </summary>
	const string Key = "YOUR_TEA_KEY_16C";

	[Fact]
	public void CoinsScoresSettingsAndMissionsSurviveASecondStartAndAreStoredEncrypted()
	{
		// A fixed seed plays the same road each time, so the run below earns coins, a best score
		// and missions.
		UnityEngine.Random.seed = 5;
		StartGame();
		FinishRoadStartup();
		Do("tap PopupOK");
		Do("tap Options");
		Do("slide MusicVolume 0.3");
		Do("tap MainMenu");
		Do("wait 0.5");
		Play.Run();
		Play.ToTheEnd();
		int coins = PlayerData.currency, best = PlayerData.highestScore, missions = PlayerData.getAchievedMissionCount();
		Assert.True(coins > 0 && best > 0 && missions > 0);

		Host.Reset();
		StartGame();
		Assert.Equal(coins, PlayerData.currency);
		Assert.Equal(best.ToString(), Label("TopScore"));
		// The multiplier is one plus the missions done, so two missions show as x3.
		Assert.Equal("x" + (1 + missions), Label("Multiplier"));
		Assert.True(PlayerData.getMission(MissionsController.MissionList.Score10));
		Do("tap PopupOK");
		Do("tap Options");
		Assert.Equal(0.3f, GameObject.Find("MusicVolume").GetComponent<UISlider>().sliderValue);

		// The raw value differs from the plain text yet decrypts to it. Beside the encrypted
		// coins, cCoins holds the MD5 hash of their plain count.
		string stored = PlayerPrefs.GetString("settingsMusicVolume");
		Assert.NotEqual("0.3", stored);
		Assert.Equal("0.3", new TEA().Decrypt(stored, Key));
		Assert.Equal(coins.ToString(), new TEA().Decrypt(PlayerPrefs.GetString("aCoins"), Key));
		Assert.Equal(GameController.GetMd5Hash(coins.ToString()), PlayerPrefs.GetString("cCoins"));
	}

	[Fact]
	public void EditedCoinsCrashTheReadAndOversizedOrOldBalancesAreCut()
	{
		PlayerData.currency = 1234;
		Assert.Equal(1234, PlayerData.currency);
		// The ciphertext for 1234 is written back under a balance of 99, so the saved values
		// disagree and the read is expected to throw.
		string before = PlayerPrefs.GetString("aCoins");
		PlayerData.currency = 99;
		PlayerPrefs.SetString("aCoins", before);
		Assert.Throws<NullReferenceException>(() => PlayerData.currency);
		PlayerData.currency = 99;
		PlayerPrefs.SetString("eeset", GameController.GetMd5Hash("99"));
		Assert.Throws<NullReferenceException>(() => PlayerData.currency);

		// Over the limit the balance is cut, so 500000001 reads back as 500.
		PlayerData.currency = 500000001;
		Assert.Equal(500, PlayerData.currency);

		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("availableCoins", new TEA().Encrypt("50000001", Key));
		Assert.Equal(500, PlayerData.currency);
		// While aCoins is saved, the legacy availableCoins key is ignored. Only after DeleteAll is
		// 700 read from it, and it is then saved again under the newer keys, as cCoins shows.
		PlayerPrefs.SetString("availableCoins", new TEA().Encrypt("700", Key));
		Assert.Equal(500, PlayerData.currency);
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("availableCoins", new TEA().Encrypt("700", Key));
		Assert.Equal(700, PlayerData.currency);
		Assert.True(PlayerPrefs.HasKey("cCoins"));
	}

	[Fact]
	public void XmlSavesComeBackAfterARestartAndMissingOrUnsafeOnesGiveNothing()
	{
		AppConfig config = AppConfigController.GetCurrentAppConfig();
		ESXMLSerializer.Serialize("config", config);
		Assert.StartsWith("<?xml", PlayerPrefs.GetString("config"));
		Host.Reset();
		AppConfig loaded = ESXMLSerializer.Deserialize<AppConfig>("config");
		Assert.Equal(config.bundleID, loaded.bundleID);
		Assert.Equal(config.platform, loaded.platform);
		Assert.Null(ESXMLSerializer.Deserialize<AppConfig>("nothing"));
		// A document that declares a DTD entity deserializes to null and its entity is not
		// expanded.
		Assert.Null(ESXMLSerializer.DeserializeText<AppConfig>("<!DOCTYPE AppConfig [<!ENTITY x \"y\">]><AppConfig><publisher>&x;</publisher></AppConfig>"));

		LocalSaveConfig.IsEncryptionOn = true;
		LocalSaveConfig.Init();
		try
		{
			ESXMLSerializer.Serialize("config", config);
			Assert.DoesNotContain("AppConfig", PlayerPrefs.GetString("config"));
			Assert.Equal(config.publisher, ESXMLSerializer.Deserialize<AppConfig>("config").publisher);
		}
		finally
		{
			// Plain saves are restored even when an assert above fails.
			LocalSaveConfig.IsEncryptionOn = false;
			LocalSaveConfig.Init();
		}
	}
}
