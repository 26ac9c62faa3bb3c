// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built by code the host registers, loaded at the end of the frame. Draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>Engine-side data of one loaded scene.</summary>
    internal sealed class SceneData
    {
        private static int s_NextHandle;

        internal readonly string m_Name;
        internal readonly int m_Handle;

        internal SceneData(string a_Name)
        {
            m_Name = a_Name;
            m_Handle = ++s_NextHandle;
        }
    }

    /// <summary>A handle to a loaded scene.</summary>
    public struct Scene
    {
        private readonly SceneData m_Data;

        internal Scene(SceneData a_Data)
        {
            m_Data = a_Data;
        }

        public string name
        {
            get { return m_Data != null ? m_Data.m_Name : null; }
        }

        public int handle
        {
            get { return m_Data != null ? m_Data.m_Handle : 0; }
        }

        public GameObject[] GetRootGameObjects()
        {
            // A default Scene with no data gives an empty array in this stub, unlike Unity, which
            // throws an ArgumentException for a scene that is not loaded.
            return m_Data == null ? new GameObject[0] : Engine.RootsOf(m_Data).ToArray();
        }

        public static bool operator ==(Scene a_Left, Scene a_Right)
        {
            return a_Left.m_Data == a_Right.m_Data;
        }

        public static bool operator !=(Scene a_Left, Scene a_Right)
        {
            return a_Left.m_Data != a_Right.m_Data;
        }

        public override bool Equals(object a_Other)
        {
            return a_Other is Scene && this == (Scene)a_Other;
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    /// <summary>
    /// Loads scenes from builders the host registers with Register(name, builder). Loads happen at the
    /// end of the current frame: Single destroys every root object not marked DontDestroyOnLoad first.
    /// </summary>
    public static class SceneManager
    {
        private sealed class PendingLoad
        {
            internal string m_Name;
            internal LoadSceneMode m_Mode;
            internal AsyncOperation m_Operation;
        }

        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        private static readonly List<SceneData> s_Loaded = new List<SceneData>();
        private static SceneData s_Active = new SceneData("Untitled");
        private static SceneData s_Loading;
        internal static readonly SceneData DontDestroyOnLoadScene = new SceneData("DontDestroyOnLoad");

        static SceneManager()
        {
            s_Loaded.Add(s_Active);
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>Host API: registers the code that builds the named scene's GameObjects.</summary>
        public static void Register(string a_Name, Action a_Builder)
        {
            s_Builders[a_Name] = a_Builder;
        }

        internal static SceneData SceneForNewObjects
        {
            get { return s_Loading ?? s_Active; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_Active);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // A name with no registered builder still gets an AsyncOperation here, which is
            // completed with the error logged when the queue is processed; Unity instead logs the
            // error and returns null from LoadSceneAsync.
            return Queue(sceneName, mode);
        }

        private static AsyncOperation Queue(string a_Name, LoadSceneMode a_Mode)
        {
            PendingLoad load = new PendingLoad();
            load.m_Name = a_Name;
            load.m_Mode = a_Mode;
            load.m_Operation = new AsyncOperation();
            s_Pending.Add(load);
            return load.m_Operation;
        }

        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                PendingLoad load = s_Pending[0];
                s_Pending.RemoveAt(0);
                Load(load);
            }
        }

        private static void Load(PendingLoad a_Load)
        {
            Action builder;
            if (a_Load.m_Name == null || !s_Builders.TryGetValue(a_Load.m_Name, out builder))
            {
                Debug.LogError("Scene '" + a_Load.m_Name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                a_Load.m_Operation.Complete();
                return;
            }
            if (a_Load.m_Mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_Loaded.ToArray())
                {
                    foreach (GameObject root in Engine.RootsOf(old))
                    {
                        Engine.DestroyNow(root);
                    }
                    UnityAction<Scene> unloaded = sceneUnloaded;
                    if (unloaded != null)
                    {
                        unloaded(new Scene(old));
                    }
                }
                s_Loaded.Clear();
            }
            SceneData scene = new SceneData(a_Load.m_Name);
            s_Loaded.Add(scene);
            if (a_Load.m_Mode == LoadSceneMode.Single)
            {
                s_Active = scene;
            }
            SceneData previousLoading = s_Loading;
            s_Loading = scene;
            try
            {
                builder();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Loading = previousLoading;
            }
            a_Load.m_Operation.Complete();
            UnityAction<Scene, LoadSceneMode> loaded = sceneLoaded;
            if (loaded != null)
            {
                loaded(new Scene(scene), a_Load.m_Mode);
            }
        }

        /// <summary>Forgets loaded scenes and pending loads (keeps the registered builders).</summary>
        internal static void ResetScenes()
        {
            s_Pending.Clear();
            s_Loaded.Clear();
            s_Active = new SceneData("Untitled");
            s_Loaded.Add(s_Active);
            s_Loading = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
