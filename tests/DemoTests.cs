/*
 * Drives the Space_Demo tutorial through the shared GameTest runner by clicking buttons, hopping
 * with LevelTests.Hop and stepping the engine frame by frame. The first test checks that each
 * tutorial step shows and clears in turn. The second checks that clearing the level leads to
 * Space_1. Both tests end by asserting that the engine recorded no exceptions.
 */
using System;
using UnityEngine;
using Xunit;

public class DemoTests : GameTest {
	/// <summary>
	/// Steps at most seconds × 60 frames and stops as soon as the named step is active, then fails
	/// if it never appeared; 6.5 s allows up to 390 frames.
	/// </summary>
	static void WaitShown(string step, float seconds) {
		for (int i = 0; i < seconds * 60 && Runner.FindActive(step) == null; i++) Engine.Step();
		Assert.NotNull(Runner.FindActive(step));
	}

	[Fact]
	public void TheTutorialRunsItsStepsInOrder() {
		PlayerPrefs.SetInt("Coins", 0);
		Load("Space_Demo");
		Engine.Step();
		Assert.NotNull(Runner.FindActive("Intro"));
		Assert.Equal("10", Runner.FindActive("CoinsLabel").GetComponent<UILabel>().text);
		Runner.Click("IntroDone");
		Assert.Null(Runner.FindActive("Intro"));
		Runner.Click("SelectPowerDone");
		// A power that needs play (the Rocket) fires at the Power step too.
		PlayerPrefs.SetInt("Coins", 100);
		Runner.Click("PowerUpSelection/Rocket");
		WaitShown("Hand_right", 6.5f);
		// A wrong direction hops but leaves the arrow where it is; each right one moves on to the next.
		LevelTests.Hop("Down", "Up");
		Assert.NotNull(Runner.FindActive("Arrow_right"));
		foreach (string d in new[] { "Right", "Down", "Left", "Up" }) {
			Assert.NotNull(Runner.FindActive("Hand_" + d.ToLower()));
			LevelTests.Hop(d);
		}
		Assert.Null(Runner.FindActive("Hand_up"));
		WaitShown("CollectCoin", 3.5f);
		// The generator stays disabled during the coin step, and the ClearLevel step turns it on.
		Assert.False(Find<Enemy_Generator>("EnemyGenerator").enabled);
		WaitShown("ClearLevel", 5.5f);
		Assert.True(Find<Enemy_Generator>("EnemyGenerator").enabled);
		WaitShown("Life", 6.5f);
		WaitShown("Power", 4.5f);
		// Two taps in a row make the double tap that fires the armed Rocket, which also closes the
		// Power step.
		Runner.Tap();
		Runner.Tap();
		Assert.Null(Runner.FindActive("Power"));
		Assert.NotNull(Runner.FindActive("GoodLuck"));
		Assert.NotNull(Runner.FindActive("Hopper(Clone)/Rocket"));
		Runner.Wait(2.1f);
		Assert.Null(Runner.FindActive("GoodLuck"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ClearingTheTutorialLevelShowsTheWinPopupAndNextOpensSpace1() {
		PlayerPrefs.SetString("CurrentLevelName", "Space_Demo");
		LevelTests.Play("Space_Demo");
		LevelTests.Hop("Right", "Right", "Left", "Up", "Down", "Down", "Left", "Left", "Down", "Right");
		Runner.Wait(2.1f);
		Assert.Equal("Level Cleared", Runner.FindActive("GameOverMenu/Header").GetComponent<UILabel>().text);
		Assert.Null(Runner.FindActive("Tutorial"));
		Runner.Click("Next");
		Assert.Equal("Space_1", Application.loadedLevelName);
		Assert.Equal("Space_1", PlayerPrefs.GetString("CurrentLevelName"));
		Assert.Empty(Engine.Exceptions);
	}
}
