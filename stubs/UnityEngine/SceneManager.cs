// Stand-in for Unity's SceneManager, Scene and LoadSceneMode: named scenes without content; loading one drops the scene objects not kept by DontDestroyOnLoad.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        /// <summary>
        /// Single is the only member here; Unity's LoadSceneMode also has Additive, which keeps the
        /// scenes already loaded.
        /// </summary>
        Single = 0,
    }

    public struct Scene
    {
        private readonly string m_name;

        internal Scene(string name)
        {
            m_name = name;
        }

        public string name
        {
            get { return m_name; }
        }

        public bool isLoaded
        {
            get { return m_name != null && SceneManager.s_loaded.Contains(m_name); }
        }
    }

    public static class SceneManager
    {
        private sealed class PendingLoad
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        internal static readonly List<string> s_loaded = new List<string> { "" };
        private static string s_active = "";
        private static readonly List<PendingLoad> s_pending = new List<PendingLoad>();

        public static Scene GetActiveScene()
        {
            return new Scene(s_active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            s_active = scene.name;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(s_loaded.Contains(name) ? name : null);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Loads at once and takes any name, whereas Unity finishes LoadScene in the next frame
            // and refuses scenes not in the build settings.
            Load(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            PendingLoad load = new PendingLoad();
            load.Name = sceneName;
            load.Mode = mode;
            load.Operation = new AsyncOperation();
            s_pending.Add(load);
            return load.Operation;
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                GameObject.DestroyAllInScene(true);
                s_loaded.Clear();
                s_loaded.Add(sceneName);
                s_active = sceneName;
            }
            else if (!s_loaded.Contains(sceneName))
            {
                s_loaded.Add(sceneName);
            }
        }

        internal static void FinishPendingLoads()
        {
            foreach (PendingLoad load in s_pending.ToArray())
            {
                if (!load.Operation.allowSceneActivation)
                {
                    load.Operation.m_progress = 0.9f;
                    continue;
                }
                s_pending.Remove(load);
                Load(load.Name, load.Mode);
                load.Operation.Complete();
            }
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_loaded.Clear();
            s_loaded.Add("");
            s_active = "";
        }
    }
}
