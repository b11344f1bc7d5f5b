// Stand-in for the engine's Java bridge (AndroidJavaClass/AndroidJavaObject): no Java runs here. Objects
// record the calls made on them; java.io.File answers "exists" from the disk, and startActivity logs
// the shared text and image and keeps the intent in startedActivities.
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject {
		public readonly string className;
		public readonly object[] args;
		public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
		public static readonly List<AndroidJavaObject> startedActivities = new List<AndroidJavaObject>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }

		// The value of the extra put under that key, or null.
		public object Extra(string key) {
			foreach (KeyValuePair<string, object[]> c in calls) if (c.Key == "putExtra" && (string)c.Value[0] == key) return c.Value[1];
			return null;
		}
		public T Call<T>(string method, params object[] a) {
			calls.Add(new KeyValuePair<string, object[]>(method, a));
			if (className == "java.io.File" && method == "exists") return (T)(object)System.IO.File.Exists((string)args[0]);
			return this is T ? (T)(object)this : default(T);
		}
		public void Call(string method, params object[] a) {
			calls.Add(new KeyValuePair<string, object[]>(method, a));
			if (method != "startActivity") return;
			AndroidJavaObject intent = (AndroidJavaObject)a[0];
			startedActivities.Add(intent);
			AndroidJavaObject stream = intent.Extra("EXTRA_STREAM") as AndroidJavaObject;
			Debug.Log("[Share] " + intent.Extra("EXTRA_TEXT") + (stream == null ? "" : " with image " + stream.args[0]));
		}
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string field) {
			if (typeof(T) == typeof(string)) return (T)(object)field;
			return (T)(object)new AndroidJavaObject(className + "." + field);
		}
		public T CallStatic<T>(string method, params object[] a) {
			calls.Add(new KeyValuePair<string, object[]>(method, a));
			AndroidJavaObject file = a.Length > 0 ? a[0] as AndroidJavaObject : null;
			return (T)(object)new AndroidJavaObject(className, file == null ? a : file.args);
		}
	}
}
