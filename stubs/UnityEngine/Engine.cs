// Stand-in for the Unity engine's player loop (the host-facing Engine class is the stand-in's own) and for
// Time, Debug, Application and Screen (UnityEngine), for the .NET build. Game time moves in fixed frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.05f;
		public static bool quitRequested;
		public static event Action<float> Ticked;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static int suspend;   // > 0 while a scene is built or a clone made: no Awake/OnEnable yet
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Unlike Unity, time does not follow a clock: frame n is at exactly n × 0.05 s (frame
			// 20 is at 1.0), worked out from frameCount in double rather than summed, so no
			// rounding builds up over many frames, and deltaTime is always 0.05.
			Time.time = (float)(Time.frameCount * (double)FrameTime);
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					if (Send(mb, "Start") is IEnumerator e && mb.isActiveAndEnabled) mb.StartCoroutine(e);
				}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.frame == Time.frameCount) continue;
				if (!c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.Ready()) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > Time.time + 0.0001f) continue;
				if (i.repeat > 0) i.at += i.repeat;
				else invokes.Remove(i);
				Send(i.owner, i.method);
			}
			try { Ticked?.Invoke(Time.deltaTime); }
			catch (Exception e) { Fail(e); }
			foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
				if (d.Value <= Time.time + 0.0001f)
				{
					pendingDestroys.Remove(d);
					DestroyNow(d.Key);
				}
			SceneManager.LoadPending();
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			suspend = 0;
			SceneManager.Forget();
			PlayerPrefs.prefs = null;
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			quitRequested = false;
		}

		public static List<GameObject> AllObjects() { return objects.FindAll(o => !o.destroyed); }

		// Runs action once, on the Ticked of a later frame than this one (a stand-in service's answer).
		internal static void NextFrame(Action action)
		{
			int frame = Time.frameCount;
			Action<float> tick = null;
			tick = deltaTime =>
			{
				if (Time.frameCount == frame) return;
				Ticked -= tick;
				action();
			};
			Ticked += tick;
		}

		// Sends Awake, OnEnable and OnDisable to what changed in go's tree (or to just one component of go).
		internal static void Sync(GameObject go, Component only = null)
		{
			if (suspend > 0 || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (only != null && c != only || !(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (active && !mb.awoken)
				{
					mb.awoken = true;
					Send(mb, "Awake");
				}
				bool on = mb.isActiveAndEnabled;
				if (on && !mb.enableSent) { mb.enableSent = true; Send(mb, "OnEnable"); }
				else if (!on && mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
				if (!go.activeInHierarchy) StopCoroutines(mb);
			}
			if (only == null)
				foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == mb) c.done = true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Gather(go, tree);
				foreach (GameObject g in tree) g.destroyed = true;   // hidden from lookups
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) Kill(c);
				go.transform.Detach();
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c)
			{
				Kill(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Gather(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform t in go.transform.children) Gather(t.gameObject, tree);
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.enableSent) Send(mb, "OnDisable");
				mb.enableSent = false;
				if (mb.awoken) Send(mb, "OnDestroy");
				mb.awoken = false;
				StopCoroutines(mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
		}

		// Calls a message method found by name at any access level on the class and its bases.
		internal static object Send(object target, string message, params object[] args)
		{
			Type type = target.GetType();
			var key = (type, message, args.Length);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == message && mi.GetParameters().Length == args.Length) { m = mi; break; }
				methods[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			return null;
		}

		// An exception from a script's message, coroutine or invoke is logged and the frame goes on, as in Unity.
		internal static void Fail(Exception e)
		{
			Console.Out.WriteLine("Exception: " + e);
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isActiveAndEnabled) Send(mb, message, args);
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message?.ToString()); }
		/// <summary>
		/// Unlike Unity, which sends warnings and errors to its log with a log type, these go to
		/// standard output with a "Warning: " or "Error: " prefix in the text.
		/// </summary>
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Engine.Fail(exception); }
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				// Unlike Unity's per-application platform folder, the path comes from this
				// environment variable, or else from a folder under the system temp path, and the
				// folder is created on every read.
				string path = Environment.GetEnvironmentVariable("CONNECT4_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "connect4-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
			// Unlike Unity, nothing exits here: the flag only stops Engine.Run from starting
			// further frames, and Frame still runs if the host calls it.
			Engine.quitRequested = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, unlike Unity's, which reports the real window or display.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}
}
