// Stand-in for Unity's player loop and runtime services (not the real engine): Engine (the host-facing
// API: scenes, frame stepping, input feed), Time, Input, Screen, Application, Debug, PlayerPrefs (a JSON
// file), Resources (files beside the program), WWW (a real HTTP GET) and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		const float FixedStep = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static bool building;
		static int pendingLevel = -1;
		static AsyncOperation pendingOp;
		static float fixedTime;

		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> Objects { get { return objects.FindAll(g => !g.destroyed); } }

		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.comps) c.destroyed = true;
			}
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			scenes.Clear();
			Physics.Clear();
			Resources.Clear();
			building = false;
			pendingLevel = -1;
			pendingOp = null;
			fixedTime = 0f;
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.Clear();
			QuitRequested = false;
			Application.loadedLevel = 0;
			PlayerPrefs.Load();
		}
		public static void RegisterScene(int index, Action build) { scenes[index] = build; }
		public static void Start(int scene) { Load(scene); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void Touch(Vector2 screenPos, float holdSeconds) { Input.Queue(screenPos, holdSeconds); }
		public static void PressKey(KeyCode key) { Input.keys.Add(key); }

		public static void Run(float seconds) {
			float end = Time.time + seconds - FrameTime / 2;
			while (Time.time < end && !QuitRequested) Step();
		}

		public static void Step() {
			Time.frameCount++;
			// Time advances by exactly 1/30 s on each Step, however long the step really takes,
			// unlike Unity, where Time.time and Time.deltaTime follow the real clock.
			Time.time += FrameTime;
			Time.deltaTime = FrameTime;
			Input.NextFrame();
			foreach (MonoBehaviour m in Live()) if (!m.started && m.isOn) StartOf(m);
			while (fixedTime + FixedStep <= Time.time + 1e-5f) {
				fixedTime += FixedStep;
				Time.deltaTime = FixedStep;
				Pass("FixedUpdate");
				Physics.Simulate(FixedStep);
			}
			Time.deltaTime = FrameTime;
			Pass("Update");
			foreach (Coroutine co in routines.ToArray()) {
				if (co.done || co.owner.destroyed) { routines.Remove(co); continue; }
				if (co.Ready()) co.Advance();
			}
			routines.RemoveAll(co => co.done);
			Pass("LateUpdate");
			while (destroyQueue.Count > 0) {
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				AsyncOperation op = pendingOp;
				pendingLevel = -1;
				pendingOp = null;
				Load(level);
				if (op != null) op.isDone = true;
			}
		}

		internal static void RequestLoad(int level, AsyncOperation op) {
			if (!scenes.ContainsKey(level)) { Debug.LogError("Level " + level + " couldn't be loaded: no such scene."); return; }
			pendingLevel = level;
			pendingOp = op;
		}

		static void Load(int level) {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentT == null && !go.keep) DestroyNow(go);
			destroyQueue.Clear();
			Application.loadedLevel = level;
			building = true;
			try { scenes[level](); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parentT == null) Sync(go);
		}

		static List<MonoBehaviour> Live() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.comps) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}
		static void Pass(string message) {
			foreach (MonoBehaviour m in Live()) {
				if (!m.isOn || m.destroyed) continue;
				if (!m.started) StartOf(m);
				if (m.isOn && !m.destroyed) Call(m, message, null);
			}
		}
		static void StartOf(MonoBehaviour m) { m.started = true; Call(m, "Start", null); }

		// Brings a behaviour (or every behaviour under a GameObject) in line with its activity:
		// Awake on first activation, OnEnable/OnDisable on changes. Deferred while a scene is built.
		internal static void Sync(Object o) {
			if (building) return;
			if (o is GameObject) {
				GameObject go = (GameObject)o;
				foreach (Component c in go.comps.ToArray()) Sync(c);
				foreach (Transform t in go.transform) Sync(t.gameObject);
				return;
			}
			MonoBehaviour m = o as MonoBehaviour;
			if (m == null || m.destroyed) return;
			if (!m.go.activeInHierarchy) {
				if (m.isOn) { m.isOn = false; m.StopAllCoroutines(); Call(m, "OnDisable", null); }
				return;
			}
			if (!m.awoken) { m.awoken = true; Call(m, "Awake", null); if (m.destroyed || !m.go.activeInHierarchy) return; }
			if (m.enabled && !m.isOn) { m.isOn = true; Call(m, "OnEnable", null); }
			else if (!m.enabled && m.isOn) { m.isOn = false; Call(m, "OnDisable", null); }
		}

		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject) {
				GameObject go = (GameObject)o;
				foreach (Transform t in go.transform) DestroyNow(t.gameObject);
				foreach (Component c in go.comps.ToArray()) Gone(c);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			} else if (o is Component) {
				Component c = (Component)o;
				Gone(c);
				c.go.comps.Remove(c);
			} else o.destroyed = true;
		}
		static void Gone(Component c) {
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) {
				if (m.isOn) { m.isOn = false; Call(m, "OnDisable", null); }
				m.StopAllCoroutines();
				if (m.awoken) Call(m, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static MethodInfo Find(Type type, string name) {
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			return byName[name] = m;
		}
		// Calls a message by name (private too); one that returns IEnumerator runs as a coroutine.
		internal static bool Call(Component c, string name, object arg) {
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) args = new object[] { arg == null && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : arg };
			try {
				object r = m.Invoke(c, args);
				if (r is System.Collections.IEnumerator) ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogError("Failed to call " + name + " on " + c + ": " + e.Message);
			}
			return true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		class Pending { public Vector2 pos; public float hold, began = -1f; }
		static readonly Queue<Pending> queue = new Queue<Pending>();
		static Pending current;
		internal static List<KeyCode> keys = new List<KeyCode>();
		static List<KeyCode> down = new List<KeyCode>();
		static Touch[] now = new Touch[0];

		internal static void Queue(Vector2 pos, float hold) { queue.Enqueue(new Pending { pos = pos, hold = hold }); }
		internal static void Clear() { queue.Clear(); current = null; keys.Clear(); down.Clear(); now = new Touch[0]; }
		/// <summary>
		/// Touches come only from presses queued through Engine.Touch, one press at a time, as
		/// Began, then Stationary, then Ended once the hold time has passed; this stub never
		/// reports Moved, unlike Unity, which reports Moved when a finger moves. A key given to
		/// Engine.PressKey counts as down for the next frame only.
		/// </summary>
		internal static void NextFrame() {
			down = keys;
			keys = new List<KeyCode>();
			if (current != null && current.began >= 0 && now.Length > 0 && now[0].phase == TouchPhase.Ended) current = null;
			if (current == null && queue.Count > 0) current = queue.Dequeue();
			if (current == null) { now = new Touch[0]; return; }
			Touch t = new Touch { position = current.pos };
			if (current.began < 0) { current.began = Time.time; t.phase = TouchPhase.Began; }
			else t.phase = Time.time - current.began >= current.hold - 1e-4f ? TouchPhase.Ended : TouchPhase.Stationary;
			now = new Touch[] { t };
		}

		public static int touchCount { get { return now.Length; } }
		public static Touch[] touches { get { return (Touch[])now.Clone(); } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at these defaults until the host calls Engine.SetScreen; it is
		/// not read from a display as in Unity.
		/// </summary>
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
	}

	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// This is always false in this stub.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// This is always LinuxPlayer in this stub, whatever the host is, unlike Unity, which
		/// reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
		public static AsyncOperation LoadLevelAsync(int index) { AsyncOperation op = new AsyncOperation(); Engine.RequestLoad(index, op); return op; }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>
		/// Every log level writes to standard error, with a text prefix for warnings, errors and
		/// exceptions, rather than to Unity's console or log file.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This gives the machine name, unlike Unity, which gives an identifier tied to the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	// Keys and values kept in a JSON file (env PLAYERPREFS_PATH, default playerprefs.json); every Set writes it.
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, float> floats { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store store;
		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json"; } }
		static Store S { get { if (store == null) Load(); return store; } }

		internal static void Load() {
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
		}
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(S, options)); }

		public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); Save(); }
		public static int GetInt(string key, int defaultValue) { int v; return S.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { float v; return S.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue) { string v; return S.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static void SetInt(string key, int value) { DeleteFrom(key); S.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { DeleteFrom(key); S.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { DeleteFrom(key); S.strings[key] = value; Save(); }
		static void DeleteFrom(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Text assets are files under Resources/ beside the program; other asset types are blank placeholders
	// (a component comes on a GameObject that is not in the scene). The same asset comes back each time.
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static void Clear() { loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) {
			Object o;
			string key = type.FullName + ":" + path;
			if (loaded.TryGetValue(key, out o)) return o;
			o = Make(path, type);
			if (o != null) o.name = Path.GetFileName(path);
			return loaded[key] = o;
		}
		static Object Make(string path, Type type) {
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" }) {
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset { text = File.ReadAllText(file) };
				}
			if (type == typeof(Object) || type == typeof(TextAsset) || type == typeof(GameObject)) return null;
			if (typeof(Component).IsAssignableFrom(type)) {
				GameObject go = new GameObject(Path.GetFileName(path)) { asset = true };
				Engine.objects.Remove(go);
				return go.AddComponent(type);
			}
			return (Object)Activator.CreateInstance(type, true);
		}
	}

	// A real HTTP GET started at construction; isDone once the reply (or the failure) is in.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task task;
		string textValue, errorValue;
		readonly string url;

		public WWW(string url) {
			this.url = url;
			task = Fetch();
		}
		async Task Fetch() {
			try {
				using (HttpResponseMessage r = await client.GetAsync(url).ConfigureAwait(false)) {
					textValue = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!r.IsSuccessStatusCode) errorValue = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			} catch (Exception e) {
				errorValue = e.InnerException != null ? e.InnerException.Message : e.Message;
				textValue = "";
			}
		}
		internal void WaitDone() { if (!task.IsCompleted) task.Wait(TimeSpan.FromSeconds(15)); }

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? errorValue : null; } }
		public string text { get { return isDone ? textValue : ""; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}
}
