// The Menu scene: the intro (InitialAnim, CharacterScare), the main menu and its screens (worlds and their
// levels, characters, options, store, modes), the popup, the coins-earned notice, music, ads, billing and clouds.
using System;
using UnityEngine;
using B = Build;

/// <summary>
/// Builds the Menu scene under one UI Root: music, ads, billing and clouds first, then each screen
/// made hidden with a slide-in tween and given a reference back to MainMenu. Every world gets a
/// tile on the world screen and a levels screen of its own with five level tiles. MainMenu's
/// references to the other screens are set only after they all exist, and the intro is built last
/// so it can take MainMenu and the shared music clip. The popup and coins notice are added after
/// the intro, and the notice is handed the store's and character screen's coin labels.
/// </summary>
public static class MenuScene {
	// Scene data: the stars each world needs (40 levels of up to 3 stars; the arcade opens at 90) and the
	// coins each power's next level costs, from level 0 to 4.
	static readonly int[] StarsToUnlock = { 0, 10, 20, 30, 40, 50, 60, 70 };
	/// <summary>
	/// Rows follow the store's power order: Shield, FrostBlast, Seeds, Teleport, Watch, Rocket.
	/// </summary>
	static readonly int[][] PowerPrices = {
		new[] { 100, 200, 300, 400, 500 }, new[] { 120, 240, 360, 480, 600 }, new[] { 80, 160, 240, 320, 400 },
		new[] { 150, 300, 450, 600, 750 }, new[] { 90, 180, 270, 360, 450 }, new[] { 200, 400, 600, 800, 1000 },
	};
	/// <summary>
	/// Each id is both the button's name and the product id passed to BuyProducts.
	/// </summary>
	static readonly string[] CoinPacks = { "150_coins", "350_coins", "1000_coins", "2000_coins" };

