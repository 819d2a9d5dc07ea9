// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): lets the game's code run here; not the real Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Component, Behaviour and MonoBehaviour keep lifecycle flags and a GameObject link; lookups
    /// go to that GameObject, while enabling, coroutines and Invoke go to Engine. CompareTag here
    /// is a plain string comparison, so a tag that is not defined gives false, whereas Unity
    /// reports an error for it.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_go;
        // Lifecycle state kept by the engine.
        internal bool m_awoken, m_live, m_started, m_startQueued, m_listed;
        internal Action m_update, m_fixedUpdate, m_lateUpdate, m_onGUI;

        internal virtual bool LifeEnabled => true;

        public GameObject gameObject => m_go;
        public Transform transform => m_go.m_transform;
        public string tag { get => m_go.tag; set => m_go.tag = value; }
        public bool CompareTag(string tag) => m_go.m_tag == tag;

        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal override bool LifeEnabled => m_enabled;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_go == null || m_destroyed) return;
                if (!value) Engine.DisableComponent(this);
                else if (m_go.m_activeH && m_awoken && Engine.s_suppress == 0) Engine.EnableComponent(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> m_coroutines;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var mi = Engine.FindMethod(GetType(), methodName, null);
            IEnumerator routine = null;
            if (mi != null && typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                try { routine = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 1 ? new object[] { null } : null); }
                catch (Exception e) { Debug.LogException(e.InnerException ?? e); return null; }
            }
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine)
        {
            if (m_coroutines == null) return;
            foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_routine == routine) Engine.StopCoroutine(c);
        }
        public void StopAllCoroutines()
        {
            if (m_coroutines == null) return;
            foreach (Coroutine c in m_coroutines.ToArray()) Engine.StopCoroutine(c);
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }
}
