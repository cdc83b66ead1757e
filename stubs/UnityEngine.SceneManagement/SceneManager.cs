// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode). Unity's scene files are not here:
// loading a scene in Single mode destroys the root objects not kept by DontDestroyOnLoad, sets the active scene name
// and raises PlayerLoop.SceneLoaded, where the host may build that scene's root objects, then sceneLoaded. Async loads take a few
// frames; progress stops at 0.9 while allowSceneActivation is false.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal string m_Name;

        public bool IsValid()
        {
            return m_Name != null && SceneManager.s_Loaded.Contains(m_Name);
        }
    }

    public class SceneManager
    {
        internal static readonly List<string> s_Loaded = new List<string>();
        internal static string s_Active;

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Switch(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return new AsyncOperation(3, () => Switch(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return new AsyncOperation(1, () => s_Loaded.Remove(sceneName));
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { m_Name = s_Loaded.Contains(name) ? name : null };
        }

        static void Switch(string sceneName, LoadSceneMode mode)
        {
            Debug.Write("Log", "SceneManager: load scene " + sceneName + " (" + mode + ")");
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in PlayerLoop.RootObjects())
                    if (!PlayerLoop.IsKept(go)) Object.Destroy(go);
                s_Loaded.Clear();
                s_Active = sceneName;
            }
            if (!s_Loaded.Contains(sceneName)) s_Loaded.Add(sceneName);
            PlayerLoop.RaiseSceneLoaded(sceneName);
            sceneLoaded?.Invoke(new Scene { m_Name = sceneName }, mode);
        }
    }
}
