// Stand-in for the Unity engine (UnityEngine.SceneManagement: scenes switch at the end of the frame through Engine's builders): headless, plain.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static void LoadSceneAsync(string sceneName) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
        internal static void Loaded(string name) { sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single); }
    }
}
