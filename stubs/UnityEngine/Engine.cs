// Stand-in for the Unity 4 engine's player loop: frames of 1/30 s of simulated game time, the script
// lifecycle (Awake, Start, Update, OnGUI), coroutines, level loads, destroys and Instantiate.
// Engine is the one entry the player and the tests drive it through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		// The scene builders, by level name; Application.LoadLevel builds with them.
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		// Every line the engine printed since the last Reset.
		public static List<string> Log = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Action> later = new List<Action>();
		internal static string pendingLevel, click;
		internal static bool building;
		internal static int frame;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static double Now { get { return frame / 30.0; } }

		// The scene's active objects, in creation order.
		public static List<GameObject> Objects { get { return objects.Where(o => o.live).ToList(); } }

		public static void Print(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}

		// An asset: kept out of the scene (no Awake, Start or Update, not found, not destroyed by loads).
		public static GameObject Asset(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		// Clicks the OnGUI button with this text on the next frame.
		public static void Click(string text) { click = text; }

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds * 30f); i > 0; i--) RunFrame();
		}

		public static void RunFrame()
		{
			frame++;
			Action[] due = later.ToArray();
			later.Clear();
			foreach (Action a in due) a();
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.awoken && !b.started && b.enabled && Alive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.enabled && Alive(b)) Call(b, "Update");
			foreach (Coroutine c in routines.ToArray()) c.Step();
			foreach (GameObject go in Objects) { Animation a = go.GetComponent<Animation>(); if (a != null) a.Advance(); }
			foreach (MonoBehaviour b in Behaviours()) if (b.awoken && b.enabled && Alive(b)) Call(b, "OnGUI");
			click = null;
			if (pendingLevel != null) Load();
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		// Destroys every scene object and starts time, prefs and the log afresh; assets and registrations stay.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (ReferenceEquals(go.transform.parent, null) && !go.asset) DestroyNow(go);
			routines.Clear();
			destroyQueue.Clear();
			later.Clear();
			pendingLevel = click = null;
			frame = 0;
			Log.Clear();
			PlayerPrefs.FilePath = null;
			AudioListener.volume = 1f;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Random.seed = 0;
		}

		internal static void Later(Action a) { later.Add(a); }

		static List<MonoBehaviour> Behaviours() { return Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList(); }
		static bool Alive(MonoBehaviour b) { return !b.destroyed && b.gameObject.live; }

		static void Load()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray()) if (ReferenceEquals(go.transform.parent, null) && !go.keep && !go.asset) DestroyNow(go);
			Action build;
			if (!Scenes.TryGetValue(level, out build))
			{
				Debug.LogError("Level '" + level + "' couldn't be loaded.");
				return;
			}
			// The whole scene is built before anything wakes, in creation order.
			building = true;
			try { build(); } finally { building = false; }
			foreach (GameObject go in objects.ToArray()) WakeOne(go);
		}

		internal static void Wake(GameObject go)
		{
			if (building || !go.live) return;
			WakeOne(go);
			foreach (Transform t in go.transform) Wake(t.gameObject);
		}

		static void WakeOne(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) if (!b.awoken && Alive(b)) Awake(b);
		}

		internal static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform) DestroyNow(t.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.parent = null;
				objects.Remove(go);
			}
			else
			{
				((Component)o).gameObject.components.Remove((Component)o);
			}
			o.destroyed = true;
			KillRoutines();
		}

		// Coroutines stop when their behaviour's object is deactivated or destroyed.
		internal static void KillRoutines()
		{
			foreach (Coroutine c in routines) if (!Alive(c.owner)) c.dead = true;
			routines.RemoveAll(c => c.dead);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (!Alive(owner))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			routines.Add(c);
			c.Step();
			return c;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[key] = m;
			}
			return m;
		}

		static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m != null) Call(b, m, null);
		}

		// A script's exception is logged and the frame goes on, as in Unity.
		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError(e.Message); }
			return null;
		}

		// Copies a GameObject with its children and components; references inside the tree point to the copy.
		internal static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CopyTree(original, null, map);
			building = wasBuilding;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component)) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			}
			copy.name = original.name + "(Clone)";
			Wake(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(o.name);
			c.self = o.self;
			c.transform.parent = parent;
			map[o] = c;
			map[o.transform] = c.transform;
			foreach (Component k in o.components) if (!(k is Transform)) map[k] = c.AddComponent(k.GetType());
			foreach (Transform t in o.transform) CopyTree(t.gameObject, c.transform, map);
			return c;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if ((object)o != null && map.TryGetValue(o, out mapped)) return mapped;
			Array a = value as Array;
			if (a == null || !typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) return value;
			a = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool dead, done;
		object wait;
		double resumeAt;
		int lastFrame = -1;

		// Runs the routine up to its next yield once what it waits for has come.
		internal void Step()
		{
			if (dead || lastFrame == Engine.frame || Engine.Now < resumeAt - 1e-6) return;
			Coroutine other = wait as Coroutine;
			if (other != null && !other.done) return;
			lastFrame = Engine.frame;
			bool more = false;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); }
			if (!more || dead)
			{
				dead = done = true;
				Engine.routines.Remove(this);
				return;
			}
			wait = routine.Current;
			WaitForSeconds seconds = wait as WaitForSeconds;
			resumeAt = seconds == null ? 0 : Engine.Now + seconds.seconds;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.Now; } }
	}

	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;

		// Loads at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}
}
