// Part of the stand-in for the Unity engine: Resources, textures, materials, renderers, lighting, audio, animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public sealed class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, TextAsset> files = new Dictionary<string, TextAsset>();

		// host call: an asset loadable under path; a GameObject becomes a prefab, out of the scene.
		public static void Register(string path, Object asset) {
			if (asset is GameObject go) Engine.MakeAsset(go);
			assets[path] = asset;
		}
		internal static void Reset() { assets.Clear(); files.Clear(); }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		// A registered asset, else Resources/<path>.txt beside the program as a TextAsset, else null.
		public static Object Load(string path, Type systemTypeInstance) {
			if (assets.TryGetValue(path, out Object a) && a) return systemTypeInstance.IsInstanceOfType(a) ? a : null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || (!files.ContainsKey(path) && !File.Exists(file))) return null;
			if (!files.ContainsKey(path)) files[path] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			return files[path];
		}
		/// <summary>
		/// Only a cached text asset is forgotten, so the next Load rereads its file; any other
		/// asset stays loadable. Unity instead frees the given asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) {
			foreach (var kv in files) if (ReferenceEquals(kv.Value, assetToUnload)) { files.Remove(kv.Key); break; }
		}
		/// <summary>
		/// Returns an operation that is already finished and unloads nothing. Unity frees
		/// unreferenced assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public sealed class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public sealed class Shader : Object {
		/// <summary>
		/// Any name gives a new shader, never null. Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}
	public class Material : Object {
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component {
		Material[] shared = new Material[0];
		bool[] owned = new bool[0];
		public bool enabled { get; set; } = true;
		public Material sharedMaterial {
			get => shared.Length > 0 ? shared[0] : null;
			set { if (shared.Length == 0) sharedMaterials = new[] { value }; else { shared[0] = value; owned[0] = false; } }
		}
		public Material[] sharedMaterials {
			get => (Material[])shared.Clone();
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); owned = new bool[shared.Length]; }
		}
		// Reading material gives this renderer its own copy of the shared material, as in Unity.
		public Material material { get => shared.Length > 0 ? Own(0) : null; set => sharedMaterial = value; }
		public Material[] materials {
			get { var r = new Material[shared.Length]; for (int i = 0; i < r.Length; i++) r[i] = Own(i); return r; }
			set => sharedMaterials = value;
		}
		Material Own(int i) {
			if (!owned[i] && shared[i] != null) {
				shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
				owned[i] = true;
			}
			return shared[i];
		}
		internal override void OnInstantiated() { awoken = false; owned = new bool[shared.Length]; }
	}
	public class MeshRenderer : Renderer { }

	public class TextAsset : Object {
		readonly string content;
		// host call: Unity makes text assets from files; the host may make one from a string.
		public TextAsset(string text) { content = text ?? ""; }
		public string text => content;
		public override string ToString() => content;
	}

	public sealed class LightmapData {
		public Texture2D lightmapFar { get; set; }
	}
	public sealed class LightProbes : Object {
		public LightProbes() { }
	}
	public sealed class LightmapSettings {
		// Empty at first, as in a scene without baked light.
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightProbes lightProbes { get; set; }
		internal static void Reset() { lightmaps = new LightmapData[0]; lightProbes = null; }
	}
	public sealed class RenderSettings {
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		static RenderSettings() { Reset(); }
		internal static void Reset() { ambientLight = new Color(0.2f, 0.2f, 0.2f); skybox = null; fog = false; fogColor = Color.gray; fogDensity = 0.01f; }
	}

	public struct Keyframe {
		public float time { get; set; }
		public float value { get; set; }
	}
	public sealed class AnimationCurve {
		Keyframe[] k = new Keyframe[0];
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys {
			get => (Keyframe[])k.Clone();
			set { k = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); }
		}
		public int length => k.Length;
		public Keyframe this[int index] => k[index];
	}

	public sealed class AudioClip : Object {
		public float length { get; internal set; }
	}
	public sealed class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		// True from Play until Stop or Pause; clips here have no sound to run out.
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		internal override void EngineAwake() { if (playOnAwake && clip != null && enabled) Play(); }
		internal override void OnInstantiated() { awoken = isPlaying = false; }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public sealed class AnimationClip : Object {
		// host call (setter): Unity computes the length from the clip's curves.
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}
	public sealed class AnimationState {
		internal Animation owner;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip != null ? clip.length : 0f;
		internal WrapMode Mode() {
			WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode != WrapMode.Default ? owner.wrapMode : clip?.wrapMode ?? WrapMode.Default;
			return m == WrapMode.Default ? WrapMode.Once : m;
		}
	}
	public sealed class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public bool isPlaying => states.Exists(s => s.enabled);
		public void AddClip(AnimationClip clip, string newName) {
			AnimationState s = this[newName];
			if (s == null) states.Add(s = new AnimationState { owner = this, name = newName });
			s.clip = clip;
		}
		public bool Play(PlayMode mode = PlayMode.StopSameLayer) {
			if (clip == null) return false;
			if (!states.Exists(s => s.clip == clip)) AddClip(clip, clip.name);
			return Play(states.Find(s => s.clip == clip).name, mode);
		}
		// Stops the others (of the same layer) and plays the state from where it is.
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer) {
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
		// Playing states advance on scaled time; one that is not looping stops at its end and rewinds.
		internal void Tick(float dt) {
			foreach (AnimationState s in states.ToArray()) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode m = s.Mode();
				if (m != WrapMode.Loop && m != WrapMode.PingPong && m != WrapMode.ClampForever && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) {
					s.enabled = false;
					s.time = 0f;
				}
			}
		}
		internal override void EngineAwake() { if (playAutomatically && clip != null) Play(); }
		internal override void OnInstantiated() {
			awoken = false;
			states = states.ConvertAll(s => new AnimationState { owner = this, clip = s.clip, name = s.name, enabled = s.enabled, time = s.time, speed = s.speed, weight = s.weight, layer = s.layer, wrapMode = s.wrapMode });
		}
	}
}