	public static void Build() {
		Transform root = B.Go("UI Root", null).transform;
		// The AudioManager's audio is set to loop.
		B.Add<AudioManager>("AudioManager", root).audio.loop = true;
		B.Add<AdManager>("AdManager", root);
		B.Add<InAppPurchase>("InAppPurchase", root);
		for (int i = 1; i <= 3; i++) {
			UITexture cloud = B.Texture("Cloud" + i, root);
			// Each cloud's 20-second position tween calls OnTweenOver on that cloud's CloudNGUI;
			// the tween's endpoints are left at their defaults.
			B.Tween<TweenPosition>(cloud.gameObject, 20, cloud.gameObject.AddComponent<CloudNGUI>(), "OnTweenOver");
		}
		AudioClip music = B.Clip("MainMenuMusic");
		// slide is reused as the out value of every Screen call and stored right after each one.
		TweenPosition[] slide;

		MainMenu main = Screen<MainMenu>("MainMenu", root, out slide);
		main.allTweenPositions = slide;
		main.MainMenuMusic = music;
		B.Button("Play", main.transform, main.PlayButton);
		// The Lock texture is a child of the Arcade button and is kept as MainMenu's LockObject.
		main.LockObject = B.Texture("Lock", B.Button("Arcade", main.transform, main.ArcadeButton).transform).gameObject;
		B.Button("Characters", main.transform, main.CharacterButton);
		B.Button("Options", main.transform, main.OptionButton);
		B.Button("Store", main.transform, main.StoreButton);
		// A spinning cube on the main menu, pressed and unpressed in turn: its outer and inner parts are children 0 and 1.
		CubeMatrial spinner = B.Add<CubeMatrial>("SpinningCube", main.transform);
		spinner.cubeDefault = B.Mat("CubeUnpressed");
		spinner.cubePressed = B.Mat("CubePressed");
		B.Go("Outer", spinner.transform).AddComponent<MeshRenderer>();
		B.Go("Inner", spinner.transform).AddComponent<MeshRenderer>();

		WorldMenu worlds = Screen<WorldMenu>("WorldMenu", root, out slide);
		worlds.allTweenPositions = slide;
		worlds._mainMenu = main;
		worlds.worldNames = (string[])B.Worlds.Clone();
		// Both arrays hold 8 entries, one per world, and the loop below counts to the same 8,
		// which Build.Worlds also holds.
		worlds._worldElements = new WorldElements[8];
		worlds._subLevelSelection = new SubLevelSelection[8];
		// These textures are made once, and every world's levels screen shares the same arrays.
		Texture2D[] open = { B.Tex("LevelOpen0"), B.Tex("LevelOpen1"), B.Tex("LevelOpen2"), B.Tex("LevelOpen3") };
		Texture2D closed = B.Tex("LevelClosed");
		Texture2D[] numbers = new Texture2D[5];
		for (int l = 0; l < 5; l++) numbers[l] = B.Tex("Number" + (l + 1));
		for (int w = 0; w < 8; w++) {
			WorldElements world = Clickable<WorldElements>(B.Worlds[w], worlds.transform);
			// worldNumber is 1-based while w is 0-based: Beach is w = 2 with worldNumber 3.
			world.worldNumber = w + 1;
			// For example, Snow (w = 3) needs 30 stars.
			world.starsToUnlock = StarsToUnlock[w];
			world.LockedObject = B.Texture("Lock", world.transform).gameObject;
			// The star label is a child of the lock, so hiding the lock hides it too.
			world.requiredStarsLabel = B.Label("Stars", world.LockedObject.transform, "");
			worlds._worldElements[w] = world;

			// Each world has its own levels screen, named for example "BeachLevels".
			SubLevelSelection levels = Screen<SubLevelSelection>(B.Worlds[w] + "Levels", root, out slide);
			levels.allTweenPositions = slide;
			levels._worldMenu = worlds;
			levels.levelOpenImages = open;
			levels.levelCloseImage = closed;
			levels.numberImages = numbers;
			levels.levelNumberUnlockColor = new Color32(255, 255, 255, 255);
			levels.levelNumberLockColor = new Color32(128, 128, 128, 255);
			levels._levelHolder = new SubLevelElement[5];
			for (int l = 0; l < 5; l++) {
				SubLevelElement level = Clickable<SubLevelElement>("Level" + (l + 1), levels.transform);
				// Each level tile holds StarParent with Star1 to Star3 and a Number texture
				// showing that level's digit.
				Transform stars = B.Go("StarParent", level.transform).transform;
				for (int s = 1; s <= 3; s++) B.Texture("Star" + s, stars);
				B.Texture("Number", level.transform).mainTexture = numbers[l];
				levels._levelHolder[l] = level;
			}
			B.Button("Back", levels.transform, levels.BackButton);
			worlds._subLevelSelection[w] = levels;
		}
		B.Button("Back", worlds.transform, worlds.BackButton);

		CharacterMenu chars = Screen<CharacterMenu>("CharacterMenu", root, out slide);
		chars.allTweenPositions = slide;
		chars._mainMenu = main;
		// A clone, so the menu cannot change Build.CharacterPrices.
		chars.CharacterAmount = (int[])B.CharacterPrices.Clone();
		chars.characterSwipeSound = B.Clip("CharacterSwipe");
		chars.characterParent = B.Go("CharacterParent", chars.transform).transform;
		foreach (string name in B.CharacterNames) {
			// One animated model per character under CharacterParent, in Build.CharacterNames
			// order.
			GameObject c = B.Go(name, chars.characterParent);
			B.Anim(c, "Ideal", "Jump", "EyeBlink");
			c.AddComponent<CharacterMenuAnimation>();
		}
		GameObject cam = B.Go("CharacterCamera", chars.transform, new Vector3(0, -3.6f, -1000));
		cam.AddComponent<Camera>();
		// The camera's tween calls TweenOver on CharacterMenu; its endpoints are not set here.
		chars._cameraTween = B.Tween<TweenPosition>(cam, 0.3f, chars, "TweenOver");
		chars.CharacterNameLabel = B.Label("Name", chars.transform, "");
		chars.requiredCoinsLabel = B.Label("Coins", chars.transform, "");
		chars.buyNowLabel = B.Label("Label", B.Button("Buy", chars.transform, chars.BuyNowButton).transform, "");
		chars.leftButton = B.Button("Left", chars.transform, chars.LeftButton);
		chars.rightButton = B.Button("Right", chars.transform, chars.RightButton);
		B.Button("Back", chars.transform, chars.BackButton);

		OptionMenu options = Screen<OptionMenu>("OptionMenu", root, out slide);
		options.allTweenPositions = slide;
		options._mainMenu = main;
		options.EnableButton = B.Tex("EnableButton");
		options.DisableButton = B.Tex("DisableButton");
		options.RightUpButton = B.Tex("RightUpButton");
		options.LeftUpButton = B.Tex("LeftUpButton");
		options.soundButton = B.Button("Sound", options.transform, options.SoundButton);
		options.soundLabel = B.Label("Label", options.soundButton.transform, "");
		options.musicButton = B.Button("Music", options.transform, options.MusicButton);
		options.musicLabel = B.Label("Label", options.musicButton.transform, "");
		options.controlButton = B.Button("Control", options.transform, options.ControlButton);
		options.swipeLabel = B.Label("Swipe", options.controlButton.transform, "Swipe");
		options.keysLabel = B.Label("Keys", options.controlButton.transform, "Keys");
		B.Button("Back", options.transform, options.BackButton);

		StoreScreen store = Screen<StoreScreen>("StoreScreen", root, out slide);
		store.allTweenPositions = slide;
		store._mainMenu = main;
		store.coinsLabel = B.Label("Coins", store.transform, "");
		store.powerUpgradeObject = B.Go("PowerUpgrade", store.transform);
		PowerUpgrade up = store.powerUpgradeObject.AddComponent<PowerUpgrade>();
		up._storeScreen = store;
		// powers and buys are index-aligned, so row i's Buy button calls the buy action for power
		// i.
		string[] powers = { "Shield", "FrostBlast", "Seeds", "Teleport", "Watch", "Rocket" };
		Action[] buys = { up.ShiledBuyButton, up.FrostBlastBuyButton, up.SeedsBuyButton, up.TeleportBuyButton, up.WatchBuyButton, up.RocketBuyButton };
		UITexture[] bars = new UITexture[6];
		UILabel[] prices = new UILabel[6];
		for (int i = 0; i < 6; i++) {
			// Each row holds a Bar, a Price label and a Buy button under the power's name.
			Transform row = B.Go(powers[i], up.transform).transform;
			bars[i] = B.Texture("Bar", row);
			prices[i] = B.Label("Price", row, "");
			B.Button("Buy", row, buys[i]);
		}
		// Each power's price row, bar and label are taken from the same index i.
		up.shiledPowerCoins = PowerPrices[0]; up.shiledPowerBar = bars[0]; up.shieldCoinsLabel = prices[0];
		up.frostBlastPowerCoins = PowerPrices[1]; up.frostBlastPowerBar = bars[1]; up.frostBlastCoinsLabel = prices[1];
		up.seedsPowerCoins = PowerPrices[2]; up.seedsPowerBar = bars[2]; up.seedsCoinsLabel = prices[2];
		up.teleportPowerCoins = PowerPrices[3]; up.teleportPowerBar = bars[3]; up.teleportCoinsLabel = prices[3];
		up.watchPowerCoins = PowerPrices[4]; up.watchPowerBar = bars[4]; up.watchCoinsLabel = prices[4];
		up.rocketPowerCoins = PowerPrices[5]; up.rocketPowerBar = bars[5]; up.rocketCoinsLabel = prices[5];
		store.coinPacksObject = B.Go("CoinPacks", store.transform);
		// C# gives each foreach pass its own sku, so the "1000_coins" button calls
		// BuyProducts("1000_coins").
		foreach (string sku in CoinPacks) B.Button(sku, store.coinPacksObject.transform, () => InAppPurchase.instance.BuyProducts(sku));
		store.coinPacksObject.SetActive(false);
		B.Button("BuyCoins", store.transform, store.BuyButton);
		B.Button("Back", store.transform, store.BackButton);
		// These references are set only now, once every screen they point to exists.
		main._optionMenu = options;
		main._characterMenu = chars;
		main._storeScreen = store;
		main._worldMenu = worlds;

		ModeMenu mode = Screen<ModeMenu>("ModeMenu", root, out slide);
		mode.allTweenPositions = slide;
		mode._mainMenu = main;
		mode._worldMenu = worlds;
		B.Button("Levels", mode.transform, mode.LevelButton);
		mode.LockObject = B.Texture("Lock", B.Button("Arcade", mode.transform, mode.ArcadeButton).transform).gameObject;
		B.Button("Back", mode.transform, mode.BackButton);
		// MainMenu and the world menu share one ModeMenu.
		main._modeMenu = worlds._modeMenu = mode;

		BuildIntro(root, main, music);

		// Awake hides the popup and the coins notice, so both start active.
		PopUp pop = B.Add<PopUp>("PopUp", root);
		pop._mainMenu = main;
		pop.bg = B.Texture("Bg", pop.transform);
		pop.mainText = B.Label("Text", pop.transform, "");
		// PopUpButton adds the label as the button's first child.
		pop.YesButtonObject = PopUpButton("Yes", pop.transform, pop.YesButton);
		pop.NoButtonObject = PopUpButton("No", pop.transform, pop.BackButton);
		pop.earnVideoObject = PopUpButton("EarnVideo", pop.transform, pop.ShowAdButton).gameObject;
		pop.ContinueButton = PopUpButton("Continue", pop.transform, pop.CountinueButton);

		CoinsEarned earned = B.Add<CoinsEarned>("CoinsEarned", root);
		earned.gameObject.AddComponent<UITexture>().mainTexture = B.Tex("Coin");
		B.Audio(earned.gameObject);
		earned.coinsEarnSound = B.Clip("CoinsEarn");
		// Unlike the level scene's notice, this one slides from y -50 to 50, and its fade calls
		// nothing when it ends.
		earned._tweenPosition = B.Move(earned.gameObject, new Vector3(0, -50, 0), new Vector3(0, 50, 0), 1f);
		earned._tweenAlpha = B.Tween<TweenAlpha>(earned.gameObject, 1f, null, null);
		earned._tweenAlpha.to = 0;
		earned.coinText = B.Label("Amount", earned.transform, "");
		// The notice is given the store's and character screen's coin labels, built earlier.
		earned.storeScreenText = store.coinsLabel;
		earned.characterScreenText = chars.requiredCoinsLabel;
	}

