// Part of the stand-in for the Unity engine: physics messages, PlayerPrefs, Input, Camera, Screen, Debug and small types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	// Holds its values and receives collision messages; it is not simulated (velocity does not move it).
	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody {
			get { for (Transform t = transform; !(t is null); t = t.p) { Rigidbody r = t.go.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		/// <summary>
		/// Only SphereCollider overrides this, so in this stub any other collider type never
		/// overlaps anything and never receives trigger or collision messages, whereas Unity tests
		/// the real shapes.
		/// </summary>
		internal virtual bool Sphere(out Vector3 c, out float r) { c = transform.position; r = 0f; return false; }
	}
	public class SphereCollider : Collider {
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		internal override bool Sphere(out Vector3 c, out float r) {
			Vector3 s = transform.lossyScale;
			c = transform.TransformPoint(center);
			r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return true;
		}
	}

	public class Collision {
		readonly Collider other;
		internal Collision(Collider other) { this.other = other; }
		public Collider collider => other;
		public Rigidbody rigidbody => other.attachedRigidbody;
		public GameObject gameObject => rigidbody ? rigidbody.gameObject : other.gameObject;
		public Transform transform => gameObject.transform;
	}

	// Just enough physics: overlapping colliders on active objects, reported as trigger and collision messages.
	public class Physics {
		static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> contacts = new Dictionary<(int, int), (Collider, Collider, bool)>();
		internal static void Reset() { contacts.Clear(); }

		static bool Overlap(Collider a, Collider b) {
			if (!a.Sphere(out Vector3 ca, out float ra) || !b.Sphere(out Vector3 cb, out float rb)) return false;
			return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
		}
		// A pair counts when at least one has a rigidbody (not both the same one); a collision needs one that is not kinematic.
		internal static void Step() {
			// Unlike Unity, this stub ignores layers and the layer collision matrix. Every enabled
			// collider on an active object is paired with every other one, which is n*(n-1)/2
			// tests per step.
			var cols = new List<Collider>();
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.activeInHierarchy) foreach (Component c in g.components) if (c is Collider col && col.enabled && !col.destroyed) cols.Add(col);
			var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					bool trigger = a.isTrigger || b.isTrigger;
					if ((!ra && !rb) || ReferenceEquals(ra ?? (object)a, rb ?? (object)b)) continue;
					if (!trigger && !((ra && !ra.isKinematic) || (rb && !rb.isKinematic))) continue;
					if (Overlap(a, b)) now[(Math.Min(a.id, b.id), Math.Max(a.id, b.id))] = (a, b, trigger);
				}
			var old = contacts;
			contacts = now;
			foreach (var kv in old)
				if (!now.TryGetValue(kv.Key, out var n) || n.trigger != kv.Value.trigger) Send(kv.Value, "Exit");
			// Unity also sends OnTriggerStay and OnCollisionStay on every physics step while a
			// pair keeps touching. This stub sends only Enter when a pair starts to overlap and
			// Exit when it stops. A pair that switches between trigger and collision gets an Exit
			// of the old kind and then an Enter of the new kind in the same step.
			foreach (var kv in now)
				if (!old.TryGetValue(kv.Key, out var o) || o.trigger != kv.Value.trigger) Send(kv.Value, "Enter");
		}
		static void Send((Collider a, Collider b, bool trigger) c, string what) {
			Deliver(c.a, c.b, c.trigger, (c.trigger ? "OnTrigger" : "OnCollision") + what);
			Deliver(c.b, c.a, c.trigger, (c.trigger ? "OnTrigger" : "OnCollision") + what);
		}
		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Deliver(Collider self, Collider other, bool trigger, string msg) {
			if (self.destroyed || !self.go.activeInHierarchy) return;
			object arg = trigger ? other : (object)new Collision(other);
			Engine.SendTo(self.go, msg, arg, true);
			Rigidbody r = self.attachedRigidbody;
			if (r && !ReferenceEquals(r.go, self.go)) Engine.SendTo(r.go, msg, arg, true);
		}
	}

	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Road", "Moto", "PlayerMoto" };
		public int value { get; set; }
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
	}

	// Kept in a text file, one "type<TAB>key<TAB>value" line per key; read on first use, written by Save.
	public sealed class PlayerPrefs {
		static string path = "playerprefs.txt";
		static Dictionary<string, object> prefs;
		// host call: the file; setting it drops the copy in memory.
		public static string filePath { get => path; set { path = value; prefs = null; } }
		static Dictionary<string, object> All() {
			if (prefs != null) return prefs;
			prefs = new Dictionary<string, object>();
			foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0]) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i;
				else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) prefs[key] = f;
				else if (p[0] == "s") prefs[key] = v;
			}
			return prefs;
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s) {
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i] == '\\' && i + 1 < s.Length ? s[++i] : '\0';
				b.Append(c == '\0' ? s[i] : c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		static T Get<T>(string key, T defaultValue) => All().TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		public static void SetInt(string key, int value) { All()[key] = value; }
		public static void SetString(string key, string value) { All()[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void Save() {
			var b = new StringBuilder();
			foreach (var kv in All()) {
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(kv.Value is int ? "i\t" : kv.Value is float ? "f\t" : "s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(path, b.ToString());
		}
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303, LeftShift = 304,
		Menu = 319
	}
	public sealed class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		// The setter is a host call: the device's tilt.
		public static Vector3 acceleration { get; set; }
		// host call: presses or releases a key; GetKeyDown / GetKeyUp answer true during the next Engine.Step.
		public static void SetKey(KeyCode key, bool down) {
			if (down && held.Add(key)) Input.down.Add(key);
			else if (!down && held.Remove(key)) up.Add(key);
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); acceleration = Vector3.zero; }
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
	}

	public sealed class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main => Array.Find(allCameras, c => c.go.tag == "MainCamera");
		public static Camera[] allCameras {
			get {
				var r = new List<Camera>();
				foreach (GameObject g in Engine.objects) if (g.activeInHierarchy) foreach (Component c in g.components) if (c is Camera cam && cam.enabled && !cam.destroyed) r.Add(cam);
				return r.ToArray();
			}
		}
	}
	public sealed class GUIText : Behaviour {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	// Unity reads these from the device; the setters are host calls.
	public sealed class Screen {
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
	}
	// Unity reads these from the device; the setters are host calls.
	public sealed class SystemInfo {
		public static int systemMemorySize { get; set; } = 1024;
		public static int graphicsMemorySize { get; set; } = 256;
		public static int graphicsShaderLevel { get; set; } = 30;
	}

	public sealed class Debug {
		// host call: where log lines go; null keeps quiet.
		public static TextWriter output { get; set; } = Console.Out;
		static void Write(string prefix, object message) { output?.WriteLine(prefix + (message ?? "Null")); }
		public static void Log(object message, Object context = null) { Write("", message); }
		public static void LogWarning(object message, Object context = null) { Write("Warning: ", message); }
		public static void LogError(object message, Object context = null) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	// AddComponent adds the required components first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null) {
			m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
