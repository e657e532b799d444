// Stand-in for Unity's player loop and globals (Time, Input, Screen, Application, PlayerPrefs, Debug, LayerMask, SceneManager), driven by a host.
//
// Host API: the static class UnityEngine.Engine.
//   Engine.Reset(persistentDataPath)  a clean engine: forgets every object (DontDestroyOnLoad ones too, with no messages),
//                                     the Resources cache, coroutines, pending destroys and scene loads, input, time (timeScale 1),
//                                     Log, Errors and QuitRequested; sets Application.persistentDataPath (created) and reloads
//                                     PlayerPrefs from it.
//   Engine.SceneBuilder               Func<string, GameObject>: builds the named scene and returns its root. A scene switch destroys
//                                     every object not kept by DontDestroyOnLoad, sets ActiveSceneName, then calls it; the objects
//                                     it makes get Awake/OnEnable only after it returns (as a scene's saved fields come first).
//   Engine.LoadFirstScene(name)       switches to that scene now.
//   Engine.Frame()                    one frame of Step = 1/60 s: time, input, Android callbacks, Start, Update, coroutines,
//                                     LateUpdate, then end of frame: WaitForEndOfFrame, OnTriggerEnter (to both sides, for each pair
//                                     of active colliders, one at least a trigger, whose world boxes begin to overlap), Destroy,
//                                     scene switch (SceneManager.LoadScene; LoadSceneAsync one frame later, once allowSceneActivation).
//   Engine.RunFrames(n), Engine.RunSeconds(s)   n frames; enough frames to cover s seconds.
//   Engine.PointerDown(x, y), Engine.PointerUp(x, y)   queue the screen pointer (pixels, origin bottom left); one event takes
//                                     effect per frame: GetMouseButtonDown/Up are true for that one frame, GetMouseButton while held.
//   Engine.Back()                     the Android back key: Input.GetKeyDown(KeyCode.Escape) for one frame.
//   Engine.Click(GameObject)          presses the active, interactable Button (onClick) or Toggle (flips isOn) on that object;
//                                     false if there is none; a listener's exception is logged as an error.
//   Engine.Roots()                    the live root GameObjects in creation order (children: Transform.childCount/GetChild).
//   Engine.ActiveSceneName, Engine.SceneRoot, Engine.FrameCount, Engine.QuitRequested (Application.Quit was called).
//   Engine.VideoReady                 set only by a test's own call: the Android side then has a video ready.
//   Engine.Log (every Debug line), Engine.Errors (errors and exceptions caught in messages, coroutines, callbacks),
//   Engine.EchoLog (default true: Debug lines also go to the console), Engine.CheckoutPath (the folder holding
//   Assets/Resources; found by walking up from AppContext.BaseDirectory, else the working folder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 1f / 60f;
		public static Func<string, GameObject> SceneBuilder;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static bool EchoLog = true;
		public static bool QuitRequested;
		public static bool VideoReady;
		public static int FrameCount { get; private set; }
		public static string ActiveSceneName { get; private set; } = "";
		public static GameObject SceneRoot { get; private set; }

		static string checkout;
		public static string CheckoutPath
		{
			get
			{
				if (checkout != null) return checkout;
				foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return checkout = d.FullName;
				return checkout = AppContext.BaseDirectory;
			}
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Action> nextFrame = new List<Action>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static List<KeyValuePair<Collider, Collider>> overlaps = new List<KeyValuePair<Collider, Collider>>();
		internal static bool building;
		static string pendingScene, pendingAsyncScene;
		static AsyncOperation pendingOp;
		static int pendingOpFrame;
		static double scaledTime;

		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			foreach (Object o in Resources.cache.Values) if (o is GameObject t) MarkDestroyed(t); else if (!(o is null)) o.destroyed = true;
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); nextFrame.Clear(); deferred.Clear(); overlaps.Clear();
			Resources.cache.Clear();
			building = false; pendingScene = pendingAsyncScene = null; pendingOp = null;
			ActiveSceneName = ""; SceneRoot = null; FrameCount = 0; QuitRequested = VideoReady = false;
			Log.Clear(); Errors.Clear();
			Time.timeScale = 1; Time.time = Time.realtimeSinceStartup = 0; scaledTime = 0; Time.deltaTime = Step;
			Input.Clear();
			Application.persistentDataPath = persistentDataPath;
			Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.Load();
		}

		public static void LoadFirstScene(string name) { SwitchScene(name); }

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / Step - 1e-3)); }

		public static void PointerDown(float x, float y) { Input.queue.Enqueue(new KeyValuePair<bool, Vector3>(true, new Vector3(x, y, 0))); }
		public static void PointerUp(float x, float y) { Input.queue.Enqueue(new KeyValuePair<bool, Vector3>(false, new Vector3(x, y, 0))); }
		public static void Back() { Input.backQueued++; }

		public static bool Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			UI.Button b = go.GetComponent<UI.Button>();
			UI.Toggle t = go.GetComponent<UI.Toggle>();
			UI.Selectable s = (UI.Selectable)b ?? t;
			if (s == null || !s.enabled || !s.IsInteractable()) return false;
			try { if (b != null) b.onClick.Invoke(); else t.isOn = !t.isOn; }
			catch (Exception e) { ReportException(e); }
			return true;
		}

		public static List<GameObject> Roots() { return objects.Where(go => !go.destroyed && go.transform.parent is null).ToList(); }

		public static void Frame()
		{
			FrameCount++;
			Time.deltaTime = Step * Time.timeScale;
			scaledTime += (double)Step * Time.timeScale;
			Time.time = (float)scaledTime;
			Time.realtimeSinceStartup = (float)(FrameCount * (double)Step);
			Input.BeginFrame();
			Action[] calls = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action a in calls)
			{
				try { a(); } catch (Exception e) { ReportException(e); }
			}
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Send(mb, "Update");
			RunCoroutines(false);
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Send(mb, "LateUpdate");
			RunCoroutines(true);
			Triggers();
			ProcessDestroys();
			string scene = pendingScene;
			AsyncOperation op = null;
			if (scene == null && pendingOp != null && pendingOp.allowSceneActivation && FrameCount > pendingOpFrame)
			{
				scene = pendingAsyncScene; op = pendingOp; pendingOp = null;
			}
			pendingScene = null;
			if (scene != null) SwitchScene(scene);
			if (op != null) op.finished = true;
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.awoken && Live(mb)) { mb.started = any = true; Send(mb, "Start"); }
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.Ready(endOfFrame)) c.Step();
			}
		}

		static void Triggers()
		{
			List<Collider> cols = new List<Collider>();
			List<Vector3[]> boxes = new List<Vector3[]>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Vector3 min, max;
					if (c is Collider col && !col.destroyed && col.enabled && col.Bounds(out min, out max)) { cols.Add(col); boxes.Add(new[] { min, max }); }
				}
			}
			List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>(), enter = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
					Vector3 a0 = boxes[i][0], a1 = boxes[i][1], b0 = boxes[j][0], b1 = boxes[j][1];
					if (a0.x > b1.x || b0.x > a1.x || a0.y > b1.y || b0.y > a1.y || a0.z > b1.z || b0.z > a1.z) continue;
					var pair = new KeyValuePair<Collider, Collider>(cols[i], cols[j]);
					now.Add(pair);
					if (!overlaps.Any(p => ReferenceEquals(p.Key, cols[i]) && ReferenceEquals(p.Value, cols[j]) || ReferenceEquals(p.Key, cols[j]) && ReferenceEquals(p.Value, cols[i])))
						enter.Add(pair);
				}
			overlaps = now;
			foreach (var p in enter)
			{
				if (p.Key && p.Value) SendAll(p.Key.gameObject, "OnTriggerEnter", p.Value);
				if (p.Key && p.Value) SendAll(p.Value.gameObject, "OnTriggerEnter", p.Key);
			}
		}

		static void SendAll(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Send(mb, message, args);
		}

		/// <summary>What UnitySendMessage does: calls the method on every behaviour of the active object with that name.</summary>
		internal static void SendMessage(string objectName, string method, object arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) { Debug.LogError("SendMessage: no object " + objectName); return; }
			SendAll(go, method, arg);
		}

		static void SwitchScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent is null && !go.keep) DestroyNow(go);
			ProcessDestroys();
			pendingScene = null; pendingOp = null;
			ActiveSceneName = name;
			building = true;
			try { SceneRoot = SceneBuilder?.Invoke(name); }
			catch (Exception e) { ReportException(e); }
			finally { building = false; }
			GameObject[] made = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in made) Activate(go);
		}

		internal static void LoadScene(string name) { pendingScene = name; }
		internal static AsyncOperation LoadSceneAsync(string name)
		{
			pendingAsyncScene = name;
			pendingOpFrame = FrameCount;
			return pendingOp = new AsyncOperation();
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
			return methods[key] = found;
		}

		/// <summary>Calls a message like Unity: private methods too, the argument may be left out; an exception is logged, not thrown.</summary>
		internal static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, args.Length) ?? FindMethod(mb.GetType(), message, 0);
			if (m == null) return;
			object result;
			try { result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { ReportException(e.InnerException); return; }
			if (result is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
		}

		internal static void ReportException(Exception e) { Debug.LogError(e.ToString()); }

		// ---- activation and destruction ----

		/// <summary>Awake (once) and OnEnable for the behaviours of an object that is now active, and its active children.</summary>
		internal static void Activate(GameObject go)
		{
			if (building) { deferred.Add(go); return; }
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (!go.activeInHierarchy) return;
				if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
				if (mb.enabled && !mb.enabledState && !mb.destroyed && go.activeInHierarchy) { mb.enabledState = true; Send(mb, "OnEnable"); }
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		/// <summary>OnDisable for an object that was active and is no longer; its coroutines stop.</summary>
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				foreach (Coroutine r in mb.routines) r.done = true;
				mb.routines.Clear();
				if (mb.enabledState) { mb.enabledState = false; Send(mb, "OnDisable"); }
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (building) { deferred.Add(go); return; }
			bool now = go.activeInHierarchy;
			if (!was && now) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				CallOnDestroy(go);
				MarkDestroyed(go);
				go.transform.Attach(null);
			}
			else if (o is Transform) Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					foreach (Coroutine r in mb.routines) r.done = true;
					if (mb.enabledState) { mb.enabledState = false; Send(mb, "OnDisable"); }
					if (mb.awoken) Send(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
			foreach (Transform child in go.transform.children.ToArray()) CallOnDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) foreach (Coroutine r in mb.routines) r.done = true;
			}
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}
	}

	public static class Time
	{
		/// <summary>Engine.Step times timeScale, fixed for the frame.</summary>
		public static float deltaTime { get; internal set; } = Engine.Step;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase { get; }
	}

	/// <summary>The host's pointer (mouse button 0) and back key; no touches, no tilt.</summary>
	public static class Input
	{
		internal static readonly Queue<KeyValuePair<bool, Vector3>> queue = new Queue<KeyValuePair<bool, Vector3>>();
		internal static int backQueued;
		static bool down, up, held, back;

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && back; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static Vector3 acceleration { get { return Vector3.zero; } }

		internal static void BeginFrame()
		{
			down = up = back = false;
			if (queue.Count > 0)
			{
				var e = queue.Dequeue();
				mousePosition = e.Value;
				if (e.Key) down = held = true; else { up = true; held = false; }
			}
			if (backQueued > 0) { back = true; backQueued--; }
		}
		internal static void Clear() { queue.Clear(); backQueued = 0; down = up = held = back = false; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get; internal set; } = "";
		public static string streamingAssetsPath { get { return Path.Combine(Engine.CheckoutPath, "Assets", "StreamingAssets"); } }
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }
		static Store store = new Store();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
		}
		public static void Save()
		{
			if (Application.persistentDataPath != "") File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return store.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { store.strings.Remove(key); store.ints[key] = value; Save(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return store.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { store.ints.Remove(key); store.strings[key] = value; Save(); }
		public static void DeleteAll() { store = new Store(); Save(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message + "", false); }
		public static void LogError(object message) { Write("Error: " + message, true); }
		static void Write(string line, bool error)
		{
			Engine.Log.Add(line);
			if (error) Engine.Errors.Add(line);
			if (Engine.EchoLog) (error ? Console.Error : Console.Out).WriteLine(line);
		}
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{ { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "shop", 8 } };
		/// <summary>Unity's built-in layers and this project's "shop"; -1 for any other name.</summary>
		public static int NameToLayer(string layerName) { int l; return layers.TryGetValue(layerName, out l) ? l : -1; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Switches at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		/// <summary>Switches at the end of the next frame on which allowSceneActivation is true; isDone then.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
	}
}
