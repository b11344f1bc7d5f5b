// Stand-in for the engine's services: Time, Input, Screen, Debug, PlayerPrefs (kept in a file under
// Application.persistentDataPath) and Application (scenes registered by the host, loaded at the end of a frame).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		/// <summary>
		/// Every frame advances time by exactly 1/60 s times timeScale, unlike Unity, where
		/// deltaTime is measured from the real frame.
		/// </summary>
		public const float frameTime = 1f / 60f;
		public static float timeScale = 1;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return frameTime; } }
		/// <summary>
		/// Grows by a fixed 1/60 s per frame rather than by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance() {
			frameCount++;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frameTime;
		}
	}

	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Menu, Mouse0, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	// Input for a frame is set from outside (the host or a test) and takes effect at the next Engine.Step.
	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		static bool[] mouse = new bool[3], mouseBefore = new bool[3], mouseNext = new bool[3];
		static List<Touch> touches = new List<Touch>(), touchesNext = new List<Touch>();
		public static Vector3 mousePosition { get; set; }

		public static void SetKey(KeyCode key, bool down) { if (down) next.Add(key); else next.Remove(key); }
		public static void SetMouseButton(int button, bool down) { mouseNext[button] = down; }
		public static void SetTouches(params Touch[] list) { touchesNext = new List<Touch>(list); }
		internal static void BeginFrame() {
			before = held; held = new HashSet<KeyCode>(next);
			mouseBefore = mouse; mouse = (bool[])mouseNext.Clone();
			touches = touchesNext;
		}

		/// <summary>
		/// Key codes for the mouse are kept apart from the mouse buttons here, so SetMouseButton
		/// never changes GetKey(KeyCode.Mouse0), unlike Unity, where both read the same button.
		/// </summary>
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		public static bool GetMouseButton(int b) { return mouse[b]; }
		public static bool GetMouseButtonDown(int b) { return mouse[b] && !mouseBefore[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouse[b] && mouseBefore[b]; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string loadedFrom;
		static bool changed;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> Values {
			get {
				if (values != null && loadedFrom == FilePath) return values;
				loadedFrom = FilePath;
				values = new Dictionary<string, object>();
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom)) {
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Unescape(p[2]);
						values[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		static void Set(string key, object value) { Values[key] = value; changed = true; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(type + "\t" + Escape(kv.Key) + "\t" + Escape(v));
			}
			File.WriteAllLines(FilePath, lines);
			changed = false;
		}
		internal static void SaveIfChanged() { if (changed) Save(); }
	}

	public static class Application {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static string pending;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "game-host");
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get; private set; }
		public static bool isQuitting { get; set; }
		public static readonly List<string> openedURLs = new List<string>();

		// The host registers each scene builder under the scene's name and index in the build.
		public static void RegisterScene(string name, int index, Action build) {
			scenes[name] = build;
			while (sceneOrder.Count <= index) sceneOrder.Add(null);
			sceneOrder[index] = name;
		}
		public static void LoadLevel(string name) {
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pending = name;
		}
		/// <summary>
		/// An index outside the registered scenes is ignored silently here, whereas Unity reports
		/// an error.
		/// </summary>
		public static void LoadLevel(int index) { if (index >= 0 && index < sceneOrder.Count && sceneOrder[index] != null) LoadLevel(sceneOrder[index]); }
		internal static void LoadPending() {
			if (pending == null) return;
			string name = pending;
			pending = null;
			Engine.ClearScene();
			loadedLevelName = name;
			loadedLevel = sceneOrder.IndexOf(name);
			Engine.BeginLoad();
			try { scenes[name](); } finally { Engine.EndLoad(); }
		}
		/// <summary>
		/// Only logs and sets isQuitting, and nothing closes, unlike a Unity player.
		/// </summary>
		public static void Quit() { Debug.Log("[Application] Quit"); isQuitting = true; }
		/// <summary>
		/// Records and logs the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("[Application] OpenURL " + url); }
		// Writes a blank 1x1 PNG where the screenshot would go (relative names go under persistentDataPath).
		public static void CaptureScreenshot(string filename) {
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII="));
			Debug.Log("[Application] CaptureScreenshot " + path);
		}
	}
}
