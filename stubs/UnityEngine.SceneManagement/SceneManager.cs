// Stand-in for Unity's SceneManager: the host registers a builder per scene; LoadScene tears down the
// current scene at the end of the frame and runs the builder in its place.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name != null; } }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static Scene active;

		/// <summary>Registers the code that builds a scene's objects, as Unity loads them from the scene file.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static Scene GetActiveScene() { return active; }

		public static int sceneCountInBuildSettings { get { return scenes.Count; } }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (scenes.FindIndex(s => s.Key == sceneName) < 0) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.pendingScene = sceneName;
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex >= 0 && sceneBuildIndex < scenes.Count) LoadScene(scenes[sceneBuildIndex].Key);
			else Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
		}

		internal static void Build(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			active = new Scene { name = name, buildIndex = index };
			Debug.Log("Loaded scene " + name);
			Engine.Build(scenes[index].Value);
		}
	}
}
