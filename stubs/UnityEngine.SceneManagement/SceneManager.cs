// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement). Scenes are not
// written here: a loaded scene is an empty, named container that new objects join while it is the
// active one; unloading it destroys its objects (those kept with DontDestroyOnLoad stay).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        /// <summary>Null for a scene that is not loaded, as is its path.</summary>
        public string name { get; }
        public string path => name == null ? null : "Assets/Scenes/" + name + ".unity";
        public int buildIndex => Host.BuildScenes.IndexOf(name);
        public bool isLoaded => name != null && SceneManager.s_Loaded.Contains(name);
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        internal static readonly List<string> s_Loaded = new List<string> { "" };
        internal static string s_Active = "";

        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount => s_Loaded.Count;

        public static Scene GetSceneAt(int index) => new Scene(s_Loaded[index]);
        public static Scene GetActiveScene() => new Scene(s_Active);
        public static Scene GetSceneByName(string name) => s_Loaded.Contains(name) ? new Scene(name) : default;

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            s_Active = scene.name;
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var loaded in s_Loaded.ToList()) Unload(loaded);
                s_Active = sceneName;
            }
            if (!s_Loaded.Contains(sceneName)) s_Loaded.Add(sceneName);
            sceneLoaded?.Invoke(new Scene(sceneName), mode);
        }

        /// <summary>The scene is loaded by the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            new AsyncOperation(() => LoadScene(sceneName, mode));

        public static AsyncOperation UnloadSceneAsync(Scene scene) => new AsyncOperation(() => Unload(scene.name));

        private static void Unload(string sceneName)
        {
            foreach (var go in Host.SceneObjects().Where(g => g.m_Scene == sceneName && g.transform.parent == null && !g.m_DontDestroyOnLoad))
                Host.DestroyNow(go);
            s_Loaded.Remove(sceneName);
            if (s_Active == sceneName) s_Active = s_Loaded.FirstOrDefault() ?? "";
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Loaded.Add("");
            s_Active = "";
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Work the engine finishes on the next frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation(System.Action work)
        {
            System.Action run = null;
            run = () =>
            {
                Host.OnFrame -= run;
                work();
                isDone = true;
            };
            Host.OnFrame += run;
        }

        public bool isDone { get; private set; }
    }
}
