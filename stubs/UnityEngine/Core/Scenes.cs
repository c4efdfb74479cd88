// Stand-in for UnityEngine.SceneManagement: scenes whose content is built by code registered under the scene's name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action m_work;
        public bool isDone { get; internal set; }
        internal void Complete()
        {
            m_work?.Invoke();
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        static int s_nextHandle;
        internal readonly int handle = ++s_nextHandle;
        internal string name;
        internal int buildIndex;
        internal bool loaded, building;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public partial struct Scene
    {
        internal readonly SceneData m_data;
        internal Scene(SceneData data) { m_data = data; }
        public string name => m_data?.name;
        public int buildIndex => m_data?.buildIndex ?? -1;
        public bool IsValid() => m_data != null;
        public bool isLoaded => m_data != null && m_data.loaded;
        public GameObject[] GetRootGameObjects() => m_data == null ? new GameObject[0] : m_data.roots.ToArray();
        public static bool operator ==(Scene a, Scene b) => a.m_data == b.m_data;
        public static bool operator !=(Scene a, Scene b) => a.m_data != b.m_data;
        public override bool Equals(object o) => o is Scene s && s.m_data == m_data;
        public override int GetHashCode() => m_data?.handle ?? 0;
    }

    public static class SceneManager
    {
        internal static SceneData s_active, s_building, s_dontDestroy;
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static readonly Dictionary<string, (int index, Action build)> s_registry = new Dictionary<string, (int, Action)>();
        static readonly List<AsyncOperation> s_ops = new List<AsyncOperation>();
        static readonly List<Action> s_deferred = new List<Action>();
        static int s_loadDepth;

        static SceneManager() { Reset(); }

        public static event Action<Scene, Scene> activeSceneChanged;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The game's start registers the code that builds each scene's content (its objects, linked as the scene links them).
        public static void RegisterScene(string name, int buildIndex, Action build) => s_registry[name] = (buildIndex, build);

        internal static SceneData DontDestroyScene => s_dontDestroy ??= new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
        internal static IEnumerable<SceneData> LoadedScenesWithDontDestroy()
        {
            foreach (var s in s_loaded.ToArray()) yield return s;
            if (s_dontDestroy != null) yield return s_dontDestroy;
        }

        public static Scene GetActiveScene() => new Scene(s_active);
        public static Scene GetSceneByName(string name) => new Scene(s_loaded.Find(s => s.name == name));

        /// <summary>
        /// A child object, a null object or an invalid scene is ignored without a word here,
        /// whereas Unity reports an error for a non-root object or an invalid scene.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || scene.m_data == null || go.transform.parent != null) return;
            Engine.MoveRoot(go, scene.m_data);
        }

        static string NameOf(int buildIndex)
        {
            foreach (var kv in s_registry) if (kv.Value.index == buildIndex) return kv.Key;
            return null;
        }

        // Inside a frame the load happens at the end of the frame (as Unity loads on the next frame); outside it happens now.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (EngineLoop.s_inFrame || s_loadDepth > 0) s_deferred.Add(() => LoadNow(sceneName, mode));
            else LoadNow(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(() => LoadNow(sceneName, mode));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex) ?? "#" + sceneBuildIndex, mode);
        /// <summary>
        /// Any loaded scene can be unloaded here, even the last one, which leaves no active scene;
        /// Unity refuses to unload the last loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Queue(() => UnloadNow(scene.m_data));

        static AsyncOperation Queue(Action work)
        {
            var op = new AsyncOperation { m_work = work };
            s_ops.Add(op);
            return op;
        }

        internal static void ProcessAsync()
        {
            var ops = s_ops.ToArray();
            s_ops.Clear();
            foreach (var op in ops) op.Complete();
        }

        internal static void ProcessDeferred()
        {
            while (s_deferred.Count > 0)
            {
                var list = s_deferred.ToArray();
                s_deferred.Clear();
                foreach (var a in list) a();
            }
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (name == null || !s_registry.TryGetValue(name, out var reg))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_loaded.ToArray()) UnloadNow(s);
            s_loadDepth++;
            try { Build(name, reg.index, reg.build, mode); }
            finally { s_loadDepth--; }
            if (s_loadDepth == 0 && !EngineLoop.s_inFrame) ProcessDeferred();
        }

        static void Build(string name, int buildIndex, Action build, LoadSceneMode mode)
        {
            var data = new SceneData { name = name, buildIndex = buildIndex, loaded = true, building = true };
            s_loaded.Add(data);
            var old = s_active;
            if (mode == LoadSceneMode.Single || s_active == null) s_active = data;
            var outer = s_building;
            s_building = data;
            try { build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_building = outer; data.building = false; }
            foreach (var g in data.roots.ToArray()) Engine.RefreshTree(g);
            if (old != s_active) activeSceneChanged?.Invoke(new Scene(old), new Scene(s_active));
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        static void UnloadNow(SceneData s)
        {
            if (s == null || !s.loaded) return;
            foreach (var g in s.roots.ToArray()) Engine.DestroyNow(g);
            s.loaded = false;
            s_loaded.Remove(s);
            if (s_active == s) s_active = s_loaded.Count > 0 ? s_loaded[0] : null;
        }

        internal static void Reset()
        {
            s_loaded.Clear(); s_registry.Clear(); s_ops.Clear(); s_deferred.Clear(); s_loadDepth = 0;
            s_dontDestroy = null; s_building = null;
            activeSceneChanged = null; sceneLoaded = null;
            s_active = new SceneData { name = "Untitled", buildIndex = -1, loaded = true };
            s_loaded.Add(s_active);
        }
    }
}
