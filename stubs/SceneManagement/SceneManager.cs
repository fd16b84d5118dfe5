// Stand-in for the engine's scene management (UnityEngine.SceneManagement): loading a scene destroys
// the current scene's objects, except those kept across loads, and asks the host to build it.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => PlayerLoop.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.ActiveScene };
    }
}
