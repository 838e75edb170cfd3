// Stand-in for the Unity engine's player loop and scene loading. The host (the example or a test)
// registers a builder per scene and per prefab, loads a scene and plays frames; the engine runs
// the scripts' Awake, OnEnable, Start, Update, coroutines, Invoke, OnGUI, OnDisable and Destroy
// in the engine's order. Nothing is rendered or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Engine
	{
		internal const int FramesPerSecond = 30;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly MainThread mainThread = new MainThread();
		internal static bool building;
		internal static string pendingScene;
		internal static int frame;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }
		class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float resumeAt; public int frame; }

		/// <summary>Task continuations of the scripts (ContinueWith) run on the main thread at the end of the frame.</summary>
		class MainThread : TaskScheduler
		{
			readonly List<Task> queue = new List<Task>();
			protected override void QueueTask(Task task) { lock (queue) queue.Add(task); }
			protected override bool TryExecuteTaskInline(Task task, bool queued) { return !queued && TryExecuteTask(task); }
			protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
			public void RunQueued()
			{
				for (int i = 0; i < 100; i++)
				{
					Task[] due;
					lock (queue) { due = queue.ToArray(); queue.Clear(); }
					if (due.Length == 0) return;
					foreach (Task t in due) TryExecuteTask(t);
				}
			}
			public void Run(Action a) { Task t = new Task(a); t.RunSynchronously(this); RunQueued(); }
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; }
		/// <summary>The live objects of the scene (and those kept across loads), in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>Destroys everything, clears PlayerPrefs, time, input and pending work; registrations stay.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear(); prefabs.Clear();
			pendingScene = null; frame = 0; building = false;
			Time.timeScale = 1; AudioListener.volume = 1;
			PlayerPrefs.DeleteAll(); Input.Clear(); GUI.Clear();
		}

		/// <summary>Loads a scene at once: the old objects go, the builder runs, then Awake and OnEnable of all built.</summary>
		public static void LoadScene(string name) { mainThread.Run(() => LoadNow(name)); }

		static void LoadNow(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.kept) DestroyNow(go);
			int first = objects.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.Skip(first).ToArray())
				if (go.activeInHierarchy) Activate(go);
		}

		internal static GameObject Prefab(string name)
		{
			if (prefabs.TryGetValue(name, out GameObject p)) return p;
			if (!prefabBuilders.TryGetValue(name, out Func<GameObject> build)) return null;
			int first = objects.Count;
			bool was = building;
			building = true;
			try { p = build(); }
			finally { building = was; }
			foreach (GameObject go in objects.Skip(first).ToArray()) { go.asset = true; objects.Remove(go); }
			return prefabs[name] = p;
		}

		/// <summary>A tap at screen pixel x,y (origin bottom left): the mouse is down for the next frame.</summary>
		public static void Tap(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.down = true; }

		/// <summary>Plays the given seconds of frames.</summary>
		public static void Wait(float seconds)
		{
			int n = (int)Math.Round(seconds * FramesPerSecond);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame() { mainThread.Run(FrameNow); }

		static void FrameNow()
		{
			frame++;
			GameObject[] live = objects.ToArray();
			foreach (MonoBehaviour b in Behaviours(live))
				if (!b.started) { b.started = true; Call(b, "Start", null, false, true); }
			foreach (MonoBehaviour b in Behaviours(live))
				if (b.started) Call(b, "Update", null, false, false);
			foreach (Routine r in routines.ToArray())
				if (Ready(r)) Step(r);
			foreach (Invocation inv in invokes.Where(i => i.at <= Time.time).ToArray())
			{
				invokes.Remove(inv);
				if (inv.owner != null) Call(inv.owner, inv.method, null, false, true);
			}
			GUI.Clear();
			foreach (MonoBehaviour b in Behaviours(objects.ToArray()))
				if (b.started) Call(b, "OnGUI", null, false, false);
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToArray())
			{
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			Input.down = false;
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject[] live)
		{
			foreach (GameObject go in live)
				foreach (Component c in go.components.ToArray())
					if (go.activeInHierarchy && c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed) yield return b;
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (!(c is MonoBehaviour b)) { c.awoken = true; continue; }
				if (!b.awoken) { b.awoken = true; Call(b, "Awake", null, false, true); }
				if (b.enabled && !b.onEnableCalled && go.activeInHierarchy) { b.onEnableCalled = true; Call(b, "OnEnable", null, false, true); }
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable", null, false, true); }
		}

		internal static void Toggle(Behaviour b, bool on)
		{
			if (!(b is MonoBehaviour m) || m.onEnableCalled == on) return;
			m.onEnableCalled = on;
			Call(m, on ? "OnEnable" : "OnDisable", null, false, true);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				// No OnDestroy message is sent here, unlike Unity, which sends it to each awakened
				// script of a destroyed object.
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
				objects.Remove(go);
				foreach (GameObject child in objects.Where(x => ReferenceEquals(x.transform.parent, go.transform)).ToArray()) DestroyNow(child);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable", null, false, true); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		internal static Object Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject copy = new GameObject(original.name + "(Clone)");
			Dictionary<Object, Object> map = new Dictionary<Object, Object> { { original, copy }, { original.transform, copy.transform } };
			copy.transform.position = position ?? original.transform.position;
			copy.transform.rotation = rotation ?? original.transform.rotation;
			// Only this object's own components are copied, not its child objects, unlike Unity,
			// where Instantiate copies the whole hierarchy.
			foreach (Component c in original.components.Skip(1))
			{
				Component n = (Component)c.CloneFields();
				n.gameObject = copy; n.awoken = n.onEnableCalled = n.started = false;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Component n in copy.components.Skip(1))
				for (Type t = n.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(n);
						if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(n, mapped);
						else if (v is Object[] arr) f.SetValue(n, Remap(arr, map));
					}
			copy.active = original.active;
			if (!building && copy.activeInHierarchy) Activate(copy);
			return copy;
		}

		static Array Remap(Object[] arr, Dictionary<Object, Object> map)
		{
			Array copy = (Array)arr.Clone();
			for (int i = 0; i < arr.Length; i++)
				if (arr[i] != null && map.TryGetValue(arr[i], out Object m)) copy.SetValue(m, i);
			return copy;
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static bool Ready(Routine r)
		{
			if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); return false; }
			if (r.frame >= frame) return false;
			if (r.wait is WaitForSeconds) return Time.time >= r.resumeAt;
			// Any other yielded value, another coroutine included, resumes on the next frame,
			// unlike Unity, where yielding a coroutine waits until it ends.
			return true;
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { routines.Remove(r); return; }
			r.wait = r.body.Current;
			r.frame = frame;
			if (r.wait is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
		}

		internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && Call(b, method, value, hasValue, false)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		/// <summary>Calls a method of the script by name, whatever its access; an exception is logged and play goes on.</summary>
		static bool Call(MonoBehaviour b, string method, object value, bool hasValue, bool coroutine)
		{
			MethodInfo m = null;
			for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == method && x.GetParameters().Length <= (hasValue ? 1 : 0)).OrderByDescending(x => x.GetParameters().Length).ToArray();
				if (found.Length > 0) m = found[0];
			}
			if (m == null) return false;
			try
			{
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new[] { value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p) };
				}
				object result = m.Invoke(b, args);
				if (coroutine && result is IEnumerator e) b.StartCoroutine(e);
			}
			catch (Exception e) { LogException(e); }
			return true;
		}

		static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogError(e.GetType().Name + ": " + e.Message);
		}
	}
}
