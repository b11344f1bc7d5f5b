// Base of the tests: each runs the game as the host does, in a PlayerPrefs folder of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
	static bool registered;
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		if (!registered) { Scenes.RegisterAll(); Application.RegisterScene("Blank", 99, () => { }); registered = true; }
		Application.persistentDataPath = folder;
		Time.timeScale = 1;
		Application.isQuitting = false;
		AdManager.playerDeathCounter = 0;
		UnityEngine.Random.seed = 1;
		Engine.Exceptions.Clear();
		Heyzap.HeyzapAds.ResetForTest();
		Prime31.IAP.ResetForTest();
	}
	// The test's scene ends before its folder goes, so the next test starts from a blank scene.
	public void Dispose() {
		Runner.Start("Blank");
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}
	protected static void Load(string scene) { Runner.Start(scene); }
	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	protected static string Text(string path) { return Runner.FindActive(path).GetComponent<UILabel>().text; }
}
