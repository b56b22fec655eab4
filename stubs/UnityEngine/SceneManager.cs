// Stand-in for UnityEngine.SceneManagement: scenes are not files here. LoadScene swaps the scene at
// the start of the next frame: the objects that DontDestroyOnLoad does not keep are destroyed, the
// active scene takes the new name, and sceneLoaded is raised so that the start lays out the new
// scene's objects before their Start.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int id;

		public string name { get; internal set; }

		public GameObject[] GetRootGameObjects() { return EngineLoop.Roots(id).ToArray(); }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) { EngineLoop.pendingScene = sceneName; }

		public static Scene GetActiveScene() { return new Scene { id = EngineLoop.sceneId, name = EngineLoop.sceneName }; }

		internal static void RaiseLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }

		internal static void ClearHandlers() { sceneLoaded = null; }
	}
}
