// Stand-in for the engine's UnityEngine.SceneManagement: a scene asked for is recorded and loaded at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName);
		}
	}
}
