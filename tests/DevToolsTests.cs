using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Muneris.AppEvent;

/// <summary>The developer tools in the code: the log console, the debug panel, pools and the inventory example.</summary>
public class DevToolsTests : GameTest
{
	[Fact]
	public void HoldingTheHiddenButtonOpensTheLogWhoseCommandsSwitchServicesOff()
	{
		StartGame();
		Do("tap PopupOK");
		LogController console = LogController.GetInstance();
		Do("press HiddenLog");
		Do("wait 4");
		Assert.False(console.logDisplay.activeSelf);
		Do("wait 1.5");
		Do("release HiddenLog");
		Assert.True(console.logDisplay.activeSelf);
		// The SDK's answers are written to the console through the log callback.
		Assert.Contains("[LogCallback]", Label("Log"));

		Do("type LogCommand muneris off");
		Assert.Contains("turned muneris functions off", Label("Log"));
		Do("type LogCommand speed 1");
		float speed = GlobalSettings.GetInstance().playerSpeedMax;
		Do("type LogCommand speed 2");
		Assert.Equal(2f * speed, GlobalSettings.GetInstance().playerSpeedMax);
		Do("tap Options");
		Do("tap Support");
		Do("tap MainMenu");
		Do("wait 0.5");
		Do("tap Mission");
		Do("wait 1");
		// Events queued before stay queued and go out; none is made or sent after.
		Assert.Contains("Game - Session Start", AppEvents.Reported);
		Assert.DoesNotContain("customersupport", AppEvents.Reported);
		Assert.DoesNotContain("Mission - Check Mission", AppEvents.Reported);

		Do("key Menu");
		Assert.False(console.logDisplay.activeSelf);
	}

	[Fact]
	public void TheDebugPanelGrantsCoinsCountsFramesCapturesTheScreenAndChecksTheJsonParser()
	{
		StartGame();
		string log = Logged(() =>
		{
			Do("tap PopupOK");
			// The build keeps the panel switched off; a developer switches it on.
			Do("enable DebugPanel");
			Do("wait 0.5");
			Do("tap Debug_addCoin");
			Do("gui shot");
		});
		Assert.Equal(10000, PlayerData.currency);
		Assert.Equal("You have recieved 10000 Coins", Label("PopupText"));
		Assert.Single(Directory.GetFiles(Host.dataPath, "Screenshot_*.png"));
		Assert.Matches("REAL FPS: \\d+, AVRG FPS: \\d+, shot, Click Here", Do("screen"));
		// The parser's check: the answer of the resource's question and the time-out of its own question.
		string[] lines = log.Split('\n').Select(l => l.Trim()).ToArray();
		Assert.Contains("a_1", lines);
		Assert.Contains("100", lines);
		Assert.DoesNotContain("EXCEPTION", log);
	}

	[Fact]
	public void APoolLendsItsItemsUntilNoneIsFreeAndTakesThemBack()
	{
		StartGame();
		Do("enable PoolTest");
		Test_Pool test = GameObject.Find("PoolTest").GetComponent<Test_Pool>();
		Assert.Equal(new[] { "MAX:10", "USE:0", "FRE:10" }, Host.GUITexts.Take(3));
		Do("gui GET");
		Do("gui GET");
		Assert.Equal(new[] { "MAX:10", "USE:2", "FRE:8" }, Host.GUITexts.Take(3));
		Do("gui REL");
		Assert.Equal("USE:1", Host.GUITexts[1]);

		StaticModel_Pool pool = new StaticModel_Pool();
		pool.initialise(2, test.prefab);
		IPoolItem a = pool.fetch(), b = pool.fetch();
		Assert.NotSame(a.prefabInstance, b.prefabInstance);
		Assert.Null(pool.fetch());
		Assert.Equal(0, pool.itemsFree);
		pool.release(a);
		Assert.Equal(1000f, a.prefabInstance.transform.position.y);
		Assert.Same(a, pool.fetch());
		pool.releaseAll();
		Assert.Equal(2, pool.itemsFree);
		pool.destroy();
		Host.Step(0.1f);
		Assert.True(a.prefabInstance == null);
	}

	[Fact]
	public void TheInventoryExampleEquipsItemsFillsSlotsAndAttachesModels()
	{
		StartGame();
		Do("enable InventoryExample");
		InvEquipment equipment = GameObject.Find("Hero").GetComponent<InvEquipment>();
		InvGameItem sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Sword", sword.baseItem.name);
		Assert.InRange(sword.itemLevel, 3, 5);
		Assert.Equal("Buckler", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		Assert.Null(GameObject.Find("Hero").GetComponent<EquipItems>());

		Assert.Equal(sword.name, Label("WeaponLabel"));
		// The equipped sword's model sits on the hero's hand, and goes when the sword is taken off.
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Hero/Hand/SwordModel(Clone)").transform.position);
		Do("tap WeaponSlot");
		Do("tap BagSlot");
		Assert.Null(GameObject.Find("SwordModel(Clone)"));
		Assert.Equal("", Label("WeaponLabel"));
		Assert.Equal(sword.name, Label("BagLabel"));

		Do("tap EquipRandom");
		InvEquipment other = GameObject.Find("Other").GetComponent<InvEquipment>();
		Assert.NotNull(other.GetItem(InvBaseItem.Slot.Weapon) ?? other.GetItem(InvBaseItem.Slot.Shield));
	}
}
