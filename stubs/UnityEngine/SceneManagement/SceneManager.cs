// Stand-in for the Unity engine's scene loading: it keeps the active scene's name; building the
// scene is the host's part.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            active.name = sceneName;
            Debug.Log("Loading scene " + sceneName);
        }
    }
}
