// Stand-in for Unity's SceneManager: scenes are builders the host registered by name; loading one
// destroys the loaded objects and runs its builder at the end of the frame. Not Unity.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>isDone once the scene has loaded (at the end of the frame); null for an unknown name.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            return Engine.RequestLoad(sceneName, op) ? op : null;
        }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
