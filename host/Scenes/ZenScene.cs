// The arcade scene ZenMode: the endless tile field, the selected character, the enemy, power and coin
// spawners, the camera, the sky, the HUD, the pause and game-over screens, the popups and the services.
using UnityEngine;
using B = Build;

public static partial class ZenScene {
	public static void Build() {
		// The manager comes first because every later part is handed a reference to it, and it in
		// turn receives the camera manager, generators, coin manager, HUD and game-over screen.
		GameManager_Zen game = B.Add<GameManager_Zen>("GameManager", null);

		// The main camera sits at (-0.58, 6, -15) and carries the camera manager the game manager
		// keeps.
		GameObject cam = B.Go("Main Camera", null, new Vector3(-0.58f, 6, -15));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		game._cameraManager = cam.AddComponent<CameraManager_Zen>();
		// Left disabled so ShakeEffect's Update does not run its 0.5 s default shake on the first
		// frames; EnableShake switches it on, and OnEnable then records the camera position to
		// return to.
		cam.AddComponent<ShakeEffect_Zen>().enabled = false;
		Sky();

		GridManager_Zen grid = B.Add<GridManager_Zen>("GridManager", null);
		grid._gameManager = game;
		grid.CubePart = CubePrefab();

		GenerateSelectedCharacter_Zen chars = B.Add<GenerateSelectedCharacter_Zen>("CharacterGenerator", null);
		chars._gameManager = game;
		// One character prefab per entry of B.CharacterNames, in the same order, each built by
		// CharacterPrefab.
		chars.CharacterPrefabs = System.Array.ConvertAll(B.CharacterNames, CharacterPrefab);
		game._generateSelectedCharcater = chars;

		// The spawners start inactive: GameManager_Zen.StartGame activates them.
		game._enemyGenerator = B.Add<Enemy_Generator_Zen>("EnemyGenerator", null);
		game._enemyGenerator._gameManager = game;
		game._enemyGenerator.enemyGenerationGape = 3;
		// EnemyObj and powerObj get the prefab arrays in the order EnemyPrefabs and PowerPrefabs
		// define.
		game._enemyGenerator.EnemyObj = EnemyPrefabs();
		game._powerGenerator = B.Add<Power_Generator_Zen>("PowerGenerator", null);
		game._powerGenerator._gameManager = game;
		game._powerGenerator.powerGenerationGape = 5;
		game._powerGenerator.powerObj = PowerPrefabs();
		game._coinManager = B.Add<CoinManager_Zen>("CoinManager", null);
		game._coinManager.coinPrefab = CoinPrefab();
		// The wiring above is done before this loop switches the three whole GameObjects off; the
		// MonoBehaviour array is only a way to reach each gameObject.
		foreach (MonoBehaviour m in new MonoBehaviour[] { game._enemyGenerator, game._powerGenerator, game._coinManager }) m.gameObject.SetActive(false);

		B.Add<AdManager>("AdManager", null);
		B.Add<InAppPurchase>("InAppPurchase", null);
		GameObject music = B.Go("BackgroundSound", null);
		// With loop on and playOnAwake off, the ZenMusic clip stays silent until Play is called on
		// this source, then repeats.
		AudioSource a = music.AddComponent<AudioSource>();
		a.clip = B.Clip("ZenMusic");
		a.loop = true;
		a.playOnAwake = false;
		music.AddComponent<BackgroundSound>();

		Transform ui = B.Go("UI Root", null).transform;
		// The pause menu is stored on the HUD, not on the game manager; the popup and coins-earned
		// screen are built but kept in no field here.
		game._gameUI = Hud(ui);
		game._gameUI._pauseMenu = PauseMenu(ui);
		game._gameOverMenu = GameOver(ui);
		PopUp(ui);
		CoinsEarned(ui);
	}

