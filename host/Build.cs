// Scene-building helpers for the host's scene builders: objects, labels, buttons, tweens, prefabs and
// blank placeholders for the art and sound the game has no files for here.
using System;
using UnityEngine;

public static class Build {
	// Scene data shared by the menu, the story levels and the arcade mode.
	public static readonly string[] Worlds = { "Space", "Villege", "Beach", "Snow", "Jungle", "Desert", "Cemetery", "Volcano" };
	public static readonly string[] CharacterNames = { "Hopper", "Bouncer", "Jumper", "Leaper" };
	public static readonly int[] CharacterPrices = { 0, 200, 400, 800 };

	public static GameObject Go(string name, Transform parent) { return Go(name, parent, Vector3.zero); }
	public static GameObject Go(string name, Transform parent, Vector3 localPosition) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = localPosition;
		return g;
	}
	public static T Add<T>(string name, Transform parent) where T : Component { return Go(name, parent).AddComponent<T>(); }

	// A prefab: kept out of the scene, only copied by Instantiate.
	public static GameObject Prefab(string name) { return Engine.NewPrefab(name); }

	public static Texture2D Tex(string name) { return new Texture2D(name); }
	public static Material Mat(string name) { return new Material(name); }
	public static AudioClip Clip(string name) { return new AudioClip(name); }

	public static UILabel Label(string name, Transform parent, string text) {
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}
	public static UITexture Texture(string name, Transform parent) {
		UITexture t = Add<UITexture>(name, parent);
		t.mainTexture = Tex(name);
		return t;
	}
	// A clickable button with a texture, a collider and a handler.
	public static UIButton Button(string name, Transform parent, Action onClick) {
		GameObject g = Go(name, parent);
		g.AddComponent<UITexture>().mainTexture = Tex(name);
		g.AddComponent<BoxCollider>();
		UIButton b = g.AddComponent<UIButton>();
		if (onClick != null) b.onClick.Add(onClick);
		return b;
	}
	// A tween, disabled until a script plays it; on finishing it calls callback on receiver, when given.
	public static T Tween<T>(GameObject g, float duration, MonoBehaviour receiver, string callback) where T : UITweener {
		T t = g.AddComponent<T>();
		t.duration = duration;
		t.enabled = false;
		t.eventReceiver = receiver;
		t.callWhenFinished = callback;
		return t;
	}
	public static TweenPosition Move(GameObject g, Vector3 from, Vector3 to, float duration) {
		TweenPosition t = Tween<TweenPosition>(g, duration, null, null);
		t.from = from;
		t.to = to;
		return t;
	}
	public static Animation Anim(GameObject g, params string[] clips) {
		Animation a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
		a.playAutomatically = false;
		foreach (string c in clips) a.AddClip(new AnimationClip(c), c);
		return a;
	}
	public static AudioSource Audio(GameObject g) {
		AudioSource a = g.AddComponent<AudioSource>();
		a.playOnAwake = false;
		return a;
	}
}
