/*
 * Builds the in-run HUD view and hands its widgets to the GameController and InputController that
 * drive them during a run. BuildRunHud makes one InGame view and fills it in order: gear health
 * labels, the best-score label, the combo bar and three stars, the combo bonus label with its
 * tweens, the power-up icons, five flying coins, three item buttons, the four-way gamepad and the
 * road tutorial card. The stars and item buttons are shown or hidden by UIEnable components bound
 * to UIPropertyType flags, so this code only wires them up and keeps no state of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>The run's own HUD pieces: gear health, the best score of the mode, the coin combo bar and stars, the
/// power-up icons, the flying coins and combo bonus, the in-run item buttons, the gamepad and the road tutorial card.</summary>
public static partial class Scenes
{
	static void BuildRunHud(GameController gameController)
	{
		GameObject hud = View("RunHud", UIViewType.InGame);
		PropertyLabel("HealthHelm", hud, UIPropertyType.string_HealthHelm);
		PropertyLabel("HealthShield", hud, UIPropertyType.string_HealthShield);
		PropertyLabel("HealthBoots", hud, UIPropertyType.string_HealthBoots);
		// Unlike the health labels made by PropertyLabel, this label is a TopScoreUIPropertyLabel
		// that also needs the GameController, with string_TopScore as its one property.
		TopScoreUIPropertyLabel best = Make("RunTopScore", hud, typeof(UILabel), typeof(TopScoreUIPropertyLabel)).GetComponent<TopScoreUIPropertyLabel>();
		best.GameController = gameController;
		best.parameters = new List<UIPropertyType> { UIPropertyType.string_TopScore };

		UIPropertySilder combo = Make("ComboBar", hud, typeof(UISlider), typeof(UIPropertySilder)).GetComponent<UIPropertySilder>();
		combo.valueProperty = UIPropertyType.float_CoinsToNextStarSegment;
		combo.divisorProperty = UIPropertyType.float_CoinComboBonusRequirement;
		Shown(Add<UISprite>("StarTop", hud), UIPropertyType.bool_StarTop);
		Shown(Add<UISprite>("StarCentre", hud), UIPropertyType.bool_StarCentre);
		Shown(Add<UISprite>("StarBottom", hud), UIPropertyType.bool_StarBottom);
		gameController.tran_StarUpgrade = Make("StarUpgrade", hud).transform;
		// The combo bonus label carries all its tween components on one object, and the four
		// GameController fields set next point at components of that same object, so replacing the
		// label means updating all five references together.
		gameController.uiLabel_ComboSoreAdd = Make("ComboBonus", hud, typeof(UILabel), typeof(TweenColor), typeof(TweenTransform), typeof(TweenScale), typeof(UIButtonTween)).GetComponent<UILabel>();
		gameController.tc_ComboScoreAdd = gameController.uiLabel_ComboSoreAdd.GetComponent<TweenColor>();
		gameController.tt_ComboScoreAdd = gameController.uiLabel_ComboSoreAdd.GetComponent<TweenTransform>();
		gameController.ts_ComboScoreAdd = gameController.uiLabel_ComboSoreAdd.GetComponent<TweenScale>();
		gameController.uibt_ComboScoreAdd = gameController.uiLabel_ComboSoreAdd.GetComponent<UIButtonTween>();

		gameController.puMagnet = Add<UISprite>("MagnetIcon", hud);
		gameController.puInvis = Add<UISprite>("InvisibleIcon", hud);
		gameController.puBoost = Add<UISprite>("BoostIcon", hud);
		// Each TweenColor is added to its icon's own object, so tc_Magnet, tc_Invis and tc_Boost
		// tween the sprites held in puMagnet, puInvis and puBoost.
		gameController.tc_Magnet = gameController.puMagnet.gameObject.AddComponent<TweenColor>();
		gameController.tc_Invis = gameController.puInvis.gameObject.AddComponent<TweenColor>();
		gameController.tc_Boost = gameController.puBoost.gameObject.AddComponent<TweenColor>();
		// Three parallel lists: index i in each refers to the sprite, colour tween and button
		// tween of FlyingCoin i, so they are filled in one loop and stay the same length; building
		// the HUD again replaces the lists instead of appending to them.
		gameController.flyOffCoins = new List<UISprite>();
		gameController.flyOffCoinsTweenColor = new List<TweenColor>();
		gameController.flyOffCoinsButtonTween = new List<UIButtonTween>();
		for (int i = 0; i < 5; i++)
		{
			GameObject coin = Make("FlyingCoin" + i, hud, typeof(UISprite), typeof(TweenColor), typeof(UIButtonTween));
			gameController.flyOffCoins.Add(coin.GetComponent<UISprite>());
			gameController.flyOffCoinsTweenColor.Add(coin.GetComponent<TweenColor>());
			gameController.flyOffCoinsButtonTween.Add(coin.GetComponent<UIButtonTween>());
		}

		UtilButton(gameController, hud, StoreUtil.UtilityType.Ahead1000, UIPropertyType.bool_Boost1000Button);
		UtilButton(gameController, hud, StoreUtil.UtilityType.Ahead2500, UIPropertyType.bool_Boost2500Button);
		UtilButton(gameController, hud, StoreUtil.UtilityType.Resurrect, UIPropertyType.bool_ResurrectButton);

		// Takes the first InputController in the scene; if there is none, input is null and the
		// next line throws, so the input controller has to exist before the HUD is built.
		InputController input = Object.FindObjectOfType<InputController>();
		input.go_gamePad = Make("GamePad", hud);
		// Buttons are named from the enum, for example PadUp and PadLeft, and each one holds its
		// direction and the controller it reports to.
		foreach (InputBtnType type in new[] { InputBtnType.Up, InputBtnType.Down, InputBtnType.Left, InputBtnType.Right })
		{
			InputBtn button = Button("Pad" + type, input.go_gamePad, typeof(InputBtn)).GetComponent<InputBtn>();
			button.inputController = input;
			button.inputBtnType = type;
		}

		BuildRoadTutor(hud);
	}

	/// <summary>
	/// The UIEnable goes on the widget's GameObject rather than on the widget, so it governs the
	/// whole object; the three stars use it directly and the item buttons use it through
	/// UtilButton.
	/// </summary>
	static void Shown(Component widget, UIPropertyType property)
	{
		widget.gameObject.AddComponent<UIEnable>().property = property;
	}

	/// <summary>An in-run item button, shown while the player has the item and it may be used.</summary>
	static void UtilButton(GameController gameController, GameObject hud, StoreUtil.UtilityType type, UIPropertyType shownBy)
	{
		// The button is named after the utility type, for example Ahead1000, and gets both the
		// GameController and the type it uses.
		UtilButton button = Button(type.ToString(), hud, typeof(UtilButton)).GetComponent<UtilButton>();
		button.gameController = gameController;
		button.utilType = type;
		Shown(button, shownBy);
	}

	/// <summary>The road tutorial card: a step's icon and text with a finger swiping the way to go, and the turn hints.</summary>
	static void BuildRoadTutor(GameObject hud)
	{
		InGameTutorController tutor = Add<InGameTutorController>("RoadTutor", hud);
		tutor.uiLabel_Desc = Make("TutorText", tutor.gameObject, typeof(UILabel), typeof(UILocalizeWithFont)).GetComponent<UILabel>();
		// icons and texts are parallel arrays read by the same index; the loop runs over texts, so
		// icons needs at least as many rows. The turning step has two icons and every other step
		// has one.
		string[][] icons = { new[] { "TutorRun" }, new[] { "TutorJump" }, new[] { "TutorDuck" }, new[] { "TutorTurnLeft", "TutorTurnRight" } };
		string[] texts = { "Swipe to run, jump, duck and turn!", "Swipe up to jump!", "Swipe down to duck!", "Swipe left or right to turn!" };
		var steps = new List<InGameTutorController.InGameTutorData>();
		// The English sentence itself is stored as descriptionKey.
		for (int i = 0; i < texts.Length; i++) steps.Add(new InGameTutorController.InGameTutorData { iconSpriteName = icons[i], descriptionKey = texts[i] });
		tutor.inGameTutorData = steps.ToArray();
		Wire(tutor);
		// Reads uis_Icon, uiss_Bg and uis_fingerPrint, which this method never sets, so this line
		// has to come after Wire(tutor); turning off all four renderers leaves the card built but
		// hidden.
		tutor.uis_Icon.enabled = tutor.uiLabel_Desc.enabled = tutor.uiss_Bg.enabled = tutor.uis_fingerPrint.enabled = false;
	}
}