	// The intro: the character drops onto the first of five cubes and hops over the others, the enemies
	// fall in, the grass grows and the name letters pop in; the exit tween then hands over to the main menu.
	static void BuildIntro(Transform root, MainMenu main, AudioClip music) {
		InitialAnim intro = B.Add<InitialAnim>("Intro", root);
		intro._mainMenu = main;
		intro.MainMenuMusic = music;
		// The intro's own tween moves it 800 units down over 0.5 seconds and calls DownTweenOver
		// on the intro when it ends.
		intro.CharacterAnim = B.Move(intro.gameObject, Vector3.zero, new Vector3(0, -800, 0), 0.5f);
		intro.CharacterAnim.eventReceiver = intro;
		intro.CharacterAnim.callWhenFinished = "DownTweenOver";

		// Where the character stands on each cube (the hops' end points in CharacterScare); the last hop
		// lands on the fifth cube again.
		Vector3[] spots = { new Vector3(1.5f, 91.5f, -146f), new Vector3(-37.3f, 91.7f, -143.8f), new Vector3(-0.6f, 40f, -190.1f), new Vector3(40.6f, 92.3f, -149.1f), new Vector3(6.1f, 142.1f, -100.4f) };
		// The character starts 400 units above the first spot; its first tween drops it onto
		// spots[0] over 1 second and calls TweenOver.
		GameObject hero = B.Go(B.CharacterNames[0], intro.transform, spots[0] + new Vector3(0, 400, 0));
		CharacterScare scare = hero.AddComponent<CharacterScare>();
		B.Anim(hero, "Drop", "Ideal", "Jump", "EyeBlink");
		B.Audio(hero);
		hero.AddComponent<ShakeMenu>().enabled = false;
		scare._tweenlocalPosition = B.Move(hero, hero.transform.localPosition, spots[0], 1f);
		scare._tweenlocalPosition.eventReceiver = scare;
		scare._tweenlocalPosition.callWhenFinished = "TweenOver";
		scare._intialAnim = intro;
		scare.jumpSound = B.Clip("Jump");
		scare.cubeMaterialUnpressed = B.Mat("CubeUnpressed");
		scare.cubeMaterialPressed = B.Mat("CubePressed");
		scare.simpleCube = new GameObject[6];
		scare.pressedCube = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// Slot 5 reuses cube 4's objects, and the loop ends there, so only five cubes are
			// made.
			if (i == 5) { scare.simpleCube[5] = scare.simpleCube[4]; scare.pressedCube[5] = scare.pressedCube[4]; break; }
			// Each cube sits 30 units below its spot: spot 0 at (1.5, 91.5, -146) puts Cube1 at
			// (1.5, 61.5, -146).
			GameObject cube = B.Go("Cube" + (i + 1), intro.transform, spots[i] - new Vector3(0, 30, 0));
			cube.AddComponent<MeshRenderer>().material = scare.cubeMaterialUnpressed;
			GameObject top = B.Go("Top", cube.transform);
			// The top also starts unpressed.
			top.AddComponent<MeshRenderer>().material = scare.cubeMaterialUnpressed;
			scare.simpleCube[i] = cube;
			scare.pressedCube[i] = top;
		}
		intro._marve = scare;

