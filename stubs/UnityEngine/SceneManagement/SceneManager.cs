// Stand-in for UnityEngine.SceneManagement (not Unity itself): there are no scene files; a load records
// the scene's name, destroys what is not kept and raises sceneLoaded, where a host builds the scene.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene active;
		/// <summary>Raised after a scene was loaded, once its objects could be built.</summary>
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		/// <summary>Every scene the game asked for since the last reset, in order.</summary>
		public static System.Collections.Generic.List<string> Requests = new System.Collections.Generic.List<string>();

		internal static void Reset()
		{
			active = new Scene { name = "" };
			sceneLoaded = null;
			Requests.Clear();
		}

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { Request(sceneName).immediate = true; }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Request(sceneName); }

		static AsyncOperation Request(string sceneName)
		{
			Requests.Add(sceneName);
			var op = new AsyncOperation { sceneName = sceneName };
			EngineHost.RequestLoad(op);
			return op;
		}

		internal static void Activate(string sceneName)
		{
			active = new Scene { name = sceneName };
			if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
		}
	}
}
