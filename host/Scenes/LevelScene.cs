// The story level scenes <World>_<n> and the tutorial level Space_Demo (a story level with the tutorial
// switched on): the board read from Levels/<scene>.txt, the player, the enemies and coins, the HUD, the
// power-up shop, the pause, game-over and ad popups and the world's decor. The prefabs are in
// LevelScene.Prefabs.cs.
using System;
using System.IO;
using UnityEngine;
using B = Build;

public static partial class LevelScene {
	// The level number of the tutorial scene Space_Demo.
	public const int Demo = 0;

	// Each world's enemies (all ten kinds appear), spawn gap and decor.
	static readonly string[][] WorldEnemies = {
		new[] { "Blobster" }, new[] { "Blobster", "Ergan" }, new[] { "Blobster", "Ergan", "Buster" }, new[] { "Blobster", "Froster", "Fruza" },
		new[] { "Ergan", "Zeek", "Slicer" }, new[] { "Buster", "Bomb", "Slicer" }, new[] { "Bob", "Zeek", "Fruza" }, new[] { "Selubus", "Bomb", "Froster" },
	};
	/// <summary>
	/// Each name is a decor script type; a repeated name spawns two of that kind.
	/// </summary>
	static readonly string[][] WorldDecor = {
		new[] { "Comet", "SpaceAstroid", "SpaceAstroid" }, new[] { "Cloud", "BirdAnim", "Bush" }, new[] { "Cloud", "BirdAnim" }, new[] { "Cloud", "Cloud" },
		new[] { "BirdAnim", "Bush" }, new[] { "BirdAnimDesert", "Cloud" }, new[] { "Cloud", "BirdAnim" }, new[] { "Comet", "Cloud" },
	};
	/// <summary>
	/// PowerNames, PowerPrices and the shop's buy actions are index-aligned: index 1 is FrostBlast
	/// at 20 coins.
	/// </summary>
	static readonly string[] PowerNames = { "Shield", "FrostBlast", "Seeds", "Teleport", "Watch", "Rocket" };
	static readonly int[] PowerPrices = { 10, 20, 30, 40, 50, 60 };

	/// <summary>
	/// World 2, level 3 gives "Beach_3"; world 0 with Demo gives "Space_Demo".
	/// </summary>
	public static string SceneName(int world, int level) { return B.Worlds[world] + "_" + (level == Demo ? "Demo" : level.ToString()); }

