// Stand-in for the engine's UnityEngine.SceneManagement: a scene asked for is recorded and loaded at
// the end of the frame. A single load replaces the scene's objects; an additive one keeps them, and
// UnloadScene destroys the objects that the named scene's load made.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Engine.RequestScene(sceneName, mode == LoadSceneMode.Additive);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return Engine.RequestScene(sceneName, mode == LoadSceneMode.Additive);
		}

		public static bool UnloadScene(string sceneName)
		{
			return Engine.UnloadScene(sceneName);
		}
	}
}
