/*
 * Builds the core of the game scene in code: the UI root and its camera, the game controller with
 * its characters, the menu and popup controllers, the road, the main camera, and the title and run
 * screens. BuildGame sets the static UI, GameControllerObject and MenuControllerObject as it goes.
 * View, PropertyLabel and the stores part read these fields, so they run only after the fields are
 * set. The parts are called near the end, and the game controller is wired after them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>The game scene's core: cameras, the controllers, the road and its themes, the characters and the main screens.
/// The other screens are added by the parts in the GameScene.*.cs files.</summary>
public static partial class Scenes
{
	/// <summary>The scene being built: the UI root and the singletons the parts link to.</summary>
	public static GameObject UI;
	public static GameController GameControllerObject;
	public static MenuController MenuControllerObject;

	static void BuildGame()
	{
		// Must come first, since View, PropertyLabel and the parts put their objects under it.
		UI = Make("UI Root", null);
		// The stores part finds this camera by its name, UI Camera, and narrows its culling mask.
		Make("UI Camera", UI, typeof(UICamera));

		GameObject game = Make("GameController", null, typeof(AudioSource));
		// The title music goes on the game controller's own AudioSource and loops.
		game.audio.clip = AudioContainer.getMusic("title");
		game.audio.loop = true;
		GameController gameController = game.AddComponent<GameController>();
		GameControllerObject = gameController;
		gameController.isMathsFortuneTeller = true;
		gameController.comboBonusRequirement = new[] { 0, 10, 20, 30 };
		gameController.comboGetBonusScore = new[] { 0, 100, 200, 300 };
		gameController.go_StarUpgradeEff = new[] { Prefab("StarUpgrade1"), Prefab("StarUpgrade2"), Prefab("StarUpgrade3"), Prefab("StarUpgrade4") };
		gameController.p_openingEffect = Prefab("OpeningEffect");
		// Built here, before the stores part pads their gear lists and copies them into the
		// showroom.
		gameController.characters = BuildCharacters();

		MenuController menu = Add<MenuController>("MenuController", null);
		// The message popup holds a label and an OK button and starts hidden. The stores part
		// later finds its OK by the name PopupOK and adds a close behaviour to it.
		menu.ui_POPUP = Make("Popup", UI);
		menu.uiLable_PopUp = Add<UILabel>("PopupText", menu.ui_POPUP);
		Button("PopupOK", menu.ui_POPUP, typeof(PopUpBtn));
		menu.ui_POPUP.SetActive(false);
		Wire(menu);
		MenuControllerObject = menu;
		// Named PopupController under the UI root, which is the name and place the stores part
		// looks it up by.
		Wire(Add<PopupController>("PopupController", UI));
		Add<GlobalSettings>("GlobalSettings", null);
		Add<InputController>("InputController", null);
		MissionsController missions = Make("MissionsController", null, typeof(AudioSource)).AddComponent<MissionsController>();
		missions.gameController = gameController;

		BuildRoad(gameController);
		// The camera comes after the road: OnPrepareRun calls its handlers in the order the objects were made, and the
		// camera's reads the theme index that the road's reset puts back.
		GameObject mainCamera = Make("Main Camera", null, typeof(Camera), typeof(Skybox), typeof(AudioListener));
		// Tagged MainCamera so Camera.main returns it.
		mainCamera.tag = "MainCamera";
		mainCamera.GetComponent<Skybox>().material = new Material { name = "Sky" };
		CameraController cameraController = mainCamera.AddComponent<CameraController>();
		// Follow offsets per camera mode, set as Y and Z pairs: a run keeps 3 up and 6 back, and
		// the character store's upgrade view keeps 1 and 3.
		cameraController.followDistanceY_RUN = 3f; cameraController.followDistanceZ_RUN = 6f;
		cameraController.followDistanceY_START = 2f; cameraController.followDistanceZ_START = 5f;
		cameraController.followDistanceY_TUNNEL = 2f; cameraController.followDistanceZ_TUNNEL = 4f;
		cameraController.followDistanceY_CHAR_STORE = 1.5f; cameraController.followDistanceZ_CHAR_STORE = 4f;
		cameraController.followDistanceY_CHAR_STORE_UPGRADE = 1f; cameraController.followDistanceZ_CHAR_STORE_UPGRADE = 3f;
		cameraController.lookAhead = 2f;
		Wire(cameraController);
		// Set before the stores part, which hands cameracontroller to the character shop.
		gameController.cameracontroller = cameraController;
		gameController.ui_GAME_Camera = mainCamera.GetComponent<Camera>();
		BuildChaser(gameController);
		BuildTitle(gameController);
		BuildRunScreens(gameController);

		// These are partial methods: one with no implementing declaration is removed by the
		// compiler along with its call.
		BuildMathsPart();
		BuildStoresPart();
		BuildMissionsSocialPart();

		// Runs after the parts, which still set game controller fields such as iapBtnAllChar.
		Wire(gameController);
	}

	// The other parts of the scene; each is written in its own file.
	static partial void BuildMathsPart();
	static partial void BuildStoresPart();
	static partial void BuildMissionsSocialPart();

	/// <summary>A screen: shown for the given views by MenuController's view changes.</summary>
	public static GameObject View(string name, params UIViewType[] views)
	{
		// Every view hangs directly under the UI root, and one view can belong to several view
		// types.
		UIViewComponent view = Add<UIViewComponent>(name, UI);
		view.belongsView = new List<UIViewType>(views);
		return view.gameObject;
	}

	/// <summary>A label that shows MenuController properties.</summary>
	public static UILabel PropertyLabel(string name, GameObject parent, UIPropertyType property)
	{
		GameObject go = Make(name, parent, typeof(UILabel), typeof(UIPropertyLabel));
		go.GetComponent<UIPropertyLabel>().parameters = new List<UIPropertyType> { property };
		return go.GetComponent<UILabel>();
	}

	/// <summary>The title screen: the run buttons, the challenge button, scores and the version.</summary>
	static void BuildTitle(GameController gameController)
	{
		GameObject title = View("Title", UIViewType.Title);
		PropertyLabel("TopScore", title, UIPropertyType.string_TopScore);
		PropertyLabel("Multiplier", title, UIPropertyType.string_Multiplier);
		Wire(Add<VersionNum>("Version", title));

		StartBtn start = Button("Start", title, typeof(StartBtn)).GetComponent<StartBtn>();
		start.RunModebuttons = new[] { GuiButton(GuiEvents.GuiEventType.PlayWithSpinMode, title).gameObject,
			GuiButton(GuiEvents.GuiEventType.PlayWithTwirlMode, title).gameObject, GuiButton(GuiEvents.GuiEventType.PlayWithSwingMode, title).gameObject };
		// The three mode buttons start hidden and stay reachable through RunModebuttons.
		foreach (GameObject mode in start.RunModebuttons) mode.SetActive(false);
		Make("PlayLabel", start.gameObject, typeof(UILabel), typeof(UILocalizeWithFont)).GetComponent<UILocalizeWithFont>().key = "Play";

		ChallengeBtn challenge = Button("Challenge", title, typeof(ChallengeBtn)).GetComponent<ChallengeBtn>();
		challenge.Runbutton = start.gameObject;
		challenge.GameCenterbutton = GuiButton(GuiEvents.GuiEventType.ChallengeStart, title).gameObject;
		challenge.Challengebutton = GuiButton(GuiEvents.GuiEventType.ContinueChallenge, title).gameObject;
		challenge.GameCenterbutton.SetActive(false);
		challenge.Challengebutton.SetActive(false);
		// The pulse tween is set disabled at once so it does not play until started.
		challenge.ChallengeButtonTween = Make("Pulse", challenge.gameObject, typeof(TweenScale)).GetComponent<TweenScale>();
		challenge.ChallengeButtonTween.enabled = false;
		challenge.ContinueButtonLabel = Make("ContinueLabel", challenge.Challengebutton, typeof(UILabel), typeof(UILocalizeWithFont)).GetComponent<UILabel>();
		challenge.ContinueButtonLabel.GetComponent<UILocalizeWithFont>().key = "Continue";
		Wire(challenge);
		// Start and challenge refer to each other, and the game controller keeps both, plus the
		// challenge's two hidden buttons.
		start.Challengebutton = challenge.gameObject;
		gameController.startbtn = start;
		gameController.challengbtn = challenge;
		gameController.NewGameBtn = challenge.GameCenterbutton;
		gameController.ContinueBtn = challenge.Challengebutton;

		// One event button for each screen reached straight from the title.
		foreach (GuiEvents.GuiEventType e in new[] { GuiEvents.GuiEventType.Options, GuiEvents.GuiEventType.Store, GuiEvents.GuiEventType.CharacterStore,
			GuiEvents.GuiEventType.Mission, GuiEvents.GuiEventType.IAP, GuiEvents.GuiEventType.LeaderBoard, GuiEvents.GuiEventType.MathsReport })
			GuiButton(e, title);
	}

	/// <summary>The screens of a run: the HUD, pause, the continue offer and game over.</summary>
	static void BuildRunScreens(GameController gameController)
	{
		GameObject hud = View("InGame", UIViewType.InGame);
		PropertyLabel("Score", hud, UIPropertyType.string_Score);
		PropertyLabel("RunCoins", hud, UIPropertyType.string_Coins);
		PropertyLabel("Distance", hud, UIPropertyType.int_Distance);
		PropertyLabel("RunMultiplier", hud, UIPropertyType.string_Multiplier);
		gameController.pauseButton = GuiButton(GuiEvents.GuiEventType.Pause, hud).gameObject;

		GameObject pause = View("Paused", UIViewType.Pause);
		GuiButton(GuiEvents.GuiEventType.Resume, pause);
		GuiButton(GuiEvents.GuiEventType.MainMenu, pause);

		GameObject cont = View("ContinueOffer", UIViewType.Continue);
		PropertyLabel("ContinuePrice", cont, UIPropertyType.string_ContinuePrice);
		PropertyLabel("OwnedCoins", cont, UIPropertyType.string_OwnedCoins);
		GuiButton(GuiEvents.GuiEventType.Continue, cont);
		GuiButton(GuiEvents.GuiEventType.MissionReport, cont);
		// The continue offer's coin purchase button and its price label go to the menu controller.
		MenuControllerObject.iapBtn = Button("ContinueCoins", cont, typeof(IAPBtn)).GetComponent<IAPBtn>();
		MenuControllerObject.iapBtn.priceLabel = Add<UILabel>("ContinueCoinsPrice", MenuControllerObject.iapBtn.gameObject);

		GameObject over = View("GameOverScreen", UIViewType.GameOver);
		// The game controller keeps the death reason label and picture to fill in at game over.
		gameController.gameoverDeathReason = Add<UILabel>("DeathReason", over);
		gameController.gameOverDeathPic = Add<UISprite>("DeathPicture", over);
		PropertyLabel("FinalScore", over, UIPropertyType.string_Score);
		GuiButton(GuiEvents.GuiEventType.Restart, over);
		GuiButton(GuiEvents.GuiEventType.RestartImmediately, over);
		GuiButton(GuiEvents.GuiEventType.BackMenuFromGameOver, over);
	}
}
