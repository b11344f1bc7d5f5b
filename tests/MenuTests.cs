/*
 * Drives the Menu scene with simulated clicks, taps, swipes, key presses and waits, then checks
 * PlayerPrefs, which objects are active, the loaded level, and the recorded purchase attempts and
 * opened URLs. Each test seeds PlayerPrefs before calling Open, because the menu reads them as it
 * loads. Every test goes through the static MainMenu.ScreenName, so the constructor and Dispose
 * both reset it. The constructor also clears Application.openedURLs so no test sees URLs opened by
 * another. Most tests end by asserting that Engine.Exceptions stayed empty.
 */
using System;
using Prime31;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest, IDisposable {
	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every one.
	/// </summary>
	public MenuTests() {
		MainMenu.ScreenName = null;
		Application.openedURLs.Clear();
	}
	// The last screen is static: leave none for the other tests.
	void IDisposable.Dispose() {
		// An explicit interface implementation can't be called by its simple name, so this binds
		// to an accessible Dispose() method rather than recursing into itself.
		Dispose();
		MainMenu.ScreenName = null;
	}

	// Loads the menu and waits for its screen to slide in; with a screen named, as a level leaves it: the
	// intro is skipped and that screen opens.
	static void Open(string screen) {
		MainMenu.ScreenName = screen;
		Load("Menu");
		Runner.Wait(0.5f);
	}
	/// <summary>
	/// Objects that exist but are inactive count as not shown.
	/// </summary>
	static bool Shown(string path) { return Runner.FindActive(path) != null; }
	static AudioSource Music() { return Find<AudioSource>("AudioManager"); }

	[Fact]
	public void FirstOpeningPlaysTheIntroAndATapBringsUpTheMainMenu() {
		// With no screen named, the intro plays. After 13.5 s the asserts check its end state
		// before any tap: the fifth cube is pressed, five hops have played, and neither Skip nor
		// the menu is up.
		Open(null);
		Runner.Wait(13.5f);
		Assert.Equal("CubePressed", Find<MeshRenderer>("Cube5").material.name);
		Assert.Equal(5, Find<AudioSource>("Hopper").played.Count);
		Assert.Equal(60f, GameObject.Find("Zeek").transform.localPosition.y, 2);
		Assert.Equal(1f, GameObject.Find("LetterE").transform.localScale.x, 2);
		Assert.False(Shown("Skip") || Shown("MainMenu"));
		Runner.Tap();
		Runner.Wait(1);
		Assert.True(Shown("MainMenu/Play") && !Shown("Intro"));
		// These are the defaults written on a first opening: 100 coins, control 1, the first
		// character, and Space level 1 and the demo unlocked.
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Control"));
		// For 0/1 flags the bitwise AND is 1 only when all three keys hold 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Player_0") & PlayerPrefs.GetInt("Space_1_unlock") & PlayerPrefs.GetInt("Space_Demo_unlock"));
		Assert.Equal("Volcano", PlayerPrefs.GetString("WorldName_7"));
		Assert.True(Music().isPlaying && Music().clip.name == "MainMenuMusic");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SkipBringsUpTheMenuDefaultsAreWrittenOnceAndMusicOffStaysOff() {
		Open(null);
		Runner.Wait(1.5f);
		Runner.Click("Skip");
		Assert.True(Shown("MainMenu/Play") && !Shown("Intro"));
		// Reopening after these changes shows that defaults are not rewritten, because the coins
		// stay 40, and that Music 0 keeps the music silent.
		PlayerPrefs.SetInt("Coins", 40);
		PlayerPrefs.SetInt("Music", 0);
		Open(null);
		Runner.Click("Skip");
		Assert.Equal(40, PlayerPrefs.GetInt("Coins"));
		Assert.False(Music().isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WorldsOpenByStarsAndAnOpenLevelLoadsItsScene() {
		// Space levels 1, 3, 4 and 5 get three stars and level 2 is unlocked. The asserts expect
		// level 1 to show three stars, level 2 open with no stars, and level 3 closed despite its
		// stars.
		foreach (int i in new[] { 1, 3, 4, 5 }) PlayerPrefs.SetInt("Space_" + i + "_starts", 3);
		PlayerPrefs.SetInt("Space_2_unlock", 1);
		PlayerPrefs.SetInt("Villege_1_starts", 3);
		Open("MainMenu");
		Runner.Click("Play");
		Assert.False(Shown("Space/Lock") || Shown("Villege/Lock"));
		Assert.Equal("5", Text("Beach/Lock/Stars"));
		Assert.Equal("55", Text("Volcano/Lock/Stars"));
		Runner.Click("Space");
		Assert.True(Shown("SpaceLevels/Level1/StarParent/Star3") && !Shown("SpaceLevels/Level2/StarParent/Star1"));
		Assert.Equal("LevelOpen0", Find<UITexture>("SpaceLevels/Level2").mainTexture.name);
		Assert.Equal("LevelClosed", Find<UITexture>("SpaceLevels/Level3").mainTexture.name);
		Assert.Empty(Engine.Exceptions);
		Runner.Click("SpaceLevels/Level1");
		// The level is stored under CurrentLevelName and the same scene is loaded.
		Assert.Equal("Space_Demo", PlayerPrefs.GetString("CurrentLevelName"));
		Assert.Equal("Space_Demo", Application.loadedLevelName);
	}

	[Fact]
	public void LockedWorldsAndLevelsStayShutAndLevel1IsTheDemoUntilItIsPlayed() {
		// A locked world leaves the world menu up, and a locked level stores nothing, so
		// CurrentLevelName reads as "".
		Open("WorldMenu");
		Runner.Click("Villege");
		Assert.True(Shown("WorldMenu/Villege"));
		Runner.Click("Space");
		Runner.Click("SpaceLevels/Level2");
		Assert.Equal("", PlayerPrefs.GetString("CurrentLevelName"));
		Runner.Click("SpaceLevels/Back");
		Runner.Click("Space");
		Runner.Click("SpaceLevels/Level1");
		Assert.Equal("Space_Demo", Application.loadedLevelName);
		// After the demo has loaded once, level 1 leads to Space_1 instead.
		Open("WorldMenu");
		Runner.Click("Space");
		Runner.Click("SpaceLevels/Level1");
		Assert.Equal("Space_1", Application.loadedLevelName);
	}

	[Fact]
	public void CharacterMenuBrowsesBuysAndSelects() {
		// The list starts on the owned and selected first character with no Left arrow. Right,
		// then a swipe of -200, reaches the third character, and a swipe of +200 steps back to the
		// second.
		Open("MainMenu");
		Runner.Click("Characters");
		Assert.Equal("Hopper", Text("CharacterMenu/Name"));
		Assert.Equal("Selected", Text("Buy/Label"));
		Assert.False(Shown("CharacterMenu/Left"));
		Runner.Click("Right");
		Runner.Wait(0.5f);
		Runner.Swipe(-200, 0);
		Runner.Wait(0.5f);
		Assert.Equal("Jumper", Text("CharacterMenu/Name"));
		Runner.Swipe(200, 0);
		Runner.Wait(0.5f);
		Assert.Equal("Bouncer", Text("CharacterMenu/Name"));
		Assert.Equal("Unlock : 200", Text("Buy/Label"));
		// Buying the second character costs 200: 250 − 200 = 50, and Player_1 and SelectedChar
		// both become 1.
		PlayerPrefs.SetInt("Coins", 250);
		Runner.Click("Buy");
		Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Player_1") & PlayerPrefs.GetInt("SelectedChar"));
		Assert.Equal("Selected", Text("Buy/Label"));
		Assert.Equal("50", Text("CharacterMenu/Coins"));
		// Going back to the owned but unselected first character shows "Select", and Buy then only
		// selects it (index 0) without charging.
		Runner.Click("Left");
		Assert.Equal("Select", Text("Buy/Label"));
		Runner.Click("Buy");
		Assert.Equal(0, PlayerPrefs.GetInt("SelectedChar"));
		Assert.Equal("Selected", Text("Buy/Label"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TooFewCoinsForACharacterOffersTheCoinPacks() {
		// The default 100 coins are short of the 200 price, so nothing is spent. Yes on the popup
		// closes it and the character menu and opens the store on its coin packs, not the upgrade
		// panel.
		Open("MainMenu");
		Runner.Click("Characters");
		Runner.Click("Right");
		Runner.Click("Buy");
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
		Assert.StartsWith("Sorry you don’t have enough coins", Text("PopUp/Text"));
		Runner.Click("PopUp/Yes");
		Assert.False(Shown("PopUp") || Shown("CharacterMenu") || Shown("StoreScreen/PowerUpgrade"));
		Assert.True(Shown("CoinPacks/150_coins"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OptionTogglesAreSavedAndRedrawnAndMusicFollowsAtOnce() {
		Open("MainMenu");
		Runner.Click("Options");
		Assert.Equal("Active", Text("Sound/Label"));
		Runner.Click("Sound");
		Runner.Click("Music");
		// With a default of 1, the sum is 0 only when both keys were stored as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1) + PlayerPrefs.GetInt("Music", 1));
		Assert.Equal("Inactive", Text("Music/Label"));
		Assert.False(Music().isPlaying);
		// The music stops and restarts on the click itself, without reopening the menu.
		Runner.Click("Music");
		Assert.True(Music().isPlaying);
		Runner.Click("Control");
		Assert.Equal(0, PlayerPrefs.GetInt("Control"));
		Runner.Click("OptionMenu/Back");
		Runner.Click("Options");
		Assert.Equal("Inactive", Text("Sound/Label"));
		Assert.Equal("Active", Text("Music/Label"));
		Assert.Equal("LeftUpButton", Find<UITexture>("Control").mainTexture.name);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void StoreUpgradesEachPowerToFull() {
		// 100 coins can't pay the 120 for FrostBlast. With 11,200 coins, six clicks fill every
		// power and 100 coins remain, so all the upgrades together cost 11,100. RocketPower ends
		// at 5.
		Open("StoreMenu");
		Assert.Equal("100", Text("StoreScreen/Coins"));
		Runner.Click("FrostBlast/Buy");
		Assert.StartsWith("Sorry you don’t have enough coins", Text("PopUp/Text"));
		Runner.Click("PopUp/No");
		PlayerPrefs.SetInt("Coins", 11200);
		string[] powers = { "Shield", "FrostBlast", "Seeds", "Teleport", "Watch", "Rocket" };
		string[] first = { "100 Coins", "120 Coins", "80 Coins", "150 Coins", "90 Coins", "200 Coins" };
		for (int i = 0; i < 6; i++) {
			Assert.Equal(first[i], Text(powers[i] + "/Price"));
			for (int n = 0; n < 6; n++) Runner.Click(powers[i] + "/Buy");
			Assert.Equal("Full", Text(powers[i] + "/Price"));
			Assert.Equal(1f, Find<UITexture>(powers[i] + "/Bar").fillAmount);
		}
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("100", Text("StoreScreen/Coins"));
		Assert.Equal(5, PlayerPrefs.GetInt("RocketPower"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CoinPacksGoToBillingAndOnlyAPaidOneAddsCoins() {
		// An unpaid pack is only recorded as an attempt and adds nothing. A pack marked paid adds
		// its coins: 100 + 350 = 450, shown in the store and as "+350".
		Open("StoreMenu");
		Runner.Click("BuyCoins");
		Runner.Click("150_coins");
		Runner.Wait(1);
		Assert.Equal(new[] { "150_coins" }, IAP.PurchaseAttempts);
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
		IAP.MarkPaidForTest("350_coins");
		Runner.Click("350_coins");
		Runner.Wait(1);
		Assert.Equal(450, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("450", Text("StoreScreen/Coins"));
		Assert.Equal("+350", Text("CoinsEarned/Amount"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ArcadeIsOfferedForSaleUntil90StarsThenLoadsZenMode() {
		Open("MainMenu");
		Runner.Click("Arcade");
		Assert.Equal("Oops! not enough stars. Unlock for $1.99", Text("PopUp/Text"));
		Runner.Click("PopUp/Yes");
		Assert.Equal(new[] { "unlock_arcade_mode" }, IAP.PurchaseAttempts);
		Assert.True(Shown("Arcade/Lock"));
		// 6 worlds × 5 levels × 3 stars = 90 stars, enough for the next opening to store
		// ArcadeModeOpen and drop the lock.
		for (int w = 0; w < 6; w++) for (int l = 1; l <= 5; l++) PlayerPrefs.SetInt(global::Build.Worlds[w] + "_" + l + "_starts", 3);
		Open("MainMenu");
		Assert.Equal(1, PlayerPrefs.GetInt("ArcadeModeOpen"));
		Assert.False(Shown("Arcade/Lock"));
		Assert.Empty(Engine.Exceptions);
		Runner.Click("Arcade");
		Assert.Equal("ZenMode", Application.loadedLevelName);
	}

	[Fact]
	public void PayingForTheArcadeUnlocksItAtOnce() {
		// Marked paid before the menu opens, the popup's Yes unlocks the arcade without reloading.
		IAP.MarkPaidForTest("unlock_arcade_mode");
		Open("MainMenu");
		Runner.Click("Arcade");
		Runner.Click("PopUp/Yes");
		Assert.Equal(1, PlayerPrefs.GetInt("ArcadeModeOpen"));
		Assert.False(Shown("Arcade/Lock"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EveryTwentiethOpeningAsksForARating() {
		// A stored count of 19 makes this opening the twentieth, which shows the prompt. Yes
		// stores RateGiven and opens one store URL.
		PlayerPrefs.SetInt("RateCount", 19);
		Open("MainMenu");
		Assert.Equal("Enjoying Marve?", Text("PopUp/Text"));
		Runner.Click("PopUp/Yes");
		Assert.Equal(1, PlayerPrefs.GetInt("RateGiven"));
		Assert.Equal(new[] { "market://details?id=com.galriro.mud" }, Application.openedURLs);
		Assert.False(Shown("PopUp"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void NoRatingPromptOnceRated() {
		PlayerPrefs.SetInt("RateCount", 19);
		PlayerPrefs.SetInt("RateGiven", 1);
		Open("MainMenu");
		Assert.False(Shown("PopUp"));
	}

	[Fact]
	public void BackAndEscapeReturnEachScreenToTheMainMenuAndEscapeThereQuits() {
		// For each screen, both Back and Escape must return to the main menu, and the message
		// names the failing screen. Escape from a world's level list only goes back to the world
		// menu, and only Escape on the main menu sets isQuitting.
		Open("MainMenu");
		string[] screens = { "Play", "Characters", "Options", "Store" };
		foreach (string s in screens) {
			Runner.Click(s);
			Runner.Click("Back");
			Assert.True(Shown("MainMenu/Play"), s);
			Runner.Click(s);
			Runner.Key(KeyCode.Escape);
			Assert.True(Shown("MainMenu/Play"), s);
		}
		Runner.Click("Play");
		Runner.Click("Space");
		Runner.Click("SpaceLevels/Back");
		Runner.Click("Space");
		Runner.Key(KeyCode.Escape);
		Assert.True(Shown("WorldMenu/Space") && !Shown("SpaceLevels"));
		Runner.Click("WorldMenu/Back");
		Assert.False(Application.isQuitting);
		Runner.Key(KeyCode.Escape);
		Assert.True(Application.isQuitting);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ComingBackFromALevelReopensItsScreen() {
		// A named screen opens directly with the intro skipped: a world name opens its level list,
		// and WorldMenu and StoreMenu open those screens.
		Open("Villege");
		Assert.True(Shown("VillegeLevels/Level1") && !Shown("MainMenu") && !Shown("Intro"));
		Open("WorldMenu");
		Assert.True(Shown("WorldMenu/Volcano") && !Shown("MainMenu"));
		Open("StoreMenu");
		Assert.True(Shown("PowerUpgrade/Shield/Buy") && !Shown("MainMenu"));
		Assert.Empty(Engine.Exceptions);
	}
}
