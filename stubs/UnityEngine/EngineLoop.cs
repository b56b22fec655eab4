// Stand-in only, not part of Unity's API: the player loop that Unity runs and the game's scripts
// rely on. Awake runs when a script is added to an active object or its object becomes active, then
// OnEnable; Start before the first Update; Update every frame; then Invoke calls that are due and
// coroutines; objects passed to Destroy go at the end of the frame. SceneManager.LoadScene swaps the
// scene at the start of the next frame. The start and the tests call RunFrame to run one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class PendingInvoke { public MonoBehaviour target; public string method; public float due; }
		class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; }

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(int frame, Action action)> later = new List<(int, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

		internal static int frameCount;
		internal static float time;
		internal static int sceneId = 1;
		internal static string sceneName = "";
		internal static string pendingScene;

		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>Exceptions that scripts threw; as in Unity they are logged and the frame goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		/// <summary>Raised by Reset, for stand-ins that keep state of their own for the process.</summary>
		public static event Action Resetting;

		/// <summary>Starts an empty world, as a new run of the player does.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToList()) DestroyNow(go);
			roots.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear(); later.Clear(); heldKeys.Clear(); errors.Clear();
			frameCount = 0; time = 0; sceneId++; sceneName = ""; pendingScene = null; quitRequested = false;
			SceneManager.ClearHandlers();
			PlayerPrefs.Forget();
			Input.down.Clear();
			Resetting?.Invoke();
		}

		/// <summary>An object held outside the scene until it is instantiated, as a prefab asset is.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, true) { asset = true };
		}

		/// <summary>A key that is down during the next frame.</summary>
		public static void HoldKey(KeyCode key) { heldKeys.Add(key); }

		/// <summary>Runs one frame; input, if given, is handled after Start and before Update, as the event system does.</summary>
		public static void RunFrame(float deltaTime, Action input = null)
		{
			frameCount++;
			time += deltaTime;
			Input.down.Clear();
			Input.down.UnionWith(heldKeys);
			heldKeys.Clear();

			if (pendingScene != null) SwapScene();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.enabled && b) { b.started = true; Send(b, "Start"); }
			if (input != null) Guard(input);
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabled && b && b.gameObject.activeInHierarchy) Send(b, "Update");

			foreach (PendingInvoke call in invokes.Where(i => i.due <= time).ToList())
			{
				invokes.Remove(call);
				if (call.target) Call(call.target, call.method);
			}
			foreach (var reply in later.Where(l => l.frame < frameCount).ToList()) { later.Remove(reply); Guard(reply.action); }
			foreach (Routine r in routines.ToList())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				bool ready = frameCount > r.frame && (!(r.body.Current is WWW www) || www.isDone);
				if (ready && !Step(r)) routines.Remove(r);
			}
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			Input.down.Clear();
		}

		/// <summary>For the stand-ins of outside services: runs the action in the next frame, after a scene load asked for in this one, as a server's reply comes.</summary>
		internal static void Later(Action action) { later.Add((frameCount, action)); }

		internal static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			quitRequested = true;
		}

		static void SwapScene()
		{
			foreach (GameObject go in roots.Where(r => r.scene == sceneId).ToList()) DestroyNow(go);
			sceneId++;
			sceneName = pendingScene;
			pendingScene = null;
			SceneManager.RaiseLoaded();
		}

		internal static IEnumerable<GameObject> Roots(int scene) { return roots.Where(r => r.scene == scene && !r.destroyed); }

		/// <summary>Every object of the loaded scene and of DontDestroyOnLoad that is active in the hierarchy.</summary>
		public static List<GameObject> ActiveObjects()
		{
			var all = new List<GameObject>();
			foreach (GameObject root in roots.ToList()) Collect(root, all);
			return all;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			if (!go.activeInHierarchy) return;
			all.Add(go);
			foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, all);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(go => go.components.ToList()).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
		}

		internal static void AddRoot(GameObject go)
		{
			go.scene = sceneId;
			roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		internal static void Wake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && b) Send(b, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.awoken) Wake(b);
				else if (b.enabled) Send(b, "OnEnable");
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!(obj is null) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				if (go.transform.parent != null) go.transform.Detach(); else roots.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new PendingInvoke { target = target, method = method, due = time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour target) { invokes.RemoveAll(i => i.target == target); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool Step(Routine r)
		{
			r.frame = frameCount;
			try { return r.body.MoveNext(); }
			catch (Exception e) { Report(e); return false; }
		}

		static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = Find(b.GetType(), message);
			if (m != null) Guard(() => m.Invoke(b, null));
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = Find(b.GetType(), method);
			if (m == null) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called.");
			else Guard(() => m.Invoke(b, null));
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = found;
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}

		static void Report(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}
	}
}
