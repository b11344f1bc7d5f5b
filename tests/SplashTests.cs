/*
 * Loads the Splash scene, and after 2.5 seconds without input checks that it has moved on to Menu
 * without exceptions.
 */
using UnityEngine;
using Xunit;

public class SplashTests : GameTest {
	[Fact]
	public void SplashOpensTheMenuByItself() {
		Load("Splash");
		Assert.Equal("Splash", Application.loadedLevelName);
		Runner.Wait(2.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}
}
