// Stand-in for the Unity engine (GameObject): lets the game's code run here; not the real Unity engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>(4);
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_activeH = true;     // cached activeInHierarchy
        internal SceneData m_scene;         // meaningful on root objects
        internal string m_name;
        internal string m_tag = "Untagged";

        public GameObject(string name)
        {
            m_name = name ?? "";
            var t = new Transform();
            t.m_go = this;
            m_components.Add(t);
            m_transform = t;
            Engine.RegisterObject(this);
        }

        public Transform transform => m_transform;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeH && !m_destroyed;
        /// <summary>
        /// Any tag string is accepted here, whereas Unity throws when the tag is not defined in its
        /// tag manager.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }

        internal GameObject Root()
        {
            Transform t = m_transform;
            while ((object)t.m_parent != null) t = t.m_parent;
            return t.m_go;
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_transform;
            if (componentType == typeof(RectTransform))
            {
                if (m_transform is RectTransform) return m_transform;
                var rt = new RectTransform();
                rt.m_go = this;
                m_transform.ReplaceWith(rt);
                m_components[m_components.IndexOf(m_transform)] = rt;
                m_transform.m_destroyed = true;
                m_transform = rt;
                Engine.s_version++;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_go = this;
            m_components.Add(c);
            Engine.s_version++;
            if (m_activeH && Engine.s_suppress == 0) Engine.EnsureLifecycle(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (!c.m_destroyed && c is T t) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components) if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive, true);
            return list.Count > 0 ? list[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive, false);
            return list.ToArray();
        }
        static bool Collect<T>(GameObject g, List<T> list, bool includeInactive, bool firstOnly)
        {
            if (g.m_destroyed || (!includeInactive && !g.m_activeH)) return false;
            foreach (Component c in g.m_components)
                if (!c.m_destroyed && c is T t) { list.Add(t); if (firstOnly) return true; }
            foreach (Transform child in g.m_transform.m_children)
                if (Collect(child.m_go, list, includeInactive, firstOnly) && firstOnly) return true;
            return false;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => Engine.SendMessage(this, methodName, value, options);

        // Active objects only.
        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity treats a name containing slashes as a path down
            // the hierarchy, which this stub does not walk.
            foreach (GameObject g in Engine.LiveObjects()) if (g.m_activeH && g.m_name == name) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just yields null in this stub, unlike Unity, which throws.
            foreach (GameObject g in Engine.LiveObjects()) if (g.m_activeH && g.m_tag == tag) return g;
            return null;
        }
    }
}
