// Part of the stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string n = "";
		public virtual string name { get => n; set => n = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o is null && destroyed);
		public override int GetHashCode() => id;
		static bool Dead(Object o) => o is null || o.destroyed;
		// A destroyed object compares equal to null, like Unity's.
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, position, rotation);
		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		public static Object[] FindObjectsOfType(Type type) {
			var r = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy) {
					if (type.IsInstanceOfType(go)) r.Add(go);
					r.AddRange(go.GetComponents(type));
				}
			return r.ToArray();
		}
		internal virtual void OnInstantiated() { }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool on = true, wasActive = true, isAsset;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			tr = new Transform { go = this };
			components.Add(tr);
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => on;
		public bool activeInHierarchy => on && !destroyed && (tr.p is null || tr.p.go.activeInHierarchy);
		public bool active { get => on; set => SetActive(value); }
		public void SetActive(bool value) { if (on != value) { on = value; Engine.UpdateActivation(this); } }
		public void SetActiveRecursively(bool state) {
			foreach (Transform t in tr.Subtree()) t.go.on = state;
			Engine.UpdateActivation(this);
		}
		/// <summary>
		/// Any tag, defined or not, is just compared here; Unity reports an error for a tag that is
		/// not defined.
		/// </summary>
		public bool CompareTag(string tag) => this.tag == tag;

		public Component AddComponent(Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (!isAsset && activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type && !c.destroyed);
		public Component[] GetComponents(Type type) => components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		public T[] GetComponents<T>() where T : Component => Array.ConvertAll(GetComponents(typeof(T)), c => (T)c);
		public T GetComponentInChildren<T>() where T : Component { T[] a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : null; }
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			var r = new List<T>();
			foreach (Transform t in tr.Subtree()) if (includeInactive || t.go.activeInHierarchy) r.AddRange(t.go.GetComponents<T>());
			return r.ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!(activeInHierarchy && Engine.SendTo(this, methodName, value, false)) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool got = false;
			foreach (Transform t in tr.Subtree()) got |= t.go.activeInHierarchy && Engine.SendTo(t.go, methodName, parameter, false);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// An active object of the scene by name, or by a path such as "a/b" (a leading '/' means a root).
		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			int slash = name.IndexOf('/', 1);
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go.name == name.TrimStart('/') && (name[0] != '/' || go.tr.p is null)) return go; continue; }
				if (go.name != name.Substring(0, slash).TrimStart('/') || (name[0] == '/' && !(go.tr.p is null))) continue;
				Transform t = go.tr.Find(name.Substring(slash + 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUIText guiText => GetComponent<GUIText>();
		internal override void OnInstantiated() { isAsset = false; }
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public override string name { get => go?.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.tag == tag;
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
		public Renderer renderer => go.renderer;
		public Rigidbody rigidbody => go.rigidbody;
		public Camera camera => go.camera;
		public Animation animation => go.animation;
		public Collider collider => go.collider;
		public AudioSource audio => go.audio;
		public GUIText guiText => go.guiText;
		// What an engine component does on waking (playOnAwake and the like).
		internal virtual void EngineAwake() { }
		internal override void OnInstantiated() { awoken = false; }
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get => on;
			set {
				if (on == value) return;
				on = value;
				if (awoken && go.activeInHierarchy) Engine.Message(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
		public bool IsInvoking() => Engine.invokes.Exists(i => ReferenceEquals(i.owner, this));
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null) {
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		internal override void OnInstantiated() { awoken = started = false; }
	}

	// Instantiate: a GameObject (or a Component's GameObject) is copied with its whole hierarchy, and
	// references inside the copy are pointed at the copied objects; any other asset is copied memberwise.
	static class Cloner {
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src is null) {
				Object copy = Clone(original);
				copy.name = original.name + "(Clone)";
				copy.OnInstantiated();
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var order = new List<GameObject>();
			foreach (Transform t in src.tr.Subtree()) {
				order.Add((GameObject)(map[t.go] = Clone(t.go)));
				foreach (Component c in t.go.components) map[c] = Clone(c);
			}
			foreach (Object copy in map.Values) { Remap(copy, map); copy.OnInstantiated(); }
			var root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			root.tr.p = null;
			root.tr.localPosition = pos ?? src.tr.position;
			root.tr.localRotation = rot ?? src.tr.rotation;
			foreach (GameObject g in order) { g.wasActive = g.activeInHierarchy; Engine.objects.Add(g); }
			foreach (GameObject g in order)
				if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Engine.Wake(c);
			return map[original];
		}

		static Object Clone(Object o) {
			// Copies every field, private and non-serialized ones too; Unity's Instantiate copies
			// only serialized fields, so others start at their defaults there.
			var c = (Object)memberwise.Invoke(o, null);
			c.id = ++Object.nextId;
			return c;
		}

		static FieldInfo[] Fields(Type t) {
			if (fieldCache.TryGetValue(t, out FieldInfo[] f)) return f;
			var list = new List<FieldInfo>();
			for (Type b = t; b != typeof(Object); b = b.BaseType)
				foreach (FieldInfo fi in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!fi.FieldType.IsValueType && fi.FieldType != typeof(string)) list.Add(fi);
			return fieldCache[t] = list.ToArray();
		}

		static object Map(object v, Dictionary<Object, Object> map) => v is Object o && map.TryGetValue(o, out Object m) ? m : v;

		// Arrays and List<> fields are copied; references to objects of the source hierarchy are redirected.
		static void Remap(Object copy, Dictionary<Object, Object> map) {
			// Only direct fields, one-dimensional arrays and List<> fields are redirected here;
			// references inside structs or other nested objects keep pointing at the source,
			// whereas Unity redirects references wherever it serializes them.
			foreach (FieldInfo f in Fields(copy.GetType())) {
				object v = f.GetValue(copy);
				Type vt = v?.GetType();
				if (v is Object) f.SetValue(copy, Map(v, map));
				else if (v is Array arr) {
					var na = (Array)arr.Clone();
					if (na.Rank == 1 && !vt.GetElementType().IsValueType)
						for (int i = 0; i < na.Length; i++) na.SetValue(Map(na.GetValue(i), map), i);
					f.SetValue(copy, na);
				} else if (vt != null && vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
					var nl = (IList)Activator.CreateInstance(vt, v);
					for (int i = 0; i < nl.Count; i++) nl[i] = Map(nl[i], map);
					f.SetValue(copy, nl);
				}
			}
		}
	}
}
