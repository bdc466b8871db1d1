/*
 * Drives whole runs through the game's own UI with scripted commands such as tap, wait, swipe and
 * key, then advances the host clock one thirtieth of a second at a time while a scripted player
 * steers from the cells ahead. StartRun gets a run going, and Play loops frames, calling Steer on
 * each. Steer relies on TurnsLeft, Lean and LeanUntil to choose a tilt and a key press. ToTitle
 * leaves a run, and Overlaps checks the laid road. The static reachForPickups flag is shared by
 * every helper and is reset for each test, because xUnit builds a fresh instance of the class per
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A run: started from the title, played by reading the cells ahead as a player does.</summary>
public class RunTests : GameTest
{
	/// <summary>
	/// Some tests switch the static flag off partway through, so each test must set it back here or
	/// the setting would leak into the next test.
	/// </summary>
	public RunTests()
	{
		reachForPickups = true;
	}

	/// <summary>Whether the player jumps for the power-ups and chance boxes on the road.</summary>
	static bool reachForPickups;

	/// <summary>
	/// These three are looked up again on every access rather than held in a field, so code that
	/// runs after a scene reload reads whatever the accessors return at that moment.
	/// </summary>
	static GameController Game { get { return GameController.GetInstance(); } }
	static RoadController Road { get { return RoadController.GetInstance(); } }
	static GameController.gameState State { get { return GameController.GetCurrentGameState(); } }

	/// <summary>The title, then a run in Spin mode with what the player owns set first; returns once the runner is off.</summary>
	static PlayerController StartRun(int seed, Action owned = null)
	{
		StartGame();
		FinishRoadStartup();
		// The owned items are set after road startup but before the popup is dismissed, so the run
		// that follows starts with them.
		if (owned != null) owned();
		Do("tap PopupOK");
		Do("tap Start");
		// The seed is set just before the mode is picked so that the road laid for the run follows
		// from it. Tests that count on a given seed's layout, such as "the first power-up is a
		// boost", depend on this.
		UnityEngine.Random.seed = seed;
		Do("tap PlayWithSpinMode");
		Do("wait 1");
		// The cage opening takes about a second, so by now the runner must be running.
		Assert.Equal(GameController.gameState.playing, State);
		return Game.playerController;
	}

	/// <summary>Plays frame by frame, steering, until the condition holds (or the time is up, which fails). A quiz or
	/// chance box met on the way is waved off with the back key.</summary>
	static void Play(PlayerController p, float seconds, Func<bool> until)
	{
		// The condition is checked before each frame, so a condition already true costs no frames.
		// With 60 seconds, at most 1800 frames of 1/30 s pass before the assertion below fails.
		for (float t = 0; !until(); t += 1f / 30f)
		{
			// The failure message names the runner's action and cell type, to show where the
			// scripted player got stuck.
			Assert.True(t < seconds, "not reached in " + seconds + " s; runner " + p.currentAction + " on " + p.currentCell.type);
			// Quiz and chance popups stop the run, so they are dismissed before steering or the
			// loop would stall until the time runs out.
			if (State == GameController.gameState.incident) Do("key Escape");
			Steer(p);
			Host.Step(1f / 30f);
		}
	}

	/// <summary>What a player does from the cells ahead: turns where the road turns, leans onto the half of the road
	/// left standing or past a bomb, jumps obstacles, gaps, power-ups and chance boxes (and a hole on the side it
	/// cannot lean to in time), ducks under bars.</summary>
	static void Steer(PlayerController p)
	{
		// Outside the playing state, or before the runner has a cell, no input is given at all.
		if (State != GameController.gameState.playing || p.currentCell == null) return;
		// next is the cell the runner will enter along the direction it has already chosen, so the
		// lookahead follows a pending turn.
		RoadCell c = p.currentCell, next = c.getNext(p.pendingDirection);
		float t = p.cellProgress;
		// The current cell's lean holds until its LeanUntil fraction, and after that the next
		// cell's lean is used. For example, on I_Tile_Half_Front_L at progress 0.4 the lean is -1;
		// at 0.6 it comes from next, or is 0 if there is no next cell.
		float lean = t < LeanUntil(c) ? Lean(c) : next != null ? Lean(next) : 0f;
		// Tilt is lean × 0.15. For a bomb (lean 2) the runner keeps to whichever side it already
		// tilts toward: negative tilt gives -0.15, otherwise 0.15.
		Host.SetAcceleration(new Vector3((lean == 2f ? (p.tilt < 0f ? -1f : 1f) : lean) * 0.15f, 0f, 0f));
		// In the first half of a cell whose turns do not include the pending direction, a turn key
		// is pressed. That frame then does nothing else, so a turn is never mixed with a jump.
		if (t < 0.5f && !c.isValidTurnDirection(p.pendingDirection))
		{
			// TurnsLeft compares the road's heading at a quarter and three quarters of the cell to
			// pick the side.
			Host.PressKey(TurnsLeft(c, p) ? KeyCode.LeftArrow : KeyCode.RightArrow);
			return;
		}
		// A hazard is the current cell during its first 30%, the next cell from 80% on, and
		// nothing in between. This keeps a jump from landing in the middle of the obstacle.
		RoadCell hazard = t < 0.3f ? c : t >= 0.8f ? next : null;
		// Keys pressed while jumping or sliding would be wasted, so presses happen only from
		// running.
		if (hazard == null || p.currentAction != PlayerController.playerAction.running) return;
		// JumpDuck cells are ducked, never jumped. A half tile ahead is jumped when the tilt is
		// more than 0.3 from its target of lean × 0.4. For example, next is Half_L (target -0.4)
		// and tilt is 0.1: the gap is 0.5, so the runner jumps instead of leaning. Pick-ups are
		// reached for only on cells without a bomb.
		if (hazard.type == RoadCell.cellType.I_Tile_Duck || hazard.type == RoadCell.cellType.I_Tile_JumpDuck) Host.PressKey(KeyCode.DownArrow);
		else if (hazard.type == RoadCell.cellType.I_Tile_Jump || hazard.type == RoadCell.cellType.I_Tile_Broken
			|| (hazard == next && Mathf.Abs(Lean(next)) == 1f && Mathf.Abs(Lean(next) * 0.4f - p.tilt) > 0.3f)
			|| (reachForPickups && hazard.bombObject == null && (hazard.powerupType != PowerupsController.PowerupType.NONE || hazard.incidentType == IncidentController.IncidentType.Chance)))
			Host.PressKey(KeyCode.UpArrow);
	}

	static bool TurnsLeft(RoadCell c, PlayerController p)
	{
		// The direction at 0.25 is taken as the way in and the direction at 0.75 as the way out.
		RoadCell.cellDirection entry = c.getCellProgressDirection(0.25f, p.currentDirection, p.pendingDirection);
		RoadCell.cellDirection exit = c.getCellProgressDirection(0.75f, p.currentDirection, p.pendingDirection);
		// Adding 4 keeps the left operand non-negative, because C#'s % keeps the sign. A result of
		// 3 is a step of -1, matching the left = heading + 3 used later. For example, entry 1 and
		// exit 0 give (0 - 1 + 4) % 4 = 3, which is left.
		return ((int)exit - (int)entry + 4) % 4 == 3;
	}

	/// <summary>-1 lean left, 1 right, 2 either way (a bomb), 0 none.</summary>
	static float Lean(RoadCell cell)
	{
		// The decision rests on the enum's name, so every I_Tile_Half variant counts. A half tile
		// never reports its bomb.
		string type = cell.type.ToString();
		// Any half-tile name not ending in _L counts as right.
		if (type.StartsWith("I_Tile_Half")) return type.EndsWith("_L") ? -1f : 1f;
		return cell.bombObject != null ? 2f : 0f;
	}

	/// <summary>
	/// This returns the fraction of a cell up to which its own lean still applies before Steer
	/// looks to the next cell.
	/// </summary>
	static float LeanUntil(RoadCell cell)
	{
		string type = cell.type.ToString();
		// Front tiles lean only through their first half (0.5). Rear and Both tiles lean through
		// the whole cell (1). Other half tiles use 0.75, a bomb cell 0.55, and a plain cell 0,
		// which means look ahead at once. Front is checked first.
		return type.Contains("Front") ? 0.5f : type.Contains("Rear") || type.Contains("Both") ? 1f : type.StartsWith("I_Tile_Half") ? 0.75f
			: cell.bombObject != null ? 0.55f : 0f;
	}

	/// <summary>Back to the title from a run, as the player does: the quiz or chance box waved off, pause, main menu.</summary>
	static void ToTitle()
	{
		// A popup would cover the pause button, so it is dismissed first.
		if (State == GameController.gameState.incident) Do("key Escape");
		Do("tap Pause");
		Do("tap MainMenu");
		Assert.Equal(GameController.gameState.startMenu, State);
	}

	static void Overlaps(string when)
	{
		// Only cells marked in use count; cells waiting in the pool may share a spot.
		var used = Road.roadCells.Where(c => c.inUse).ToList();
		// Positions are compared with Vector3 equality, so two in-use cells count as overlapping
		// only when their positions match exactly.
		Assert.True(used.Select(c => c.position).Distinct().Count() == used.Count, "two road cells on one spot " + when);
	}

	// ---- tests ----

	[Fact]
	public void RunStartsInTheChosenCameraModeOrARandomOne()
	{
		StartGame();
		FinishRoadStartup();
		Do("tap PopupOK");
		Do("tap Start");
		// Once Start is tapped, it gives way to the three mode buttons.
		Assert.False(Shown("Start"));
		Assert.True(Shown("PlayWithSpinMode") && Shown("PlayWithTwirlMode") && Shown("PlayWithSwingMode"));
		// The cage idles on standby_0 until a mode is chosen.
		Assert.True(GameObject.Find("CageModel").GetComponent<Animation>().IsPlaying("standby_0"));
		Do("tap PlayWithTwirlMode");
		Assert.Equal(GameController.gameState.opening, State);
		Assert.True(GameObject.Find("CageModel").GetComponent<Animation>().IsPlaying("active_0"), "the cage opens");
		Do("wait 1");
		Assert.Equal(GameController.gameState.playing, State);
		Assert.Equal(CameraController.RunningCameraMode.SelfRotation, Game.cameracontroller.runningCameraMode);
		Assert.Same(Game.playerController.transform, Game.cameracontroller.targetTransform);
		Do("wait 2");
		// After 2 s the camera must be within 12 units of the runner.
		Assert.True(Vector3.Distance(Camera.main.transform.position, Game.playerController.transform.position) < 12f, "the camera follows the runner");

		ToTitle();
		Do("tap Start");
		Do("tap PlayWithSwingMode");
		Do("wait 1");
		Assert.Equal(CameraController.RunningCameraMode.Swing, Game.cameracontroller.runningCameraMode);

		// A challenge round starts its run through TapToStart, in a mode other than the last one.
		ToTitle();
		// TapToStart is called directly instead of through a button, and given a little more time
		// (1.2 s) before the check.
		Game.TapToStart();
		Do("wait 1.2");
		Assert.Equal(GameController.gameState.playing, State);
		Assert.Contains(Game.cameracontroller.runningCameraMode, new[] { CameraController.RunningCameraMode.SelfRotation, CameraController.RunningCameraMode.ReleaseMode });
	}

	[Fact]
	public void RunnerJumpsDucksLeansAndTurnsBySwipeKeyAndButton()
	{
		// Seed 3 gives a road whose first corner is reached within the time allowed below.
		PlayerController p = StartRun(3);
		// "tilt 0.15" holds a right tilt for the whole second, after which the runner's x must be
		// past 0.3.
		Do("tilt 0.15");
		Do("wait 1");
		Assert.True(p.transform.position.x > 0.3f, "a tilt to the right leans the runner right of the road's middle");
		Do("tilt 0");
		Do("swipe up");
		Assert.Equal(PlayerController.playerAction.jumping, p.currentAction);
		Assert.True(p.transform.position.y > 1f);
		Do("wait 1");
		Do("key DownArrow");
		Assert.Equal(PlayerController.playerAction.sliding, p.currentAction);

		// With button controls the gamepad shows and its buttons steer; swipes are ignored.
		GameCharSceneInfo info = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo();
		Assert.False(Shown("GamePad"));
		// The setting is changed on the live scene-info object, and the pause and resume below is
		// what brings the gamepad up.
		info.gameControlType = GameControlType.Button;
		Do("tap Pause");
		Do("tap Resume");
		Assert.True(Shown("GamePad"));
		Do("wait 1");
		Do("swipe up");
		// Under button controls the swipe must leave the runner not jumping; only the pad's press
		// and release make it jump.
		Assert.NotEqual(PlayerController.playerAction.jumping, p.currentAction);
		Do("press PadUp");
		Do("release PadUp");
		Assert.Equal(PlayerController.playerAction.jumping, p.currentAction);
		// Control goes back to swipes so the corner below can be taken by swiping.
		info.gameControlType = GameControlType.Swipe;

		// At the first corner the player swipes the way the road turns.
		Play(p, 60f, () => p.cellProgress > 0.8f && p.currentCell.getNext(p.pendingDirection).type == RoadCell.cellType.L_Tile);
		while (p.currentCell.type != RoadCell.cellType.L_Tile) Host.Step(1f / 30f);
		// The corner is the L_Tile the runner has just entered; the loop above steps frames
		// without steering so the turn is left to the swipe.
		RoadCell corner = p.currentCell;
		// The heading at 0.75 is recorded before the swipe, and it is the direction the runner
		// must hold once it leaves the corner.
		RoadCell.cellDirection exit = corner.getCellProgressDirection(0.75f, p.currentDirection, p.pendingDirection);
		Do(TurnsLeft(corner, p) ? "swipe left" : "swipe right");
		Play(p, 5f, () => p.currentCell != corner);
		Assert.Equal(exit, p.currentDirection);
		Assert.Equal(PlayerController.playerAction.running, p.currentAction);
	}

	[Fact]
	public void RoadIsLaidAheadFromEveryKindOfTileOnReusedCells()
	{
		// Seed 4 gives a road that passes every tile type checked at the end within 90 cells.
		PlayerController p = StartRun(4);
		var passed = new List<RoadCell>();
		var types = new HashSet<RoadCell.cellType>();
		var meshes = new HashSet<GameObject>();
		RoadCell last = null;
		Play(p, 80f, () =>
		{
			if (p.currentCell != last)
			{
				// Consecutive cells must be 6 units apart, to three decimal places.
				if (last != null) Assert.Equal(6f, Vector3.Distance(last.position, p.currentCell.position), 3);
				last = p.currentCell;
				passed.Add(last);
				types.Add(last.type);
				meshes.Add(last.mesh);
				// Mesh names follow the pattern "Forest_<cell type>_…", tying each cell to a
				// pooled model of its own type.
				Assert.StartsWith("Forest_" + last.type + "_", last.mesh.name);
				int ahead = 0;
				// This walks from the runner's cell to the last cell laid, following each cell's
				// own exit at 0.75, and counts the steps.
				for (RoadCell c = last; c != Road.lastCreatedCell; c = c.getNext(c.getCellProgressDirection(0.75f, c.direction, c.direction))) ahead++;
				Assert.True(ahead >= 3, "the road is laid ahead of the runner");
			}
			// The run stops after 90 cell changes.
			return passed.Count == 90;
		});
		Assert.Subset(types, new HashSet<RoadCell.cellType> { RoadCell.cellType.Opening_Tile, RoadCell.cellType.I_Tile, RoadCell.cellType.L_Tile,
			RoadCell.cellType.I_Tile_Jump, RoadCell.cellType.I_Tile_Duck, RoadCell.cellType.I_Tile_Broken, RoadCell.cellType.I_Tile_Switch });
		Assert.Contains(types, t => t.ToString().StartsWith("I_Tile_Half"));
		// 90 cells passed but at most 30 distinct cell objects were seen, so cells must be
		// recycled.
		Assert.True(passed.Distinct().Count() <= 30, "the road's 30 cells are reused");
		Assert.True(meshes.Count < passed.Count, "tiles come back from their pools");
		// This relies on the enum's order: any action ranked before dying means the runner is
		// still alive.
		Assert.True(p.currentAction < PlayerController.playerAction.dying);
	}

	[Fact]
	public void CoinsAreCollectedIntoStarSegmentsWorthMoreUnderAHigherMagnetAndSetsComeBackWhole()
	{
		// The magnet level is bought before the run; the pick-up magnet is tested separately at
		// the end.
		PlayerController p = StartRun(5, () => PlayerData.powerupMagnet = 3);
		// With pick-ups ignored, no magnet or boost collected on the road can change what the
		// coins are worth.
		reachForPickups = false;
		int banked = PlayerData.currency, worth = 0;
		// Each coin event adds its value plus one, so a value of 0 counts as one coin.
		CoinController.CoinEvent += (v, at) => worth += (int)v + 1;
		var sets = new Dictionary<GameObject, RoadCell>();
		bool reusedWhole = false;
		Play(p, 60f, () =>
		{
			// This records which cell each coin set sits on. When a set shows up on a different
			// cell with every coin's renderer enabled, it was reused with all its coins restored.
			foreach (RoadCell c in Road.roadCells.Where(c => c.inUse && c.coinObject != null))
			{
				RoadCell was;
				if (sets.TryGetValue(c.coinObject, out was) && was != c)
					reusedWhole |= c.coinObject.GetComponentsInChildren<CoinController>().All(coin => coin.renderer.enabled);
				sets[c.coinObject] = c;
			}
			// The run goes on until a set has come back whole and the first star segment is
			// filled.
			return reusedWhole && Game.starSegmentLevel >= 1;
		});
		Assert.Equal(worth, Game.currentCoins);
		Assert.True(Game.currentCoins >= Game.comboBonusRequirement[1]);
		// The HUD pads coins to four digits, so 37 shows as "0037".
		Assert.Equal(Game.currentCoins.ToString("D4"), Label("RunCoins"));
		Assert.True(Shown("StarTop"));
		Assert.False(Shown("StarCentre"));
		Do("wait 0.1");
		MenuController menu = MenuController.GetInstance();
		Assert.Equal((float)Game.comboBonusRequirement[2], menu.GetProperty(UIPropertyType.float_CoinComboBonusRequirement));
		// The combo bar's fill is the coins to the next segment divided by the requirement for
		// segment 2, to three places.
		Assert.Equal((float)menu.GetProperty(UIPropertyType.float_CoinsToNextStarSegment) / Game.comboBonusRequirement[2], GameObject.Find("ComboBar").GetComponent<UISlider>().sliderValue, 3);
		// Coins collected during the run are not added to the banked currency yet.
		Assert.Equal(banked, PlayerData.currency);

		// A collected magnet is forced on here, and worth is reset so that only coins gathered
		// under it are counted.
		PowerupsController.GetInstance().powerupCollected(PowerupsController.PowerupType.Magnet);
		int before = Game.currentCoins;
		worth = 0;
		Play(p, 20f, () => worth >= 5);
		// Under the magnet every coin counts twice: if worth reaches 5, the total must rise by 10.
		Assert.Equal(before + 2 * worth, Game.currentCoins);
	}

	[Fact]
	public void PowerUpsArePickedUpLastTheirDistanceAndAnotherPickUpExtendsThem()
	{
		// One of each power-up is owned so that its icon and timing apply from the first pick-up.
		PlayerController p = StartRun(6, () =>
		{
			PlayerData.powerupMagnet = 1;
			PlayerData.powerupBoost = 1;
			PlayerData.powerupInvisibility = 1;
		});
		var at = new List<int>();
		// This records the distance travelled at every power-up event; at[0] is where the first
		// one was collected.
		PowerupsController.PowerupEvent += t => at.Add(p.distanceTravelled);
		// The road's first power-up here is a boost.
		Play(p, 90f, () => p.isBoosting);
		// Once the first power-up is taken, the scripted player stops reaching, so no further
		// pick-up extends the effects being timed.
		reachForPickups = false;
		Assert.True(Shown("BoostIcon"));
		Assert.Equal(1, Game.numPowerupsCollected);
		Play(p, 30f, () => !p.isBoosting);
		// The boost lasts from 150 to 160 units of distance past its pick-up.
		Assert.InRange(p.distanceTravelled, at[0] + 150, at[0] + 160);
		Assert.False(Shown("BoostIcon"));
		Assert.True(p.isInvisible, "a boost ends in a short invisibility");
		int start = p.distanceTravelled;
		Play(p, 10f, () => !p.isInvisible);
		// The invisibility that follows a boost lasts 40 to 60 units.
		Assert.InRange(p.distanceTravelled, start + 40, start + 60);

		PowerupsController pickups = PowerupsController.GetInstance();
		start = p.distanceTravelled;
		pickups.powerupCollected(PowerupsController.PowerupType.Magnet);
		Play(p, 5f, () => p.distanceTravelled > start + 50);
		// The second magnet is collected 50 units after the first. The end is pinned to 200–210
		// past the first pick-up, which fixes the total length, not how it splits between the two
		// pick-ups.
		pickups.powerupCollected(PowerupsController.PowerupType.Magnet);
		Play(p, 30f, () => !p.magnetActive);
		Assert.InRange(p.distanceTravelled, start + 200, start + 210);
	}

	[Fact]
	public void HudShowsScoreDistanceCoinsMultiplierGearAndItems()
	{
		// The best score for the Spin mode is set before the run so the HUD's top score can be
		// checked.
		PlayerData.highestScoreWithSpin = 1234;
		PlayerController p = StartRun(7, () =>
		{
			PlayerData.utilsHelmet = 2;
			PlayerData.utilsAhead1000 = 1;
		});
		// The helmet count on the HUD reflects the two helmets set as owned.
		Assert.Equal("2", Label("HealthHelm"));
		Assert.Equal("0", Label("HealthShield"));
		// Two missions are done as the run is prepared: two characters owned (the launch unlocks the priced ones).
		Assert.Equal("x3", Label("RunMultiplier"));
		Assert.Equal("1234", Label("RunTopScore"));
		Assert.True(Shown("Ahead1000"));
		Assert.False(Shown("Ahead2500"));
		Assert.False(Shown("Resurrect"));
		// At 4 s the ahead button still shows; by 5.2 s it is gone.
		Do("wait 4");
		Assert.True(Shown("Ahead1000"));
		Do("wait 1.2");
		Assert.False(Shown("Ahead1000"), "the ahead button goes after 5 s");
		Assert.Equal(Game.currentDistance.ToString(), Label("Distance"));
		// The score is padded to eight digits, and it is never below the distance.
		Assert.Equal(Game.currentScore.ToString("D8"), Label("Score"));
		Assert.True(Game.currentScore >= Game.currentDistance);
	}

	[Fact]
	public void ChaserFollowsAndCatchesAStumblingRunner()
	{
		PlayerController p = StartRun(8);
		ChaserController chaser = Game.chaserController;
		// The run plays on until a turn is allowed, so that the swipe below is the only input.
		Play(p, 10f, () => p.turnEnable);
		// The chaser must be on the runner's cell or a neighbouring one.
		Assert.True(chaser.currentCell == p.currentCell || chaser.currentCell.isNeighbourOf(p.currentCell));
		Assert.True(chaser.transform.position.z < p.transform.position.z, "the chaser runs behind");
		Do("swipe left");
		// The swipe left must end the run at once, with the chaser named as the cause.
		Assert.Equal(PlayerController.playerAction.dying, p.currentAction);
		Assert.Equal(PlayerController.playerCollisionResult.caughtByMonster, p.deathReason);
		Assert.True(chaser.animation.IsPlaying("chaser_eat"));
	}

	[Fact]
	public void AheadBoostResurrectAndGearTakeTheHits()
	{
		PlayerController p = StartRun(9, () =>
		{
			PlayerData.utilsAhead1000 = 1;
			PlayerData.utilsResurrect = 1;
			PlayerData.utilsShield = 1;
		});
		// The one shield owned shows as a single child under parent_shield.
		Assert.Equal(1, p.transform.Find("parent_shield").childCount);
		Do("tap Ahead1000");
		Assert.True(p.isBoosting);
		// Using the ahead boost spends it from the player's data and removes its button.
		Assert.Equal(0, PlayerData.utilsAhead1000);
		Assert.False(Shown("Ahead1000"));
		Play(p, 60f, () => !p.isBoosting);
		// The boost carries the runner at least 400 units.
		Assert.True(p.distanceTravelled >= 400);

		// The shield takes an obstacle the runner does not jump.
		Play(p, 90f, () => !p.isInvisible && p.cellProgress > 0.7f && p.currentCell.getNext(p.pendingDirection).type.ToString().StartsWith("I_Tile_Jump"));
		// bar is a jump cell that the loop below walks into by stepping frames without steering,
		// so nothing jumps it.
		RoadCell bar = p.currentCell.getNext(p.pendingDirection);
		while (p.currentCell != bar || p.cellProgress < 0.7f) Host.Step(1f / 30f);
		// The shield is spent on the hit, its model is hidden, and the runner keeps running.
		Assert.Equal(0, Game.HealthShield);
		Assert.Equal("0", Label("HealthShield"));
		Assert.False(p.transform.Find("parent_shield").GetChild(0).gameObject.activeSelf);
		Assert.Equal(PlayerController.playerAction.running, p.currentAction);

		// The wings, worn for 20 s, bring a caught runner back.
		Do("tap Resurrect");
		Assert.Equal(0, PlayerData.utilsResurrect);
		Assert.False(Shown("Resurrect"));
		Assert.True(p.angelWings.activeSelf);
		// Up to four wrong swipes are tried, each followed by play until the runner is running
		// again or dying. The loop stops at the first death.
		for (int i = 0; i < 4 && p.currentAction != PlayerController.playerAction.dying; i++)
		{
			Do("swipe left");
			Play(p, 2f, () => p.currentAction == PlayerController.playerAction.running || p.currentAction == PlayerController.playerAction.dying);
		}
		Assert.Equal(PlayerController.playerCollisionResult.caughtByMonster, p.deathReason);
		// About 2.5 s after being caught, the wings return the runner to running and the game to
		// playing.
		Do("wait 2.5");
		Assert.Equal(PlayerController.playerAction.running, p.currentAction);
		Assert.Equal(GameController.gameState.playing, State);
	}

	[Fact]
	public void PauseResumeBackKeyAndApplicationPause()
	{
		PlayerController p = StartRun(10);
		Do("tap Pause");
		Assert.Equal(GameController.gameState.pauseMenu, State);
		Assert.True(Shown("Paused"));
		Vector3 at = p.transform.position;
		Do("wait 1");
		// While paused, a second of host time must not move the runner at all.
		Assert.Equal(at, p.transform.position);
		Do("tap Resume");
		Assert.Equal(GameController.gameState.playing, State);
		Do("wait 0.5");
		Assert.NotEqual(at, p.transform.position);
		Do("key Escape");
		Assert.Equal(GameController.gameState.pauseMenu, State);
		// The back key toggles: a second Escape resumes the run.
		Do("key Escape");
		Assert.Equal(GameController.gameState.playing, State);
		// An application pause moves the game to the pause menu.
		Host.Pause(true);
		Assert.Equal(GameController.gameState.pauseMenu, State);
		Host.Pause(false);
		Do("wait 0.5");
		// Returning to the app leaves the game on the pause menu until the player acts.
		Assert.Equal(GameController.gameState.pauseMenu, State);
	}

	[Fact]
	public void TunnelLeadsIntoTheNextTheme()
	{
		PlayerController p = StartRun(11);
		CameraController camera = Game.cameracontroller;
		Assert.Equal("ForestSky", Camera.main.GetComponent<Skybox>().material.GetTexture("_FrontTex").name);
		// Index 1 is expected to be the desert theme, which is checked through its mesh names
		// below.
		RoadTheme desert = Road.roadThemes[1];
		// One desert tile's model has an empty material slot.
		desert.tilePrefabs[0].prefab.renderer.sharedMaterials = new Material[1];
		bool tunnelView = false;
		// The camera mode is checked on every frame, since the tunnel view lasts only while the
		// runner is inside.
		Play(p, 120f, () =>
		{
			tunnelView |= camera.camMode == CameraController.cameraMode.tunnel;
			return Road.roadThemesIndex == 1 && p.currentCell.type == RoadCell.cellType.I_Tile_Tunnel;
		});
		Assert.True(tunnelView, "the camera closes in inside the tunnel");
		Play(p, 10f, () => !p.currentCell.isTunnelInterior && p.currentCell.type != RoadCell.cellType.I_Tile_Tunnel);
		Assert.Equal(CameraController.cameraMode.game, camera.camMode);
		Assert.StartsWith("Desert_", p.currentCell.mesh.name);
		// The forest theme is released and the desert theme is ready once the runner has left the
		// tunnel.
		Assert.True(Road.roadThemes[0].themeReady == false && desert.themeReady);
		Assert.NotNull(Camera.main.transform.Find("DesertParticles(Clone)"));
		Assert.Equal("DesertSky", Camera.main.GetComponent<Skybox>().material.GetTexture("_FrontTex").name);
		Do("wait 3");
		Color sky = Camera.main.backgroundColor;
		// Only the red and green channels are compared, with a combined difference below 0.1.
		Assert.True(Mathf.Abs(sky.r - desert.backGroundColor.r) + Mathf.Abs(sky.g - desert.backGroundColor.g) < 0.1f, "the sky takes the theme's colour");
		Assert.Equal("theme_1", Game.audio.clip.name);

		// The next run starts again in the first theme.
		ToTitle();
		// The run started here must reset the road, music, sky and particles to theme 0.
		Do("tap Start");
		Do("tap PlayWithSpinMode");
		Do("wait 1.2");
		Assert.Equal(0, Road.roadThemesIndex);
		Assert.StartsWith("Forest_", Game.playerController.currentCell.mesh.name);
		Assert.Equal("theme_0", Game.audio.clip.name);
		Assert.Equal("ForestSky", Camera.main.GetComponent<Skybox>().material.GetTexture("_FrontTex").name);
		Assert.NotNull(Camera.main.transform.Find("ForestParticles(Clone)"));
	}

	[Fact]
	public void BombsHitAnUnleaningRunnerAndChanceBoxesOpenTheWizard()
	{
		PlayerController p = StartRun(12, () =>
		{
			PlayerData.utilsShield = 1;
		});
		// The run plays until the next cell is a plain I_Tile carrying a bomb and the runner is
		// past 60% of the current cell.
		Play(p, 60f, () => p.cellProgress > 0.6f && p.currentCell.getNext(p.pendingDirection).bombObject != null
			&& p.currentCell.getNext(p.pendingDirection).type == RoadCell.cellType.I_Tile);
		RoadCell bombed = p.currentCell.getNext(p.pendingDirection);
		// Tilt is zeroed and the loop below steps frames without Steer, so the runner meets the
		// bomb without leaning.
		Host.SetAcceleration(Vector3.zero);
		while (p.currentCell != bombed || p.cellProgress < 0.6f) Host.Step(1f / 30f);
		// The bomb takes the shield, and the runner keeps running.
		Assert.Equal(0, Game.HealthShield);
		Assert.Equal(PlayerController.playerAction.running, p.currentAction);

		// The wizard counts as open when the game enters the incident state with a Chance
		// incident.
		Play(p, 120f, () => State == GameController.gameState.incident && FortuneTellerController.GetInstance().currentIncident == IncidentController.IncidentType.Chance);
		Assert.Equal(1, Game.chanceBoxCollected);
	}

	[Fact]
	public void FirstRunTeachesTheRoadOnce()
	{
		var messages = new List<string>();
		PlayerController p = StartRun(13);
		// The handler is added after the run starts, so it collects only the cell messages shown
		// during this run.
		PlayerController.PlayerEvent += (e, player) => { if (e == PlayerController.playerEventType.CellMessage) messages.Add(player.currentCell.cellMessage); };
		Play(p, 20f, () => RoadTutorialController.LatestTutorialTriggered == 0);
		Assert.Equal("Swipe to run, jump, duck and turn!", Label("TutorText"));
		Do("wait 2.1");
		// The tutorial text clears after about 2 s.
		Assert.Equal("", GameObject.Find("TutorText").GetComponent<UILabel>().text);
		Play(p, 60f, () => RoadTutorialController.LatestTutorialTriggered == 1);
		Assert.Equal("Swipe up to jump!", Label("TutorText"));
		Play(p, 60f, () => RoadTutorialController.LatestTutorialTriggered == 3);
		Assert.Equal("Swipe left or right to turn!", Label("TutorText"));
		Assert.Contains("TILT LEFT AND RIGHT TO COLLECT COINS!", messages);

		ToTitle();
		Do("tap Start");
		Do("tap PlayWithSpinMode");
		Do("wait 1");
		// Progress is saved as 3, the last step reached in the first run.
		Assert.Equal(3, PlayerData.currentRoadTutorialProgress);
		// p is reassigned to the new run's runner, since the old one belongs to the finished run.
		Play(p = Game.playerController, 20f, () => p.distanceTravelled > 150);
		Assert.False(GameObject.Find("TutorText").GetComponent<UILabel>().enabled, "no tutorial on a later run");
	}

	// ---- the rules a run rests on ----

	[Fact]
	public void CollisionsFollowTheCellTypeAndWhatTheRunnerDoes()
	{
		// Seed 20 gives the run the collision rules are checked against.
		PlayerController p = StartRun(20);
		// A left tilt is held for a second and then the game is paused, so the runner keeps a tilt
		// below -0.35 while nothing moves. This lets the collider be called directly.
		Host.SetAcceleration(new Vector3(-0.15f, 0f, 0f));
		Do("wait 1");
		Do("tap Pause");
		Assert.True(p.tilt < -0.35f);
		const float LEFT = -1f, NONE = 0f;
		var running = PlayerController.playerAction.running;
		var sliding = PlayerController.playerAction.sliding;
		// hit builds a new cell of the given type and heading, optionally with a bomb from the
		// pool for that type. It then sets the runner's progress, action, height above the 0.8
		// base and chosen direction, and returns the cell collider's verdict. The held left tilt
		// counts only when lean is LEFT, through tiltEnable.
		Func<RoadCell.cellType, RoadCell.cellDirection, bool, float, float, PlayerController.playerAction, float, RoadCell.cellDirection, PlayerController.playerCollisionResult> hit =
			(type, dir, bomb, progress, height, action, lean, heading) =>
			{
				RoadCell cell = new RoadCell();
				cell.initialise(null, new Vector3(0f, 0f, 600f), dir, type, RoadTheme.roadThemeSubSet.A, null, 0);
				if (bomb) cell.bombObject = BombsController.GetInstance().fetchTile(type).prefabInstance;
				p.cellProgress = progress;
				p.currentAction = action;
				p.tiltEnable = lean == LEFT;
				p.pendingDirection = heading;
				p.transform.position = new Vector3(0f, 0.8f + height, 0f);
				return cell.cellCollider.getCollisionResult(p);
			};
		var N = RoadCell.cellDirection.north;
		var R = PlayerController.playerCollisionResult.none;
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile, N, false, 0.5f, 0f, running, NONE, N));
		// A jump cell hits a runner on the ground at 0.5. At 0.6 height, or at 0.2 progress before
		// the obstacle, the runner is clear.
		Assert.Equal(PlayerController.playerCollisionResult.noJumpObstacle, hit(RoadCell.cellType.I_Tile_Jump, N, false, 0.5f, 0f, running, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_Jump, N, false, 0.5f, 0.6f, running, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_Jump, N, false, 0.2f, 0f, running, NONE, N));
		Assert.Equal(PlayerController.playerCollisionResult.noDuck, hit(RoadCell.cellType.I_Tile_Duck, N, false, 0.5f, 0.6f, running, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_Duck, N, false, 0.5f, 0f, sliding, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_JumpDuck, N, false, 0.5f, 0f, sliding, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_JumpDuck, N, false, 0.5f, 0.6f, running, NONE, N));
		Assert.Equal(PlayerController.playerCollisionResult.noJumpObstacle, hit(RoadCell.cellType.I_Tile_JumpDuck, N, false, 0.5f, 0f, running, NONE, N));
		// A broken cell gives noJumpGap on the ground at 0.5. At 0.02 height it gives the "almost"
		// verdict at 0.45 and the "only just" verdict at 0.65, and 0.3 height clears it.
		Assert.Equal(PlayerController.playerCollisionResult.noJumpGap, hit(RoadCell.cellType.I_Tile_Broken, N, false, 0.5f, 0f, running, NONE, N));
		Assert.Equal(PlayerController.playerCollisionResult.noJumpGapAlmost, hit(RoadCell.cellType.I_Tile_Broken, N, false, 0.45f, 0.02f, running, NONE, N));
		Assert.Equal(PlayerController.playerCollisionResult.NoJumpGapOnlyJust, hit(RoadCell.cellType.I_Tile_Broken, N, false, 0.65f, 0.02f, running, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_Broken, N, false, 0.5f, 0.3f, running, NONE, N));
		// Half tiles pass only a lean to their side. Front tiles matter only in their first half
		// and Rear tiles only in their second; a Both tile still hits at 0.9 when the lean is to
		// the wrong side.
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_Half_L, N, false, 0.5f, 0f, running, LEFT, N));
		Assert.Equal(PlayerController.playerCollisionResult.noLean, hit(RoadCell.cellType.I_Tile_Half_L, N, false, 0.5f, 0f, running, NONE, N));
		Assert.Equal(PlayerController.playerCollisionResult.noLean, hit(RoadCell.cellType.I_Tile_Half_R, N, false, 0.5f, 0f, running, LEFT, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_Half_Front_L, N, false, 0.7f, 0f, running, NONE, N));
		Assert.Equal(PlayerController.playerCollisionResult.noLean, hit(RoadCell.cellType.I_Tile_Half_Front_R, N, false, 0.3f, 0f, running, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile_Half_Rear_L, N, false, 0.3f, 0f, running, NONE, N));
		Assert.Equal(PlayerController.playerCollisionResult.noLean, hit(RoadCell.cellType.I_Tile_Half_Both_R, N, false, 0.9f, 0f, running, LEFT, N));
		// A bomb is missed by leaning either way or by being 0.5 high.
		Assert.Equal(PlayerController.playerCollisionResult.hitBomb, hit(RoadCell.cellType.I_Tile, N, true, 0.5f, 0f, running, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile, N, true, 0.5f, 0f, running, LEFT, N));
		Assert.Equal(R, hit(RoadCell.cellType.I_Tile, N, true, 0.5f, 0.5f, running, NONE, N));
		// On corners and junctions, the verdict depends only on whether the chosen direction is
		// one of the cell's turns.
		Assert.Equal(PlayerController.playerCollisionResult.noTurn, hit(RoadCell.cellType.L_Tile, RoadCell.cellDirection.north_west, false, 0.6f, 0f, running, NONE, N));
		Assert.Equal(R, hit(RoadCell.cellType.L_Tile, RoadCell.cellDirection.north_west, false, 0.6f, 0f, running, NONE, RoadCell.cellDirection.west));
		Assert.Equal(R, hit(RoadCell.cellType.T_Tile, RoadCell.cellDirection.north_T, false, 0.6f, 0f, running, NONE, RoadCell.cellDirection.east));
		Assert.Equal(PlayerController.playerCollisionResult.noTurn, hit(RoadCell.cellType.T_Tile, RoadCell.cellDirection.north_T, false, 0.6f, 0f, running, NONE, N));

		// A cell reports its hit once.
		RoadCell once = new RoadCell();
		// A fresh cell is used so that no earlier hit has been recorded on it.
		once.initialise(null, Vector3.zero, N, RoadCell.cellType.I_Tile_Duck, RoadTheme.roadThemeSubSet.A, null, 0);
		p.currentAction = running;
		p.cellProgress = 0.5f;
		Assert.Equal(PlayerController.playerCollisionResult.noDuck, once.cellCollider.getCollisionResult(p));
		// The same runner state asked a second time gets none, because the cell has already
		// reported its hit.
		Assert.Equal(R, once.cellCollider.getCollisionResult(p));
	}

	[Fact]
	public void AGameSceneLoadedAgainLeavesNoHandlerOfItsOldObjectsOnTheRunsEvents()
	{
		// The engine loads the game scene again: the new runner takes the swipe, and the old objects left no handler.
		StartRun(14);
		// The game scene is loaded again, then the host runs a second before the road is started
		// once more.
		Application.LoadLevel(Scenes.Game);
		Host.Run(1f);
		FinishRoadStartup();
		Do("tap Start");
		Do("tap PlayWithSpinMode");
		Do("wait 2");
		Do("swipe up");
		Assert.Equal(PlayerController.playerAction.jumping, Game.playerController.currentAction);
		// The volume event is a private static field, so reflection is needed to read its
		// handlers.
		var volume = (Delegate)typeof(PlayerData).GetField("OnSoundVolumeChanged", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		// This gathers every handler on these events and keeps those whose target is a destroyed
		// object of the game's run types; Unity's overloaded bool makes a destroyed object test
		// false. Handlers with no target fail the type checks and drop out.
		var old = new Delegate[] { PlayerController.PlayerEvent, CoinsController.CoinControllerEvent, InputController.InputEvent, volume }.SelectMany(d => d.GetInvocationList())
			.Select(d => d.Target as MonoBehaviour).Where(t => !t && (t is CageController || t is ChaserController || t is PlayerController || t is CoinController || t is IncidentButton || t is PowerupController));
		Assert.Empty(old);
		// The incident event must carry exactly one handler after the reload, with no copy left
		// from the first scene.
		Assert.Single(IncidentController.IncidentEvent.GetInvocationList());
	}

	[Fact]
	public void AJunctionOffersTwoBranchesAndARunnerBroughtBackOnItGoesOnAlongOne()
	{
		PlayerController p = StartRun(7, () =>
		{
			PlayerData.utilsResurrect = 1;
		});
		// The road is played until a junction has been laid; the junction is then the last cell
		// created.
		Play(p, 200f, () => Road.hasTCell);
		RoadCell junction = Road.lastCreatedCell;
		Assert.Equal(RoadCell.cellType.T_Tile, junction.type);
		Overlaps("as a junction is laid");
		// heading is the way into the junction, and the junction itself must not allow it.
		RoadCell.cellDirection heading = junction.getCellProgressDirection(0.25f, junction.direction, junction.direction);
		// Left is heading + 3 and right is heading + 1, modulo 4. For example, heading 0 gives
		// left 3 and right 1, matching TurnsLeft.
		RoadCell.cellDirection left = (RoadCell.cellDirection)(((int)heading + 3) % 4), right = (RoadCell.cellDirection)(((int)heading + 1) % 4);
		Assert.True(junction.isValidTurnDirection(left) && junction.isValidTurnDirection(right) && !junction.isValidTurnDirection(heading));
		// The two branch cells start 12 apart, one cell of 6 on either side.
		Assert.Equal(12f, Vector3.Distance(junction.getNext(left).position, junction.getNext(right).position), 3);

		// The runner, given wings, does not turn at the junction; brought back, it goes on along a branch.
		Play(p, 10f, () => p.currentCell.getNext(p.pendingDirection) == junction && p.cellProgress > 0.6f);
		// The wings are put on just before the junction, so the death that follows can be undone.
		Do("tap Resurrect");
		Play(p, 3f, () => p.currentCell == junction);
		while (p.currentAction != PlayerController.playerAction.dying) Host.Step(1f / 30f);
		// The loop above steps frames without steering, so no turn is made and the junction kills
		// the runner.
		Assert.Equal(PlayerController.playerCollisionResult.noTurn, p.deathReason);
		Do("wait 2.1");
		Assert.Equal(PlayerController.playerAction.running, p.currentAction);
		// Once brought back, the runner is placed on one of the two branches.
		Assert.True(p.currentCell == junction.getNext(left) || p.currentCell == junction.getNext(right));
		int passed = 0;
		RoadCell last = p.currentCell;
		// Overlaps is checked on every frame until three more cells have been passed.
		Play(p, 30f, () =>
		{
			Overlaps("after the junction");
			if (p.currentCell != last) { last = p.currentCell; passed++; }
			return passed == 3;
		});
		// With at most 10 cells in use, the branch not taken must have been released.
		Assert.True(Road.roadCells.Count(c => c.inUse) <= 10, "the branch not taken is let go");
	}

	[Fact]
	public void LeavingARunDuringTheThemesMusicFadeKeepsTheTitleMusic()
	{
		PlayerController p = StartRun(11);
		// The player leaves the app as the music starts its fade into the new theme's, and goes from the pause to the title.
		Play(p, 120f, () => Road.roadThemesIndex == 1);
		// Leaving and returning to the app during the fade leaves the game on the pause menu, from
		// which the main menu is tapped.
		Host.Pause(true);
		Host.Pause(false);
		Do("wait 0.5");
		Do("tap MainMenu");
		Do("wait 3");
		// After three seconds the title music must be the clip that is playing.
		Assert.Equal("title", Game.audio.clip.name);
		Assert.True(Game.audio.isPlaying);
	}
}
