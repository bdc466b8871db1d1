using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Muneris.AppEvent;

/// <summary>J: the developer tools in the code: the log console, the debug panel, pools and the inventory example.</summary>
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
		Assert.Contains("[LogCallback]", Play.Label("Log"));

		console.uiLabel_message.text = "muneris off";
		console.SendMessage("OnSubmit");
		Assert.Contains("turned muneris functions off", Play.Label("Log"));
		console.uiLabel_message.text = "speed 1 x";
		console.SendMessage("OnSubmit");
		float speed = GlobalSettings.GetInstance().playerSpeedMax;
		console.uiLabel_message.text = "speed 2 x";
		console.SendMessage("OnSubmit");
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
		var log = new StringWriter();
		TextWriter old = Debug.output;
		Debug.output = log;
		try
		{
			Do("tap PopupOK");
			// The build keeps the panel switched off; a developer switches it on.
			Scenes.UI.transform.Find("DebugPanel").gameObject.SetActive(true);
			Do("wait 0.5");
			Do("tap Debug_addCoin");
			Host.PressGUIButton("shot");
			Do("wait 0.2");
		}
		finally { Debug.output = old; }
		Assert.Equal(10000, PlayerData.currency);
		Assert.Equal("You have recieved 10000 Coins", Play.Label("PopupText"));
		// The frames run at 30 a second (1/30 s each).
		foreach (string fps in new[] { "REAL FPS: ", "AVRG FPS: " })
			Assert.InRange(int.Parse(Host.GUITexts.First(t => t.StartsWith(fps)).Substring(fps.Length)), 29, 30);
		Assert.Single(Directory.GetFiles(Host.dataPath, "Screenshot_*.png"));
		// The parser's check: the answer of the resource's question and the time-out of its own question.
		string[] lines = log.ToString().Split('\n').Select(l => l.Trim()).ToArray();
		Assert.Contains("a_1", lines);
		Assert.Contains("100", lines);
		Assert.DoesNotContain("EXCEPTION", log.ToString());
	}

	[Fact]
	public void APoolLendsItsItemsUntilNoneIsFreeAndTakesThemBack()
	{
		GameObject prefab = Host.MakePrefab(new GameObject("Rock", typeof(MeshRenderer)));
		Test_Pool test = new GameObject("Test").AddComponent<Test_Pool>();
		test.prefab = prefab;
		Host.Step(0.1f);
		Assert.Equal(new[] { "MAX:10", "USE:0", "FRE:10" }, Host.GUITexts.Take(3));
		Host.PressGUIButton("GET");
		Host.Step(0.1f);
		Host.PressGUIButton("GET");
		Host.Step(0.1f);
		Host.Step(0.1f);
		Assert.Equal(new[] { "MAX:10", "USE:2", "FRE:8" }, Host.GUITexts.Take(3));
		Host.PressGUIButton("REL");
		Host.Step(0.1f);
		Host.Step(0.1f);
		Assert.Equal("USE:1", Host.GUITexts[1]);

		StaticModel_Pool pool = new StaticModel_Pool();
		pool.initialise(2, prefab);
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
		InvDatabase db = new GameObject("Items").AddComponent<InvDatabase>();
		db.items.Add(new InvBaseItem { id = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 });
		db.items.Add(new InvBaseItem { id = 1, name = "Buckler", slot = InvBaseItem.Slot.Shield });
		GameObject hero = new GameObject("Hero");
		hero.AddComponent<EquipItems>().itemIDs = new[] { 0, 1, 7 };
		Host.Step(0.1f);
		InvEquipment equipment = hero.GetComponent<InvEquipment>();
		InvGameItem sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Sword", sword.baseItem.name);
		Assert.InRange(sword.itemLevel, 3, 5);
		Assert.Equal("Buckler", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		Assert.Null(hero.GetComponent<EquipItems>());

		UIEquipmentSlot weapon = new GameObject("WeaponSlot").AddComponent<UIEquipmentSlot>();
		weapon.equipment = equipment;
		weapon.slot = InvBaseItem.Slot.Weapon;
		weapon.label = weapon.gameObject.AddComponent<UILabel>();
		UIStorageSlot bag = new GameObject("BagSlot").AddComponent<UIStorageSlot>();
		bag.storage = bag.gameObject.AddComponent<UIItemStorage>();
		bag.label = new GameObject("BagLabel").AddComponent<UILabel>();
		Host.Step(0.1f);
		Assert.Equal(sword.name, weapon.label.text);
		weapon.SendMessage("OnClick");
		bag.SendMessage("OnClick");
		Host.Step(0.1f);
		Assert.Equal("", weapon.label.text);
		Assert.Equal(sword.name, bag.label.text);
		Assert.Same(sword, bag.storage.GetItem(0));

		EquipRandomItem random = new GameObject("Random").AddComponent<EquipRandomItem>();
		random.equipment = new GameObject("Other").AddComponent<InvEquipment>();
		random.SendMessage("OnClick");
		Assert.NotNull(random.equipment.GetItem(InvBaseItem.Slot.Weapon) ?? random.equipment.GetItem(InvBaseItem.Slot.Shield));

		InvAttachmentPoint hand = new GameObject("Hand").AddComponent<InvAttachmentPoint>();
		hand.transform.position = new Vector3(1, 2, 3);
		GameObject model = Host.MakePrefab(new GameObject("SwordModel"));
		GameObject held = hand.Attach(model);
		Assert.Same(hand.transform, held.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), held.transform.position);
		Assert.Same(held, hand.Attach(model));
		hand.Attach(null);
		Host.Step(0.1f);
		Assert.True(held == null);
	}
}