	public static void Build(int world, int level) {
		bool tutorial = level == Demo;
		string scene = SceneName(world, level);
		// The level text is read from the Levels folder beside the executable; a missing file
		// throws here and the scene is not built.
		string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels", scene + ".txt"));
		// Split gives one more piece than there are '1' characters, so cubes counts them:
		// "0110\n1001" gives 4. The star limits below are built from it.
		int cubes = text.Split('1').Length - 1;

		// The camera is tagged MainCamera, the tag Unity's Camera.main looks up.
		GameObject cam = B.Go("Main Camera", null, new Vector3(0, 0, -10));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraManager zoom = cam.AddComponent<CameraManager>();
		zoom.enabled = false;
		zoom.minOrthographic = 3;
		// The ZoomPosition child sits 4 units in front of the camera as the zoom target when the
		// level is cleared.
		zoom.zoomPositionLevelClear = B.Go("ZoomPosition", cam.transform, new Vector3(0, 0, 4)).transform;
		ShakeEffect shake = cam.AddComponent<ShakeEffect>();
		shake.enabled = false;

		Level_Generation board = B.Add<Level_Generation>("LevelGeneration", null);
		board.CubePart = CubePrefab();
		// The board gets the already read text as its only level file, named after the scene.
		board.LevelFiles = new[] { new TextAsset(scene, text) };
		board.cubePressCount = 1;
		board.borderElements = new Transform[0];
		board.blockPlacementSound = B.Clip("BlockPlacement");
		B.Audio(board.gameObject);

		// Game_Manager and Enemy_Generator stay inactive until GenerateSelectedCharacter has spawned the player.
		Game_Manager manager = B.Add<Game_Manager>("GameManager", null);
		Enemy_Generator enemies = B.Add<Enemy_Generator>("EnemyGenerator", null);
		manager.gameObject.SetActive(false);
		enemies.gameObject.SetActive(false);
		manager._enemyGenerator = enemies;
		manager._shakeCameraEffect = shake;
		enemies._gameManager = manager;
		// One enemy prefab per name in the world's list; the names must also be script types,
		// which EnemyPrefab adds.
		enemies.EnemyObj = Array.ConvertAll(WorldEnemies[world], EnemyPrefab);
		// The spawn gap shrinks by 0.5 per world: 6 in Space (world 0), 2.5 in Volcano (world 7).
		enemies.enemyGenerationGape = 6 - world * 0.5f;
		// In Space_Demo the generator's script starts disabled; the tutorial's DemoManager is
		// given a reference to it.
		enemies.enabled = !tutorial;

		B.Add<CoinManager>("CoinManager", null).coinPrefab = CoinPrefab();
		// The world's music clip is named after the world, for example "SnowMusic".
		B.Audio(B.Add<BackgroundSound>("BackgroundSound", null).gameObject).clip = B.Clip(B.Worlds[world] + "Music");
		B.Add<AdManager>("AdManager", null);
		B.Add<InAppPurchase>("InAppPurchase", null);
		foreach (string d in WorldDecor[world]) Decor(d);

		// The HUD: arrow keys, hearts, score, coins, the power button and the pause button.
		GameObject ui = B.Go("UI Root", null, new Vector3(0, 5000, 0));
		NGUI_Manager hud = ui.AddComponent<NGUI_Manager>();
		hud.isTutorialScene = tutorial;
		manager._nguiManager = hud;
		GameUI gameUI = B.Add<GameUI>("GameUI", ui.transform);
		Transform g = gameUI.transform;
		hud._gameUI = gameUI;
		// The four arrow buttons share the Keys parent, so the HUD can show or hide them as one
		// object.
		hud.Keys = B.Go("Keys", g);
		B.Button("Left", hud.Keys.transform, hud.LeftKey);
		B.Button("Right", hud.Keys.transform, hud.RightKey);
		B.Button("Up", hud.Keys.transform, hud.UpKey);
		B.Button("Down", hud.Keys.transform, hud.DownKey);
		hud.healthHearts = new UITexture[3];
		// Hearts are named Heart1 to Heart3 and stored at indices 0 to 2.
		for (int i = 0; i < 3; i++) hud.healthHearts[i] = B.Texture("Heart" + (i + 1), g);
		hud.scoreText = B.Label("Score", g, "0");
		hud.coinText = B.Label("Coins", g, "0");
		B.Button("Pause", g, hud.PauseButton);
		PowerUpManager powers = B.Add<PowerUpManager>("PowerUpManager", ui.transform);
		powers._nguiManager = hud;
		powers.noPowerUp = B.Tex("NoPowerUp");
		powers._powerUpButton = B.Button("PowerButton", g, powers.PowerButtonPressed);
		powers._powerUpButton.gameObject.SetActive(false);

		GenerateSelectedCharacter hero = B.Add<GenerateSelectedCharacter>("CharacterGenerator", null);
		hero._gameManager = manager;
		hero._enemyGenerator = enemies;
		hero._nguiManager = hud;
		hero.isTutorialScene = tutorial;
		// Prefabs and portraits follow Build.CharacterNames, so index i is the same character in
		// both arrays.
		hero.CharacterPrefabs = Array.ConvertAll(B.CharacterNames, CharacterPrefab);
		hero.characterPotrait = Array.ConvertAll(B.CharacterNames, n => B.Tex(n + "Portrait"));
		hero.characterTexture = B.Texture("CharacterIcon", g);
		// The whole HUD starts inactive.
		gameUI.gameObject.SetActive(false);

		// The pause menu: sound and music toggles (child 0 marks "off"), the control toggle, Resume, Restart, Main menu.
		PauseMenu pause = B.Add<PauseMenu>("PauseMenu", ui.transform);
		Transform p = pause.transform;
		hud._pauseMenu = pause;
		pause._nguiManager = hud;
		// Toggle puts the "Off" texture under each button as its first child.
		pause.soundButton = Toggle("Sound", p, pause.SoundButton);
		pause.musicButton = Toggle("Music", p, pause.MusicButton);
		pause.swipeButton = B.Button("Control", p, pause.ChanageControlButton);
		pause.RightUpButton = B.Tex("RightUpButton");
		pause.LeftUpButton = B.Tex("LeftUpButton");
		pause.keysLabel = B.Label("KeysLabel", p, "Keys");
		pause.swipeLabel = B.Label("SwipeLabel", p, "Swipe");
		B.Button("Resume", p, pause.ResumeButton);
		B.Button("Restart", p, pause.RestartButton);
		B.Button("MainMenu", p, pause.MainMenuButton);
		pause.gameObject.SetActive(false);

		// The win / game-over popup. Stars: 1 up to half the board's score, 2 below a full board, 3 from a full board on.
		GameOverMenu over = B.Add<GameOverMenu>("GameOverMenu", ui.transform);
		Transform o = over.transform;
		hud._gameOverMenu = over;
		over._nguiManager = hud;
		over._headerText = B.Label("Header", o, "");
		over.transperentBG = B.Texture("Background", o);
		over.scoreText = B.Label("Score", o, "");
		over.coinsText = B.Label("Coins", o, "");
		over.youFailedText = B.Label("YouFailed", o, "You failed");
		over.nextLevelButton = B.Button("Next", o, over.NextLevelButton);
		B.Button("Restart", o, over.RestartButton);
		B.Button("Menu", o, over.MenuButton);
		B.Button("Share", o, over.ShareButton);
		B.Button("Achievements", o, over.GameCenterButton);
		// A clone, so the menu cannot change Build.Worlds.
		over.worldNames = (string[])B.Worlds.Clone();
		// With 10 cubes this gives { 0, 60, 60, 119, 119, 100000 }.
		over.starLimit = new[] { 0, 6 * cubes, 6 * cubes, 12 * cubes - 1, 12 * cubes - 1, 100000 };
		over.starParent = B.Go("Stars", o);
		over.startArray = new GameObject[3];
		// The stars are named Star1 to Star3 under the Stars parent.
		for (int i = 0; i < 3; i++) over.startArray[i] = B.Texture("Star" + (i + 1), over.starParent.transform).gameObject;
		over.winSound = B.Clip("Win");
		over.gameoverSound = B.Clip("GameOver");
		B.Audio(over.gameObject);
		over.gameObject.SetActive(false);

		// The power-up shop shown before play; its coin label pulses when the coins are too few.
		PowerUpSelection shop = B.Add<PowerUpSelection>("PowerUpSelection", ui.transform);
		Transform s = shop.transform;
		shop._powerUpManager = powers;
		shop._levelGeneration = board;
		shop.coinsLabel = B.Label("CoinsLabel", s, "");
		// The pulse starts at 1.5 times size; its end scale is left at the tween's default.
		TweenScale pulse = B.Tween<TweenScale>(shop.coinsLabel.gameObject, 0.3f, null, null);
		pulse.from = new Vector3(1.5f, 1.5f, 1);
		shop.powerUpPrice = (int[])PowerPrices.Clone();
		shop.powerUpSmallIcons = Array.ConvertAll(PowerNames, n => B.Tex(n + "Icon"));
		Action[] buy = { shop.ShieldPower, shop.FrostBlastPower, shop.SeedsPower, shop.TeleportPower, shop.WatchPower, shop.RocketPower };
		shop.powerUpPriceLabel = new UILabel[PowerNames.Length];
		// Each power button gets a Price label child; label i, button i and buy[i] are the same
		// power.
		for (int i = 0; i < PowerNames.Length; i++) shop.powerUpPriceLabel[i] = B.Label("Price", B.Button(PowerNames[i], s, buy[i]).transform, "");
		B.Button("Skip", s, shop.SkipButton);
		B.Button("Back", s, shop.BackButton);
		// The level name hangs under the UI root rather than the shop, starts hidden and shows the
		// scene name, such as "Beach_3".
		shop.LevelName = B.Label("LevelName", ui.transform, scene);
		shop.LevelName.gameObject.SetActive(false);

		// The popup (too few coins, the optional video after a game over) and the coins-earned notice.
		PopUp popup = B.Add<PopUp>("PopUp", ui.transform);
		Transform u = popup.transform;
		popup.bg = B.Texture("Background", u);
		popup.mainText = B.Label("Text", u, "");
		popup.YesButtonObject = B.Button("Yes", u, popup.YesButton);
		popup.NoButtonObject = B.Button("No", u, popup.BackButton);
		popup.earnVideoObject = B.Button("EarnVideo", u, popup.ShowAdButton).gameObject;
		popup.ContinueButton = B.Button("Continue", u, popup.CountinueButton);
		B.Label("Label", popup.ContinueButton.transform, "Continue");
		CoinsEarned earned = B.Add<CoinsEarned>("CoinsEarned", ui.transform);
		earned.coinText = B.Label("Amount", earned.transform, "");
		B.Label("CoinsNumber", earned.transform, "");
		earned.coinsEarnSound = B.Clip("CoinsEarned");
		B.Audio(earned.gameObject);
		// The notice slides from y -50 to 0 over 1 second while fading to alpha 0 over 1.5
		// seconds; when the fade ends it calls DeactivateObject on CoinsEarned.
		earned._tweenPosition = B.Move(earned.gameObject, new Vector3(0, -50, 0), Vector3.zero, 1);
		earned._tweenAlpha = B.Tween<TweenAlpha>(earned.gameObject, 1.5f, earned, "DeactivateObject");
		earned._tweenAlpha.to = 0;

		// Only Space_Demo builds the tutorial, and the pause and game-over menus get the same
		// tutorial object.
		if (tutorial) pause._demoScene = over._demoScene = Tutorial(ui.transform, hero, enemies, powers._powerUpButton.gameObject);
	}