	// The sky: Background_Zen on the background camera, its two colour tweens, clouds, birds and weather.
	static void Sky() {
		GameObject g = B.Go("BackgroundCamera", null);
		g.AddComponent<Camera>();
		Background_Zen sky = g.AddComponent<Background_Zen>();
		// Both colour arrays have four entries at matching indices, the second set lighter at each
		// one, e.g. index 0 is (120, 200, 255) against (200, 235, 255).
		sky.colorSchemas = new[] { new Color32(120, 200, 255, 255), new Color32(255, 190, 120, 255), new Color32(60, 60, 140, 255), new Color32(20, 20, 60, 255) };
		sky.colorSchemas1 = new[] { new Color32(200, 235, 255, 255), new Color32(255, 220, 170, 255), new Color32(90, 90, 170, 255), new Color32(40, 40, 90, 255) };
		// The two sky halves are handed sky with different method names, TweenOverUpper and
		// TweenOverDown.
		sky.tweenColorUpper = B.Tween<TweenColor>(B.Texture("SkyUpper", g.transform).gameObject, 5, sky, "TweenOverUpper");
		sky.tweenColorDown = B.Tween<TweenColor>(B.Texture("SkyDown", g.transform).gameObject, 5, sky, "TweenOverDown");
		sky._gredient = B.Add<SpriteRenderer>("Gradient", g.transform);
		sky.cloudParent = B.Go("Clouds", g.transform);
		sky.birdParent = B.Go("Birds", g.transform);
		// Three passes give Cloud0 to Cloud2 and Bird0 to Bird2; cloud tweens get 20, bird tweens
		// 10, and each passes itself and OnTweenOver.
		for (int i = 0; i < 3; i++) {
			Cloud_Zen c = B.Add<Cloud_Zen>("Cloud" + i, sky.cloudParent.transform);
			B.Tween<TweenPosition>(c.gameObject, 20, c, "OnTweenOver");
			Bird_Zen b = B.Add<Bird_Zen>("Bird" + i, sky.birdParent.transform);
			B.Tween<TweenPosition>(b.gameObject, 10, b, "OnTweenOver");
		}
		sky.rainObject = B.Go("Rain", g.transform);
		sky.snowObject = B.Go("Snow", g.transform);
		sky.starParticle = B.Go("Stars", g.transform);
		// The three weather objects each get a ParticleSystem and start inactive.
		foreach (GameObject w in new[] { sky.rainObject, sky.snowObject, sky.starParticle }) {
			w.AddComponent<ParticleSystem>();
			w.SetActive(false);
		}
	}

	static GameUI_Zen Hud(Transform ui) {
		GameUI_Zen hud = B.Add<GameUI_Zen>("GameUI", ui);
		// Score and coins start as 0; both hop hints are built inactive.
		hud.scoreText = B.Label("Score", hud.transform, "0");
		hud.coinText = B.Label("Coins", hud.transform, "0");
		B.Button("Pause", hud.transform, hud.PauseButton);
		hud.swipeInto = B.Label("SwipeIntro", hud.transform, "Swipe left or right to hop").gameObject;
		hud.tapIntro = B.Label("TapIntro", hud.transform, "Tap the left or right side to hop").gameObject;
		hud.swipeInto.SetActive(false);
		hud.tapIntro.SetActive(false);
		return hud;
	}

	// An object whose Animation has an opening and a closing clip, played by PlayAnimation (0 opens, 1 closes).
	static PlayAnimation Opener(string name, Transform parent) {
		GameObject g = B.Go(name, parent);
		B.Anim(g, "Open", "Close");
		PlayAnimation p = g.AddComponent<PlayAnimation>();
		// These names must equal the clips given to B.Anim on the line above, since AnimationPlay
		// plays animationNames[index] by name.
		p.animationNames = new[] { "Open", "Close" };
		return p;
	}

