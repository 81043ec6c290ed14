// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers (Engine.RegisterScene);
// loading replaces every object that is not DontDestroyOnLoad.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        // Happens at the end of the current frame, or at once when called outside a frame.
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }

        // Progress climbs to 0.9 over three frames, waits there while allowSceneActivation is false, then the scene
        // loads at the end of a frame and the operation is done.
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoadAsync(sceneName); }

        internal static void RaiseUnloaded(Scene scene)
        {
            if (sceneUnloaded == null) return;
            foreach (UnityAction<Scene> h in sceneUnloaded.GetInvocationList())
            {
                try { h(scene); } catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
            {
                try { h(scene, mode); } catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
