// Stand-ins for the engine's assets and built-in components. Nothing renders or sounds: each holds its
// values, AudioSource records what was played, Animation keeps named clips and their play time, and a
// Collider has the axis-aligned bounds the trigger test in Engine.Step uses.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Holds asset and component values for the stub loop: Engine.Step advances Animation time and
	/// tests Collider bounds, OnEngineEnable starts playOnAwake sounds and particles and automatic
	/// animations on wake, and ResetForClone gives a copy fresh play state.
	/// </summary>
	public class Texture : Object {
		public int width = 1, height = 1;
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}
	public class Texture2D : Texture {
		public Texture2D(string name) : base(name) { }
	}
	public class TextAsset : Object {
		public string text;
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}
	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component {
		Material _material;
		public bool enabled = true;
		public Material material { get { return _material ?? (_material = new Material("Default")); } set { _material = value; } }
		/// <summary>
		/// Setting materials keeps only the first element, unlike Unity, which keeps the whole
		/// array; after an empty array the next read of material makes a new Default material.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Color color = Color.white; }
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public bool loop, playOnAwake = true;
		public float volume = 1;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		internal override void OnEngineEnable() { if (playOnAwake) isPlaying = true; }
	}

	public class AudioClip : Object {
		public float length = 1;
		public AudioClip(string name) { this.name = name; }
	}
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1;
		bool playing;
		float startedAt;
		// Every clip started here, oldest first, with PlayOneShot's and Play's alike.
		public List<AudioClip> played { get; private set; } = new List<AudioClip>();
		public bool isPlaying { get { return playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length); } }
		public void Play() { if (clip != null) played.Add(clip); playing = true; startedAt = Time.realtimeSinceStartup; }
		public void PlayOneShot(AudioClip c) { if (c != null) played.Add(c); }
		/// <summary>
		/// volumeScale is ignored here, unlike Unity, which scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		internal override void OnEngineEnable() { if (playOnAwake && enabled && clip != null && !playing) Play(); }
		internal override void ResetForClone() { base.ResetForClone(); played = new List<AudioClip>(); playing = false; }
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public class AnimationClip : Object {
		public float length = 1;
		public WrapMode wrapMode;
		public AnimationClip(string name) { this.name = name; }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}
	public class AnimationState {
		public AnimationClip clip;
		public string name;
		public float speed = 1, time;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip.length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}
	public class Animation : Behaviour {
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip c, string name) {
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { clip = c, name = name, wrapMode = c.wrapMode });
			if (clip == null) clip = c;
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) {
			AnimationState s = this[name];
			if (s == null) { Debug.Log("Warning: The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) o.enabled = false;
			s.enabled = true;
			s.time = 0;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		internal void Tick(float dt) {
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && (s.time >= s.length || s.time < 0)) s.enabled = false;
			}
		}
		internal override void OnEngineEnable() { if (playAutomatically && clip != null && !isPlaying) Play(); }
		internal override void ResetForClone() {
			base.ResetForClone();
			states = states.ConvertAll(s => new AnimationState { clip = s.clip, name = s.name, speed = s.speed, wrapMode = s.wrapMode });
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public Color backgroundColor = Color.black;
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds o) {
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}
	}
	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Vector3 center, size = Vector3.one;
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				// Only scale enters the box, unlike Unity, whose bounds grow to hold a rotated
				// collider; a turned object keeps its unrotated extents here.
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}
	public class BoxCollider : Collider { }
}
