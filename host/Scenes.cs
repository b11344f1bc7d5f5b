// The game's scenes, registered with the stand-in's Application under their names and build indices.
using UnityEngine;

public static class Scenes {
	public static void RegisterAll() {
		Application.RegisterScene("Splash", 0, SplashScene.Build);
		Application.RegisterScene("Menu", 1, MenuScene.Build);
		for (int w = 0; w < Build.Worlds.Length; w++)
			for (int n = 1; n <= 5; n++) {
				int world = w, level = n;
				Application.RegisterScene(LevelScene.SceneName(w, n), 2 + w * 5 + n - 1, () => LevelScene.Build(world, level));
			}
		Application.RegisterScene("Space_Demo", 42, () => LevelScene.Build(0, LevelScene.Demo));
		Application.RegisterScene("ZenMode", 43, ZenScene.Build);
	}
}
