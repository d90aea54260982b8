// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement), for the .NET build:
// scenes are not files, the host registers a builder per scene name; loads happen at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static List<string> names = new List<string>();
		static List<Action> builders = new List<Action>();
		static Scene active = new Scene { name = "" };
		static string pending;
		static bool loadedOnce;

		public static void RegisterScene(string name, Action build)
		{
			int i = names.IndexOf(name);
			if (i >= 0) builders[i] = build;
			else { names.Add(name); builders.Add(build); }
		}

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName)
		{
			if (names.IndexOf(sceneName) < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no builder was registered for it.");
			else pending = sceneName;
		}

		internal static void Forget()
		{
			active = new Scene { name = "" };
			pending = null;
			loadedOnce = false;
		}

		// Destroys the roots not kept by DontDestroyOnLoad, builds the scene, wakes it, sends OnLevelWasLoaded.
		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
			int index = names.IndexOf(name);
			Engine.suspend++;
			try { builders[index](); }
			catch (Exception e) { Engine.Fail(e); }
			finally { Engine.suspend--; }
			active = new Scene { name = name };
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) Engine.Sync(go);
			if (loadedOnce) Engine.SendToAll("OnLevelWasLoaded", index);
			loadedOnce = true;
		}
	}
}
