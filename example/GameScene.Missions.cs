/*
 * Builds the menus around a run: settings with its linked privacy and Google Play views, the
 * mission toast, list and report, the challenge results, the friends' ranking and share screen,
 * the theme map, and a debug area that ends up switched off. BuildMissionsSocialPart fetches the
 * GameController once and passes it to its builders in a fixed order. Most views get ScaleInOut,
 * which needs the view's UIViewComponent and gives the view one TweenScale for both showing and
 * hiding; the share screen and the theme map then hang callbacks on their tweens by method name.
 * Several controllers are made under UI rather than under the views they fill.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>The game scene's missions and social part: settings, missions and their report, Google Play, the friends'
/// ranking, challenges, the map between themes and the developer tools.</summary>
public static partial class Scenes
{
	static partial void BuildMissionsSocialPart()
	{
		GameController gc = GameControllerObject;
		BuildSettings(gc);
		BuildMissionScreens(gc);
		BuildChallenges(gc);
		BuildSocial(gc);
		BuildThemeMap();
		BuildDevTools(gc);
	}

	static UILabel Text(string name, GameObject parent, string text)
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>A label that shows the text of its key in the current language.</summary>
	static UILabel Localized(string name, GameObject parent, string key)
	{
		// The key is used as given, and the callers here pass English text such as Login Facebook
		// as the key.
		UILabel l = Add<UILabel>(name, parent);
		l.gameObject.AddComponent<UILocalizeWithFont>().key = key;
		return l;
	}

	/// <summary>The view scales in when shown and back out when hidden: one tween, played forward and in reverse.</summary>
	static void ScaleInOut(GameObject view)
	{
		// From (0.01, 0.01, 1) shrinks x and y to 1% while z stays 1; the tween starts disabled,
		// so it runs only when the view's on or off list plays it.
		TweenScale t = view.AddComponent<TweenScale>();
		t.from = new Vector3(0.01f, 0.01f, 1f);
		t.duration = 0.25f;
		t.enabled = false;
		// The view must already have a UIViewComponent; otherwise GetComponent gives null and the
		// assignments below throw.
		UIViewComponent v = view.GetComponent<UIViewComponent>();
		// The same tween serves both lists, forward to show and reversed to hide, so changing its
		// from or duration changes both.
		v.onTweens = new[] { new TweenPlayer { tween = t } };
		v.offTweens = new[] { new TweenPlayer { tween = t, reverse = true } };
	}

	/// <summary>A mission entry: name, description and the done / not done marks.</summary>
	static GameObject MissionEntry(string name, GameObject parent, bool report)
	{
		// The BoxCollider lets the entry receive touches, and UIDragCamera passes drags on it to a
		// draggable camera, so a list of entries scrolls when any entry is dragged.
		GameObject go = Make(name, parent, typeof(BoxCollider), typeof(UIDragCamera));
		Mission m = go.AddComponent<Mission>();
		// report is false for entries of the mission list and true for entries of the mission
		// report.
		m.reportButton = report;
		m.missionName = Add<UILabel>("Name", go);
		m.missionInfo = Add<UILabel>("Info", go);
		m.spriteDone = Add<UISprite>("Done", go);
		m.spriteNotDone = Add<UISprite>("NotDone", go);
		return go;
	}

	/// <summary>Settings: music, sound and control sliders, support, more games, rate, Facebook login, privacy and the
	/// Google Play buttons.</summary>
	static void BuildSettings(GameController gc)
	{
		GameObject settings = View("Settings", UIViewType.Options);
		ScaleInOut(settings);
		// Each slider gets a BoxCollider so it can be touched, and its settings component is given
		// the slider on the same object.
		GameObject music = Make("MusicVolume", settings, typeof(UISlider), typeof(BoxCollider));
		GameSettings_MusicVolume musicVolume = music.AddComponent<GameSettings_MusicVolume>();
		musicVolume.slider = music.GetComponent<UISlider>();
		// Music volume works on the GameController's AudioSource; the sound and sensitivity
		// components get only their slider.
		musicVolume.musicPlayer = gc.audio;
		GameObject sound = Make("SoundVolume", settings, typeof(UISlider), typeof(BoxCollider));
		sound.AddComponent<GameSettings_SoundVolume>().slider = sound.GetComponent<UISlider>();
		GameObject sensitivity = Make("Sensitivity", settings, typeof(UISlider), typeof(BoxCollider));
		sensitivity.AddComponent<GameSettings_Sensitivity>().slider = sensitivity.GetComponent<UISlider>();

		// Each pair holds a button type and its label key; the button object is named after the
		// type, for example RateUs.
		foreach (var p in new[] { (GameSettingsBtn.GameSettingBtnType.Support, "Customer Support"), (GameSettingsBtn.GameSettingBtnType.MoreGame, "More Games"),
			(GameSettingsBtn.GameSettingBtnType.RateUs, "Rate Us"), (GameSettingsBtn.GameSettingBtnType.LoginFb, "Login Facebook") })
		{
			GameSettingsBtn b = Button(p.Item1.ToString(), settings, typeof(GameSettingsBtn)).GetComponent<GameSettingsBtn>();
			b.gameSettingBtnType = p.Item1;
			b.uiLabel_BtnWording = Localized("Wording", b.gameObject, p.Item2);
		}
		GuiButton(GuiEvents.GuiEventType.Facebook, settings);
		GuiButton(GuiEvents.GuiEventType.MainMenu, settings);

		// The privacy and Google Play views are registered under their own view type and also
		// under Options.
		GameObject privacy = View("PrivacyPolicy", UIViewType.Privacy, UIViewType.Options);
		ScaleInOut(privacy);
		gc.privacyPolicyLabel = Add<UILabel>("PrivacyPolicyLabel", privacy);
		GuiButton(GuiEvents.GuiEventType.Privacy, privacy);

		GameObject play = View("GooglePlay", UIViewType.Leaderboard, UIViewType.Options);
		ScaleInOut(play);
		foreach (GoogleGameBtnType type in new[] { GoogleGameBtnType.Login, GoogleGameBtnType.LeaderBoard, GoogleGameBtnType.Achievement })
			Button("GooglePlay" + type, play, typeof(GoogleGameBtn)).GetComponent<GoogleGameBtn>().googleGameBtnType = type;
		Button("AllLeaderboards", play, typeof(LeaderboardBtn));

		// Adds one UIFont prefab per language, English and Korean, on an object under UI;
		// supporting another language means adding an entry to this array.
		LocalizedFontSettings fonts = Add<LocalizedFontSettings>("LocalizedFonts", UI);
		foreach (string language in new[] { "English", "Korean" })
			fonts.fonts.Add(new UILocalizedFont { language = language, font = Prefab("Font_" + language, typeof(UIFont)).GetComponent<UIFont>() });
	}

	/// <summary>The mission toast of a run, the mission list and the report after a run with missions done.</summary>
	static void BuildMissionScreens(GameController gc)
	{
		GameObject toast = View("MissionToast", UIViewType.InGame);
		GameObject unlocked = Make("MissionUnlocked", toast);
		// The toast sits at x -300, y 111 inside the in-game view, and gc.missionButton points at
		// it.
		unlocked.transform.localPosition = new Vector3(-300f, 111f, 0f);
		IngameMissionBtn toastBtn = unlocked.AddComponent<IngameMissionBtn>();
		toastBtn.missionName = Add<UILabel>("UnlockedName", unlocked);
		toastBtn.missionInfo = Add<UILabel>("UnlockedInfo", unlocked);
		toastBtn.spriteDone = Add<UISprite>("Done", unlocked);
		toastBtn.spriteNotDone = Add<UISprite>("NotDone", unlocked);
		gc.missionButton = unlocked;

		GameObject list = View("MissionList", UIViewType.Mission);
		ScaleInOut(list);
		MissionsViewController missions = Add<MissionsViewController>("Missions", list);
		// The list's entry prefab is a MissionEntry made with no parent and report set to false.
		missions.go_MissionBtn = Host.MakePrefab(MissionEntry("MissionButton", null, false));
		missions.scrollPageTrans = Make("MissionPage", missions.gameObject).transform;
		missions.uiDragCam = Add<UIDraggableCamera>("MissionCamera", missions.gameObject);
		GuiButton(GuiEvents.GuiEventType.MainMenu, list);

		GameObject report = View("MissionReport", UIViewType.MissionReport);
		ScaleInOut(report);
		PostMortem postMortem = Add<PostMortem>("DoneThisRun", report);
		postMortem.multiplier = Localized("MultiplierTitle", postMortem.gameObject, "Multiplier:");
		// nextMission is an entry built in place under the post-mortem, while go_MissionBtn is a
		// separate prefab made from another parentless entry; both have report set to true.
		postMortem.nextMission = MissionEntry("NextMission", postMortem.gameObject, true).GetComponent<Mission>();
		postMortem.go_MissionBtn = Host.MakePrefab(MissionEntry("MissionDoneButton", null, true));
		postMortem.scrollPageTran = Make("DonePage", postMortem.gameObject).transform;
		postMortem.uiDragCam = Add<UIDraggableCamera>("DoneCamera", postMortem.gameObject);
		postMortem.scrollCam = Add<UICamera>("DoneScrollCamera", postMortem.gameObject);
		PropertyLabel("ReportMultiplier", report, UIPropertyType.string_Multiplier);
		GuiButton(GuiEvents.GuiEventType.Restart, report);
	}

	/// <summary>Turn-based challenges: the title's new and continue buttons, and the round results.</summary>
	static void BuildChallenges(GameController gc)
	{
		// The challenge button opens "new game" (the player selector) and "continue" (the inbox).
		gc.NewGameBtn.name = "NewChallenge";
		// NewGameBtn must already carry a GuiEvents component; its event is switched to Challenge
		// rather than a new component being added.
		gc.NewGameBtn.GetComponent<GuiEvents>().guiEventType = GuiEvents.GuiEventType.Challenge;
		gc.NewGameBtn.AddComponent<ChallengePlayBtn>();
		// The continue button reuses the label held by gc.challengbtn.
		gc.ContinueBtn.AddComponent<ContinueBtn>().ContinueButtonLabel = gc.challengbtn.ContinueButtonLabel;

		GameObject view = View("ChallengeResults", UIViewType.Challenge);
		ScaleInOut(view);
		// The result panel component sits under UI and reaches its view through ui_challenge.
		ChallengeResultPanel results = Add<ChallengeResultPanel>("ChallengeResultPanel", UI);
		results.ui_challenge = view;
		results.panel = Make("ResultPanel", view);
		results.panelCaptionLabel = Add<UILabel>("ChallengeCaption", results.panel);
		results.playerLabel1 = Add<UILabel>("Player1", results.panel);
		results.playerLabel2 = Add<UILabel>("Player2", results.panel);
		// Six turn rows, Turn1 to Turn6; roundScores[i] holds Turn(i + 1), and each row has one
		// Score label.
		results.roundScores = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject turn = Make("Turn" + (i + 1), results.panel);
			Add<UILabel>("Score", turn);
			results.roundScores[i] = turn.transform;
		}
		GameObject next = Button("ChallengeNext", results.panel, typeof(TurnBaseNextButton));
		next.GetComponent<TurnBaseNextButton>().challengePanel = results;
		Add<UILabel>("Label", next);
		// Both sprites are 64 by 64, with an inner rect at (8, 8) of size 48, which leaves an
		// 8-pixel border on every side (8 + 48 + 8 = 64).
		UIAtlas atlas = Prefab("ChallengeAtlas", typeof(UIAtlas)).GetComponent<UIAtlas>();
		foreach (string sprite in new[] { "ChallenceModeEnd_PlayIcon", "ChallenceModeEnd_QuitIcon" })
			atlas.spriteList.Add(new UIAtlas.Sprite { name = sprite, outer = new Rect(0, 0, 64, 64), inner = new Rect(8, 8, 48, 48) });
		Add<UISprite>("Next", next).atlas = atlas;
		results.nextButton = next.transform;
		// The MainMenu button of the results view also carries a ChallengeHomeBtn.
		GuiButton(GuiEvents.GuiEventType.MainMenu, view).gameObject.AddComponent<ChallengeHomeBtn>();
	}

	/// <summary>The friends' ranking, the share buttons and the run record of the game-over screen.</summary>
	static void BuildSocial(GameController gc)
	{
		GameObject friends = View("FriendsRanking", UIViewType.Facebook);
		ScaleInOut(friends);
		FacebookRankingController ranking = Add<FacebookRankingController>("FacebookRanking", UI);
		ranking.facebookLoginBtn = Button("FacebookLogin", friends, typeof(FacebookBtn));
		Localized("LoginLabel", ranking.facebookLoginBtn, "Login Facebook");
		ranking.facebookBtnGenTran = Make("FriendRows", friends).transform;
		ranking.uiDragCam = Add<UIDraggableCamera>("FriendsCamera", friends);
		ranking.userMaterial = new Material { name = "FriendPicture" };
		ranking.uiLabel_Loading = Localized("Loading", friends, "Loading");
		// The Loading label pulses between full and 30% alpha in ping-pong; the tween starts
		// disabled.
		ranking.tc_Loading = ranking.uiLabel_Loading.gameObject.AddComponent<TweenColor>();
		ranking.tc_Loading.from = new Color(1, 1, 1, 1);
		ranking.tc_Loading.to = new Color(1, 1, 1, 0.3f);
		ranking.tc_Loading.style = UITweener.Style.PingPong;
		ranking.tc_Loading.enabled = false;
		// Rows are made with no parent and turned into the prefab; UIDragCamera on each row lets a
		// drag scroll the friends list.
		GameObject row = Make("FriendRow", null, typeof(UIDragCamera));
		FacebookBtnInfo info = row.AddComponent<FacebookBtnInfo>();
		info.uiLabel_Rank = Add<UILabel>("Rank", row);
		info.uiLabel_UserName = Add<UILabel>("UserName", row);
		info.uiLabel_Score = Add<UILabel>("Score", row);
		info.uiTexture_UserPic = Add<UITexture>("UserPicture", row);
		info.uiss_BackGround = Add<UISlicedSprite>("Background", row);
		ranking.go_FacebookBtn = Host.MakePrefab(row);
		GuiButton(GuiEvents.GuiEventType.MainMenu, friends);

		GameObject share = View("ShareRun", UIViewType.GameOver);
		ScaleInOut(share);
		SocialController social = Add<SocialController>("SocialController", UI);
		social.IOSGroup = Make("ShareButtons", share);
		social.twitterButton = Button("Twitter", social.IOSGroup, typeof(SocialBtn));
		social.weiboButton = Button("Weibo", social.IOSGroup, typeof(SocialBtn));
		// Only the Weibo button has its socialType set here.
		social.weiboButton.GetComponent<SocialBtn>().socialType = SocialBtn.SocialType.Weibo;
		social._logo = new Texture2D(2, 2) { name = "Logo" };
		RecordController record = Add<RecordController>("RunRecord", UI);
		// The upload button starts inactive with its TweenScale disabled.
		record.uploadButton = Button("UploadRun", share, typeof(TweenScale));
		record.uploadButton.GetComponent<TweenScale>().enabled = false;
		record.uploadButton.SetActive(false);
		// This is the TweenScale that ScaleInOut added to the share view, so ScaleInOut must run
		// on it first; when the tween finishes it sends gameOverTweeningFinish to the record
		// object.
		TweenScale shown = share.GetComponent<TweenScale>();
		shown.eventReceiver = record.gameObject;
		shown.callWhenFinished = "gameOverTweeningFinish";

		// Analytics of the game-over and title buttons.
		foreach (var p in new[] { ("GameOverScreen/Restart", FlurryBtn.FlurryType.RestartFromGame), ("GameOverScreen/BackMenuFromGameOver", FlurryBtn.FlurryType.MainMenuFromGame),
			("Title/CharacterStore", FlurryBtn.FlurryType.EnterCharacterStoreFromMainMenu) })
		{
			// Paths are relative to UI; if a path finds nothing it is skipped, and that button
			// gets no analytics.
			Transform button = UI.transform.Find(p.Item1);
			if (button != null) button.gameObject.AddComponent<FlurryBtn>().flurryType = p.Item2;
		}
	}

	/// <summary>The map between themes: a marker and a dotted line a theme, the theme's name, the distance to the next
	/// and the coins of the last stage. It scales in, then slides out; its tweens call the controller by name.</summary>
	static void BuildThemeMap()
	{
		GameObject view = View("ThemeMap", UIViewType.ChangeTheme);
		ChangeThemeViewController map = Add<ChangeThemeViewController>("ThemeMapController", UI);
		map.uiView = view.GetComponent<UIViewComponent>();
		map.mapObject = Make("Map", view);
		map.uiLabel_ThemeName = Add<UILabel>("ThemeName", map.mapObject);
		map.uiLabel_DistanceToNext = Add<UILabel>("DistanceToNext", map.mapObject);
		map.uiLabel_StageGetCoins = Add<UILabel>("StageCoins", map.mapObject);
		// Two markers and two dotted lines, matching the two themes built in BuildRoad;
		// themeMarker[t] and themeDoterLine[t] belong to theme t.
		for (int t = 0; t < 2; t++)
		{
			UISlicedSprite marker = Add<UISlicedSprite>("Marker" + t, map.mapObject);
			TweenScale pulse = marker.gameObject.AddComponent<TweenScale>();
			// The marker pulses between 26 and 32 in x and y, while z stays at 26.
			pulse.from = new Vector3(26f, 26f, 26f);
			pulse.to = new Vector3(32f, 32f, 26f);
			pulse.style = UITweener.Style.PingPong;
			TweenColor glow = marker.gameObject.AddComponent<TweenColor>();
			glow.to = new Color(1f, 1f, 0.5f);
			glow.style = UITweener.Style.PingPong;
			map.themeMarker.Add(marker);
			var line = new ChangeThemeViewController.doterLinePackage { doterLine = new List<GameObject>() };
			// Three dots per theme, named Dot plus the theme number plus the dot number; for
			// example, theme 1 gets Dot10 to Dot12.
			for (int d = 0; d < 3; d++) line.doterLine.Add(Make("Dot" + t + d, map.mapObject, typeof(UISprite)));
			map.themeDoterLine.Add(line);
		}

		TweenScale scaleIn = view.AddComponent<TweenScale>();
		scaleIn.from = new Vector3(0.01f, 0.01f, 1f);
		scaleIn.duration = 0.4f;
		TweenTransform slideOut = view.AddComponent<TweenTransform>();
		slideOut.to = Make("ThemeMapOut", UI).transform;
		// The slide target is an object under UI placed 800 units up.
		slideOut.to.localPosition = new Vector3(0f, 800f, 0f);
		slideOut.duration = 0.4f;
		// The map shrinks first: the slide that ends last resets every tween of the view (endAnimationsEnd).
		TweenScale mapOut = map.mapObject.AddComponent<TweenScale>();
		mapOut.to = new Vector3(0.01f, 0.01f, 1f);
		// At 0.3 seconds against the slide's 0.4, mapOut ends 0.1 seconds before the slide when
		// both start together as off tweens.
		mapOut.duration = 0.3f;
		// The cast makes the array's element type (UITweener, string), so the TweenTransform and
		// the second TweenScale fit into it; each tween starts disabled and, when it finishes,
		// calls its method on the controller's object.
		foreach (var p in new[] { (scaleIn as UITweener, "startAnimationsEnd"), (slideOut, "endAnimationsEnd"), (mapOut, "onMapTweeningFinished") })
		{
			p.Item1.enabled = false;
			p.Item1.eventReceiver = map.gameObject;
			p.Item1.callWhenFinished = p.Item2;
		}
		map.uiView.onTweens = new[] { new TweenPlayer { tween = scaleIn } };
		// Showing plays only the scale-in; hiding plays the slide and the map shrink together.
		map.uiView.offTweens = new[] { new TweenPlayer { tween = slideOut }, new TweenPlayer { tween = mapOut } };
	}

	/// <summary>The developer tools: the hidden button that opens the log console when held, and a debug panel the
	/// build keeps switched off (FPS, screen capture, debug grants, the JSON parser check, the GUI demo).</summary>
	static void BuildDevTools(GameController gc)
	{
		GameObject hidden = Button("HiddenLog", UI);
		// Each trigger gets its own UIButtonMessage on the same button, and both are aimed at the
		// LogController instance's object.
		foreach (var p in new[] { (UIButtonMessage.Trigger.OnPress, "hiddenLogPressTrue"), (UIButtonMessage.Trigger.OnRelease, "hiddenLogPressFalse") })
		{
			UIButtonMessage message = hidden.AddComponent<UIButtonMessage>();
			message.target = LogController.GetInstance().gameObject;
			message.trigger = p.Item1;
			message.functionName = p.Item2;
		}

		GameObject debug = Make("DebugPanel", UI, typeof(FPS), typeof(ScreenCaptureTest), typeof(JsonParserTest), typeof(DemoScript));
		debug.GetComponent<DemoScript>().guiSkin = new GUISkin { name = "Demo" };
		// FindObjectOfType returns null when no DailyBonusController exists, and that null is
		// passed to each debug button unchanged.
		DailyBonusController bonus = Object.FindObjectOfType<DailyBonusController>();
		foreach (dailyBonusDebug.debugdb type in new[] { dailyBonusDebug.debugdb.addDay, dailyBonusDebug.debugdb.resetDay, dailyBonusDebug.debugdb.addCoin, dailyBonusDebug.debugdb.tutorRest })
		{
			// Buttons are named from the enum, for example Debug_addDay, and each gets its action,
			// the bonus controller and the GameController.
			dailyBonusDebug d = Button("Debug_" + type, debug, typeof(dailyBonusDebug)).GetComponent<dailyBonusDebug>();
			d.ddb = type;
			d.dbc = bonus;
			d.gameController = gc;
		}
		// The panel is switched off only after all its components and buttons are set up, so it is
		// complete but inactive.
		debug.SetActive(false);

		// The pool's test scene and NGUI's inventory example, switched off like the debug panel.
		Test_Pool pool = Add<Test_Pool>("PoolTest", UI);
		pool.prefab = Prefab("Rock", typeof(MeshRenderer));
		pool.gameObject.SetActive(false);
		GameObject inventory = Make("InventoryExample", UI);
		InvDatabase items = Add<InvDatabase>("Items", inventory);
		// There are two items, with ids 0 and 1; only the sword has a level range (3 to 5) and a
		// model attachment.
		items.items.Add(new InvBaseItem { id = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5, attachment = Prefab("SwordModel", typeof(MeshRenderer)) });
		items.items.Add(new InvBaseItem { id = 1, name = "Buckler", slot = InvBaseItem.Slot.Shield });
		GameObject hero = Make("Hero", inventory);
		hero.AddComponent<EquipItems>().itemIDs = new[] { 0, 1, 7 };
		UIEquipmentSlot weapon = Button("WeaponSlot", inventory, typeof(UIEquipmentSlot)).GetComponent<UIEquipmentSlot>();
		// The weapon slot's InvEquipment is added to Hero, the same object whose EquipItems lists
		// the ids to equip.
		weapon.equipment = hero.AddComponent<InvEquipment>();
		weapon.slot = InvBaseItem.Slot.Weapon;
		weapon.label = Add<UILabel>("WeaponLabel", weapon.gameObject);
		UIStorageSlot bag = Button("BagSlot", inventory, typeof(UIStorageSlot), typeof(UIItemStorage)).GetComponent<UIStorageSlot>();
		bag.storage = bag.GetComponent<UIItemStorage>();
		bag.label = Add<UILabel>("BagLabel", bag.gameObject);
		Button("EquipRandom", inventory, typeof(EquipRandomItem)).GetComponent<EquipRandomItem>().equipment = Add<InvEquipment>("Other", inventory);
		InvAttachmentPoint hand = Add<InvAttachmentPoint>("Hand", hero);
		hand.slot = InvBaseItem.Slot.Weapon;
		// The hand is placed by world position, not by local position.
		hand.transform.position = new Vector3(1, 2, 3);
		inventory.SetActive(false);
	}
}