		string[] enemies = { "Zeek", "Bob", "Froster" };
		intro.enemies = new GameObject[enemies.Length];
		intro.enemiesSound = new AudioClip[enemies.Length];
		for (int i = 0; i < enemies.Length; i++) {
			// The three enemies sit at x -150, 0 and 150, at y 60.
			Vector3 at = new Vector3(-150 + 150 * i, 60, 0);
			GameObject e = B.Go(enemies[i], intro.transform, at);
			B.Anim(e, "Drop");
			// from and to are both the enemy's start point.
			B.Move(e, at, at, 0.5f);
			intro.enemies[i] = e;
			intro.enemiesSound[i] = B.Clip(enemies[i] + "Drop");
		}

		intro.Grass = B.Texture("Grass", intro.transform).gameObject;
		// The grass starts flat, with zero height, and its scale tween starts from that same flat
		// scale.
		intro.Grass.transform.localScale = new Vector3(1, 0, 1);
		B.Tween<TweenScale>(intro.Grass, 0.5f, null, null).from = new Vector3(1, 0, 1);

		string name = "MARVE";
		intro.nameCharacters = new TweenScale[name.Length];
		for (int i = 0; i < name.Length; i++) {
			GameObject letter = B.Texture("Letter" + name[i], intro.transform).gameObject;
			// The letters sit 60 apart: x -120, -60, 0, 60, 120 for the five letters of "MARVE".
			letter.transform.localPosition = new Vector3(-120 + 60 * i, 220, 0);
			// Each letter stays invisible at zero scale until its scale tween plays.
			letter.transform.localScale = Vector3.zero;
			intro.nameCharacters[i] = B.Tween<TweenScale>(letter, 0.5f, null, null);
			B.Tween<TweenPosition>(letter, 0.5f, null, null);
		}
		intro.skipBtn = B.Button("Skip", intro.transform, intro.SkipButton).gameObject;
	}

	// A screen: hidden until its script opens it, sliding in from below.
	static T Screen<T>(string name, Transform parent, out TweenPosition[] slide) where T : MonoBehaviour {
		GameObject g = B.Go(name, parent);
		// The screen slides from 800 units below to its place over 0.4 seconds.
		slide = new[] { B.Move(g, new Vector3(0, -800, 0), Vector3.zero, 0.4f) };
		g.SetActive(false);
		return g.AddComponent<T>();
	}
	// A tile clicked through its script's OnClick.
	static T Clickable<T>(string name, Transform parent) where T : MonoBehaviour {
		UITexture t = B.Texture(name, parent);
		// Without a UIButton, Runner.Click reaches the tile only by the OnClick message to its
		// script.
		t.gameObject.AddComponent<BoxCollider>();
		return t.gameObject.AddComponent<T>();
	}
	// A popup button: its label first (PopUpButtons moves child 0 while pressed).
	static UIButton PopUpButton(string name, Transform parent, Action onClick) {
		UIButton b = B.Button(name, parent, onClick);
		// EarnVideo shows "Watch a video"; every other button shows its own name, for example
		// "Yes".
		B.Label("Label", b.transform, name == "EarnVideo" ? "Watch a video" : name);
		b.gameObject.AddComponent<PopUpButtons>();
		return b;
	}
}
