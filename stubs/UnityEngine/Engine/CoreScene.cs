// Stand-in for the Unity engine's UnityEngine.SceneManagement (scenes by name and build index; a load takes effect at the end of the frame).
using System.Linq;
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name, int index) { this.name = name; buildIndex = index; }
        public string name { get; }
        public int buildIndex { get; }
        /// <summary>
        /// This stub builds the path from the name under one fixed folder; Unity gives the scene
        /// asset's real path.
        /// </summary>
        public string path => name == null ? null : "Assets/Scenes/" + name + ".unity";
        public static bool operator ==(Scene a, Scene b) => a.name == b.name && a.buildIndex == b.buildIndex;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
    }

    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(Engine.activeScene, Engine.activeIndex);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, -1, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(null, sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, -1, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName, -1, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoad(null, sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, -1, mode);

        internal static void ClearEvents() => sceneLoaded = null;
        internal static void RaiseLoaded(LoadSceneMode mode)
        {
            foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded?.GetInvocationList() ?? new System.Delegate[0])
                try { h(GetActiveScene(), mode); } catch (System.Exception e) { Engine.Report(e); }
        }
    }
}
