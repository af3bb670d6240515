// Stands in for the Unity player loop: the scene, messages, coroutines, the clock, scene loading and settings.
// The host (host/) and tests drive it through the public members; the game never calls them.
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
		/// <summary>
		/// Each frame moves the clocks by exactly this step, so time here follows the frame count
		/// rather than the wall clock. In Unity, deltaTime and the real-time clock come from
		/// measured frame time.
		/// </summary>
		public const float FrameStep = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();   // live objects, creation order
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
		static Dictionary<string, string> settings = new Dictionary<string, string>();
		static bool building;
		static int templateDepth;
		static string pendingLevel;
		static AsyncOperation pendingOp;
		static long tick;
		static string dataFolderArg;

		internal static long frame;
		internal static double gameTime, realTime;
		internal static float deltaTime, timeScale = 1f, fixedDeltaTime = 0.02f;
		internal static string levelName = "";
		internal static Vector3 mousePosition;
		internal static bool mouseDown, escapeDown;
		static bool mousePressed, escapePressed;
		internal static string typedText;

		/// <summary>True once the game called Application.Quit.</summary>
		public static bool Quitting { get; internal set; }
		/// <summary>Texts that GUI.Label drew in the last frame.</summary>
		public static readonly List<string> GuiLabels = new List<string>();

		class Invocation { public MonoBehaviour owner; public string name; public MethodInfo method; public double due; }

		/// <summary>Fresh state: empty scene, clock at 0, no registries; settings and PlayerPrefs read again.
		/// dataFolder, when given, wins over the setting and GAME_DATAFOLDER.</summary>
		public static void Init(string dataFolder = null)
		{
			foreach (var go in objects.Concat(prefabCache.Values))
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear(); routines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			scenes.Clear(); prefabs.Clear(); prefabCache.Clear(); GuiLabels.Clear();
			building = false; templateDepth = 0; pendingLevel = null; pendingOp = null;
			frame = 0; tick = 0; gameTime = realTime = 0; deltaTime = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
			levelName = ""; mousePosition = Vector3.zero; mouseDown = escapeDown = mousePressed = escapePressed = false; typedText = null;
			Quitting = false;
			LoadSettings();
			dataFolderArg = dataFolder;
			Application.ResetPaths();
			PlayerPrefs.Load();
			Screen.sleepTimeout = -2;
			RenderSettings.Reset();
			Debug.unityLogger.logEnabled = true;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
		internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Root objects of the scene, in creation order (inactive ones included).</summary>
		public static List<GameObject> Roots() { return objects.Where(o => o.transform.parentValue == null).ToList(); }

		/// <summary>The components of an object, Transform first.</summary>
		public static IEnumerable<Component> ComponentsOf(GameObject go) { return go.components.Where(c => !c.destroyed).ToList(); }

		public static void SetMouse(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		/// <summary>Input.GetMouseButtonDown(0) is true during the next frame.</summary>
		public static void PressMouse() { mousePressed = true; }
		/// <summary>Input.GetKeyDown(KeyCode.Escape) is true during the next frame.</summary>
		public static void PressEscape() { escapePressed = true; }
		/// <summary>The next GUI.TextField drawn returns this text.</summary>
		public static void Type(string text) { typedText = text; }

		// ---- settings ----
		static void LoadSettings()
		{
			settings = new Dictionary<string, string>();
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "settings.json");
			if (File.Exists(file))
				foreach (var p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
					settings[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
		}

		/// <summary>A setting of Resources/settings.json; the environment variable GAME_KEY overrides it.</summary>
		public static string Setting(string key)
		{
			if (key == "dataFolder" && dataFolderArg != null) return dataFolderArg;
			string env = Environment.GetEnvironmentVariable("GAME_" + key.ToUpperInvariant());
			if (!string.IsNullOrEmpty(env)) return env;
			string v;
			return settings.TryGetValue(key, out v) ? v : null;
		}

		// ---- frames ----
		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			// Unity never sleeps inside its loop. Here a frame takes no wall-clock time except
			// while a WWW request is in flight, when it also waits one step of real time.
			if (WWW.inFlight > 0) System.Threading.Thread.Sleep((int)(FrameStep * 1000));
			frame++;
			realTime += FrameStep;
			deltaTime = FrameStep * timeScale;
			gameTime += deltaTime;
			mouseDown = mousePressed; escapeDown = escapePressed; mousePressed = escapePressed = false;
			GuiLabels.Clear();

			var list = LiveBehaviours();
			foreach (var b in list) if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
			// Only Start, Update and OnGUI are sent each frame. Unlike Unity, there is no
			// FixedUpdate or LateUpdate here, so code that a behaviour keeps in those methods
			// never runs.
			foreach (var b in list) if (b.live && b.started && !b.destroyed) Send(b, "Update");
			RunRoutines(false);
			RunInvokes();
			// OnGUI is sent once per frame here. Unity calls it at least twice per frame (layout
			// and repaint) and once more for each input event.
			foreach (var b in LiveBehaviours()) if (b.started) Send(b, "OnGUI");
			RunRoutines(true);
			EndOfFrame();
			mouseDown = escapeDown = false;
		}

		/// <summary>Runs frames for that many seconds of real time.</summary>
		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			for (int i = 0; i < n && !Quitting; i++) Step();
		}

		/// <summary>The app goes to the background for that long: OnApplicationPause(true), the real clock moves on, then OnApplicationPause(false).</summary>
		public static void Pause(float seconds)
		{
			foreach (var b in LiveBehaviours()) Send(b, "OnApplicationPause", true);
			realTime += seconds;
			foreach (var b in LiveBehaviours()) Send(b, "OnApplicationPause", false);
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects)
				foreach (var c in go.components)
					if (c is MonoBehaviour mb && mb.live) list.Add(mb);
			return list;
		}

		static void EndOfFrame()
		{
			var doomed = pendingDestroy.ToList();
			pendingDestroy.Clear();
			foreach (var o in doomed) DestroyNow(o);
			if (pendingLevel != null)
			{
				string name = pendingLevel; var op = pendingOp;
				pendingLevel = null; pendingOp = null;
				LoadNow(name);
				if (op != null) op.done = true;
			}
		}

		// ---- scenes ----
		internal static AsyncOperation RequestLoad(string name, bool async)
		{
			if (!scenes.ContainsKey(name))
			{
				LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			pendingLevel = name;
			pendingOp = async ? new AsyncOperation() : null;
			return pendingOp;
		}

		static void LoadNow(string name)
		{
			foreach (var root in Roots()) if (!root.keepOnLoad) DestroyNow(root);
			levelName = name;
			building = true;
			try { scenes[name](); }
			catch (Exception e) { LogException(e); }
			finally { building = false; }
			foreach (var root in Roots()) Refresh(root);
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject go;
			if (prefabCache.TryGetValue(path, out go)) return go;
			Func<GameObject> build;
			if (!prefabs.TryGetValue(path, out build)) return null;
			templateDepth++;
			try { go = build(); }
			finally { templateDepth--; }
			prefabCache[path] = go;
			return go;
		}

		// ---- objects ----
		internal static void Register(GameObject go)
		{
			if (templateDepth > 0) go.template = true;
			else objects.Add(go);
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (var go in objects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		// Brings a subtree's behaviours in line with its activity (Awake, OnEnable, OnDisable).
		internal static void Refresh(GameObject go)
		{
			if (building || go.template || go.destroyed) return;
			RefreshTree(go);
		}
		// Activity is read afresh for each component, since an Awake may change it.
		static void RefreshTree(GameObject go)
		{
			foreach (var c in go.components.ToArray()) if (c is Behaviour b) UpdateState(b, go.activeInHierarchy);
			if (!go.activeInHierarchy) StopRoutines(go);
			foreach (var t in go.transform.children.ToArray()) if (!t.gameObject.destroyed) RefreshTree(t.gameObject);
		}
		internal static void Refresh(Behaviour b)
		{
			if (building || b.go.template || b.go.destroyed) return;
			UpdateState(b, b.go.activeInHierarchy);
		}
		static void UpdateState(Behaviour b, bool active)
		{
			if (b.destroyed) return;
			if (!active)
			{
				if (b.live) { b.live = false; Send(b, "OnDisable"); }
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				if (b.destroyed || !b.go.activeInHierarchy) return;
			}
			if (b.enabledValue && !b.live) { b.live = true; b.OnEngineEnable(); Send(b, "OnEnable"); }
			else if (!b.enabledValue && b.live) { b.live = false; Send(b, "OnDisable"); }
		}

		internal static void DestroyLater(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				Disable(go);
				go.transform.SetParentRaw(null);
				MarkDestroyed(go);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
				if (c is MonoBehaviour mb) { StopRoutines(mb, null); invokes.RemoveAll(i => i.owner == mb); }
				if (c is Behaviour a && a.awoken) Send(a, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else if (!(o is Component)) o.destroyed = true;
		}
		static void Disable(GameObject go)
		{
			foreach (var c in go.components.ToArray()) if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
			foreach (var t in go.transform.children.ToArray()) Disable(t.gameObject);
		}
		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (var c in go.components)
			{
				if (c is Behaviour b && b.awoken && !c.destroyed) Send(b, "OnDestroy");
				c.destroyed = true;
				if (c is MonoBehaviour mb) invokes.RemoveAll(i => i.owner == mb);
			}
			StopRoutines(go);
			foreach (var t in go.transform.children) MarkDestroyed(t.gameObject);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var o = original.CloneRaw();
				o.destroyed = false;
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map);
			foreach (var k in map.Values) if (k is Component c && !(c is Transform)) Remap(c, map);
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			if (parent != null) t.SetParentRaw(parent);
			else if (position == null) { t.localPosition = src.transform.position; t.localScale = src.transform.lossyScale; }
			if (position != null) t.position = position.Value;
			if (rotation != null) t.localRotation = rotation.Value;
			Enlist(copy);
			Refresh(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { activeSelfValue = src.activeSelfValue };
			map[src] = go;
			foreach (var c in src.components)
			{
				if (c.destroyed) continue;
				Component k;
				if (c is Transform t) { var nt = new Transform(); nt.CopyLocal(t); k = nt; }
				else
				{
					k = (Component)c.CloneRaw();
					if (k is Behaviour b) b.awoken = b.live = b.started = false;
					if (k is Renderer r) r.ForgetOwnMaterial();
				}
				k.go = go; k.destroyed = false;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (var ch in src.transform.children)
				CloneTree(ch.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		static void Enlist(GameObject go)
		{
			Register(go);
			foreach (var t in go.transform.children) Enlist(t.gameObject);
		}

		// Fields that point inside the cloned hierarchy point at the copy's counterparts; containers are copied;
		// C# events are not carried over (Unity does not serialize them).
		static void Remap(Component k, Dictionary<Object, Object> map)
		{
			for (Type type = k.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(k);
					if (v == null) continue;
					if (typeof(Delegate).IsAssignableFrom(ft)) f.SetValue(k, null);
					else if (v is Object o) { Object r; if (map.TryGetValue(o, out r)) f.SetValue(k, r); }
					else if (v is Array a)
					{
						var na = (Array)a.Clone();
						for (int i = 0; i < na.Length; i++) { Object r; if (na.GetValue(i) is Object e && map.TryGetValue(e, out r)) na.SetValue(r, i); }
						f.SetValue(k, na);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						var nl = (IList)Activator.CreateInstance(ft, v);
						for (int i = 0; i < nl.Count; i++) { Object r; if (nl[i] is Object e && map.TryGetValue(e, out r)) nl[i] = r; }
						f.SetValue(k, nl);
					}
				}
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, Func<MethodInfo, bool> fits)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && fits(m)) return m;
			return null;
		}

		// Most-derived declaration first: a subclass's own Awake hides a base class's private one.
		static void Send(Behaviour b, string message, params object[] args)
		{
			var mb = b as MonoBehaviour;
			if (mb == null) return;
			var key = (mb.GetType(), message, args.Length);
			MethodInfo m;
			if (!messageCache.TryGetValue(key, out m))
				messageCache[key] = m = FindMethod(mb.GetType(), message, x => x.GetParameters().Length == args.Length);
			if (m == null) return;
			try { m.Invoke(mb, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = name };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); c.done = true; return; }
			if (!more || c.done)
			{
				c.done = true;
				// A coroutine waiting for this one goes on at once, as in Unity.
				foreach (var r in routines.ToArray()) if (r.waitingOn == c && !r.done) Advance(r);
				return;
			}
			c.yieldFrame = frame; c.yieldTick = tick; c.endOfFrame = false; c.ready = null; c.inner = c.waitingOn = null;
			switch (c.routine.Current)
			{
				case WaitForSeconds w: double until = gameTime + w.seconds - 1e-6; c.ready = () => gameTime >= until; break;
				case WaitForEndOfFrame _: c.endOfFrame = true; break;
				case Coroutine n: c.waitingOn = n; c.ready = () => n.done; break;
				case IEnumerator e: var child = c.inner = c.waitingOn = StartRoutine(c.owner, e, null); c.ready = () => child == null || child.done; break;
				case AsyncOperation a: c.ready = () => a.done; break;
				case WWW www: c.ready = () => www.isDone; break;
			}
		}

		static void RunRoutines(bool endOfFrame)
		{
			tick++;
			foreach (var c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				if (c.endOfFrame != endOfFrame) continue;
				if (endOfFrame ? c.yieldTick >= tick : c.yieldFrame >= frame) continue;
				if (c.ready != null && !c.ready()) continue;
				Advance(c);
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void StopRoutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in routines)
				if (c.owner == (object)owner && !c.done && (which == null || which(c)))
					for (var k = c; k != null; k = k.inner) k.done = true;  // with the IEnumerator it runs inside
		}
		static void StopRoutines(GameObject go)
		{
			foreach (var c in routines) if (c.owner.go == (object)go) c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			var m = FindMethod(owner.GetType(), name, x => x.GetParameters().Length == 0);
			if (m == null) { LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
			invokes.Add(new Invocation { owner = owner, name = name, method = m, due = gameTime + delay });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string name) { invokes.RemoveAll(i => i.owner == (object)owner && i.name == name); }

		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.due <= gameTime + 1e-6).ToList())
			{
				if (!invokes.Remove(i) || i.owner.destroyed) continue;
				try { i.method.Invoke(i.owner, null); }
				catch (TargetInvocationException e) { LogException(e.InnerException); }
			}
		}

		// ---- console ----
		// Errors go to standard error whatever Debug.unityLogger says, so the host's output stays the game's.
		internal static void LogError(string message) { Console.Error.WriteLine(message); }
		internal static void LogException(Exception e) { Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}
}
