// The host's commands: click, key, tap, swipe, wait and show, each run through Engine.Step frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the host's text commands by setting mouse, touch and key input, stepping Engine frames,
/// then clearing that input again. Start loads a scene and steps one frame so its objects exist
/// before the first command. Objects are named by their transform path, which Show prints and click
/// matches against. Every loop of frames stops early once the game quits.
/// </summary>
public static class Runner {
	public static void Start(string scene) {
		Application.LoadLevel(scene);
		Engine.Step();
	}

	/// <summary>
	/// The quit check runs before each frame, so a long wait after the game quits returns at once.
	/// </summary>
	public static void Frames(int n) { for (int i = 0; i < n && !Application.isQuitting; i++) Engine.Step(); }
	/// <summary>
	/// Assumes 60 frames a second: wait 0.5 gives 30 frames and wait 0.01 rounds 0.6 up to 1 frame.
	/// </summary>
	public static void Wait(float seconds) { Frames((int)Math.Round(seconds * 60)); }

	public static void Run(string line) {
		// Runs of spaces are dropped, so a blank or all-space line gives no words and is ignored.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// rest keeps inner spaces, so "click UI Root/GameUI/Pause" passes the whole path "UI
		// Root/GameUI/Pause".
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0]) {
			case "click": if (!Click(rest)) Console.WriteLine("no active object '" + rest + "' to click"); break;
			// Parsing ignores case, so "key escape" gives KeyCode.Escape.
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
			// Exactly two numbers tap at that point; any other count taps the screen's centre.
			case "tap": if (w.Length == 3) Tap(F(w[1]), F(w[2])); else Tap(); break;
			case "swipe": Swipe(F(w[1]), F(w[2])); break;
			case "wait": Wait(F(w[1])); break;
			case "show": Console.Write(Show()); break;
			default: Console.WriteLine("unknown command '" + w[0] + "' (click NAME, key NAME, tap [X Y], swipe DX DY, wait SECONDS, show)"); break;
		}
	}
	/// <summary>
	/// The invariant culture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static string PathOf(GameObject g) {
		string p = g.name;
		// Walks up to the root, giving for example "UI Root/GameUI/Pause".
		for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}
	// The active object whose path ends with the given name or path; null when there is none or several.
	public static GameObject FindActive(string path) {
		// The leading "/" on both sides matches whole segments: "Pause" matches "UI
		// Root/GameUI/Pause" but not "UI Root/NoPause".
		List<GameObject> found = Engine.Live().FindAll(g => g.activeInHierarchy && ("/" + PathOf(g)).EndsWith("/" + path));
		// An ambiguous name lists every match so the caller can retry with a longer path; the
		// click then gets null.
		if (found.Count > 1) Console.WriteLine("'" + path + "' names " + found.Count + " objects: " + string.Join(", ", found.ConvertAll(PathOf)));
		return found.Count == 1 ? found[0] : null;
	}

	// An NGUI click, inside a frame after its Start calls: OnPress(true), OnPress(false) and OnClick to the object's scripts, then its UIButton handlers.
	public static bool Click(string path) {
		Engine.Step();
		GameObject g = FindActive(path);
		if (g == null) return false;
		g.SendMessage("OnPress", true);
		g.SendMessage("OnPress", false);
		g.SendMessage("OnClick");
		UIButton b = g.GetComponent<UIButton>();
		// UIButton handlers run after the OnPress and OnClick messages, so a script's own OnClick
		// sees the press first.
		if (b != null) b.Click();
		// A second frame after the handlers lets whatever they started run once before the next
		// command.
		Engine.Step();
		return true;
	}

	public static void Key(KeyCode k) {
		// The key is down for exactly one frame and up for the next.
		Input.SetKey(k, true);
		Engine.Step();
		Input.SetKey(k, false);
		Engine.Step();
	}

	public static void Tap() { Tap(Screen.width / 2f, Screen.height / 2f); }
	public static void Tap(float x, float y) {
		// Mouse and touch are both set, so a script that reads either one sees the same tap.
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetMouseButton(0, true);
		Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		Engine.Step();
		Input.SetMouseButton(0, false);
		Input.SetTouches();
		Engine.Step();
	}

	// Press at the screen's centre, drag by (dx, dy) over five frames, release.
	public static void Swipe(float dx, float dy) {
		Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Input.mousePosition = start;
		Input.SetMouseButton(0, true);
		Input.SetTouches(new Touch { position = start, phase = TouchPhase.Began });
		Engine.Step();
		// step is the per-frame delta: swipe 100 0 gives (20, 0) on each of the five frames.
		Vector2 step = new Vector2(dx / 5, dy / 5);
		for (int i = 1; i <= 5; i++) {
			// The position comes from the fraction of the whole drag, not from summing step, so
			// frame 5 ends exactly at start + (dx, dy).
			Input.mousePosition = start + new Vector3(dx, dy, 0) * (i / 5f);
			Input.SetTouches(new Touch { position = Input.mousePosition, deltaPosition = step, phase = TouchPhase.Moved });
			Engine.Step();
		}
		Input.SetMouseButton(0, false);
		Input.SetTouches();
		Engine.Step();
	}

	static bool Clickable(GameObject g) {
		if (g.GetComponent<UIButton>() != null) return true;
		foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
			if (mb.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null) return true;
		return false;
	}
	public static string Show() {
		// Labels are listed first, then clickable objects, both in Engine.Live order.
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		List<GameObject> live = Engine.Live().FindAll(g => g.activeInHierarchy);
		foreach (GameObject g in live) {
			UILabel l = g.GetComponent<UILabel>();
			// Newlines are escaped so each label stays on one output line.
			if (l != null && l.enabled) s.Append("  label " + PathOf(g) + ": " + l.text.Replace("\n", "\\n") + "\n");
		}
		foreach (GameObject g in live) if (Clickable(g)) s.Append("  click " + PathOf(g) + "\n");
		return s.ToString();
	}
}
