// A stand-in for Unity's scene manager: the scene registered under that name is built at the start
// of the next frame, in place of the one loaded now.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
