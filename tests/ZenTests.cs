using System.Linq;
using UnityEngine;
using Xunit;

public class ZenTests : GameTest {
	static Player_Zen Player { get { return Object.FindObjectOfType<Player_Zen>(); } }
	static GameManager_Zen Game { get { return Find<GameManager_Zen>("GameManager"); } }
	static Cube_Zen Tile(string key) { return GridManager_Zen.GridObjects[key].GetComponent<Cube_Zen>(); }
	// The run's end: Player_Zen.GameOver stores the score.
	static bool Over { get { return PlayerPrefs.HasKey("Score_Zen"); } }
	static bool Shown(string path) { return Runner.FindActive(path) != null; }

	// Loads the arcade and waits until the character has dropped onto tile 0,2.
	static void StartRun() {
		Load("ZenMode");
		Runner.Wait(1);
	}
	// A swipe hop (Control_Zen 1, the default), waited out until the landing.
	static void Hop(float dx) {
		Runner.Swipe(dx, 0);
		Runner.Wait(0.4f);
	}
	static GameObject Place(GameObject prefab) { return (GameObject)Object.Instantiate(prefab); }

	[Fact]
	public void RunStartsWithTheSelectedCharacterOnTheBoardAndTheSpawnersRunning() {
		PlayerPrefs.SetInt("SelectedChar", 2);
		StartRun();
		// 14 rows built, one more for the landing.
		Assert.Equal(15, GridManager_Zen.rowCount);
		Assert.Equal(Build.CharacterNames[2] + "(Clone)", Player.name);
		Assert.Equal("0,2", Player.getPlayerIndex());
		Assert.Same(Tile("0,2").getCubeChild(), Player.transform.parent);
		Assert.Equal("1", Text("GameUI/Score"));
		Assert.True(Shown("GameUI/SwipeIntro"));
		Assert.True(Game._enemyGenerator.IsInvoking("Generate_Enemy"));
		Assert.True(Game._powerGenerator.IsInvoking("Generate_PowerUp"));
		Assert.True(Game._coinManager.IsInvoking("GenerateCoin"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TapsAndSwipesHopForwardScoringWhileRowsBehindFall() {
		PlayerPrefs.SetInt("Control_Zen", 0);
		StartRun();
		Assert.True(Shown("GameUI/TapIntro"));
		Runner.Tap(100, 360);
		Runner.Wait(0.4f);
		Assert.Equal("1,2", Player.getPlayerIndex());
		Assert.Equal("2", Text("GameUI/Score"));
		Assert.False(Shown("GameUI/TapIntro"));
		Runner.Tap(1000, 360);
		Runner.Wait(0.4f);
		Assert.Equal("2,2", Player.getPlayerIndex());
		PlayerPrefs.SetInt("Control_Zen", 1);
		Hop(200);
		Assert.Equal("3,3", Player.getPlayerIndex());
		Assert.Equal("4", Text("GameUI/Score"));
		Assert.Equal(18, GridManager_Zen.rowCount);
		Assert.False(GridManager_Zen.rows[0]);
		// Standing still: each 1.5 s another row falls, until the one under the player does.
		Runner.Wait(1.6f);
		Assert.Equal(19, GridManager_Zen.rowCount);
		Assert.False(GridManager_Zen.rows[1]);
		Assert.True(GridManager_Zen.rows[3]);
		Assert.False(Over);
		Runner.Wait(3);
		Assert.True(Over);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CoinsAddToTheRunAndToTheStoredCoins() {
		PlayerPrefs.SetInt("Coins", 5);
		StartRun();
		Coin_Zen coin = Place(Game._coinManager.coinPrefab).GetComponent<Coin_Zen>();
		coin.InitiateLerp(1, 2);
		Hop(-200);
		Assert.False(coin);
		Assert.Equal("1", Text("GameUI/Coins"));
		Assert.Equal(6, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(50, GridManager_Zen.EnemyVaules["1,2"]);
		// The run's end stores nothing more.
		for (int i = 0; i < 10 * 60 && !Over; i++) Engine.Step();
		Runner.Wait(3);
		Assert.Equal("6", Text("GameOver/Box/CoinsNumber"));
		Assert.Equal(6, PlayerPrefs.GetInt("Coins"));
		Assert.Empty(Engine.Exceptions);
	}

	// Each kind, alone in the generator: it appears ahead of the player (Ergan in the nearer band,
	// Buster dropping onto the player) and then hops, drops, shoots or ticks.
	[Theory]
	[InlineData(0, "hops")] [InlineData(1, "hops")] [InlineData(2, "hops")] [InlineData(3, "hops")] [InlineData(4, "hops")]
	[InlineData(5, "hops")] [InlineData(6, "shoots")] [InlineData(7, "ticks")] [InlineData(8, "drops")] [InlineData(9, "drops")]
	public void EnemiesSpawnAheadAndMove(int kind, string act) {
		Load("ZenMode");
		Enemy_Generator_Zen gen = Game._enemyGenerator;
		gen.EnemyObj = new[] { gen.EnemyObj[kind] };
		string name = gen.EnemyObj[0].name + "(Clone)";
		Runner.Wait(1.05f);
		Transform enemy = GameObject.Find(name).transform;
		string[] tile = enemy.parent.parent.name.Split(',');
		int row = int.Parse(tile[0]);
		if (kind == 8) Assert.Equal("0,2", enemy.parent.parent.name);
		else Assert.InRange(row, kind == 9 ? 3 : 9, kind == 9 ? 8 : 14);
		Vector3 first = enemy.position;
		Hop(-200);
		Runner.Wait(2.6f);
		if (act == "hops") Assert.NotEqual(first, enemy.position);
		if (act == "drops") Assert.True(first.y - enemy.position.y > 100);
		if (act == "shoots") Assert.NotNull(GameObject.Find("FrosterIceCube(Clone)"));
		if (act == "ticks") Assert.Contains(enemy.GetComponent<AudioSource>().played, c => c.name == "BombTicking");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FallingOffEndsTheRunShowingScoresAndTheButtonsWork() {
		int boards = Social.leaderboardUIShown, shares = AndroidJavaObject.startedActivities.Count;
		StartRun();
		Hop(200);
		Hop(200);
		Hop(200);
		Runner.Wait(3.5f);
		Assert.Equal("3", Text("GameOver/Box/Score"));
		Assert.Equal("3", Text("GameOver/Box/BestScore"));
		Assert.Equal("0", Text("GameOver/Box/CoinsNumber"));
		Assert.Equal(new System.Collections.Generic.KeyValuePair<string, long>("arcade_highscore", 3), Social.reportedScores.Last());
		Runner.Click("GameOver/Box/Leaderboard");
		Assert.Equal(boards + 1, Social.leaderboardUIShown);
		Runner.Click("GameOver/Box/Share");
		Assert.Equal(shares + 1, AndroidJavaObject.startedActivities.Count);
		Assert.NotNull(AndroidJavaObject.startedActivities.Last().Extra("EXTRA_STREAM"));
		// A second run, lost by standing still: the best score stays.
		Runner.Click("GameOver/Box/Restart");
		Assert.False(Shown("GameOver"));
		Runner.Wait(6);
		Assert.Equal("1", Text("GameOver/Box/Score"));
		Assert.Equal("3", Text("GameOver/Box/BestScore"));
		Assert.Empty(Engine.Exceptions);
		Runner.Click("GameOver/Box/Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTimeSavesTheTogglesAndResumes() {
		PlayerPrefs.SetInt("Control_Zen", 1);
		StartRun();
		Runner.Click("GameUI/Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("PauseMenu/Box/Resume"));
		Runner.Click("PauseMenu/Box/Sound");
		Runner.Click("PauseMenu/Box/Music");
		Runner.Click("PauseMenu/Box/Control");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Control_Zen"));
		Assert.True(Shown("Sound/Off"));
		Assert.True(Shown("Music/Off"));
		Assert.Equal("LeftUpButton", Runner.FindActive("PauseMenu/Box/Control").GetComponent<UITexture>().mainTexture.name);
		// Paused, the rows don't catch up.
		Runner.Wait(5);
		Assert.Equal(15, GridManager_Zen.rowCount);
		Runner.Click("PauseMenu/Box/Resume");
		Runner.Wait(1.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("PauseMenu"));
		Runner.Tap(100, 360);
		Runner.Wait(0.4f);
		Assert.Equal("2", Text("GameUI/Score"));
		Runner.Click("GameUI/Pause");
		Runner.Click("PauseMenu/Box/Restart");
		Assert.Equal(1, Time.timeScale);
		Runner.Wait(1);
		Assert.Equal("1", Text("GameUI/Score"));
		Runner.Click("GameUI/Pause");
		Assert.Empty(Engine.Exceptions);
		Runner.Click("PauseMenu/Box/MainMenu");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	// An enemy hopping past the newest row writes that row's key before the row is built.
	[Fact]
	public void AnEnemyHoppingPastTheNewestRowDoesNotStopTheBoardGrowing() {
		StartRun();
		Hop(-200);
		int newest = GridManager_Zen.rowCount - 1;
		int column = GridManager_Zen.rows[newest].transform.GetChild(0).GetComponent<Cube_Zen>().yIndex;
		GameObject blob = Place(Game._enemyGenerator.EnemyObj[0]);
		blob.GetComponent<Blobster_Zen>().Initilize(newest, column, "Horizontal", 0);
		Runner.Wait(1.25f);
		Assert.Contains(GridManager_Zen.EnemyVaules.Keys, k => k.StartsWith(GridManager_Zen.rowCount + ","));
		Hop(200);
		Hop(-200);
		Assert.Equal(newest + 3, GridManager_Zen.rowCount);
		Assert.Empty(Engine.Exceptions);
	}

	// The tile hopped onto: 2 sinks after a second unless left, 3 kills, 4 sinks at once, 5 (a tree)
	// can't be entered, 7 has a spike.
	[Theory]
	[InlineData(2, false, true)]
	[InlineData(2, true, false)]
	[InlineData(3, false, true)]
	[InlineData(4, false, true)]
	[InlineData(5, false, false)]
	[InlineData(7, false, true)]
	public void SpecialTilesActAsCoded(int value, bool hopOn, bool ends) {
		StartRun();
		Tile("1,2").AssignMaterials(value);
		GridManager_Zen.GridValues["1,2"] = value;
		Hop(-200);
		if (value == 5) {
			Assert.Equal("0,2", Player.getPlayerIndex());
			Assert.Equal("1", Text("GameUI/Score"));
			return;
		}
		Assert.Equal("1,2", Player.getPlayerIndex());
		if (hopOn) Hop(200);
		Runner.Wait(hopOn ? 1.8f : 2.2f);
		Assert.Equal(ends, Over);
		if (value == 2 && !hopOn || value == 4) Assert.Equal(ends, Tile("1,2").transform.position.y < -10);
		Assert.Empty(Engine.Exceptions);
	}

	// A power on the tile hopped onto, picked up on the way.
	[Theory]
	[InlineData("Shield")] [InlineData("Watch")] [InlineData("FreezeBlast")] [InlineData("Teleport")] [InlineData("Rocket")]
	public void PowersActAsCoded(string power) {
		StartRun();
		GameObject[] powers = Game._powerGenerator.powerObj;
		int k = System.Array.FindIndex(powers, p => p.name == power);
		GameObject placed = Place(powers[k]);
		placed.GetComponent<PowerCommon>().Initialize(1, 2, k);
		// A bomb in the frost blast's line (one row on, to the left).
		Bomb_Zen bomb = Place(Game._enemyGenerator.EnemyObj[7]).GetComponent<Bomb_Zen>();
		bomb.Initilize(2, 1, "Random", 7);
		Hop(-200);
		Assert.False(placed);
		Player_Zen pl = Player;
		Assert.Equal(power == "Shield", pl.isShieldPower && pl.shieldObject.activeSelf);
		Assert.Equal(power == "Watch" ? 0.35f : 1f, PowerUpManager.enemyPowerSpeed);
		Assert.Equal(power == "FreezeBlast", bomb.IceCube.activeSelf);
		Runner.Wait(2.5f);
		int row = int.Parse(pl.getPlayerIndex().Split(',')[0]);
		if (power == "Teleport") Assert.InRange(row, 2, 5);
		else if (power == "Rocket") Assert.Equal(3, row);
		else Assert.Equal(1, row);
		Assert.False(pl.rocketObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// Touching an enemy: a Fruza ends the run, a Bob (met in the air) turns the player into a zombie whose
	// landings score nothing.
	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	public void TouchingAnEnemyEndsOrHurtsTheRun(int kind) {
		StartRun();
		Enemy_Generator_Zen gen = Game._enemyGenerator;
		gen.EnemyObj = new[] { gen.EnemyObj[kind] };
		dynamic enemy = Place(gen.EnemyObj[0]).GetComponent(kind == 1 ? typeof(Fruza_Zen) : typeof(Bob_Zen));
		enemy.Initilize(1, 2, "Random", 0);
		Hop(-200);
		Runner.Wait(2);
		Assert.Equal(kind == 1, Over);
		Assert.Equal(kind == 3, Player.haloObject.activeSelf);
		if (kind == 3) {
			Hop(200);
			Assert.Equal("1", Text("GameUI/Score"));
		}
		Assert.Empty(Engine.Exceptions);
	}

	// The player's death stops every enemy where it is: neither the half-second pause before a hop
	// (Selubus, Zeek) nor the thaw of a frozen enemy sets it moving in the second before the run ends.
	[Theory]
	[InlineData(4, false)] [InlineData(5, false)]
	[InlineData(0, true)] [InlineData(2, true)] [InlineData(4, true)] [InlineData(5, true)] [InlineData(6, true)]
	[InlineData(7, true)] [InlineData(8, true)]
	public void EnemiesStayStoppedWhenThePlayerDies(int kind, bool frozen) {
		StartRun();
		Enemy_Generator_Zen gen = Game._enemyGenerator;
		gen.CancelInvoke("Generate_Enemy");
		GameObject prefab = gen.EnemyObj[kind];
		dynamic enemy = Place(prefab).GetComponent(typeof(Player_Zen).Assembly.GetType(prefab.name));
		enemy.Initilize(8, 1, "Random", kind);
		if (frozen) {
			enemy.FreezeBlastCall();
			while (!enemy.IceCube.activeSelf) Engine.Step();
			Hop(-200);
			Runner.Wait(2);
		} else Runner.Wait(1.6f);
		// Hopping onto a Fruza ends the run a second later.
		Place(gen.EnemyObj[1]).GetComponent<Fruza_Zen>().Initilize(frozen ? 2 : 1, frozen ? 1 : 2, "Random", 1);
		Hop(-200);
		Vector3 at = enemy.transform.position;
		Runner.Wait(2);
		Assert.True(Over);
		Assert.Equal(at, enemy.transform.position);
		Assert.Empty(Engine.Exceptions);
	}

	// A Froster in the frost blast's ice holds its fire until it thaws.
	[Fact]
	public void AFrozenFrosterHoldsItsFireUntilItThaws() {
		StartRun();
		Enemy_Generator_Zen gen = Game._enemyGenerator;
		gen.CancelInvoke("Generate_Enemy");
		Froster_Zen froster = Place(gen.EnemyObj[6]).GetComponent<Froster_Zen>();
		AudioSource sound = froster.GetComponent<AudioSource>();
		froster.Initilize(8, 1, "Random", 6);
		froster.FreezeBlastCall();
		Runner.Wait(2);
		Assert.DoesNotContain(sound.played, c => c.name == "FrosterFire");
		Hop(-200);
		Runner.Wait(1.2f);
		Assert.Contains(sound.played, c => c.name == "FrosterFire");
		Assert.Empty(Engine.Exceptions);
	}

	// A bomb frozen before its fuse is lit hops on after the thaw, then ticks and blasts mid-hop; once
	// gone it holds no tile (it is the only enemy, number 7). The player hops on to stay in the run.
	[Fact]
	public void ABombFrozenBeforeItsFuseBlastsAfterTheThawAndHoldsNoTile() {
		StartRun();
		Enemy_Generator_Zen gen = Game._enemyGenerator;
		gen.CancelInvoke("Generate_Enemy");
		Bomb_Zen bomb = Place(gen.EnemyObj[7]).GetComponent<Bomb_Zen>();
		AudioSource sound = bomb.GetComponent<AudioSource>();
		bomb.Initilize(6, 0, "Horizontal", 7);
		bomb.FreezeBlastCall();
		for (int i = 0; i < 5; i++) {
			Hop(i % 2 == 0 ? -200 : 200);
			Runner.Wait(1.5f);
		}
		Assert.Contains(sound.played, c => c.name == "Blast");
		Assert.False(bomb);
		Assert.DoesNotContain(GridManager_Zen.GridValues, p => p.Value == 1 && GridManager_Zen.EnemyVaules[p.Key] == 7);
		Assert.Empty(Engine.Exceptions);
	}

	// A death shows an interstitial from the fourth one on, and every third one offers a rewarded video when
	// one is loaded; watching it gives 20 coins.
	[Fact]
	public void DeathsShowAnInterstitialAndOfferAVideoThatEarnsCoins() {
		Heyzap.HZInterstitialAd.SetAvailableForTest(true);
		Heyzap.HZIncentivizedAd.SetAvailableForTest(true, "incentivized_result_complete");
		PlayerPrefs.SetInt("VideoAdCount", 2);
		PlayerPrefs.SetInt("Coins", 0);
		StartRun();
		AdManager.playerDeathCounter = 3;
		Runner.Wait(6);
		Assert.Equal(1, Heyzap.HZInterstitialAd.ShownCount);
		Assert.True(Shown("PopUp/WatchVideo"));
		Assert.True(Shown("PopUp/Continue"));
		Assert.False(Shown("GameOver"));
		Runner.Click("PopUp/WatchVideo");
		Runner.Wait(1);
		Assert.False(Shown("PopUp"));
		Assert.Equal("20", Text("GameOver/Box/CoinsNumber"));
		Assert.Equal("+20", Text("CoinsEarned/Amount"));
		Assert.Empty(Engine.Exceptions);
	}
}
