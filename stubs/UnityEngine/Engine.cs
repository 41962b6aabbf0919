// Part of the stand-in for the Unity engine: the player loop, scenes, time, invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	// Drives the stand-in in Unity's place; its public members are host calls.
	public static class Engine {
		internal const double Eps = 1e-5;
		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public long seq; }
		class Pending { public Object obj; public double due; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string pendingScene;
		static AsyncOperation pendingOp;
		static List<Pending> pendingDestroy = new List<Pending>();
		static bool building;
		static List<Component> deferred = new List<Component>();
		static long seq;
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

		// host call: one frame of dt unscaled seconds.
		public static void Step(float dt) {
			Time.Advance(dt);
			foreach (MonoBehaviour b in Behaviours()) if (!b.started && Runs(b)) { b.started = true; Message(b, "Start", null); }
			foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Message(b, "Update", null);
			RunInvokes();
			RunCoroutines(false);
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) if (c is Animation a && a.enabled) a.Tick(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Message(b, "LateUpdate", null);
			// Physics advances once a frame here, after LateUpdate. Unity steps physics on a fixed
			// timestep before Update, sometimes several times a frame.
			Physics.Step();
			for (int guard = 0; guard < 100; guard++) {
				List<Pending> due = pendingDestroy.FindAll(p => p.due <= Time.now + Eps);
				if (due.Count == 0) break;
				pendingDestroy.RemoveAll(due.Contains);
				foreach (Pending p in due) DestroyNow(p.obj, true);
			}
			RunCoroutines(true);
			ProcessLoad();
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
		}

		// host call: a scene by name; its builder creates the scene's objects.
		public static void RegisterScene(string name, Action build) {
			int i = scenes.FindIndex(s => s.Key == name);
			var kv = new KeyValuePair<string, Action>(name, build);
			if (i >= 0) scenes[i] = kv; else scenes.Add(kv);
		}

		// host call: loads a scene at once rather than at the end of a frame.
		public static void LoadLevelNow(string name) { LoadScene(name); }

		// host call: forgets every object, scene, asset, invoke, coroutine and key; time starts again.
		public static void Reset() {
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); invokes.Clear(); coroutines.Clear(); scenes.Clear(); pendingDestroy.Clear(); deferred.Clear();
			pendingScene = null; pendingOp = null; building = false;
			Application.loadedLevel = -1; Application.loadedLevelName = "";
			Physics.Reset(); Resources.Reset(); Input.Reset(); Time.Reset(); LightmapSettings.Reset(); RenderSettings.Reset();
		}

		// host call: OnApplicationFocus(focus) to the running behaviours.
		public static void SetFocus(bool focus) {
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Message(b, "OnApplicationFocus", focus);
		}

		static List<MonoBehaviour> Behaviours() {
			var r = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy) foreach (Component c in g.components) if (c is MonoBehaviour b && !b.destroyed) r.Add(b);
			return r;
		}
		static bool Runs(Behaviour b) => !b.destroyed && b.enabled && b.awoken && b.go.activeInHierarchy;

		// A message method of the script's class or its bases, private ones too, taking arg or nothing.
		internal static MethodInfo FindMethod(Type type, string name, object arg) {
			Type at = arg?.GetType();
			if (methods.TryGetValue((type, name, at), out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly && best == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (at == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(at))) { best = m; break; }
					if (ps.Length == 0 && best == null) best = m;
				}
			return methods[(type, name, at)] = best;
		}

		// Calls a message if the component has it, and says whether it had; exceptions are logged, as Unity does.
		internal static bool Message(Component c, string name, object arg) {
			MethodInfo m = FindMethod(c.GetType(), name, arg);
			if (m == null) return false;
			try {
				object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			return true;
		}

		internal static bool SendTo(GameObject go, string name, object arg, bool runningOnly) {
			bool got = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && (!runningOnly || Runs(b))) got |= Message(b, name, arg);
			return got;
		}

		// Awake (once) then OnEnable; while a scene is being built, waking waits until the builder returns.
		internal static void Wake(Component c) {
			if (c.destroyed) return;
			if (!c.awoken) {
				if (building) { if (!deferred.Contains(c)) deferred.Add(c); return; }
				c.awoken = true;
				c.EngineAwake();
				Message(c, "Awake", null);
			}
			if (c is Behaviour b && b.enabled && c.go.activeInHierarchy) Message(c, "OnEnable", null);
		}

		// After activeSelf or a parent changed: wakes what became active, stops coroutines of what became inactive.
		internal static void UpdateActivation(GameObject root) {
			if (root.isAsset || root.destroyed) return;
			foreach (Transform t in root.tr.Subtree()) {
				GameObject g = t.go;
				bool now = g.activeInHierarchy;
				if (now == g.wasActive) continue;
				g.wasActive = now;
				foreach (Component c in g.components.ToArray()) {
					if (now) { Wake(c); continue; }
					if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
					if (c.awoken && c is Behaviour b && b.enabled) Message(c, "OnDisable", null);
				}
			}
		}

		internal static void MakeAsset(GameObject go) {
			foreach (Transform t in go.tr.Subtree()) { t.go.isAsset = true; objects.Remove(t.go); }
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time) {
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.now + time, seq = ++seq });
		}
		// Due invokes in order of due time; one scheduled during this phase waits for the next frame.
		static void RunInvokes() {
			long last = seq;
			for (int guard = 0; guard < 10000; guard++) {
				Invocation next = null;
				foreach (Invocation i in invokes)
					if (i.seq <= last && i.due <= Time.now + Eps && (next == null || i.due < next.due)) next = i;
				if (next == null) return;
				invokes.Remove(next);
				if (!next.owner.destroyed && !Message(next.owner, next.method, null))
					Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called.");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.go == null || !owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Resume(co);
			return co;
		}
		static void Resume(Coroutine co) {
			try {
				if (!co.routine.MoveNext()) { co.done = true; return; }
			} catch (Exception e) {
				co.done = true;
				Debug.LogException(e);
				return;
			}
			object y = co.routine.Current;
			co.frame = Time.frameCount;
			co.wait = y;
			if (y is WaitForSeconds w) co.until = Time.now + w.m_Seconds;
			else if (y is IEnumerator e) co.wait = StartCoroutine(co.owner, e, null);
		}
		static bool Ready(Coroutine co, bool endOfFrame) {
			if (co.wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= co.frame) return false;
			if (co.wait is WaitForSeconds) return Time.now + Eps >= co.until;
			if (co.wait is Coroutine c) return c.done;
			return !(co.wait is AsyncOperation op) || op.isDone;
		}
		static void RunCoroutines(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || co.owner.go.destroyed) co.done = true;
				else if (Ready(co, endOfFrame)) Resume(co);
			}
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which) {
			foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
		}

		static bool IsAsset(Object o) => (o as GameObject ?? (o as Component)?.go)?.isAsset ?? false;
		internal static void Destroy(Object obj, float t) {
			if (obj == null) return;
			if (IsAsset(obj)) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else pendingDestroy.Add(new Pending { obj = obj, due = Time.now + t });
		}
		// OnDisable and OnDestroy on the woken behaviours, then the object (with its children) is gone.
		internal static void DestroyNow(Object obj, bool allowAssets) {
			if (obj == null) return;
			if (!allowAssets && IsAsset(obj)) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is GameObject go) {
				var all = new List<Transform>(go.tr.Subtree());
				foreach (Transform t in all) foreach (Component c in t.go.components.ToArray()) Kill(c);
				foreach (Transform t in all) { t.go.destroyed = true; objects.Remove(t.go); }
				go.tr.p?.children.Remove(go.tr);
			} else if (obj is Component c) {
				Kill(c);
				c.go.components.Remove(c);
			} else obj.destroyed = true;
		}
		static void Kill(Component c) {
			if (c.destroyed) return;
			if (c.awoken && c is Behaviour b && b.enabled && c.go.activeInHierarchy) Message(c, "OnDisable", null);
			if (c.awoken) Message(c, "OnDestroy", null);
			c.destroyed = true;
			if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); invokes.RemoveAll(i => ReferenceEquals(i.owner, mb)); }
		}

		internal static bool RequestLoad(string name, AsyncOperation op) {
			if (scenes.FindIndex(s => s.Key == name) < 0) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			pendingScene = name;
			pendingOp = op;
			return true;
		}
		internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].Key : "#" + index;
		// An asynchronous load gains 0.25 a frame up to 0.9, then loads at the end of the next frame.
		static void ProcessLoad() {
			if (pendingScene == null) return;
			AsyncOperation op = pendingOp;
			if (op != null && op.progress < 0.9f) { op.progress = Mathf.Min(0.9f, op.progress + 0.25f); return; }
			if (op != null && !op.allowSceneActivation) return;
			string name = pendingScene;
			pendingScene = null;
			pendingOp = null;
			LoadScene(name);
			if (op != null) { op.progress = 1f; op.isDone = true; }
		}
		static void LoadScene(string name) {
			int idx = scenes.FindIndex(s => s.Key == name);
			if (idx < 0) { RequestLoad(name, null); return; }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.tr.p is null) DestroyNow(g, false);
			pendingDestroy.RemoveAll(p => p.obj == null);
			Application.loadedLevel = idx;
			Application.loadedLevelName = name;
			building = true;
			try { scenes[idx].Value(); } finally { building = false; }
			List<Component> woken = deferred;
			deferred = new List<Component>();
			foreach (Component c in woken) if (!c.awoken && !c.go.isAsset && c.go.activeInHierarchy) Wake(c);
		}
	}

	public class Time {
		internal static double now, real;
		static float scale = 1f;
		public static float time => (float)now;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Advances only by the dt handed to Step, not by the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => (float)real;
		public static int frameCount { get; private set; }
		public static float timeScale { get => scale; set => scale = Mathf.Max(0f, value); }
		internal static void Advance(float dt) {
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			now += deltaTime;
			real += dt;
			frameCount++;
		}
		internal static void Reset() {
			now = real = 0;
			scale = 1f;
			deltaTime = unscaledDeltaTime = 0f;
			frameCount = 0;
		}
	}

	public sealed class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string levelName) { var op = new AsyncOperation(); return Engine.RequestLoad(levelName, op) ? op : null; }
		public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(Engine.SceneName(index));
		/// <summary>
		/// Only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Always Android, whatever the machine; Unity reports the platform the game is running on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		/// <summary>
		/// Always true, whereas Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal int frame;
		internal double until;
		internal Coroutine() { }
	}
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		internal AsyncOperation() { }
	}
}
