// Stand-in for the Unity engine (SceneManager, Scene): lets the game's code run here; not the real Unity engine.
// A scene is a builder that the host registered under its name (no scene files).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        public string name;
        public bool loaded;
    }

    public struct Scene
    {
        internal readonly SceneData d;
        internal Scene(SceneData data) { d = data; }

        public string name => d?.name;
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject g in Engine.LiveObjects())
                if ((object)g.m_transform.m_parent == null && g.m_scene == d) list.Add(g);
            return list.ToArray();
        }
    }

    public static class SceneManager
    {
        sealed class Op
        {
            public string name;
            public LoadSceneMode mode;
            public bool sync, unload;
            public SceneData target;
        }

        static readonly List<KeyValuePair<string, Action>> s_builders = new List<KeyValuePair<string, Action>>();
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static readonly List<Op> s_ops = new List<Op>();
        static SceneData s_active, s_building, s_ddol;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static SceneData DontDestroyScene => s_ddol ??= new SceneData { name = "DontDestroyOnLoad", loaded = true };

        internal static void Register(string name, Action build)
        {
            int i = s_builders.FindIndex(kv => kv.Key == name);
            if (i >= 0) s_builders[i] = new KeyValuePair<string, Action>(name, build);
            else s_builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        // The scene new GameObjects go into: the one being built, else the active one (an untitled one at first).
        internal static SceneData TargetScene()
        {
            if (s_building != null) return s_building;
            if (s_active == null)
            {
                s_active = new SceneData { name = "", loaded = true };
                s_loaded.Add(s_active);
            }
            return s_active;
        }

        internal static void ResetState()
        {
            s_loaded.Clear(); s_ops.Clear();
            s_active = s_building = s_ddol = null;
            sceneLoaded = null;
        }

        public static Scene GetActiveScene() => new Scene(TargetSceneActive());
        static SceneData TargetSceneActive() { if (s_active == null) TargetScene(); return s_active; }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.d == null || !scene.d.loaded || !s_loaded.Contains(scene.d)) return false;
            s_active = scene.d;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in s_loaded) if (s.name == name) return new Scene(s);
            return default;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneName, mode, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneName, mode, false);

        static AsyncOperation Queue(string name, LoadSceneMode mode, bool sync)
        {
            if (s_builders.FindIndex(kv => kv.Key == name) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            s_ops.Add(new Op { name = name, mode = mode, sync = sync });
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            foreach (SceneData s in s_loaded) if (s.name == sceneName) return UnloadSceneAsync(new Scene(s));
            Debug.LogError("Scene to unload is invalid: " + sceneName);
            return null;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Any loaded scene may be unloaded here, even the last one, which Unity refuses to
            // unload.
            if (scene.d == null || !scene.d.loaded) { Debug.LogError("Scene to unload is invalid"); return null; }
            s_ops.Add(new Op { unload = true, target = scene.d });
            return new AsyncOperation();
        }

        // Called by the engine at the start of each frame: unloads finish, the loads are built (an async one ends the frame's loads).
        internal static void ProcessPending()
        {
            foreach (Op u in s_ops.FindAll(o => o.unload))
            {
                s_ops.Remove(u);
                Unload(u.target);
            }
            while (s_ops.Count > 0)
            {
                Op o = s_ops[0];
                s_ops.RemoveAt(0);
                Build(o.name, o.mode);
                if (!o.sync) return;
            }
        }

        static void Unload(SceneData s)
        {
            if (!s.loaded) return;
            foreach (GameObject g in new Scene(s).GetRootGameObjects()) Engine.DestroyNow(g);
            s.loaded = false;
            s_loaded.Remove(s);
            if (s_active == s) s_active = s_loaded.Count > 0 ? s_loaded[0] : null;
        }

        static void Build(string name, LoadSceneMode mode)
        {
            int index = s_builders.FindIndex(kv => kv.Key == name);
            if (mode == LoadSceneMode.Single)
                foreach (SceneData s in s_loaded.ToArray()) Unload(s);
            var data = new SceneData { name = name };
            s_loaded.Add(data);
            if (mode == LoadSceneMode.Single || s_active == null) s_active = data;
            SceneData prev = s_building;
            s_building = data;
            Engine.s_suppress++;
            try { s_builders[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                Engine.s_suppress--;
                s_building = prev;
            }
            data.loaded = true;
            Engine.ActivateAll();
            if (sceneLoaded != null)
                foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                {
                    try { h(new Scene(data), mode); } catch (Exception e) { Debug.LogException(e); }
                }
        }
    }
}
