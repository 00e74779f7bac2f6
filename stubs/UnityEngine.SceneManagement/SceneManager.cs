// Stand-in for UnityEngine.SceneManagement (plain replacement of the Unity engine, see README).
// There are no scene files: a scene is a builder that the host registers by name and that creates the
// scene's objects in code. Loading (Single) destroys every object not kept with DontDestroyOnLoad, runs the
// builder, then raises sceneLoaded; loads happen at the end of the frame, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        internal Scene(int handle)
        {
            this.handle = handle;
        }

        internal int handle { get; }

        public string name => SceneManager.NameOf(handle);
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<int, string> loaded = new Dictionary<int, string>();
        private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        private static int nextHandle = 1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Host side: the builder creates the scene's objects, as loading a scene file would.
        public static void RegisterScene(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Runtime.ActiveSceneHandle);
        }

        internal static string NameOf(int handle)
        {
            return handle == Runtime.DontDestroyScene ? "DontDestroyOnLoad" : loaded.TryGetValue(handle, out string n) ? n : null;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = LoadSceneAsync(sceneName, mode);
            if (op != null)
            {
                op.progress = 0.9f;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation(sceneName, mode);
            pending.Add(op);
            return op;
        }

        internal static void ProcessLoads()
        {
            foreach (AsyncOperation op in pending.ToList())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = 0.9f;
                }
                else if (op.allowSceneActivation)
                {
                    pending.Remove(op);
                    Load(op.sceneName, op.mode);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        // Host side (and tests): load a scene right now.
        public static void LoadNow(string sceneName)
        {
            Load(sceneName, LoadSceneMode.Single);
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Runtime.AllObjects.Where(g => g.transform.parent == null && g.sceneHandle != Runtime.DontDestroyScene).ToList())
                {
                    Runtime.DestroyNow(go);
                }
                loaded.Clear();
            }
            int handle = nextHandle++;
            loaded[handle] = sceneName;
            Runtime.ActiveSceneHandle = handle;
            builders[sceneName]();
            sceneLoaded?.Invoke(new Scene(handle), mode);
        }

        internal static void ResetScenes()
        {
            builders.Clear();
            loaded.Clear();
            pending.Clear();
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation(string sceneName, SceneManagement.LoadSceneMode mode)
        {
            this.sceneName = sceneName;
            this.mode = mode;
        }

        internal string sceneName { get; }

        internal SceneManagement.LoadSceneMode mode { get; }

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}
