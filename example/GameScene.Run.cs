/*
 * Builds the 3D side of a run: a prefab for each character, the road controller with two themes
 * and their tile prefabs, pooled coin sets, bombs, power-ups and the chance box, the title-screen
 * cage and the chaser. Component fields are filled partly by hand and partly by reflection on
 * PlayerController, BombsController and PowerupsController, where a field's name decides the
 * prefab's name. Clip makes empty AnimationClips, and each one is registered with its Animation
 * under its own name with autoplay off. BuildRoad ends by building the cage, and BuildChaser links
 * the chaser to the GameController and then builds the run HUD.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>The run's part of the game scene: the characters, the road with its themes, tiles, coins, bombs, power-ups and
/// chance boxes, and the chaser.</summary>
public static partial class Scenes
{
	/// <summary>
	/// Each call returns a new, empty AnimationClip; if no length is given it is one second.
	/// </summary>
	static AnimationClip Clip(string name, float length = 1f) { return new AnimationClip { name = name, length = length }; }

	/// <summary>A character prefab: the runner with its animations, sounds, gear anchors and effects.</summary>
	static GameObject[] BuildCharacters()
	{
		var prefabs = new List<GameObject>();
		// One prefab is made for each name in Characters, and the array comes back in the same
		// order.
		foreach (string character in Characters)
		{
			GameObject go = Make(character, null, typeof(AudioSource), typeof(Animation));
			Make("Body", go, typeof(SkinnedMeshRenderer));
			PlayerController p = go.AddComponent<PlayerController>();
			p.playerCharacter = character;
			p.jumpEnable = p.slideEnable = p.turnEnable = p.tiltEnable = true;
			p.clipsRun = new List<AnimationClip> { Clip("run_0") };
			p.clipsJump = new List<AnimationClip> { Clip("jump_0", 0.8f) };
			p.clipsDuck = new List<AnimationClip> { Clip("duck_0", 0.8f) };
			p.clipsStumble = new List<AnimationClip> { Clip("stumble_0", 0.5f) };
			p.clipsIdle = new List<AnimationClip> { Clip("idle_0") };
			p.clipsActivated = new List<AnimationClip> { Clip("activated_0") };
			p.clipDieGap = Clip("die_gap"); p.clipDieWall = Clip("die_wall"); p.clipDieDuck = Clip("die_duck");
			p.clipDieJump = Clip("die_jump"); p.clipDieBomb = Clip("die_bomb"); p.clipDieMonster = Clip("die_monster");
			p.clipStandby = Clip("standby_0"); p.clipActive = Clip("active_0");
			Animation anim = go.GetComponent<Animation>();
			anim.playAutomatically = false;
			// Every clip goes into the Animation under its own name, plus a boost clip that no
			// field holds; playAutomatically is off, so nothing plays until a clip is picked.
			foreach (AnimationClip c in new[] { p.clipsRun[0], p.clipsJump[0], p.clipsDuck[0], p.clipsStumble[0], p.clipsIdle[0], p.clipsActivated[0],
				p.clipDieGap, p.clipDieWall, p.clipDieDuck, p.clipDieJump, p.clipDieBomb, p.clipDieMonster, p.clipStandby, p.clipActive, Clip("boost") })
				anim.AddClip(c, c.name);
			p.bootsAnimation = new List<Animation> { anim };
			p.matNormal = new Material { name = "normal" };
			p.matInvisible = new Material { name = "invisible" };
			p.effect_boost = Prefab("BoostEffect", typeof(EffectParticle)).GetComponent<EffectParticle>();
			p.effect_magnet = Prefab("MagnetEffect", typeof(EffectParticle)).GetComponent<EffectParticle>();
			p.effect_invisible = Prefab("InvisibleEffect", typeof(EffectParticle)).GetComponent<EffectParticle>();
			// Each name must be a public field of PlayerController; for any other name GetField
			// returns null and SetValue throws. Each field gets a plain prefab named after it.
			foreach (string effect in new[] { "boostingBird", "effect_slide", "effect_crash", "effect_splash", "effect_resurrection", "effect_enableWings", "effect_thruObstacleAtBoost", "effect_pickPowerup" })
				typeof(PlayerController).GetField(effect).SetValue(p, Prefab(effect));
			p.helmetUpgrades = Gear("Helmet");
			p.shieldUpgrades = Gear("Shield");
			p.bootsUpgrades = Gear("Boots");
			Wire(p);
			prefabs.Add(Host.MakePrefab(go));
		}
		return prefabs.ToArray();
	}

	/// <summary>Gear pieces by upgrade level (0 to 3).</summary>
	static List<Transform> Gear(string name)
	{
		var levels = new List<Transform>();
		// Four levels, for example Helmet0 to Helmet3, where the list index is the upgrade level.
		for (int i = 0; i < 4; i++) levels.Add(Prefab(name + i, typeof(MeshRenderer)).transform);
		return levels;
	}

	/// <summary>The road: two themes with a tile for every kind of cell, coins, bombs, power-ups and chance boxes.</summary>
	static void BuildRoad(GameController gameController)
	{
		GameObject roadGo = Make("RoadController", null);
		RoadController road = roadGo.AddComponent<RoadController>();
		road.gameController = gameController;
		road.tutorialEnabled = true;
		road.tileTunnelInterior = Prefab("TunnelInterior", typeof(MeshRenderer));
		road.roadThemes = new List<RoadTheme>();
		string[] names = { "Forest", "Desert" };
		// Theme t gets index t and the music theme_t; Forest (0) gets a green background and
		// Desert (1) a sand one.
		for (int t = 0; t < names.Length; t++)
		{
			RoadTheme theme = Add<RoadTheme>(names[t], roadGo);
			theme.themeIndex = t;
			theme.themeName = names[t];
			theme.BGM = "theme_" + t;
			theme.backGroundColor = t == 0 ? new Color(0.4f, 0.7f, 0.4f) : new Color(0.9f, 0.8f, 0.5f);
			theme.floorMaterial = new Material { name = names[t] + "Floor" };
			theme.t_skybox = new Texture2D(2, 2) { name = names[t] + "Sky" };
			theme.particlesOnCam = Prefab(names[t] + "Particles");
			foreach (RoadCell.cellType type in Enum.GetValues(typeof(RoadCell.cellType)))
			{
				// ERROR gets no tile, and the tunnel interior is the single prefab set on the road
				// above. Every other cell type gets an A and a B prefab named like
				// Forest_<type>_A, so each theme holds two tiles for each remaining type.
				if (type == RoadCell.cellType.ERROR || type == RoadCell.cellType.I_Tile_TunnelInterior) continue;
				foreach (RoadTheme.roadThemeSubSet sub in new[] { RoadTheme.roadThemeSubSet.A, RoadTheme.roadThemeSubSet.B })
					theme.tilePrefabs.Add(new RoadTheme.TilePrefab { type = type, subSet = sub, prefab = Prefab(names[t] + "_" + type + "_" + sub, typeof(MeshRenderer)) });
			}
			theme.archPrefabs.Add(Prefab(names[t] + "Arch", typeof(MeshRenderer)));
			theme.decoPrefabs.Add(Prefab(names[t] + "Tree", typeof(MeshRenderer)));
			theme.decoPrefabs.Add(Prefab(names[t] + "Rock", typeof(MeshRenderer)));
			road.roadThemes.Add(theme);
		}
		gameController.floor = Make("Floor", null, typeof(MeshRenderer));

		CoinsController coins = Add<CoinsController>("CoinsController", null);
		coins.coinSets = new[] { CoinSet("CoinLine", CoinController.CoinValue.One), CoinSet("CoinStar", CoinController.CoinValue.Three) };

		BombsController bombs = Add<BombsController>("BombsController", null);
		// Every public GameObject field of BombsController gets a prefab named after the field;
		// fields of other types are left alone.
		bombs.poolInstanceCount = 4;
		foreach (var f in typeof(BombsController).GetFields())
			if (f.FieldType == typeof(GameObject)) f.SetValue(bombs, Prefab(f.Name, typeof(MeshRenderer)));

		PowerupsController powerups = Add<PowerupsController>("PowerupsController", null);
		foreach (var f in typeof(PowerupsController).GetFields())
			if (f.FieldType == typeof(GameObject))
			{
				GameObject pu = Make(f.Name, null, typeof(MeshRenderer), typeof(AudioSource), typeof(PowerupController));
				// The kind is the field name without its first six characters, the length of
				// prefab: a field named prefabX gives X, parsed as PowerupType.X. Invisibilty maps
				// to Invisible; any other name without a matching member makes Enum.Parse throw,
				// and a name shorter than six characters makes Substring throw.
				string kind = f.Name.Substring("prefab".Length);
				pu.GetComponent<PowerupController>().powerupType = kind == "Invisibilty" ? PowerupsController.PowerupType.Invisible
					: (PowerupsController.PowerupType)Enum.Parse(typeof(PowerupsController.PowerupType), kind);
				f.SetValue(powerups, Host.MakePrefab(pu));
			}

		IncidentController incidents = Add<IncidentController>("IncidentController", null);
		GameObject box = Make("ChanceBox", null, typeof(MeshRenderer), typeof(AudioSource));
		ChanceButton chance = box.AddComponent<ChanceButton>();
		chance.incidentType = IncidentController.IncidentType.Chance;
		chance._renderer = new Renderer[] { box.GetComponent<MeshRenderer>() };
		// Four box materials; the renderer list holds only the box's own MeshRenderer.
		chance.boxMat = new[] { new Material { name = "BoxChance" }, new Material { name = "BoxInvis" }, new Material { name = "BoxUtil" }, new Material { name = "BoxRandom" } };
		incidents.prefabChance = Host.MakePrefab(box);

		// Tilt eases the runner sideways at this rate: a full tilt leans past a bomb or a hole in about a fifth of a second.
		UnityEngine.Object.FindObjectOfType<GlobalSettings>().playerTiltSensitivity = 5f;
		// The cage is built as the last step of the road.
		BuildCage();
	}

	/// <summary>A pooled set of five coins in a line along the cell at the runner's height: the middle coin is worth
	/// the given value, the others one.</summary>
	static GameObject CoinSet(string name, CoinController.CoinValue middle)
	{
		GameObject set = Make(name, null, typeof(CoinSetController));
		var setCoins = new List<CoinController>();
		for (int i = 0; i < 5; i++)
		{
			CoinController coin = Make("Coin" + i, set, typeof(MeshRenderer), typeof(CoinController)).GetComponent<CoinController>();
			// Coins sit at z -2, -1, 0, 1 and 2 for i = 0 to 4, all 0.8 up; index 2, at z 0, is
			// the middle coin.
			coin.transform.localPosition = new Vector3(0, 0.8f, -2f + i);
			coin.coinValue = i == 2 ? middle : CoinController.CoinValue.One;
			coin.shadow = Make("Shadow", coin.gameObject, typeof(MeshRenderer));
			setCoins.Add(coin);
		}
		set.GetComponent<CoinSetController>().coins = setCoins.ToArray();
		return Host.MakePrefab(set);
	}

	/// <summary>The cage the runner waits in on the title screen; it opens as a run starts.</summary>
	static void BuildCage()
	{
		GameObject cage = Make("Cage", null, typeof(AudioSource));
		GameObject model = Make("CageModel", cage, typeof(MeshRenderer), typeof(Animation));
		Animation anim = model.GetComponent<Animation>();
		anim.playAutomatically = false;
		AnimationClip standby = Clip("standby_0");
		// Standby loops, and active_0 runs for 1.5 seconds.
		standby.wrapMode = WrapMode.Loop;
		foreach (AnimationClip c in new[] { standby, Clip("active_0", 1.5f) }) anim.AddClip(c, c.name);
		// The controller sits on the cage object but drives the Animation on its CageModel child.
		cage.AddComponent<CageController>().ani = anim;
	}

	static void BuildChaser(GameController gameController)
	{
		GameObject go = Make("Chaser", null, typeof(AudioSource), typeof(Animation));
		Make("Body", go, typeof(SkinnedMeshRenderer));
		ChaserController chaser = go.AddComponent<ChaserController>();
		chaser.gameController = gameController;
		chaser.clipsRun = new List<AnimationClip> { Clip("chaser_run") };
		chaser.clipsJump = new List<AnimationClip> { Clip("chaser_jump", 0.8f) };
		chaser.clipsDuck = new List<AnimationClip> { Clip("chaser_duck", 0.8f) };
		chaser.clipsEatPlayer = new List<AnimationClip> { Clip("chaser_eat") };
		Animation anim = go.GetComponent<Animation>();
		anim.playAutomatically = false;
		// Besides the four clips held in fields, active_0 and standby_0 are registered only on the
		// Animation.
		foreach (AnimationClip c in new[] { chaser.clipsRun[0], chaser.clipsJump[0], chaser.clipsDuck[0], chaser.clipsEatPlayer[0], Clip("active_0"), Clip("standby_0") })
			anim.AddClip(c, c.name);
		Wire(chaser);
		// The chaser is linked to the GameController before the HUD is built, and building the
		// chaser always builds the HUD, so calling this twice makes two HUDs.
		gameController.chaserController = chaser;
		BuildRunHud(gameController);
	}
}
