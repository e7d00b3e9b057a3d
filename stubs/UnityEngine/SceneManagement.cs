// Stand-in for the Unity engine: UnityEngine.SceneManagement (the scenes the host registers).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = EngineHost.activeScene };
    }
}
