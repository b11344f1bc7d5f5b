// The game's scenes, registered with the stand-in's Application under their names and build indices.
using UnityEngine;

public static class Scenes {
	public static void RegisterAll() {
		Application.RegisterScene("Splash", 0, SplashScene.Build);
	}
}