	// The tutorial: intro, power-selection hint, four swipes in the directions shown (a hand and an arrow for
	// each), collect coins, clear the level, lives, the power's double tap and good luck.
	static GameObject Tutorial(Transform ui, GenerateSelectedCharacter hero, Enemy_Generator enemies, GameObject powerButton) {
		DemoManager demo = B.Add<DemoManager>("Tutorial", ui);
		Transform t = demo.transform;
		// step makes one hidden hint label under the tutorial object.
		Func<string, string, GameObject> step = (name, hint) => { GameObject x = B.Label(name, t, hint).gameObject; x.SetActive(false); return x; };
		demo.IntroObject = step("Intro", "Welcome! Hop onto every cube to clear the level.");
		// The intro is the only step visible at the start.
		demo.IntroObject.SetActive(true);
		B.Button("IntroDone", demo.IntroObject.transform, demo.IntroObjectDone);
		demo.selectPowerDemo = step("SelectPower", "Pick a power before you play, or skip.");
		B.Button("SelectPowerDone", demo.selectPowerDemo.transform, demo.SelectPowerDone);
		demo.swipeControl = step("SwipeControl", "Hop the way the arrow shows.");
		demo.tutorialCompareTag = new[] { "right", "down", "left", "up" };
		// Indices 0-3 are hands and 4-7 arrows, with i % 4 picking right, down, left or up: i = 5
		// makes "Arrow_down".
		demo.swipeController = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			demo.swipeController[i] = B.Texture((i < 4 ? "Hand_" : "Arrow_") + demo.tutorialCompareTag[i % 4], demo.swipeControl.transform).gameObject;
			// Only the "right" hand and arrow (indices 0 and 4) start visible.
			demo.swipeController[i].SetActive(i % 4 == 0);
		}
		demo.collectCoin = step("CollectCoin", "Collect the coins.");
		demo.clearLevel = step("ClearLevel", "Press every cube to clear the level.");
		demo.life = step("Life", "Enemies cost a heart; you have three.");
		demo.power = step("Power", "Double tap to fire your power.");
		demo.goodLuck = step("GoodLuck", "Good luck!");
		demo.powerButton = powerButton;
		demo.selectCharacter = hero;
		demo.enemyGenerator = enemies;
		return demo.gameObject;
	}

	static UIButton Toggle(string name, Transform parent, Action onClick) {
		UIButton b = B.Button(name, parent, onClick);
		B.Texture("Off", b.transform);
		return b;
	}

	static void Decor(string kind) {
		// The decor starts off the left edge; Build.Move leaves its tween disabled until the decor
		// script plays it.
		GameObject d = B.Go(kind, null, new Vector3(-13, 0, 5));
		// The kind names a script type in Cloud's assembly, for example BirdAnim.
		MonoBehaviour script = (MonoBehaviour)d.AddComponent(typeof(Cloud).Assembly.GetType(kind));
		// One pass goes from x -13 to 13 at y -3 over 10 seconds, then calls OnTweenOver on the
		// decor's script.
		TweenPosition move = B.Move(d, new Vector3(-13, -3, 5), new Vector3(13, -3, 5), 10);
		move.eventReceiver = script;
		move.callWhenFinished = "OnTweenOver";
		// Asteroids also get a 10-second rotation tween with default angles.
		if (kind == "SpaceAstroid") B.Tween<TweenRotation>(d, 10, null, null);
	}
}
