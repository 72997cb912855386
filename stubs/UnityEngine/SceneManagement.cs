// Stand-in for UnityEngine.SceneManagement: scenes are empty; a Single load destroys every root object not kept.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int _handle;
        internal string _name;
        internal int _index;
        public string name => _name;
        /// <summary>
        /// The path here is always built from the name, whereas Unity reports where the scene asset
        /// actually lies in the project.
        /// </summary>
        public string path => "Assets/Scenes/" + _name + ".unity";
        public int buildIndex => _index;
        public int handle => _handle;
        public bool isLoaded => _handle != 0;
        public bool IsValid() => _handle != 0;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject g in World.Objects)
                if (!g._destroyed && g.transform._parent == null && SceneManager.SceneOf(g)._handle == _handle) roots.Add(g);
            return roots.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a._handle == b._handle;
        public static bool operator !=(Scene a, Scene b) => a._handle != b._handle;
        public override bool Equals(object o) => o is Scene s && s._handle == _handle;
        public override int GetHashCode() => _handle;
    }

    public static class SceneManager
    {
        class Load
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
        }

        static readonly List<Scene> _loaded = new List<Scene>();
        static readonly List<string> _names = new List<string>();
        static readonly List<Load> _queue = new List<Load>();
        static readonly Scene _kept = new Scene { _handle = -1, _name = "DontDestroyOnLoad", _index = -1 };
        static Scene _active = Make("Main");
        static int _nextHandle = 1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static Scene Make(string name)
        {
            int index = _names.IndexOf(name);
            if (index < 0)
            {
                _names.Add(name);
                index = _names.Count - 1;
            }
            var s = new Scene { _handle = _nextHandle++, _name = name, _index = index };
            _loaded.Add(s);
            return s;
        }

        internal static Scene SceneOf(GameObject go) => go.transform.root.gameObject._kept ? _kept : _active;

        internal static void Reset()
        {
            _queue.Clear();
            _loaded.Clear();
            _active = Make("Main");
        }

        public static int sceneCount => _loaded.Count;
        public static Scene GetActiveScene() => _active;
        public static Scene GetSceneAt(int index) => _loaded[index];
        public static Scene GetSceneByName(string name) => _loaded.Find(s => s._name == name);
        /// <summary>
        /// This stub always returns true and accepts any scene, whereas Unity returns false for a
        /// scene that is not loaded.
        /// </summary>
        public static bool SetActiveScene(Scene scene)
        {
            Scene old = _active;
            _active = scene;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        static string NameOf(int index) => index >= 0 && index < _names.Count ? _names[index] : "Scene" + index;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => _queue.Add(new Load { name = sceneName, mode = mode });
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(NameOf(sceneBuildIndex), mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            _queue.Add(new Load { name = sceneName, mode = mode, op = op });
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene s = GetSceneByName(sceneName);
            if (s.IsValid())
            {
                _loaded.Remove(s);
                sceneUnloaded?.Invoke(s);
            }
            var op = new AsyncOperation();
            // This stub unloads at once and hands back an operation that is already finished,
            // whereas Unity completes the unload over later frames.
            op.Finish();
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        // Called by the player loop at the start of a frame: the loads asked for before it happen now.
        internal static void RunLoads()
        {
            foreach (Load load in _queue.ToArray())
            {
                if (load.op != null && !load.op.allowSceneActivation) continue;
                _queue.Remove(load);
                if (load.mode == LoadSceneMode.Single)
                {
                    World.DestroyUnkept();
                    foreach (Scene old in _loaded.ToArray()) sceneUnloaded?.Invoke(old);
                    _loaded.Clear();
                }
                Scene scene = Make(load.name);
                if (load.mode == LoadSceneMode.Single)
                {
                    Scene old = _active;
                    _active = scene;
                    Time.LevelLoaded();
                    activeSceneChanged?.Invoke(old, scene);
                }
                load.op?.Finish();
                World.Safe(sceneLoaded, scene, load.mode);
            }
        }
    }
}
