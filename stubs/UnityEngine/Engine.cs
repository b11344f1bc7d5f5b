// Stand-in for the engine's player loop. Engine.Step runs one frame: Start calls, Update, invokes,
// coroutines, animation time, trigger overlaps, destroys and a pending level load. Message methods are
// found by name, private ones included, and an exception in one is logged and recorded, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Drives scripts by hand: objects register on creation, scene and prefab loading holds back
	/// Awake and OnEnable until EndLoad, Step runs each frame's messages and queued work, and
	/// Instantiate copies a tree by cloning each component and pointing its references into the
	/// copy; ClearScene empties every list so the next scene starts bare.
	/// </summary>
	public static class Engine {
		class Invocation { public MonoBehaviour owner; public string method; public float time, rate; public bool gone; }
		class DestroyRequest { public Object target; public float time; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<DestroyRequest> destroys = new List<DestroyRequest>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int loading;

		// Every exception a script threw inside a message, invoke or coroutine, oldest first.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static void Register(GameObject g) { objects.Add(g); }
		static bool InPrefab(GameObject g) { return g.transform.root.gameObject.isPrefab; }

		// The live objects of the loaded scene (prefabs left out), in creation order.
		public static List<GameObject> Live() {
			objects.RemoveAll(g => g.destroyed);
			return objects.FindAll(g => !InPrefab(g));
		}

		// A prefab: an object kept out of the scene, only ever copied by Instantiate.
		public static GameObject NewPrefab(string name) {
			loading++;
			GameObject g = new GameObject(name);
			g.isPrefab = true;
			loading--;
			return g;
		}

		// Scene building: messages wait until EndLoad, as objects loaded with a scene get theirs only once all are in place.
		public static void BeginLoad() { loading++; }
		public static void EndLoad() {
			if (--loading > 0) return;
			foreach (GameObject g in Live()) if (g.activeInHierarchy) Activated(g);
		}

		internal static void ComponentAdded(Component c) {
			if (loading > 0 || InPrefab(c.gameObject)) return;
			Wake(c);
		}
		static void Wake(Component c) {
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) { c.OnEngineEnable(); return; }
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabledRaw && !mb.enableSent && mb.gameObject.activeInHierarchy) { mb.enableSent = true; Call(mb, "OnEnable"); }
		}
		internal static void Activated(GameObject g) {
			if (loading > 0 || InPrefab(g)) return;
			foreach (Component c in g.Components) Wake(c);
		}
		internal static void Deactivated(GameObject g) {
			if (InPrefab(g)) return;
			foreach (Component c in g.Components) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
				StopCoroutines(mb, x => true);
			}
		}
		internal static void EnabledChanged(MonoBehaviour mb) {
			if (loading > 0 || InPrefab(mb.gameObject) || !mb.awoken) return;
			if (mb.enabled && !mb.enableSent) { mb.enableSent = true; Call(mb, "OnEnable"); }
			else if (!mb.enabled && mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
		}

		static MethodInfo Find(Type type, string name, int argc) {
			var key = (type, name, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (m.GetParameters().Length == argc || found == null && m.GetParameters().Length == 0)) found = m;
			return methods[key] = found;
		}
		// Calls a message method by name; answers what it returned, or null when there is none.
		public static object Call(Component target, string method, params object[] args) {
			MethodInfo m = Find(target.GetType(), method, args.Length);
			if (m == null) return null;
			try {
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				Exceptions.Add(e.InnerException);
				return null;
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate) {
			invokes.Add(new Invocation { owner = mb, method = method, time = Time.time + delay, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) {
			foreach (Invocation i in invokes) if (i.owner == mb && (method == null || i.method == method)) i.gone = true;
			invokes.RemoveAll(i => i.gone);
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method) {
			return invokes.Exists(i => !i.gone && i.owner == mb && (method == null || i.method == method));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName) {
			Coroutine c = new Coroutine { routine = routine, owner = mb, methodName = methodName };
			if (routine == null || !mb.gameObject.activeInHierarchy) {
				if (routine != null) Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Resume(c);
			return c;
		}
		static void Resume(Coroutine c) {
			c.waitFor = null; c.waitUntil = -1; c.waitFrame = Time.frameCount;
			try {
				if (!c.routine.MoveNext()) { c.done = true; return; }
			} catch (Exception e) {
				Debug.LogException(e);
				Exceptions.Add(e);
				c.done = true;
				return;
			}
			object y = c.routine.Current;
			if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) c.waitFor = (Coroutine)y;
			else if (y is IEnumerator) c.waitFor = StartCoroutine(c.owner, (IEnumerator)y, null);
		}
		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which) {
			foreach (Coroutine c in coroutines) if (c.owner == (object)mb && which(c)) c.done = true;
		}

		internal static void QueueDestroy(Object o, float delay) { destroys.Add(new DestroyRequest { target = o, time = Time.time + delay }); }
		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g == null) { DestroyComponent((Component)o); return; }
			List<GameObject> tree = new List<GameObject>();
			g.transform.Collect(tree);
			foreach (GameObject x in tree) if (x.activeInHierarchy) Deactivated(x);
			foreach (GameObject x in tree) foreach (Component c in x.Components) DestroyComponent(c);
			foreach (GameObject x in tree) x.destroyed = true;
			g.transform.SetParentKeepLocal(null);
		}
		static void DestroyComponent(Component c) {
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
			}
			// Removed by reference: a destroyed component equals every destroyed object, the Transform included.
			if (!(c is Transform)) c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
			c.destroyed = true;
		}

		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			loading++;
			GameObject copy = CloneTree(original, null, map);
			foreach (Object o in map.Values) if (o is Component && !(o is Transform)) Remap(o, map);
			loading--;
			copy.name = original.name + "(Clone)";
			copy.transform.localScale = original.transform.localScale;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (loading == 0 && copy.activeInHierarchy) {
				List<GameObject> tree = new List<GameObject>();
				copy.transform.Collect(tree);
				foreach (GameObject g in tree) if (g.activeInHierarchy) Activated(g);
			}
			return copy;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(src.name);
			g.tag = src.tag; g.activeSelfValue = src.activeSelfValue;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.SetParentKeepLocal(parent);
			g.transform.CopyLocal(src.transform);
			foreach (Component c in src.Components) {
				if (c is Transform) continue;
				Component n = (Component)Clone(c);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, g.transform, map);
			return g;
		}
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object Clone(Component c) {
			// Every field is copied, private and non-serialized ones included, whereas Unity's
			// Instantiate copies only serialized fields and leaves the rest at their initial
			// values.
			Component n = (Component)memberwiseClone.Invoke(c, null);
			n.ResetForClone();
			return n;
		}
		// Points the copy's references to objects inside the original at their copies; arrays and lists are copied too.
		static void Remap(Object o, Dictionary<Object, Object> map) {
			for (Type t = o.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.FieldType.IsValueType || f.IsInitOnly) continue;
					object v = f.GetValue(o);
					Object uo = v as Object;
					if (uo != null) { Object m; if (map.TryGetValue(uo, out m)) f.SetValue(o, m); continue; }
					Array a = v as Array;
					if (a != null) {
						Array na = (Array)a.Clone();
						for (int i = 0; i < na.Length && a.Rank == 1; i++) { Object e = na.GetValue(i) as Object, m; if (e != null && map.TryGetValue(e, out m)) na.SetValue(m, i); }
						f.SetValue(o, na);
						continue;
					}
					IList l = v as IList;
					if (l != null && v.GetType().IsGenericType) {
						IList nl = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in l) { Object m; nl.Add(e is Object && map.TryGetValue((Object)e, out m) ? m : e); }
						f.SetValue(o, nl);
					}
				}
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in Live())
				if (g.activeInHierarchy)
					foreach (Component c in g.Components) { MonoBehaviour mb = c as MonoBehaviour; if (mb != null && mb.enabledRaw && mb.awoken) list.Add(mb); }
			return list;
		}

		// Runs one frame of 1/60 s (times timeScale) of game time.
		public static void Step() {
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.started || !mb.isActiveAndEnabled || mb.destroyed) continue;
				mb.started = true;
				object r = Call(mb, "Start");
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, "Start");
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "Update");
			foreach (Invocation i in invokes.ToArray()) {
				if (i.gone || Time.time < i.time) continue;
				if (!i.owner) { i.gone = true; continue; }
				if (i.rate < 0) i.gone = true; else i.time += Math.Max(i.rate, 0.0001f);
				Call(i.owner, i.method);
			}
			invokes.RemoveAll(i => i.gone);
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				bool ready = c.waitFor != null ? c.waitFor.done : c.waitUntil >= 0 ? Time.time >= c.waitUntil : Time.frameCount > c.waitFrame;
				if (ready) Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "LateUpdate");
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject g in Live()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.Components) {
					if (c is Animation && ((Animation)c).enabled) ((Animation)c).Tick(Time.deltaTime);
					if (c is Collider && ((Collider)c).enabled) colliders.Add((Collider)c);
				}
			}
			// Overlaps are tested after LateUpdate, while Unity sends trigger messages in its
			// physics step, before Update.
			Triggers(colliders);
			foreach (DestroyRequest d in destroys.ToArray())
				if (Time.time >= d.time) { destroys.Remove(d); DestroyNow(d.target); }
			PlayerPrefs.SaveIfChanged();
			Application.LoadPending();
		}
		static void Triggers(List<Collider> colliders) {
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					// Any two enabled colliders on different objects whose boxes overlap count;
					// isTrigger and rigidbodies play no part, whereas Unity needs one of the pair
					// to be a trigger and one to carry a Rigidbody.
					if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					// Only OnTriggerEnter is sent, on the first Step of an overlap; Unity's
					// OnTriggerStay and OnTriggerExit never come here.
					foreach (Component c in a.gameObject.Components) if (c is MonoBehaviour && a.enabled && b.enabled && a && b) Call(c, "OnTriggerEnter", b);
					foreach (Component c in b.gameObject.Components) if (c is MonoBehaviour && a.enabled && b.enabled && a && b) Call(c, "OnTriggerEnter", a);
				}
			touching = now;
		}

		// Ends the loaded scene: every object is destroyed (static fields stay) and pending work is dropped.
		internal static void ClearScene() {
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			invokes = new List<Invocation>();
			coroutines = new List<Coroutine>();
			destroys = new List<DestroyRequest>();
			touching = new HashSet<(Collider, Collider)>();
		}
	}
}
