// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour and the attributes
// the scripts carry. A destroyed object compares equal to null; Instantiate copies a whole hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object {
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		internal bool destroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.QueueDestroy(obj, t); }

		public static Object Instantiate(Object original) {
			if (original is Component) return ((Component)Instantiate(((Component)original).gameObject)).GetComponent(original.GetType());
			GameObject o = (GameObject)original;
			return Engine.Clone(o, o.transform.position, o.transform.rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject o = original is Component ? ((Component)original).gameObject : (GameObject)original;
			GameObject c = Engine.Clone(o, position, rotation);
			return original is Component ? (Object)c.GetComponent(original.GetType()) : c;
		}
		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject g in Engine.Live())
				if (g.activeInHierarchy) { T c = g.GetComponent<T>(); if (c) return c; }
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.Register(this);
		}
		public GameObject(string name, params Type[] types) : this(name) { foreach (Type t in types) AddComponent(t); }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get {
				if (destroyed || !activeSelfValue) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (value == activeSelfValue || destroyed) return;
			List<GameObject> tree = new List<GameObject>();
			transform.Collect(tree);
			List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
			activeSelfValue = value;
			for (int i = 0; i < tree.Count; i++) {
				bool now = tree[i].activeInHierarchy;
				if (now == before[i]) continue;
				if (now) Engine.Activated(tree[i]); else Engine.Deactivated(tree[i]);
			}
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.type) == null) AddComponent(rc.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) Engine.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Object { return GetComponent(typeof(T)) as T; }
		public T[] GetComponents<T>() where T : Object {
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add(c as T);
			return list.ToArray();
		}
		internal IEnumerable<Component> Components { get { return components.ToArray(); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		/// <summary>
		/// A tag that is not defined simply compares false here, while Unity reports it as not
		/// defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }
		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object arg) { SendMessage(method, arg, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// options is never read: unlike Unity, RequireReceiver gives no error here when no script
		/// on the object has the method.
		/// </summary>
		public void SendMessage(string method, object arg, SendMessageOptions options) {
			foreach (Component c in Components) if (c is MonoBehaviour) Engine.Call(c, method, arg == null ? new object[0] : new[] { arg });
		}

		// Find, FindGameObjectWithTag and FindGameObjectsWithTag look at active scene objects only; Find takes a path "A/B".
		public static GameObject Find(string name) {
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Engine.Live()) {
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform; bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
				if (ok && (!name.StartsWith("/") || t.parent == null)) return g;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined just yields null here, or an empty array from
		/// FindGameObjectsWithTag, whereas Unity throws for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in Engine.Live()) if (g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in Engine.Live()) if (g.activeInHierarchy && g.tag == tag) list.Add(g);
			return list.ToArray();
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Object { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Object { return go.GetComponents<T>(); }
		public bool CompareTag(string t) { return go.tag == t; }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, object arg) { go.SendMessage(method, arg); }
		public void SendMessage(string method, object arg, SendMessageOptions options) { go.SendMessage(method, arg, options); }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		// Called when the object becomes active or the component is added to an active object.
		internal virtual void OnEngineEnable() { }
		// What a copy made by Instantiate must not share with its original.
		internal virtual void ResetForClone() { destroyed = false; }
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour && go != null && go.activeInHierarchy) Engine.EnabledChanged((MonoBehaviour)this);
			}
		}
		internal bool enabledRaw { get { return _enabled; } }
		public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
	}
}
