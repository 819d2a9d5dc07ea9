// Stand-in for the Unity engine (the host side: frame loop, lifecycle by method name, Invoke, coroutines): lets the game's code run here; not the real Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs this stub's Unity-like player loop. The host calls Frame, which advances Time by a
    /// fixed step and loads pending scenes. It then runs queued Starts, fixed steps, Update,
    /// Invoke, coroutines, LateUpdate and OnGUI, then end-of-frame coroutines and due destroys, and
    /// compacts its lists. Script messages are found by name through reflection and cached per
    /// type. Components join the per-frame lists when enabled and leave them at Compact after being
    /// disabled.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s of game time, whereas Unity measures the real time that
        /// has elapsed and clamps it with maximumDeltaTime.
        /// </summary>
        const double FrameSeconds = 1.0 / 60.0;
        const double Eps = 1e-6;
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static event Action<float> FixedStepped;
        internal static event Action FrameEnded;

        internal static int s_suppress;          // > 0: Awake/OnEnable deferred (scene build, Instantiate copy)
        static bool s_inFrame;
        static double s_fixedAcc;
        internal static bool s_inFixed;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static bool s_objectsDirty;
        static readonly List<Component> s_pendingStart = new List<Component>();
        static readonly List<Component> s_updates = new List<Component>(), s_fixed = new List<Component>(),
            s_late = new List<Component>(), s_gui = new List<Component>();
        static bool s_listsDirty;
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();

        sealed class InvokeEntry { public MonoBehaviour owner; public string name; public MethodInfo method; public double due, rate; public bool dead; }

        // ---------- host API ----------

        public static void Frame()
        {
            if (s_inFrame) throw new InvalidOperationException("Engine.Frame() called from inside a frame.");
            s_inFrame = true;
            try
            {
                // Destroys asked for between frames (a host's click) end before this frame, as
                // Unity ends them with the frame whose Update made the click.
                RunDestroys();
                Time.s_frameCount++;
                Time.s_unscaledDelta = FrameSeconds;
                Time.s_unscaledTime += FrameSeconds;
                Time.s_delta = FrameSeconds * Time.s_timeScale;
                Time.s_time += Time.s_delta;

                SceneManager.ProcessPending();
                RunStarts();
                double fixedStep = Time.fixedDeltaTime;
                s_fixedAcc += Time.s_delta;
                // There is no cap on how many fixed steps one frame catches up on, whereas Unity
                // limits this through Time.maximumDeltaTime.
                while (fixedStep > 0 && s_fixedAcc + Eps >= fixedStep)
                {
                    s_fixedAcc -= fixedStep;
                    s_inFixed = true;
                    try
                    {
                        RunList(s_fixed, 1);
                        try { FixedStepped?.Invoke((float)fixedStep); } catch (Exception e) { Debug.LogException(e); }
                    }
                    finally { s_inFixed = false; }
                }
                RunList(s_updates, 0);
                RunInvokes();
                RunCoroutines(false);
                RunList(s_late, 2);
                // OnGUI runs once per frame here, whereas Unity calls it once for each GUI event,
                // such as layout and repaint, so often several times per frame.
                RunList(s_gui, 3);
                RunCoroutines(true);
                RunDestroys();
                Compact();
                try { FrameEnded?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            }
            finally { s_inFrame = false; }
        }

        // The application is in the background: real time passes and no frame runs.
        public static void Sleep(float seconds) => Time.s_slept += seconds;
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Step(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameSeconds - 1e-4));

        public static void Reset()
        {
            if (s_inFrame) throw new InvalidOperationException("Engine.Reset() called from inside a frame.");
            for (int pass = 0; pass < 5; pass++)
            {
                var roots = new List<GameObject>();
                foreach (GameObject g in s_objects) if (!g.m_destroyed && (object)g.m_transform.m_parent == null) roots.Add(g);
                if (roots.Count == 0) break;
                foreach (GameObject g in roots) DestroyNow(g);
            }
            foreach (GameObject g in s_objects) { g.m_destroyed = true; foreach (Component c in g.m_components) c.m_destroyed = true; }
            s_objects.Clear(); s_pendingStart.Clear(); s_updates.Clear(); s_fixed.Clear(); s_late.Clear(); s_gui.Clear();
            s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear();
            s_suppress = 0; s_fixedAcc = 0; s_version++;
            Time.s_frameCount = 0; Time.s_time = Time.s_unscaledTime = Time.s_delta = Time.s_unscaledDelta = Time.s_slept = 0;
            Time.s_timeScale = 1; Time.fixedDeltaTime = 0.02f;
            SceneManager.ResetState();
            Resources.ResetState();
        }

        public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);
        public static void RegisterAsset(string path, Object asset) => Resources.s_registered[path] = asset;

        public static void SendApplicationPause(bool paused) => Broadcast(s => s.pause, new object[] { paused });
        public static void SendApplicationFocus(bool focus) => Broadcast(s => s.focus, new object[] { focus });
        public static void Quit() => Broadcast(s => s.quit, null);

        static void Broadcast(Func<ScriptInfo, MethodInfo> pick, object[] arg)
        {
            foreach (GameObject g in s_objects.ToArray())
            {
                if (g.m_destroyed || !g.m_activeH) continue;
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c.m_destroyed || !c.m_awoken) continue;
                    MethodInfo mi = pick(ScriptInfo.Of(c.GetType()));
                    if (mi != null) Call(c, mi, mi.GetParameters().Length == 0 ? null : arg);
                }
            }
        }

        // ---------- objects ----------

        internal static void RegisterObject(GameObject g)
        {
            g.m_scene = SceneManager.TargetScene();
            s_objects.Add(g);
            s_version++;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < s_objects.Count; i++) if (!s_objects[i].m_destroyed) yield return s_objects[i];
        }

        // Live objects on active GameObjects, by type; cached until the object structure changes.
        internal static int s_version;
        static readonly Dictionary<Type, KeyValuePair<int, Object[]>> s_found = new Dictionary<Type, KeyValuePair<int, Object[]>>();

        internal static Object[] FindLive(Type type)
        {
            if (s_found.TryGetValue(type, out var hit) && hit.Key == s_version) return hit.Value;
            var list = new List<Object>();
            // Asking for Object yields only GameObjects here, whereas Unity's FindObjectsOfType
            // for Object also returns the components of active objects.
            bool wantGo = type == typeof(GameObject) || type == typeof(Object);
            for (int i = 0; i < s_objects.Count; i++)
            {
                GameObject g = s_objects[i];
                if (g.m_destroyed || !g.m_activeH) continue;
                if (wantGo) { list.Add(g); continue; }
                for (int j = 0; j < g.m_components.Count; j++)
                {
                    Component c = g.m_components[j];
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            Object[] arr = list.ToArray();
            s_found[type] = new KeyValuePair<int, Object[]>(s_version, arr);
            return arr;
        }

        // ---------- lifecycle ----------

        internal sealed class ScriptInfo
        {
            static readonly Dictionary<Type, ScriptInfo> s_cache = new Dictionary<Type, ScriptInfo>();
            public MethodInfo awake, onEnable, start, update, fixedUpdate, lateUpdate, onGUI, onDisable, onDestroy, pause, focus, quit;
            public bool perFrame;

            public static ScriptInfo Of(Type t)
            {
                if (s_cache.TryGetValue(t, out ScriptInfo si)) return si;
                si = new ScriptInfo();
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    si.awake = Find(t, "Awake", 0); si.onEnable = Find(t, "OnEnable", 0); si.start = Find(t, "Start", 0);
                    si.update = Find(t, "Update", 0); si.fixedUpdate = Find(t, "FixedUpdate", 0); si.lateUpdate = Find(t, "LateUpdate", 0);
                    si.onGUI = Find(t, "OnGUI", 0); si.onDisable = Find(t, "OnDisable", 0); si.onDestroy = Find(t, "OnDestroy", 0);
                    si.pause = Find(t, "OnApplicationPause", 1) ?? Find(t, "OnApplicationPause", 0);
                    si.focus = Find(t, "OnApplicationFocus", 1) ?? Find(t, "OnApplicationFocus", 0);
                    si.quit = Find(t, "OnApplicationQuit", 0);
                }
                si.perFrame = si.update != null || si.fixedUpdate != null || si.lateUpdate != null || si.onGUI != null;
                return s_cache[t] = si;
            }

            // The most derived declaration wins, private ones too.
            static MethodInfo Find(Type t, string name, int nparams)
            {
                for (Type k = t; k != null && k != typeof(Component) && k != typeof(Object); k = k.BaseType)
                    foreach (MethodInfo m in k.GetMethods(AllInstance))
                        if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length == nparams) return m;
                return null;
            }
        }

        static object Call(Component c, MethodInfo mi, object[] args)
        {
            if (mi == null) return null;
            try { return mi.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // Awake (once) and OnEnable for every component of an active object that has not had them yet.
        internal static void EnsureLifecycle(GameObject g)
        {
            List<Component> comps = g.m_components;
            for (int i = 0; i < comps.Count; i++)
            {
                if (g.m_destroyed || !g.m_activeH) return;
                Component c = comps[i];
                if (c.m_destroyed || c is Transform) continue;
                if (!c.m_awoken)
                {
                    c.m_awoken = true;
                    Call(c, ScriptInfo.Of(c.GetType()).awake, null);
                    if (g.m_destroyed || !g.m_activeH) return;
                }
                if (!c.m_live && !c.m_destroyed && c.LifeEnabled) EnableComponent(c);
            }
        }

        internal static void EnableComponent(Component c)
        {
            if (c.m_live || c.m_destroyed) return;
            c.m_live = true;
            ScriptInfo si = ScriptInfo.Of(c.GetType());
            Call(c, si.onEnable, null);
            if (!c.m_live) return;
            if (!c.m_started && !c.m_startQueued && si.start != null) { c.m_startQueued = true; s_pendingStart.Add(c); }
            if (!c.m_started && si.start == null) c.m_started = true;
            if (si.perFrame && !c.m_listed)
            {
                c.m_listed = true;
                if (si.update != null) { c.m_update ??= Bind(c, si.update); s_updates.Add(c); }
                if (si.fixedUpdate != null) { c.m_fixedUpdate ??= Bind(c, si.fixedUpdate); s_fixed.Add(c); }
                if (si.lateUpdate != null) { c.m_lateUpdate ??= Bind(c, si.lateUpdate); s_late.Add(c); }
                if (si.onGUI != null) { c.m_onGUI ??= Bind(c, si.onGUI); s_gui.Add(c); }
            }
        }

        static Action Bind(Component c, MethodInfo mi)
        {
            if (mi.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), c, mi);
            return () => mi.Invoke(c, null);
        }

        internal static void DisableComponent(Component c)
        {
            if (!c.m_live) return;
            c.m_live = false;
            s_listsDirty = true;
            Call(c, ScriptInfo.Of(c.GetType()).onDisable, null);
        }

        internal static void RecomputeActive(GameObject g)
        {
            Transform p = g.m_transform.m_parent;
            g.m_activeH = g.m_activeSelf && ((object)p == null || p.m_go.m_activeH);
            s_version++;
            foreach (Transform c in g.m_transform.m_children) RecomputeActive(c.m_go);
        }

        // Recomputes activeInHierarchy below g after SetActive/SetParent, calling OnEnable/OnDisable.
        // The whole tree is marked active before its Awake/OnEnable run, so a parent's Awake finds
        // its active children.
        internal static void RefreshActive(GameObject g)
        {
            if (MarkActive(g) && g.m_activeH) ActivateTree(g);
        }

        static bool MarkActive(GameObject g)
        {
            if (g.m_destroyed) return false;
            Transform p = g.m_transform.m_parent;
            bool now = g.m_activeSelf && ((object)p == null || p.m_go.m_activeH);
            if (now == g.m_activeH) return false;
            g.m_activeH = now;
            s_version++;
            if (!now)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    DisableComponent(c);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
            foreach (Transform c in g.m_transform.m_children.ToArray()) MarkActive(c.m_go);
            return true;
        }

        internal static void ActivateTree(GameObject g)
        {
            if (s_suppress > 0 || g.m_destroyed || !g.m_activeH) return;
            EnsureLifecycle(g);
            foreach (Transform c in g.m_transform.m_children.ToArray()) ActivateTree(c.m_go);
        }

        // After a scene build: Awake/OnEnable everything active that has not had them (in creation order).
        internal static void ActivateAll()
        {
            if (s_suppress > 0) return;
            for (int i = 0; i < s_objects.Count; i++)
            {
                GameObject g = s_objects[i];
                if (!g.m_destroyed && g.m_activeH) EnsureLifecycle(g);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && s_pendingStart.Count > 0; pass++)
            {
                Component[] batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (Component c in batch)
                {
                    c.m_startQueued = false;
                    if (c.m_destroyed || c.m_started || !c.m_live) continue;
                    c.m_started = true;
                    object r = Call(c, ScriptInfo.Of(c.GetType()).start, null);
                    if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
                }
            }
        }

        static void RunList(List<Component> list, int which)
        {
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = list[i];
                if (!c.m_live || !c.m_started) continue;
                Action a = which == 0 ? c.m_update : which == 1 ? c.m_fixedUpdate : which == 2 ? c.m_lateUpdate : c.m_onGUI;
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void Compact()
        {
            if (s_listsDirty)
            {
                s_listsDirty = false;
                Predicate<Component> gone = c => { if (c.m_live) return false; c.m_listed = false; return true; };
                s_updates.RemoveAll(gone); s_fixed.RemoveAll(gone); s_late.RemoveAll(gone); s_gui.RemoveAll(gone);
            }
            if (s_objectsDirty) { s_objectsDirty = false; s_objects.RemoveAll(g => g.m_destroyed); }
            s_coroutines.RemoveAll(c => c.m_done);
            s_invokes.RemoveAll(e => e.dead);
        }

        // ---------- destroy ----------

        internal static void QueueDestroy(Object o, float t) => s_destroyQueue.Add(new KeyValuePair<Object, double>(o, t > 0 ? Time.s_time + t : double.MinValue));

        static void RunDestroys()
        {
            for (int pass = 0; pass < 10 && s_destroyQueue.Count > 0; pass++)
            {
                var due = new List<Object>();
                s_destroyQueue.RemoveAll(kv =>
                {
                    if (kv.Value > Time.s_time + Eps) return false;
                    due.Add(kv.Key);
                    return true;
                });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.m_destroyed) return;
            s_version++;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Collect(g, all);
                foreach (GameObject x in all)
                    foreach (Component c in x.m_components.ToArray())
                    {
                        DisableComponent(c);
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                foreach (GameObject x in all)
                    foreach (Component c in x.m_components.ToArray())
                        if (c.m_awoken && !c.m_destroyed) Call(c, ScriptInfo.Of(c.GetType()).onDestroy, null);
                if (g.m_destroyed) return;
                Transform t = g.m_transform;
                if ((object)t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
                foreach (GameObject x in all)
                {
                    x.m_destroyed = true;
                    x.m_activeH = false;
                    foreach (Component c in x.m_components) { c.m_destroyed = true; c.m_live = false; }
                }
                s_objectsDirty = true;
                s_listsDirty = true;
            }
            else if (o is Transform)
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (o is Component c)
            {
                DisableComponent(c);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.m_awoken) Call(c, ScriptInfo.Of(c.GetType()).onDestroy, null);
                c.m_go.m_components.Remove(c);
                c.m_destroyed = true;
                s_version++;
                s_listsDirty = true;
            }
            else o.m_destroyed = true;
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform c in g.m_transform.m_children) Collect(c.m_go, all);
        }

        // ---------- SendMessage / methods by name ----------

        static readonly Dictionary<(Type, string), MethodInfo[]> s_named = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Named(Type t, string name)
        {
            if (s_named.TryGetValue((t, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            var seen = new HashSet<int>();
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Object); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(AllInstance))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && n <= 1 && !m.ContainsGenericParameters && seen.Add(n)) list.Add(m);
                }
            return s_named[(t, name)] = list.ToArray();
        }

        // A method taking no argument, or one taking the given value.
        internal static MethodInfo FindMethod(Type t, string name, object value)
        {
            MethodInfo noArgs = null;
            foreach (MethodInfo m in Named(t, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) noArgs = m;
                else if (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : !ps[0].ParameterType.IsValueType) return m;
            }
            return noArgs;
        }

        internal static void SendMessage(GameObject g, string method, object value, SendMessageOptions options)
        {
            bool received = false;
            if (g != null && g.activeInHierarchy)
                foreach (Component c in g.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                    MethodInfo mi = FindMethod(c.GetType(), method, value);
                    if (mi == null) continue;
                    received = true;
                    Call(c, mi, mi.GetParameters().Length == 0 ? null : new[] { value });
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // ---------- Invoke ----------

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            MethodInfo mi = null;
            foreach (MethodInfo m in Named(mb.GetType(), name)) if (m.GetParameters().Length == 0) mi = m;
            if (mi == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
            s_invokes.Add(new InvokeEntry { owner = mb, name = name, method = mi, due = Time.s_time + Math.Max(0f, time), rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_invokes) if (e.owner == (object)mb && (name == null || e.name == name)) e.dead = true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.dead) continue;
                if (e.owner.m_destroyed) { e.dead = true; continue; }
                if (e.due > Time.s_time + Eps) continue;
                if (e.rate < 0) e.dead = true;
                else e.due += Math.Max(e.rate, 1e-4);
                Call(e.owner, e.method, null);
            }
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_destroyed || !owner.m_go.m_activeH)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_routine = routine, m_method = method };
            (owner.m_coroutines ??= new List<Coroutine>()).Add(co);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co.m_done) return;
            co.m_done = true;
            co.m_owner.m_coroutines?.Remove(co);
        }

        // Runs the routine up to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                object cur;
                try
                {
                    if (!co.m_routine.MoveNext()) { StopCoroutine(co); return; }
                    cur = co.m_routine.Current;
                }
                catch (Exception e) { Debug.LogException(e); StopCoroutine(co); return; }
                co.m_wait = cur;
                co.m_frame = Time.s_frameCount;
                co.m_child = null;
                switch (cur)
                {
                    case WaitForSeconds w: co.m_kind = Coroutine.Kind.Seconds; co.m_until = Time.s_time + w.m_seconds; return;
                    case WaitForEndOfFrame _: co.m_kind = Coroutine.Kind.EndOfFrame; return;
                    case Coroutine c:
                        if (c.m_done) continue;
                        co.m_kind = Coroutine.Kind.Child; co.m_child = c; return;
                    case CustomYieldInstruction _: co.m_kind = Coroutine.Kind.Custom; return;
                    // Any other yielded value, null included, resumes one frame later, whereas
                    // Unity gives types such as WaitForFixedUpdate and AsyncOperation waits of
                    // their own.
                    default: co.m_kind = Coroutine.Kind.Frame; return;
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            bool later = Time.s_frameCount > co.m_frame;
            switch (co.m_kind)
            {
                case Coroutine.Kind.Frame: return later;
                case Coroutine.Kind.Seconds: return later && Time.s_time + Eps >= co.m_until;
                case Coroutine.Kind.Child: return co.m_child.m_done;
                case Coroutine.Kind.Custom: return later && !((CustomYieldInstruction)co.m_wait).keepWaiting;
                default: return false;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.m_go.m_activeH) { StopCoroutine(co); continue; }
                bool resume;
                if (endOfFrame) resume = co.m_kind == Coroutine.Kind.EndOfFrame;
                else if (co.m_kind == Coroutine.Kind.EndOfFrame) resume = false;
                else
                {
                    try { resume = Ready(co); }
                    catch (Exception e) { Debug.LogException(e); StopCoroutine(co); continue; }
                }
                if (resume) Advance(co);
            }
            if (endOfFrame) return;
            // A parent whose child routine finished in this pass goes on in the same frame.
            foreach (Coroutine co in s_coroutines.ToArray())
                if (!co.m_done && co.m_kind == Coroutine.Kind.Child && co.m_child.m_done && co.m_frame < Time.s_frameCount) Advance(co);
        }
    }
}
