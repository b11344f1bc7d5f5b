using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
	static string Label(string path) { GameObject g = Runner.FindActive(path); return g == null ? null : g.GetComponent<UILabel>().text; }
	static void WaitFor(Func<bool> done, float seconds) {
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
		Assert.True(done());
	}
	// Loads the level, skips the power-up shop and waits for the player to land on the start cube (+12).
	internal static void Play(string scene, string power = "Skip") {
		Load(scene);
		Engine.Step();
		Runner.Click("PowerUpSelection/" + power);
		WaitFor(() => Label("GameUI/Score") == "12", 10);
		Assert.Empty(Engine.Exceptions);
	}
	internal static void Hop(params string[] keys) {
		foreach (string k in keys) {
			Runner.Click("Keys/" + k);
			Runner.Wait(0.4f);
		}
	}
	static void NoEnemies() { Find<Enemy_Generator>("EnemyGenerator").enabled = false; }
	static void OnlyEnemy(string name) {
		Enemy_Generator g = Find<Enemy_Generator>("EnemyGenerator");
		g.EnemyObj = Array.FindAll(g.EnemyObj, e => e.name == name);
	}
	static List<GameObject> Named(string name) { return Engine.Live().FindAll(g => g.name == name); }
	static List<GameObject> Cubes() { return Engine.Live().FindAll(g => g.GetComponent<Cube>() != null); }
	static Player Hero() { return UnityEngine.Object.FindObjectOfType<Player>(); }
	// The path from the start cube 0,2 of Space_1 (rows 0-2, columns 2-3) to each of its cubes.
	static readonly Dictionary<string, string[]> Space1Path = new Dictionary<string, string[]> {
		{ "0,2", new string[0] }, { "1,2", new[] { "Down" } }, { "1,3", new[] { "Right" } },
		{ "0,3", new[] { "Right", "Up" } }, { "2,2", new[] { "Right", "Down" } }, { "2,3", new[] { "Right", "Right" } },
	};
	static readonly string[] ClearSpace1 = { "Right", "Up", "Down", "Right", "Left", "Down", "Left" };

	[Fact]
	public void PowerSelectionBuysAPowerOrAsksForCoinsThenTheBoardDropsIn() {
		PlayerPrefs.SetInt("Coins", 25);
		Load("Space_1");
		Engine.Step();
		Runner.Click("PowerUpSelection/Rocket");
		Assert.StartsWith("Sorry you don", Label("PopUp/Text"));
		Assert.True(Find<TweenScale>("CoinsLabel").enabled);
		Runner.Click("PopUp/No");
		Runner.Click("PowerUpSelection/Shield");
		Assert.Equal("15", Label("CoinsLabel"));
		Assert.Equal(15, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("ShieldIcon", PowerIcon());
		Runner.Wait(1.1f + 2.1f);
		Assert.Null(Runner.FindActive("PowerUpSelection"));
		// The lowest row drops in first, row 0 last.
		Assert.True(GameObject.Find("2,2").transform.position.y < 40);
		Assert.Equal(50, GameObject.Find("0,2").transform.position.y);
		WaitFor(() => Label("GameUI/Score") == "12", 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ArrowKeysHopDiagonallyPressingCubesAndHoppingOffEndsTheRun() {
		Play("Space_1");
		NoEnemies();
		Assert.Null(Runner.FindActive("PowerButton"));
		foreach (GameObject c in Cubes()) Assert.Equal(c.GetComponent<Cube>().cubeFinalPos, c.transform.position);
		Hop("Right");
		Assert.Equal("24", Label("GameUI/Score"));
		Assert.Equal("1,3", Hero().transform.parent.parent.name);
		Hop("Up");
		Assert.Equal("36", Label("GameUI/Score"));
		Hop("Up");
		Assert.Null(Hero().transform.parent);
		Runner.Wait(2.1f);
		Assert.Equal("Game Over", Label("GameOverMenu/Header"));
		Assert.True(Hero().transform.position.y < -5);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ClearingALevelShowsTheWinPopupSavesStarsAndNextOpensTheNextLevel() {
		PlayerPrefs.SetString("CurrentLevelName", "Space_1");
		Play("Space_1");
		NoEnemies();
		Hop(ClearSpace1);
		Runner.Wait(0.5f);
		// The player's cube zoomed to the camera with the player on it; the others fell and are gone.
		GameObject cube = Assert.Single(Cubes());
		Assert.Equal(cube.transform, Hero().transform.parent);
		Assert.Equal(GameObject.Find("ZoomPosition").transform.position, cube.transform.position);
		Runner.Wait(1.6f);
		Assert.Equal("Level Cleared", Label("GameOverMenu/Header"));
		Assert.Equal(PlayerPrefs.GetInt("Score").ToString(), Label("GameOverMenu/Score"));
		Assert.True(PlayerPrefs.GetInt("Score") >= 72);
		Assert.NotNull(Runner.FindActive("Star3"));
		Assert.Equal(3, PlayerPrefs.GetInt("Space_1_starts"));
		Assert.Equal(1, PlayerPrefs.GetInt("Space_2_unlock"));
		Runner.Click("Next");
		Assert.Equal("Space_2", Application.loadedLevelName);
		Assert.Equal("Space_2", PlayerPrefs.GetString("CurrentLevelName"));
		Assert.Empty(Engine.Exceptions);
	}

	// After a world's 5th level the next world's first is unlocked and Next opens the world menu.
	[Fact]
	public void ClearingAWorldsFifthLevelUnlocksTheNextWorldAndNextOpensTheWorldMenu() {
		PlayerPrefs.SetString("CurrentLevelName", "Space_5");
		Play("Space_5");
		NoEnemies();
		Hop("Right", "Up", "Down", "Right", "Down", "Left", "Down", "Up", "Left");
		Runner.Wait(2.1f);
		Assert.Equal("Level Cleared", Label("GameOverMenu/Header"));
		Assert.Equal(1, PlayerPrefs.GetInt("Villege_1_unlock"));
		Runner.Click("Next");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("WorldMenu", MainMenu.ScreenName);
	}

	// Every story level's board drops in and play starts on its start cube.
	[Fact]
	public void EveryLevelLoadsItsBoardAndStartsPlay() {
		for (int w = 0; w < Build.Worlds.Length; w++)
			for (int n = 1; n <= 5; n++) {
				Play(LevelScene.SceneName(w, n));
				Assert.Equal(Level_Generation.CubeNames.Count, Cubes().Count);
			}
	}

	[Fact]
	public void EnemiesDropInCostHeartsAndAtNoHeartsTheGameIsOver() {
		Play("Beach_1");
		OnlyEnemy("Buster");
		// A Buster drops onto the player's cube every gap and squashes the player: a heart lost, flattened and held.
		WaitFor(() => Runner.FindActive("Heart3") == null, 8);
		Assert.Equal(0.1f, Hero().transform.localScale.y, 3);
		Transform cube = Hero().transform.parent;
		Hop("Right");
		Assert.Equal(cube, Hero().transform.parent);
		WaitFor(() => Label("GameOverMenu/Header") == "Game Over", 20);
		Assert.Null(Runner.FindActive("Heart1"));
		Assert.Single(Named("DeadParticle(Clone)"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CoinsDropOntoCubesTouchingOneCountsItAndTheOthersBlinkAway() {
		PlayerPrefs.SetInt("Coins", 7);
		Play("Space_1");
		NoEnemies();
		WaitFor(() => Named("Coin(Clone)").Count == 1, 2);
		Runner.Wait(1);
		string[] path = Space1Path[Named("Coin(Clone)")[0].transform.parent.parent.name];
		Hop(path);
		Assert.Equal("1", Label("GameUI/Coins"));
		Assert.Equal((12 * (1 + path.Length) + 5).ToString(), Label("GameUI/Score"));
		Assert.Equal(8, PlayerPrefs.GetInt("Coins"));
		// The next coin away from the player blinks after 4 s and is gone about 2.25 s later.
		WaitFor(() => Named("Coin(Clone)").Exists(c => c.transform.parent.parent != Hero().transform.parent.parent), 12);
		GameObject coin = Named("Coin(Clone)").Find(c => c.transform.parent.parent != Hero().transform.parent.parent);
		Runner.Wait(4.1f);
		Assert.False(coin.GetComponent<Renderer>().enabled);
		Runner.Wait(2.3f);
		Assert.False(coin);
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData("Shield", "ShieldPower", 1)]
	[InlineData("FrostBlast", "FrostBlastPower", 0)]
	[InlineData("Seeds", "SeedsPower", 0)]
	[InlineData("Teleport", "TeleportPower", 0)]
	[InlineData("Watch", "WatchPower", 1)]
	[InlineData("Rocket", "RocketPower", 1)]
	public void ADoubleTapFiresTheArmedPowerScaledByItsUpgrade(string power, string upgrade, int level) {
		PlayerPrefs.SetInt("Coins", 100);
		PlayerPrefs.SetInt(upgrade, level);
		Play("Space_1", power);
		NoEnemies();
		if (power == "FrostBlast") {
			// A double tap mid-hop is refused and the power stays armed.
			Runner.Click("Keys/Right");
			Runner.Tap();
			Runner.Tap();
			Assert.Equal("FrostBlastIcon", PowerIcon());
			Runner.Wait(0.4f);
		}
		Transform cube = Hero().transform.parent.parent;
		Runner.Tap();
		Runner.Tap();
		// Fired, the power is used up.
		Assert.Equal("NoPowerUp", PowerIcon());
		switch (power) {
			case "Shield":
				Runner.Wait(5.8f);
				Assert.NotNull(Runner.FindActive("Shield"));
				Runner.Wait(0.3f);
				Assert.Null(Runner.FindActive("Shield"));
				break;
			case "FrostBlast":
				// Facing right-down from 1,3: the player's cube and the next one on the line, 2,3.
				Assert.Equal(new[] { "1,3", "2,3" }, Named("FreezeBlastParticle(Clone)").ConvertAll(p => Near(p.transform.position)).OrderBy(n => n));
				break;
			case "Seeds":
				Assert.NotNull(Runner.FindActive("Grass(Clone)"));
				Runner.Wait(0.5f);
				Assert.NotEqual(cube, Hero().transform.parent.parent);
				Runner.Wait(3.2f);
				Assert.Null(Runner.FindActive("Grass(Clone)"));
				break;
			case "Teleport":
				Assert.Equal(2, Named("TeleportParticle(Clone)").Count);
				Runner.Wait(2.5f);
				Assert.NotEqual(cube, Hero().transform.parent.parent);
				Assert.Equal(Vector3.one, Hero().transform.localScale);
				break;
			case "Watch":
				Assert.Equal(0.35f, PowerUpManager.enemyPowerSpeed);
				Runner.Wait(9.8f);
				Assert.Equal(0.35f, PowerUpManager.enemyPowerSpeed);
				Runner.Wait(0.3f);
				Assert.Equal(1f, PowerUpManager.enemyPowerSpeed);
				break;
			case "Rocket":
				// Level 1: the neighbours 1,2 and 1,3 and one further cube on the line, 2,3.
				Runner.Wait(2);
				Assert.Equal("48", Label("GameUI/Score"));
				break;
		}
		Assert.Empty(Engine.Exceptions);
	}

	static string PowerIcon() { return Find<PowerUpManager>("PowerUpManager")._powerUpButton.GetComponent<UITexture>().mainTexture.name; }

	// Restarting during a Watch slowdown starts the new level with enemies at normal speed.
	[Fact]
	public void TheWatchSlowdownEndsWithItsLevel() {
		PlayerPrefs.SetInt("Coins", 100);
		Play("Space_1", "Watch");
		Runner.Tap();
		Runner.Tap();
		Assert.Equal(0.35f, PowerUpManager.enemyPowerSpeed);
		Runner.Click("Pause");
		Runner.Click("PauseMenu/Restart");
		Engine.Step();
		Assert.Equal(1f, PowerUpManager.enemyPowerSpeed);
	}

	// The name of the cube under a position.
	static string Near(Vector3 p) {
		return Cubes().Find(c => Mathf.Abs(c.transform.position.x - p.x) < 0.3f && Mathf.Abs(c.transform.position.z - p.z) < 0.3f).name;
	}

	[Fact]
	public void PauseStopsTimeSavesTheTogglesAndItsButtonsWork() {
		Play("Space_1");
		NoEnemies();
		Runner.Click("Pause");
		Assert.Equal(0, Time.timeScale);
		Runner.Click("Sound");
		Runner.Click("Music");
		Runner.Click("Control");
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerPrefs.GetInt("Sound", 1), PlayerPrefs.GetInt("Music", 1), PlayerPrefs.GetInt("Control", 0) });
		Assert.NotNull(Runner.FindActive("Sound/Off"));
		Hop("Right");
		Assert.Equal("12", Label("GameUI/Score"));
		// Resume: the swipe control chosen in the pause menu applies.
		Runner.Click("Resume");
		Runner.Wait(1.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Runner.FindActive("Keys"));
		Runner.Swipe(100, -100);
		Runner.Wait(0.4f);
		Assert.Equal("24", Label("GameUI/Score"));
		Runner.Click("Pause");
		Runner.Click("PauseMenu/Restart");
		Assert.NotNull(Runner.FindActive("PowerUpSelection"));
		Assert.Equal(1, Time.timeScale);
		Play("Space_1");
		Runner.Click("Pause");
		Runner.Click("MainMenu");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GameOverShowsScoreAndCoinsSharesAndRestarts() {
		PlayerPrefs.SetInt("Coins", 40);
		Play("Space_1");
		NoEnemies();
		Hop("Up");
		Runner.Wait(2.1f);
		Assert.Equal("Game Over", Label("GameOverMenu/Header"));
		Assert.Equal("12", Label("GameOverMenu/Score"));
		Assert.Equal("40", Label("GameOverMenu/Coins"));
		Assert.NotNull(Runner.FindActive("YouFailed"));
		int shared = AndroidJavaObject.startedActivities.Count, achievements = Social.achievementsUIShown;
		Runner.Click("Share");
		Assert.Equal(shared + 1, AndroidJavaObject.startedActivities.Count);
		Assert.StartsWith("I’m enjoying Marve!", (string)AndroidJavaObject.startedActivities[shared].Extra("EXTRA_TEXT"));
		Runner.Click("Achievements");
		Assert.Equal(achievements + 1, Social.achievementsUIShown);
		Runner.Click("GameOverMenu/Restart");
		Assert.Equal("Space_1", Application.loadedLevelName);
		Assert.NotNull(Runner.FindActive("PowerUpSelection"));
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 0)]
	public void FromTheFourthDeathAnInterstitialIsShownUnlessAdsAreRemoved(int removeAds, int shown) {
		PlayerPrefs.SetInt("RemoveAds", removeAds);
		Heyzap.HZInterstitialAd.SetAvailableForTest(true);
		// The count goes on across the levels loaded in between.
		for (int death = 1; death <= 4; death++) {
			Play("Space_1");
			Hop("Up");
			Runner.Wait(2);
			Assert.Equal(death == 4 ? shown : 0, Heyzap.HZInterstitialAd.ShownCount);
		}
	}

	// Every third game over with a video available the video popup shows; Back, Continue and a watched
	// video all lead to the game-over popup, and a completed video gives 20 coins.
	[Theory]
	[InlineData("Back", 40)]
	[InlineData("Continue", 40)]
	[InlineData("EarnVideo", 60)]
	public void TheVideoPopupLeadsToTheGameOverPopup(string choice, int coins) {
		PlayerPrefs.SetInt("Coins", 40);
		PlayerPrefs.SetInt("VideoAdCount", 2);
		Heyzap.HZIncentivizedAd.SetAvailableForTest(true, "incentivized_result_complete");
		Play("Space_1");
		NoEnemies();
		Hop("Up");
		Runner.Wait(2.1f);
		Assert.Null(Runner.FindActive("GameOverMenu"));
		Assert.NotNull(Runner.FindActive("PopUp/EarnVideo"));
		if (choice == "Back") Runner.Key(KeyCode.Escape); else Runner.Click(choice);
		Runner.Wait(1);
		Assert.Equal("Game Over", Label("GameOverMenu/Header"));
		Assert.Equal(coins, PlayerPrefs.GetInt("Coins"));
		if (choice == "EarnVideo") Assert.Equal("60", Label("CoinsNumber"));
		Runner.Click("GameOverMenu/Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	// Each kind, alone in a world that has it, drops onto the board, then moves its own way (a Bomb blows up) and runs without a fault.
	[Theory]
	[InlineData("Blobster", "Space_5")] [InlineData("Ergan", "Villege_5")] [InlineData("Buster", "Beach_5")]
	[InlineData("Fruza", "Snow_5")] [InlineData("Zeek", "Jungle_5")] [InlineData("Slicer", "Jungle_5")]
	[InlineData("Bomb", "Desert_5")] [InlineData("Bob", "Cemetery_5")] [InlineData("Selubus", "Volcano_5")]
	public void EachEnemyKindDropsInAndMoves(string kind, string scene) {
		Play(scene);
		OnlyEnemy(kind);
		WaitFor(() => Named(kind + "(Clone)").Count > 0, 8);
		GameObject enemy = Named(kind + "(Clone)")[0];
		Runner.Wait(1.5f);
		Vector3 landed = enemy.transform.position;
		bool moved = false;
		for (int i = 0; i < 15 * 60 && enemy && !moved; i++) {
			Engine.Step();
			moved = !enemy || Vector3.Distance(enemy.transform.position, landed) > 0.5f;
		}
		Assert.True(moved);
		Runner.Wait(10);
		Assert.Empty(Engine.Exceptions);
	}

	// A Froster picked at the board's edge (an odd row's column 0 here) must not end enemy spawning.
	[Fact]
	public void FrostersSpawnAndFireIceCubesOnABoardWithEdgeCubes() {
		Play("Volcano_1");
		OnlyEnemy("Froster");
		int ice = 0;
		for (int i = 0; i < 25 * 60 && Label("GameOverMenu/Header") == null; i++) {
			Engine.Step();
			ice = Math.Max(ice, GameObject.FindGameObjectsWithTag("ICECUBE").Length);
		}
		Assert.True(ice > 0);
		Assert.Empty(Engine.Exceptions);
	}

	// Plays a level (Space_1 unless named) on the given board text in place of its own file.
	static void PlayBoard(string board, string scene = "Space_1") {
		Load(scene);
		Find<Level_Generation>("LevelGeneration").LevelFiles[0] = new TextAsset("Board", board);
		Engine.Step();
		Runner.Click("PowerUpSelection/Skip");
		WaitFor(() => Label("GameUI/Score") == "12", 10);
		NoEnemies();
	}

	[Fact]
	public void ABoardFileEndingInANewlineLoads() {
		PlayBoard("0,0,1,1,0,0,0\n0,0,1,1,0,0,0\n0,0,1,1,0,0,0\n");
		Assert.Equal(6, Cubes().Count);
		Assert.Empty(Engine.Exceptions);
	}

	// Hopping right off a cube in the grid's last column ends the run like any other edge.
	[Fact]
	public void HoppingOffTheGridsLastColumnEndsTheRun() {
		PlayBoard("0,0,1,1,1,1,1\n0,0,0,1,1,1,1\n0,0,1,0,0,0,0");
		Hop("Right", "Up", "Right", "Up", "Right", "Up", "Right", "Up");
		Assert.Equal("0,6", Hero().transform.parent.parent.name);
		Hop("Right");
		Runner.Wait(2.1f);
		Assert.Equal("Game Over", Label("GameOverMenu/Header"));
		Assert.Empty(Engine.Exceptions);
	}

	// While the shop closes after a buy, another buy or Escape does nothing.
	[Fact]
	public void ThePowerShopTakesOneChoice() {
		PlayerPrefs.SetInt("Coins", 25);
		Load("Space_1");
		Engine.Step();
		Runner.Click("PowerUpSelection/Shield");
		Runner.Click("PowerUpSelection/Shield");
		Runner.Key(KeyCode.Escape);
		Assert.Equal(15, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("ShieldIcon", PowerIcon());
		WaitFor(() => Label("GameUI/Score") == "12", 6);
		Assert.Equal(6, Cubes().Count);
	}

	// A score above the top star limit still earns three stars.
	[Fact]
	public void AScoreAboveTheTopStarLimitEarnsThreeStars() {
		PlayerPrefs.SetString("CurrentLevelName", "Space_1");
		Play("Space_1");
		NoEnemies();
		Player.score += 100000;
		Hop(ClearSpace1);
		Runner.Wait(2.1f);
		Assert.Equal("Level Cleared", Label("GameOverMenu/Header"));
		Assert.Equal(3, PlayerPrefs.GetInt("Space_1_starts"));
	}

	// Hopping on while the seed power lasts: its cell is free for enemies again when the power ends.
	[Fact]
	public void TheSeedsCellIsFreedWhenThePowerEnds() {
		PlayerPrefs.SetInt("Coins", 100);
		PlayerPrefs.SetInt("SeedsPower", 0);
		Play("Space_1", "Seeds");
		NoEnemies();
		Runner.Tap();
		Runner.Tap();
		Runner.Wait(0.5f);
		int[] seed = Array.ConvertAll(Hero().transform.parent.parent.name.Split(','), int.Parse);
		Hop(new[] { "Down", "Up", "Left" }[seed[0]]);
		Assert.NotEqual(seed[0] + "," + seed[1], Hero().transform.parent.parent.name);
		Runner.Wait(3);
		Assert.Equal(50, Level_Generation.EnemyGridArray[seed[0], seed[1]]);
	}

	// Stops the generator and puts an enemy of the level's kind on cube x,y, moving the given way.
	static GameObject Put(string kind, int x, int y, string mode) {
		Enemy_Generator g = Find<Enemy_Generator>("EnemyGenerator");
		g.CancelInvoke();
		GameObject e = (GameObject)UnityEngine.Object.Instantiate(Array.Find(g.EnemyObj, o => o.name == kind));
		Component c = e.GetComponent(typeof(Cube).Assembly.GetType(kind));
		c.GetType().GetField("_enemyGenerator").SetValue(c, g);
		c.GetType().GetMethod("Initilize").Invoke(c, new object[] { x, y, mode, 0 });
		return e;
	}

	// Two enemies blocked three times by coins on the cubes ahead both jump out of the grid, although the
	// first one's jump claims a cell ahead of the second one's.
	[Theory]
	[InlineData("Blobster", "Snow_5")] [InlineData("Ergan", "Jungle_5")]
	public void EnemiesBlockedThreeTimesJumpOutOfTheGrid(string kind, string scene) {
		Play(scene);
		foreach (string cell in new[] { "1,3", "1,4", "3,3", "3,4" }) Level_Generation.EnemyGridArray[cell[0] - '0', cell[2] - '0'] = 15;
		GameObject first = Put(kind, 2, 3, "Horizontal"), second = Put(kind, 0, 3, "Horizontal");
		for (int i = 0; i < 10 * 60 && (first || second); i++) Engine.Step();
		Assert.False(first || second);
		Assert.Empty(Engine.Exceptions);
	}

	// A freeze blast that reaches a Froster while it drops in freezes it on landing; thawed, it fires again.
	[Fact]
	public void AFrosterFrozenWhileDroppingInIsFrozenOnLandingThenFires() {
		Play("Volcano_1");
		OnlyEnemy("Froster");
		WaitFor(() => Named("Froster(Clone)").Count > 0, 8);
		Froster froster = Named("Froster(Clone)")[0].GetComponent<Froster>();
		Runner.Wait(0.7f);
		froster.FreezeBlastCall();
		WaitFor(() => froster.IceCube.activeSelf, 1);
		WaitFor(() => !froster.IceCube.activeSelf, 3.1f);
		WaitFor(() => GameObject.FindGameObjectsWithTag("ICECUBE").Length > 0, 1);
		Assert.Empty(Engine.Exceptions);
	}

	// An enemy frozen when play stops (here the player hops off the board) stays still after it thaws.
	[Theory]
	[InlineData("Fruza", "Snow_5")] [InlineData("Slicer", "Jungle_5")] [InlineData("Zeek", "Jungle_5")]
	public void AnEnemyFrozenWhenPlayStopsStaysStillAfterItThaws(string kind, string scene) {
		Play(scene);
		OnlyEnemy(kind);
		WaitFor(() => Named(kind + "(Clone)").Count > 0, 8);
		GameObject enemy = Named(kind + "(Clone)")[0];
		Runner.Wait(1.5f);
		enemy.SendMessage("FreezeBlastCall");
		WaitFor(() => enemy.transform.Find("IceCube").gameObject.activeSelf, 3);
		Runner.Wait(2.2f);
		Vector3 frozen = enemy.transform.position;
		Hop("Up");
		Runner.Wait(1.5f);
		Assert.Equal(frozen, enemy.transform.position);
		Assert.Empty(Engine.Exceptions);
	}

	// An enemy whose every step is held by other enemies, the step off the board too, still hops off.
	[Theory]
	[InlineData("Fruza", "Snow_5")] [InlineData("Slicer", "Jungle_5")]
	public void AnEnemyHemmedInOnEverySideHopsOffTheBoard(string kind, string scene) {
		Play(scene);
		OnlyEnemy(kind);
		WaitFor(() => Named(kind + "(Clone)").Count > 0, 8);
		GameObject enemy = Named(kind + "(Clone)")[0];
		int[,] held = Level_Generation.EnemyGridArray;
		for (int i = 0; i < held.GetLength(0); i++)
			for (int j = 0; j < held.GetLength(1); j++)
				if (held[i, j] == 50) held[i, j] = 9;
		WaitFor(() => !enemy, 6);
		Assert.Empty(Engine.Exceptions);
	}

	// An enemy on the grid's last row of cubes, with no cube above it, hops on down, off the board, and
	// falls out. The coins are stopped, as they take a cube's row from one digit.
	[Theory]
	[InlineData("Slicer", "Jungle_1")] [InlineData("Zeek", "Jungle_1")] [InlineData("Fruza", "Snow_1")] [InlineData("Froster", "Snow_1")]
	[InlineData("Bob", "Cemetery_1")] [InlineData("Ergan", "Villege_1")] [InlineData("Buster", "Beach_1")]
	[InlineData("Blobster", "Space_1")] [InlineData("Selubus", "Volcano_1")]
	public void AnEnemyOnTheGridsLastRowHopsOffIt(string kind, string scene) {
		PlayBoard(string.Concat(Enumerable.Repeat("1,1,1,1,1,1,1\n", 9)) + "0,0,0,0,0,0,0\n1,1,1,1,1,1,1", scene);
		Find<CoinManager>("CoinManager").CancelInvoke();
		GameObject enemy = Put(kind, 10, 3, "Horizontal");
		WaitFor(() => !enemy, 20);
		Assert.Empty(Engine.Exceptions);
	}
}