	static PauseMenu_Zen PauseMenu(Transform ui) {
		PauseMenu_Zen pause = B.Add<PauseMenu_Zen>("PauseMenu", ui);
		Transform t = pause.transform;
		pause.animationPlayForHeader = Opener("Header", t);
		B.Label("Title", pause.animationPlayForHeader.transform, "Paused");
		pause.animationPlay = Opener("Box", t);
		Transform box = pause.animationPlay.transform;
		B.Button("Resume", box, pause.ResumeButton);
		B.Button("Restart", box, pause.RestartButton);
		B.Button("MainMenu", box, pause.MainMenuButton);
		pause.soundButton = B.Button("Sound", box, pause.SoundButton);
		// The sound and music buttons each get an Off texture child.
		B.Texture("Off", pause.soundButton.transform);
		pause.musicButton = B.Button("Music", box, pause.MusicButton);
		B.Texture("Off", pause.musicButton.transform);
		pause.swipeButton = B.Button("Control", box, pause.ChanageControlButton);
		// The two arrow textures are only loaded into fields here, not placed in the UI.
		pause.RightUpButton = B.Tex("RightUpButton");
		pause.LeftUpButton = B.Tex("LeftUpButton");
		pause.keysLabel = B.Label("KeysLabel", box, "Tap");
		pause.swipeLabel = B.Label("SwipeLabel", box, "Swipe");
		// The pause menu, like the game-over screen, is built inactive.
		pause.gameObject.SetActive(false);
		return pause;
	}

	static GameOver_Zen GameOver(Transform ui) {
		GameOver_Zen over = B.Add<GameOver_Zen>("GameOver", ui);
		// The game-over screen gets its own audio source for gameOverSound.
		B.Audio(over.gameObject);
		over.gameOverSound = B.Clip("GameOver");
		over.animationPlayForHeader = Opener("Header", over.transform);
		B.Label("Title", over.animationPlayForHeader.transform, "Game Over");
		over.animationPlay = Opener("Box", over.transform);
		Transform box = over.animationPlay.transform;
		over.scoreText = B.Label("Score", box, "0");
		over.bestScoreText = B.Label("BestScore", box, "0");
		// The stored coins: CoinsEarned finds this label by name after a rewarded video.
		over.coinText = B.Label("CoinsNumber", box, "0");
		B.Button("Restart", box, over.RestartButton);
		B.Button("Menu", box, over.MenuButton);
		B.Button("Share", box, over.ShareButton);
		B.Button("Leaderboard", box, over.GameCenterButton);
		over.gameObject.SetActive(false);
		return over;
	}

	static void PopUp(Transform ui) {
		PopUp pop = B.Add<PopUp>("PopUp", ui);
		pop.bg = B.Texture("Bg", pop.transform);
		pop.mainText = B.Label("Text", pop.transform, "");
		// The popup's text starts empty; No calls BackButton and Continue calls CountinueButton,
		// whose child label reads Continue.
		pop.YesButtonObject = B.Button("Yes", pop.transform, pop.YesButton);
		pop.NoButtonObject = B.Button("No", pop.transform, pop.BackButton);
		pop.earnVideoObject = B.Button("WatchVideo", pop.transform, pop.ShowAdButton).gameObject;
		pop.ContinueButton = B.Button("Continue", pop.transform, pop.CountinueButton);
		B.Label("Label", pop.ContinueButton.transform, "Continue");
	}

	static void CoinsEarned(Transform ui) {
		CoinsEarned earned = B.Add<CoinsEarned>("CoinsEarned", ui);
		B.Audio(earned.gameObject);
		earned.coinsEarnSound = B.Clip("CoinsEarned");
		earned.coinText = B.Label("Amount", earned.transform, "");
		// The amount label moves from the origin to 100 units up while the alpha tween's target is
		// 0.
		earned._tweenPosition = B.Move(earned.coinText.gameObject, Vector3.zero, new Vector3(0, 100, 0), 1);
		earned._tweenAlpha = B.Tween<TweenAlpha>(earned.coinText.gameObject, 1, null, null);
		earned._tweenAlpha.to = 0;
	}
}
