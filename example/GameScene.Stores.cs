/*
 * Builds the store screens of the game scene and links them to the controllers that run them.
 * Build first takes layers 9 to 12 away from the core UI camera. It then makes the power-up store,
 * the daily bonus and the loading screen. Next it gives the IAP, not-enough-coins and
 * character-store screens each a camera that sees only their layer, and hands those cameras to
 * PopupController. Last it replaces PopupController's popups with new ones on a layer of their
 * own. Layer moves a finished screen and everything then under it onto its layer, so each screen
 * must be complete before that call. Tween callbacks reach the receiver object by method name.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;
using Direction = AnimationOrTween.Direction;

/// <summary>The stores' part of the game scene: the power-up and consumables store, the coin packs, the character store
/// with its showroom, the daily bonus, the not-enough-coins offer, the purchase spinner and the popups PopupController
/// shows, each over the camera it blocks.</summary>
public static partial class Scenes
{
	/// <summary>
	/// Implements the partial method declared in the core. BuildGame calls it after the maths part,
	/// once UI, GameControllerObject and MenuControllerObject are set and the UI camera,
	/// PopupController and the menu's popup exist.
	/// </summary>
	static partial void BuildStoresPart() { StoresPart.Build(); }

	/// <summary>Builders and helpers of this part, kept apart from the other parts' names.</summary>
	static class StoresPart
	{
		// Screens seen by cameras of their own, so that a popup turning a camera off blocks only the screen under it;
		// the core's UI camera sees every other layer.
		const int IAPLayer = 9, NotEnoughCoinsLayer = 10, CharacterStoreLayer = 11, PopupLayer = 12;

		internal static void Build()
		{
			// Found by the name the core gives it; if the camera were renamed, Find would return
			// null and GetComponent would throw.
			UICamera uiCamera = UI.transform.Find("UI Camera").GetComponent<UICamera>();
			// Clears bits 9 to 12 of the mask: ~(512 | 1024 | 2048 | 4096) keeps every other
			// layer. The screens moved onto those layers later are therefore drawn only by their
			// own cameras.
			uiCamera.GetComponent<Camera>().cullingMask = ~(1 << IAPLayer | 1 << NotEnoughCoinsLayer | 1 << CharacterStoreLayer | 1 << PopupLayer);
			BuildStore();
			BuildDailyBonus();
			Text("StoreLoadingText", View("StoreLoading", UIViewType.StoreLoading), "Loading...");
			Add<PromotionController>("PromotionController", null);

			// PopupController is looked up under the UI root by the name the core gives it.
			PopupController popups = UI.transform.Find("PopupController").GetComponent<PopupController>();
			// Each builder returns the camera of its own screen, which is stored in the matching
			// PopupController field.
			popups.ui_iap_cam = BuildIAP(GameControllerObject);
			popups.ui_notenoughcoin_cam = BuildNotEnoughCoins();
			popups.ui_char_store_cam = BuildCharacterStore(GameControllerObject);
			// Title and game over have no layer of their own, so both fields get the core UI
			// camera.
			popups.ui_title_cam = popups.ui_gameover_cam = uiCamera;
			// Runs last and deletes PopupController children named like its fields. The cameras
			// assigned above hang under the UI root, not under PopupController, so they are not
			// among them.
			BuildPopups(popups);
		}

		/// <summary>
		/// Makes a label whose text comes from the localization key, and returns the label so
		/// callers can store it in a controller field.
		/// </summary>
		static UILabel Text(string name, GameObject parent, string key)
		{
			GameObject go = Make(name, parent, typeof(UILabel), typeof(UILocalizeWithFont));
			go.GetComponent<UILocalizeWithFont>().key = key;
			return go.GetComponent<UILabel>();
		}

		/// <summary>
		/// Renames the object a builder made and returns the object itself, for fields that hold a
		/// GameObject rather than a component.
		/// </summary>
		static GameObject Named(Component c, string name)
		{
			c.gameObject.name = name;
			return c.gameObject;
		}

		/// <summary>A tween that waits to be played; when it ends it sends call to receiver.</summary>
		static T Tween<T>(GameObject go, float duration, GameObject receiver, string call) where T : UITweener
		{
			T t = go.AddComponent<T>();
			t.duration = duration;
			t.eventReceiver = receiver;
			t.callWhenFinished = call;
			// Left disabled so the tween does not run by itself when the scene starts; a button
			// tween or a controller plays it.
			t.enabled = false;
			return t;
		}

		/// <summary>
		/// Adds a UIButtonTween to on that plays the tweens on target. A null receiver and call
		/// leave nothing notified when it ends. One object can carry several of these, as the
		/// stamps and the gear toggle do.
		/// </summary>
		static UIButtonTween ButtonTween(GameObject on, GameObject target, GameObject receiver, string call)
		{
			UIButtonTween b = on.AddComponent<UIButtonTween>();
			b.tweenTarget = target;
			b.eventReceiver = receiver;
			b.callWhenFinished = call;
			return b;
		}

		/// <summary>
		/// Adds a camera under the UI root whose mask holds a single layer; for layer 11 the mask
		/// is 1 &lt;&lt; 11 = 2048.
		/// </summary>
		static UICamera ScreenCamera(string name, int layer)
		{
			UICamera c = Add<UICamera>(name, UI);
			c.GetComponent<Camera>().cullingMask = 1 << layer;
			return c;
		}

		/// <summary>
		/// Sets the layer of go and, recursively, of every child it has at call time, inactive ones
		/// included. Children added later keep whatever layer they had and so stay visible to the
		/// core UI camera.
		/// </summary>
		static void Layer(GameObject go, int layer)
		{
			go.layer = layer;
			foreach (Transform t in go.transform) Layer(t.gameObject, layer);
		}

		/// <summary>The store: four power-ups to upgrade and three consumables to buy with coins.</summary>
		static void BuildStore()
		{
			GameObject store = View("StoreScreen", UIViewType.Store);
			StoreDisplay display = store.AddComponent<StoreDisplay>();
			display.availableCoins = Add<UILabel>("StoreCoins", store);
			display.backMainMenuBtn = Named(GuiButton(GuiEvents.GuiEventType.MainMenu, store), "StoreBack");
			display.toCharStoreBtn = Named(GuiButton(GuiEvents.GuiEventType.CharacterStore, store), "StoreToCharacters");
			Named(GuiButton(GuiEvents.GuiEventType.IAP, store), "StoreToIAP");
			// Each power-up gets an upgrade button named after its type, for example
			// UpgradeMagnet, with MagnetCost, MagnetNow and MagnetNext under it.
			foreach (PowerupsController.PowerupType type in new[] { PowerupsController.PowerupType.Magnet, PowerupsController.PowerupType.Invisible,
				PowerupsController.PowerupType.Boost, PowerupsController.PowerupType.MegaCoin })
			{
				StorePowerup p = Button("Upgrade" + type, store, typeof(StorePowerup)).GetComponent<StorePowerup>();
				p.powerupType = type;
				p.costLabel = Add<UILabel>(type + "Cost", p.gameObject);
				p.currentDescLabel = Text(type + "Now", p.gameObject, "");
				p.upgradeDescLabel = Text(type + "Next", p.gameObject, "");
				// Five sprites, power1_B to power5_B, go under each power-up button.
				for (int i = 1; i <= 5; i++) Add<UISprite>("power" + i + "_B", p.gameObject);
			}
			// Each consumable button, for example BuyResurrect, gets a price, a name, a
			// description and an owned-count label.
			foreach (StoreUtil.UtilityType type in new[] { StoreUtil.UtilityType.Resurrect, StoreUtil.UtilityType.Ahead1000, StoreUtil.UtilityType.Ahead2500 })
			{
				StoreUtil u = Button("Buy" + type, store, typeof(StoreUtil)).GetComponent<StoreUtil>();
				u.utilityType = type;
				u.costLabel = Add<UILabel>(type + "Cost", u.gameObject);
				u.descLabel1 = Text(type + "Name", u.gameObject, "");
				u.descLabel2 = Text(type + "Desc", u.gameObject, "");
				u.quantity = Add<UILabel>(type + "Owned", u.gameObject);
			}
		}

		/// <summary>The daily bonus: a stamp a day; the third plays the gift animation. Its tweens call the controller back.</summary>
		static void BuildDailyBonus()
		{
			// The controller is given no parent. Its object is the receiver of every named
			// callback below, so those names are calls sent to it.
			DailyBonusController bonus = Add<DailyBonusController>("DailyBonusController", null);
			GameObject receiver = bonus.gameObject;
			GameObject view = View("DailyBonusScreen", UIViewType.DailyBonus);
			// The view's scale-in is registered as its on-tween, and its end sends
			// finishedUIMoveIn to the controller.
			view.GetComponent<UIViewComponent>().onTweens = new[] { new TweenPlayer { tween = Tween<TweenScale>(view, 0.3f, receiver, "finishedUIMoveIn") } };
			Text("DailyBonusTitle", view, "Daily Bonus");
			// The array length fixes the stamp count at three. Stamp i's tween sends calls[i], so
			// Stamp2 reports coinTwoFinishTweening.
			string[] calls = { "coinOneFinishTweening", "coinTwoFinishTweening", "coinThreeFinishTweening" };
			bonus.dialogInfo_Stamp = new DialogInfo[calls.Length];
			for (int i = 0; i < calls.Length; i++)
			{
				GameObject stamp = Make("Stamp" + (i + 1), view, typeof(UISprite));
				Tween<TweenScale>(stamp, 0.3f, receiver, calls[i]).method = UITweener.Method.BounceIn;
				// dialogInfo_Stamp[i] holds the DialogInfo of Stamp(i + 1), in the same order as
				// the calls.
				DialogInfo info = bonus.dialogInfo_Stamp[i] = stamp.AddComponent<DialogInfo>();
				// Both button tweens play the stamp's own scale tween: display plays it forward,
				// hide plays it in reverse.
				info.uib_Display = ButtonTween(stamp, stamp, null, null);
				info.uib_Hide = ButtonTween(stamp, stamp, null, null);
				info.uib_Hide.playDirection = Direction.Reverse;
			}
			GameObject treasure = Make("Treasure", view, typeof(UISlicedSprite));
			bonus.uiss_Treasure = treasure.GetComponent<UISlicedSprite>();
			// Scales the treasure up to 1.2 times its size; the button tween that plays it reports
			// treasureFinishAnimation.
			Tween<TweenScale>(treasure, 0.3f, null, null).to = Vector3.one * 1.2f;
			bonus.uibt_Treasure = ButtonTween(treasure, treasure, receiver, "treasureFinishAnimation");
			bonus.ps_smoke = Add<ParticleSystem>("Smoke", treasure);
			bonus.go_GiftIcon = Make("GiftIcon", view, typeof(UISprite));
			bonus.uis_bonusIcon = bonus.go_GiftIcon.GetComponent<UISprite>();
			// The gift icon grows from a tenth of its size, and its button tween notifies no one.
			Tween<TweenScale>(bonus.go_GiftIcon, 0.3f, null, null).from = Vector3.one * 0.1f;
			bonus.uibt_GiftIcon = ButtonTween(bonus.go_GiftIcon, bonus.go_GiftIcon, null, null);
			bonus.bonusGiftIconName = new[] { "gift_coins", "gift_ahead_400m", "gift_ahead_800m" };
			bonus.uiLabel_IncreaseItem = Add<UILabel>("IncreaseItem", view);
			Tween<TweenScale>(bonus.uiLabel_IncreaseItem.gameObject, 0.3f, null, null);
			// When the label's tween ends, getBonusGiftTweeningFinish goes to the controller.
			bonus.uibt_IncreaseItem = ButtonTween(bonus.uiLabel_IncreaseItem.gameObject, bonus.uiLabel_IncreaseItem.gameObject, receiver, "getBonusGiftTweeningFinish");
			bonus.backEvent = GuiButton(GuiEvents.GuiEventType.MainMenu, view);
			bonus.backEvent.name = "DailyBonusBack";
		}

		/// <summary>The coin packs and the all-characters pack, bought through the store's billing.</summary>
		static UICamera BuildIAP(GameController game)
		{
			UICamera camera = ScreenCamera("IAPCamera", IAPLayer);
			GameObject iap = View("IAPScreen", UIViewType.IAP);
			// Product names are listed in the same order as the pack buttons below, coinPack1
			// beside Pack1 through fullPack beside AllCharacter.
			iap.AddComponent<IAPViewController>().IAPPackageName = new List<string> { "coinPack1", "coinPack2", "coinPack3", "fullPack" };
			iap.AddComponent<IAPDisplay>().availableCoins = Add<UILabel>("IAPCoins", iap);
			IAPBtn.IAPType[] packs = { IAPBtn.IAPType.Pack1, IAPBtn.IAPType.Pack2, IAPBtn.IAPType.Pack3, IAPBtn.IAPType.AllCharacter };
			foreach (IAPBtn.IAPType pack in packs)
			{
				// Pack2 gives a button CoinPack2 with a CoinPack2Price label; the all-characters
				// pack is named AllCharacters instead.
				string name = pack == IAPBtn.IAPType.AllCharacter ? "AllCharacters" : "Coin" + pack;
				IAPBtn b = Button(name, iap, typeof(IAPBtn)).GetComponent<IAPBtn>();
				b.iapType = pack;
				b.priceLabel = Add<UILabel>(name + "Price", b.gameObject);
				if (pack == IAPBtn.IAPType.AllCharacter) game.iapBtnAllChar = b.gameObject;
			}
			// Back returns to the previous state, since the IAP screen is opened from the title,
			// the store, the character store and the not-enough-coins screen.
			Named(GuiButton(GuiEvents.GuiEventType.ToPreviousState, iap), "IAPBack");
			// Runs only after every button and label exists, so all of them move to layer 9.
			Layer(iap, IAPLayer);
			return camera;
		}

		/// <summary>
		/// Offers a way to the coin packs and a way back, drawn only by its own camera on layer 10.
		/// </summary>
		static UICamera BuildNotEnoughCoins()
		{
			UICamera camera = ScreenCamera("NotEnoughCoinsCamera", NotEnoughCoinsLayer);
			GameObject view = View("NotEnoughCoins", UIViewType.NotEnoughCoins);
			Text("NotEnoughCoinsText", view, "Not enough coins");
			Named(GuiButton(GuiEvents.GuiEventType.IAP, view), "GetMoreCoins");
			Named(GuiButton(GuiEvents.GuiEventType.ToPreviousState, view), "NotEnoughCoinsBack");
			Layer(view, NotEnoughCoinsLayer);
			return camera;
		}

		/// <summary>The character store: a showroom of the characters, their price, the gear panel, info and the tutorial.</summary>
		static UICamera BuildCharacterStore(GameController game)
		{
			UICamera camera = ScreenCamera("CharacterStoreCamera", CharacterStoreLayer);
			// The shop controller has no parent. It gets the game and its camera controller, and
			// the store's camera both as a Camera and as a UICamera.
			CharacterShopController shop = Add<CharacterShopController>("CharacterShopController", null);
			shop.gameController = game;
			shop.cameraController = game.cameracontroller;
			shop.ui_Camera = camera.GetComponent<Camera>();
			shop.ui_CameraDetector = camera;
			// Clone gives the shop its own copy of the array, so reordering it leaves Characters
			// unchanged.
			shop.previewOrder = (string[])Characters.Clone();
			// The showroom is made outside the UI root and placed at z = -50. It is hidden after
			// the models are in place.
			shop.root_objects = Make("CharacterShowroom", null);
			shop.root_objects.transform.position = new Vector3(0f, 0f, -50f);
			var showroom = new List<CharacterShopController.CharacterData>();
			for (int i = 0; i < game.characters.Length; i++)
			{
				// Gear goes up to level 5 (the store's prices and caps), one piece a level.
				PlayerController prefab = game.characters[i].GetComponent<PlayerController>();
				// The padding changes the prefab's own lists before the copy is made. Each list
				// must already hold an entry, because its first name is the pattern. With one
				// entry, helmet0 gives helmet1 to helmet5. TrimEnd strips every trailing zero, so
				// helm10 would yield helm1 plus the index.
				foreach (List<Transform> gear in new[] { prefab.helmetUpgrades, prefab.shieldUpgrades, prefab.bootsUpgrades })
					while (gear.Count < 6) gear.Add(Prefab(gear[0].name.TrimEnd('0') + gear.Count, typeof(MeshRenderer)).transform);
				// Instantiate returns an Object, hence the cast. Each copy takes the character's
				// name and stands 3 units right of the one before, so the fourth (i = 3) is at x =
				// 9.
				GameObject model = (GameObject)Object.Instantiate(game.characters[i]);
				model.name = prefab.playerCharacter;
				model.transform.parent = shop.root_objects.transform;
				model.transform.localPosition = new Vector3(i * 3f, 0f, 0f);
				// Each entry keeps the copy's PlayerController, not the prefab's, and two points
				// made under the copy. The upgrade point sits 0.5 to the side of the other and 0.2
				// higher.
				var data = new CharacterShopController.CharacterData { charType = prefab.playerCharacter, playerController = model.GetComponent<PlayerController>(),
					camFocusPoint = Make("FocusPoint", model).transform, camFocusPoint_upgrade = Make("UpgradeFocusPoint", model).transform };
				data.camFocusPoint.localPosition = new Vector3(0f, 1f, 0f);
				data.camFocusPoint_upgrade.localPosition = new Vector3(0.5f, 1.2f, 0f);
				showroom.Add(data);
			}
			// storeCharacterData follows game.characters index for index.
			shop.storeCharacterData = showroom.ToArray();
			shop.root_objects.SetActive(false);

			// Everything under this view moves to layer 11 at the end; the showroom, made outside
			// it, does not.
			GameObject view = shop.root_UI = View("CharacterStoreScreen", UIViewType.CharacterStore);
			shop.uiLabel_CharcterPage = Add<UILabel>("CharacterPage", view);
			shop.uiLabel_OwnedCoins = Add<UILabel>("CharacterStoreCoins", view);
			shop.uis_lockCharacter = Add<UISlicedSprite>("CharacterLocked", view);
			// The back button carries both a shop button and a GUI event.
			GameObject back = Button("CharacterStoreBack", view, typeof(CharacterShopBtn), typeof(GuiEvents));
			back.GetComponent<CharacterShopBtn>().characterShopController = shop;
			back.GetComponent<GuiEvents>().guiEventType = GuiEvents.GuiEventType.BackMenuFromCharacterStore;
			// Next and previous share the controller, and the shop keeps each one's sprite and
			// collider.
			CharacterShopBtn next = Button("NextCharacter", view, typeof(UISlicedSprite), typeof(CharacterShopBtn)).GetComponent<CharacterShopBtn>();
			CharacterShopBtn previous = Button("PreviousCharacter", view, typeof(UISlicedSprite), typeof(CharacterShopBtn)).GetComponent<CharacterShopBtn>();
			next.characterShopController = previous.characterShopController = shop;
			next.characterShopBtnType = CharacterShopBtn.CharacterShopBtnType.Next;
			previous.characterShopBtnType = CharacterShopBtn.CharacterShopBtnType.Previous;
			shop.nextBtn = next.GetComponent<UISlicedSprite>();
			shop.nextBtnColl = next.GetComponent<BoxCollider>();
			shop.previousBtn = previous.GetComponent<UISlicedSprite>();
			shop.previousBtnColl = previous.GetComponent<BoxCollider>();

			StoreCharacter buy = shop.storeCharacter = Button("BuyCharacter", view, typeof(StoreCharacter)).GetComponent<StoreCharacter>();
			buy.costLabel = Add<UILabel>("CharacterPrice", buy.gameObject);
			buy.iapLabel = Add<UILabel>("CharacterIAPPrice", buy.gameObject);
			buy.uis_coinIcon = Add<UISprite>("CharacterCoinIcon", buy.gameObject);
			shop.goBtn = Named(GuiButton(GuiEvents.GuiEventType.CharStoreToStart, view), "CharacterStoreGo");
			Named(GuiButton(GuiEvents.GuiEventType.IAP, view), "CharacterStoreToIAP");
			Button("RestorePurchases", view, typeof(RestoreCharacterBtn));

			// The gear panel: the toggle's two button tweens (one enabled at a time) show and hide it before the toggle acts.
			GameObject panel = Make("UpgradePanel", view);
			// When played, the panel grows from a tenth of its size over 0.2 seconds.
			Tween<TweenScale>(panel, 0.2f, null, null).from = Vector3.one * 0.1f;
			GameObject toggle = shop.upGradeBtn = Button("UpgradeToggle", view);
			UIButtonTween show = ButtonTween(toggle, panel, null, null);
			// The panel is inactive when first shown, so show activates it and then plays forward.
			show.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
			UIButtonTween hide = ButtonTween(toggle, panel, null, null);
			hide.playDirection = Direction.Reverse;
			// Hide plays the same tween in reverse and deactivates the panel once it is back at a
			// tenth.
			hide.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
			// Starts disabled, so the first click plays show alone.
			hide.enabled = false;
			CharacterStoreUpgradeBtn upgrade = shop.characterStoreUpgradeBtn = toggle.AddComponent<CharacterStoreUpgradeBtn>();
			upgrade.characterShopController = shop;
			upgrade.uiBtnTween_DisplayUpgrade = show;
			upgrade.uiBtnTween_HideUpgrade = hide;
			shop.uiLabel_upgrade = Text("UpgradeLabel", toggle, "Upgrade");
			shop.uis_upgrade = Add<UISlicedSprite>("UpgradeIcon", toggle);
			// Rows are made and stored in helmet, boots, shield order, which differs from the
			// helmet, shield, boots order of the padding above.
			shop.upgradeBtnController = new[] { GearRow(UpgradeBtnController.UtilityType.Helmet, panel, shop),
				GearRow(UpgradeBtnController.UtilityType.Boots, panel, shop), GearRow(UpgradeBtnController.UtilityType.Shield, panel, shop) };
			// Hidden only after its rows exist; show's EnableThenPlay brings it back.
			panel.SetActive(false);

			shop.infoBtn = Button("CharacterInfoToggle", view, typeof(UISprite), typeof(CharacterStoreInfoButton));
			shop.infoDisplay = Make("CharacterInfo", view);
			shop.infoLabel = Add<UILabel>("CharacterInfoText", shop.infoDisplay);
			// The close button sits inside the info display and is hidden with it.
			Button("CharacterInfoClose", shop.infoDisplay, typeof(CharacterStoreInfoButton)).GetComponent<CharacterStoreInfoButton>().btnType = CharacterStoreInfoButton.BtnType.close;
			shop.infoDisplay.SetActive(false);

			shop.tutor_UI = Make("CharacterStoreTutorial", view);
			// The tutorial camera hangs under the UI root rather than this view, so the Layer call
			// below leaves it alone. It starts off.
			shop.tutor_Cam = Add<Camera>("TutorialCamera", UI);
			shop.tutor_Cam.enabled = false;
			shop.tt_shadowPage = Tween<TweenTransform>(Make("TutorialShadow", shop.tutor_UI), 0.5f, null, null);
			string[] tips = { "Browse the characters and buy one with coins.", "Upgrade the helmet, boots and shield of your character." };
			// One tutorial entry per tip, here two, each holding its page.
			shop.characterStoreTutorData = new CharacterShopController.CharacterStoreTutorData[tips.Length];
			for (int i = 0; i < tips.Length; i++)
			{
				GameObject page = Make("TutorialPage" + (i + 1), shop.tutor_UI);
				Text("TutorialText" + (i + 1), page, tips[i]);
				var data = shop.characterStoreTutorData[i] = new CharacterShopController.CharacterStoreTutorData { characterTutorPage = page };
				// Only the first page gets shadow points, and later entries leave them unset. The
				// end point sits 100 units below the start in the page's space.
				if (i > 0) continue;
				data.characterShadowStart = Make("ShadowStart", page).transform;
				data.characterShadowEnd = Make("ShadowEnd", page).transform;
				data.characterShadowEnd.localPosition = new Vector3(0f, -100f, 0f);
			}
			Button("TutorialNext", shop.tutor_UI, typeof(CharacterStoreTutorBtn)).GetComponent<CharacterStoreTutorBtn>().characterShopController = shop;
			shop.tutor_UI.SetActive(false);
			// Runs after the panel, the info and the tutorial are built, so they move to layer 11
			// too, though they are inactive.
			Layer(view, CharacterStoreLayer);
			return camera;
		}

		/// <summary>A gear row of the character store: its level, price, on/off and info, with a button for each.</summary>
		static UpgradeBtnController GearRow(UpgradeBtnController.UtilityType type, GameObject panel, CharacterShopController shop)
		{
			// The row hangs under the gear panel and is named like HelmetRow.
			UpgradeBtnController row = Add<UpgradeBtnController>(type + "Row", panel);
			row.utilityType = type;
			row.characterShopController = shop;
			row.itemIconName = new string[6];
			// Six icon names, one per gear level from 0 to 5: Boots gives boots_0 to boots_5.
			for (int i = 0; i < row.itemIconName.Length; i++) row.itemIconName[i] = type.ToString().ToLowerInvariant() + "_" + i;
			// The close button is made first so its collider can be stored as infoCancelBox.
			UpgradeBtn close = Button(type + "InfoClose", row.gameObject, typeof(UpgradeBtn)).GetComponent<UpgradeBtn>();
			row.infoCancelBox = close.GetComponent<BoxCollider>();
			Wire(row);
			foreach (UpgradeBtn b in new[] { Button("Upgrade" + type, row.gameObject, typeof(UpgradeBtn)).GetComponent<UpgradeBtn>(),
				Button("Equip" + type, row.gameObject, typeof(UpgradeBtn)).GetComponent<UpgradeBtn>(), Button("Info" + type, row.gameObject, typeof(UpgradeBtn)).GetComponent<UpgradeBtn>(), close })
			{
				b.upgradeBtnController = row;
				// The type is read from the button's name. EquipHelmet becomes Enable and
				// UpgradeHelmet becomes Upgrade. InfoHelmet and HelmetInfoClose both fall to Info.
				b.upgradeBtnType = b.name.StartsWith("Equip") ? UpgradeBtn.UpgradeBtnType.Enable : b.name.StartsWith("Upgrade") ? UpgradeBtn.UpgradeBtnType.Upgrade : UpgradeBtn.UpgradeBtnType.Info;
			}
			return row;
		}

		/// <summary>PopupController's popups, seen by a camera of their own, over the cameras they turn off.</summary>
		static void BuildPopups(PopupController popups)
		{
			// Each child found under one of these names is removed at once by DestroyImmediate,
			// and an absent name is skipped.
			foreach (string placeholder in new[] { "ui_unlock_char", "ui_unlock_all_char", "ui_quit_game", "ui_add_coin", "ui_gameover_cam", "ui_char_store_cam", "ui_title_cam", "ui_iap_cam", "ui_notenoughcoin_cam" })
			{
				Transform t = popups.transform.Find(placeholder);
				if (t != null) Object.DestroyImmediate(t.gameObject);
			}
			// No field keeps the popup camera; it only draws layer 12.
			ScreenCamera("PopupCamera", PopupLayer);
			popups.ui_unlock_char = Popup("UnlockCharacter", popups.gameObject, "Unlock a new character in the character store!");
			// The Go button both closes the popup and sends the CharacterStore event.
			Button("UnlockCharacterGo", popups.ui_unlock_char, typeof(PopUpCloseBtn), typeof(GuiEvents)).GetComponent<GuiEvents>().guiEventType = GuiEvents.GuiEventType.CharacterStore;
			popups.ui_unlock_all_char = Popup("UnlockAllCharacters", popups.gameObject, "Get every character at once!");
			// The buy button closes the popup and starts the all-characters purchase, as the IAP
			// screen's AllCharacters button does.
			Button("UnlockAllCharactersBuy", popups.ui_unlock_all_char, typeof(PopUpCloseBtn), typeof(IAPBtn)).GetComponent<IAPBtn>().iapType = IAPBtn.IAPType.AllCharacter;
			popups.ui_add_coin = Popup("AddCoin", popups.gameObject, "Thanks for sharing!");
			popups.ui_quit_game = YesCancel("Quit", popups.gameObject).gameObject;
			// The menu's confirm dialog is built here as well, so it lives under PopupController
			// and on the popup layer.
			MenuControllerObject.ui_YESCANCEL = YesCancel("Confirm", popups.gameObject);
			// Moves every popup, hidden or not, to layer 12, which the core UI camera no longer
			// draws.
			Layer(popups.gameObject, PopupLayer);
			// The message popup's OK also closes the PopupController popup shown with it (a purchase's result).
			MenuControllerObject.ui_POPUP.transform.Find("PopupOK").gameObject.AddComponent<PopUpCloseBtn>();
		}

		static GameObject Popup(string name, GameObject parent, string text)
		{
			// Names follow the given name: AddCoin yields AddCoinPopup, AddCoinText and
			// AddCoinClose. The popup starts hidden.
			GameObject popup = Make(name + "Popup", parent);
			Text(name + "Text", popup, text);
			Button(name + "Close", popup, typeof(PopUpCloseBtn));
			popup.SetActive(false);
			return popup;
		}

		/// <summary>A yes/cancel dialog; whoever shows it sets what each button's tween calls when it ends.</summary>
		static UIYesCancel YesCancel(string name, GameObject parent)
		{
			UIYesCancel dialog = Add<UIYesCancel>(name + "Popup", parent);
			dialog.uiLabel_YesCancel_desc = Add<UILabel>(name + "Text", dialog.gameObject);
			GameObject yes = Button(name + "Yes", dialog.gameObject), cancel = Button(name + "Cancel", dialog.gameObject);
			// Each button gets a 0.1 second scale tween that its own button tween plays; the
			// receivers stay null here.
			Tween<TweenScale>(yes, 0.1f, null, null);
			Tween<TweenScale>(cancel, 0.1f, null, null);
			dialog.yesButton = ButtonTween(yes, yes, null, null);
			dialog.cancelButton = ButtonTween(cancel, cancel, null, null);
			dialog.uiLabel_Yes = Add<UILabel>(name + "YesLabel", yes);
			dialog.uiLabel_No = Add<UILabel>(name + "CancelLabel", cancel);
			dialog.gameObject.SetActive(false);
			return dialog;
		}
	}
}
