// The Splash scene: the studio logo slides in, and the end of its tween calls SplashManager.NextLevel.
using UnityEngine;

public static class SplashScene {
	public static void Build() {
		GameObject root = global::Build.Go("UI Root", null);
		SplashManager splash = root.AddComponent<SplashManager>();
		splash.kRed = global::Build.Tex("kRed");
		splash.kGray = global::Build.Tex("kGray");
		splash.first = global::Build.Tex("first");
		splash.second = global::Build.Tex("second");
		splash.third = global::Build.Tex("third");
		splash.kObject = global::Build.Texture("K", root.transform).transform;
		splash.pObject = global::Build.Texture("P", root.transform).transform;
		TweenPosition logo = global::Build.Move(splash.pObject.gameObject, new Vector3(0, -400, 0), Vector3.zero, 2f);
		logo.eventReceiver = splash;
		logo.callWhenFinished = "NextLevel";
		logo.enabled = true;
	}
}
