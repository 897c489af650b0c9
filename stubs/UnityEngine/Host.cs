// The engine's own loop, which the real engine keeps inside: it is not an engine type that scripts
// call. The player program (and the tests) drive it: scene builders, the frame step with simulated
// time, the life cycle of scripts (Awake deferred while a scene or a prefab copy is being built),
// coroutines, Invoke, Destroy at the end of the frame, scene loads, and the input the host feeds in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly List<KeyValuePair<string, Func<string, GameObject>>> prefabFamilies = new List<KeyValuePair<string, Func<string, GameObject>>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
		static int buildDepth;
		internal static bool buildingPrefab;

		/// <summary>Every address that Application.OpenURL was given.</summary>
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>Every exception that a script threw (the engine logs them and goes on).</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>Told the name of each scene when its load is done.</summary>
		public static event Action<string> SceneLoaded;
		/// <summary>Set when the game called Application.Quit.</summary>
		public static bool quitRequested;
		/// <summary>The system language that Application.systemLanguage reports.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		sealed class SceneLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float due;
			public float repeat;
		}

		// ---- set-up -------------------------------------------------------------------------

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>A prefab that Resources.Load hands out under this path, built on first use.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

		/// <summary>Prefabs under a folder, built on first use from the rest of their path (one per country, say).</summary>
		public static void RegisterPrefabs(string folder, Func<string, GameObject> build)
		{
			prefabFamilies.Add(new KeyValuePair<string, Func<string, GameObject>>(folder, build));
		}

		internal static GameObject LoadPrefab(string path)
		{
			KeyValuePair<string, Func<string, GameObject>> family = prefabFamilies.Find(f => path.StartsWith(f.Key));
			// A placeholder for art says so, as the art is what a player would have seen.
			if (family.Value != null && !prefabBuilders.ContainsKey(path)) Console.WriteLine("[placeholder] " + path);
			if (prefabs.TryGetValue(path, out GameObject go)) return go;
			if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build))
			{
				if (family.Value == null) return null;
				build = () => family.Value(path.Substring(family.Key.Length));
			}
			go = Prefab(build);
			prefabs[path] = go;
			return go;
		}

		/// <summary>A prefab: objects built outside the scene, which only copies of it join.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			bool before = buildingPrefab;
			buildingPrefab = true;
			try { return build(); }
			finally { buildingPrefab = before; }
		}

		/// <summary>Destroys every object and clears time, input, loads and records: a new start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			prefabs.Clear();
			pendingAwake.Clear();
			routines.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			openedUrls.Clear();
			errors.Clear();
			buildDepth = 0;
			buildingPrefab = false;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.loadedLevelName = "";
			Application.isLoadingLevel = false;
		}

		/// <summary>While the scope is open, Awake and OnEnable wait, as they do while the engine loads a scene.</summary>
		public static IDisposable Building() { buildDepth++; return new BuildScope(); }

		sealed class BuildScope : IDisposable
		{
			bool done;
			public void Dispose()
			{
				if (done) return;
				done = true;
				if (--buildDepth == 0) FlushAwake();
			}
		}

		static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Component[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Component c in list) Wake(c);
			}
		}

		// ---- the loop -------------------------------------------------------------------------

		/// <summary>Loads a scene at once (the start of the player, and tests).</summary>
		public static void LoadScene(string name)
		{
			RequestLoad(name, false);
			ProcessLoads();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Wait(float seconds)
		{
			float end = Time.time + seconds;
			do Frame(); while (Time.time < end - FrameTime * 0.5f);
		}

		/// <summary>Steps frames until the condition holds; false when it did not within the time.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
		{
			float end = Time.time + maxSeconds;
			while (!condition())
			{
				if (Time.time > end) return false;
				Frame();
			}
			return true;
		}

		/// <summary>
		/// Each frame runs Start, Update, Invoke, coroutines, engine components, LateUpdate and
		/// OnGUI. Nothing here calls FixedUpdate or steps physics, unlike Unity.
		/// </summary>
		static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started && Live(mb))
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Live(mb)) Call(mb, "Update");
			RunInvocations();
			RunCoroutines();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (!c.destroyed) Guard(c.EngineUpdate);
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
			// OnGUI is called once per frame here. Unity calls it several times per frame, once
			// for each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Live(mb)) Call(mb, "OnGUI");
			ProcessDestroys();
			ProcessLoads();
			Input.EndFrame();
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			}
			return list;
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }

		/// <summary>Every active object at the path, as GameObject.Find matches it (Find gives the first).</summary>
		public static IEnumerable<GameObject> FindAll(string path)
		{
			if (string.IsNullOrEmpty(path)) yield break;
			bool rooted = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match && (!rooted || t.parent == null)) yield return go;
			}
		}

		// ---- life cycle -----------------------------------------------------------------------

		internal static void Register(GameObject go)
		{
			if (!go.isPrefab) objects.Add(go);
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.isPrefab) return;
			if (buildDepth > 0) pendingAwake.Add(c);
			else Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed || c.awoken || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			if (!(c is MonoBehaviour mb)) return;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.enabledCalled)
			{
				mb.enabledCalled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.isPrefab) return;
			List<Component> list = new List<Component>();
			foreach (Component c in go.GetComponentsInChildren<Component>(true)) list.Add(c);
			foreach (Component c in list)
			{
				if (c.gameObject.activeInHierarchy != active) continue;
				if (active)
				{
					if (buildDepth > 0 && !c.awoken) { pendingAwake.Add(c); continue; }
					if (!c.awoken) { Wake(c); continue; }
					if (c is MonoBehaviour mb && mb.enabled && !mb.enabledCalled)
					{
						mb.enabledCalled = true;
						Call(mb, "OnEnable");
					}
				}
				else if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (mb.enabledCalled)
					{
						mb.enabledCalled = false;
						Call(mb, "OnDisable");
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled && !mb.enabledCalled)
			{
				mb.enabledCalled = true;
				Call(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.enabledCalled)
			{
				mb.enabledCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in pendingDestroy.ToArray())
			{
				// A delayed Destroy counts as due up to half a frame before its time, so it can
				// happen one frame early. Unity waits until the full delay has passed.
				if (pair.Value > Time.time + FrameTime * 0.5f) continue;
				pendingDestroy.Remove(pair);
				if (pair.Key) DestroyNow(pair.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.destroyed = true;
				go.transform.AttachQuiet(null);
				objects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is Transform) return;
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				if (mb.enabledCalled)
				{
					mb.enabledCalled = false;
					Call(mb, "OnDisable");
				}
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- scene loading --------------------------------------------------------------------

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			// A requested load is carried out when ProcessLoads runs at the end of the frame, and
			// its AsyncOperation turns done at once. Unity's asynchronous loads run over later
			// frames.
			SceneLoad load = new SceneLoad { name = name, additive = additive, operation = new AsyncOperation() };
			pendingLoads.Add(load);
			Application.isLoadingLevel = true;
			return load.operation;
		}

		static void ProcessLoads()
		{
			while (pendingLoads.Count > 0)
			{
				SceneLoad load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				if (!load.additive)
				{
					foreach (GameObject go in objects.ToArray())
					{
						if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
					}
					foreach (Coroutine c in routines.ToArray()) if (c.owner.destroyed) routines.Remove(c);
				}
				using (Building())
				{
					// A scene with no builder still loads as an empty scene, and a single load has
					// already destroyed the old objects. Unity refuses to load a scene that is not
					// in the build and logs an error.
					if (scenes.TryGetValue(load.name, out Action build)) Guard(build);
					else Debug.Log("Scene '" + load.name + "' has no builder here: an empty scene is loaded.");
				}
				if (!load.additive) Application.loadedLevelName = load.name;
				load.operation.Finish();
				Application.isLoadingLevel = pendingLoads.Count > 0;
				SceneLoaded?.Invoke(load.name);
			}
		}

		// ---- coroutines and Invoke ------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(owner, routine, methodName);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			owner.coroutines.Add(c);
			routines.Add(c);
			c.Advance();
			return c;
		}

		internal static void Finished(Coroutine c)
		{
			c.owner.coroutines.Remove(c);
			routines.Remove(c);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || !routines.Contains(c)) continue;
				if (c.owner.destroyed) { c.Stop(); continue; }
				if (c.Ready()) c.Advance();
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeat)
		{
			owner.invocations.Add(new Invocation { owner = owner, methodName = methodName, due = Time.time + time, repeat = repeat });
		}

		static void RunInvocations()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				foreach (Invocation inv in mb.invocations.ToArray())
				{
					// As with destroys, an Invoke fires once it is within half a frame of its due
					// time, which can be slightly early. Unity fires it only once that time is
					// reached.
					if (inv.due > Time.time + FrameTime * 0.5f || !mb.invocations.Contains(inv)) continue;
					if (inv.repeat < 0f) mb.invocations.Remove(inv);
					else inv.due += Math.Max(inv.repeat, FrameTime);
					Messages.Call(mb, inv.methodName, null, false);
				}
			}
		}

		// ---- calls into scripts ---------------------------------------------------------------

		static readonly Dictionary<(Type, string), MethodInfo> plainMethods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = PlainMethod(mb.GetType(), method);
			if (m == null) return;
			Guard(() =>
			{
				object result = m.Invoke(mb, null);
				// An Awake that returns IEnumerator runs as a coroutine here. Unity does not run
				// Awake as a coroutine and logs an error instead.
				if (result is IEnumerator e && (method == "Start" || method == "Awake")) StartCoroutine(mb, e, method);
			});
		}

		static MethodInfo PlainMethod(Type type, string name)
		{
			if (plainMethods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			plainMethods[(type, name)] = found;
			return found;
		}

		/// <summary>Runs script code as the engine does: an exception is logged, and the game goes on.</summary>
		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
				errors.Add(e);
				Debug.LogException(e);
			}
		}

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		internal static Type FindType(string name, bool required = true)
		{
			if (typesByName.TryGetValue(name, out Type type)) return type;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in types)
				{
					if (typeof(Component).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
					{
						if (type == null || t.Namespace == null) type = t;
					}
				}
			}
			if (type == null && required) throw new ArgumentException("No component type named " + name);
			if (type != null) typesByName[name] = type;
			return type;
		}
	}
}
