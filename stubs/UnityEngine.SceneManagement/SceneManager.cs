// Stand-in for Unity's SceneManager: the host registers a builder per scene; LoadScene tears down the
// current scene at the end of the frame and runs the builder in its place.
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
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Scene active;

		/// <summary>Registers the code that builds a scene's objects, as Unity loads them from the scene file.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName)
		{
			if (sceneName == null || !scenes.ContainsKey(sceneName)) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.pendingScene = sceneName;
		}

		internal static void Build(string name)
		{
			active = new Scene { name = name };
			Debug.Log("Loaded scene " + name);
			Engine.Build(scenes[name]);
		}
	}
}
