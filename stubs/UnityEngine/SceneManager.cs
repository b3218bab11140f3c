// Stand-in for UnityEngine.SceneManagement: loading a scene by name destroys the objects of the
// scene before (all but those kept by DontDestroyOnLoad); the host then builds the new scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in UnityHost.roots.ToArray())
                if (!UnityHost.kept.Contains(root))
                    Object.Destroy(root);
            UnityHost.levelLoadTime = UnityHost.now;
            activeScene = new Scene { name = sceneName };
        }
    }
}
