// Stand-in for the Unity engine (Transform, RectTransform): lets the game's code run here; not the real Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_lp = Vector3.zero;
        internal Quaternion m_lr = Quaternion.identity;
        internal Vector3 m_ls = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public int childCount => m_children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        // Direct children by name.
        public Transform Find(string n)
        {
            foreach (Transform c in m_children) if (c.m_go.m_name == n) return c;
            return null;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            for (Transform a = p; (object)a != null; a = a.m_parent)
                if (ReferenceEquals(a, this)) { Debug.LogError("Cannot make a transform a child of itself or of its children."); return; }
            Vector3 wp = position, ws = LossyScale();
            Quaternion wr = rotation;
            if ((object)m_parent != null) { m_go.m_scene = m_go.Root().m_scene; m_parent.m_children.Remove(this); }
            m_parent = p;
            if ((object)p != null) p.m_children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = (object)p != null ? p.LossyScale() : Vector3.one;
                m_ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.RefreshActive(m_go);
        }
        static float Div(float a, float b) => Math.Abs(b) < 1e-12f ? a : a / b;

        internal Vector3 LossyScale()
        {
            Vector3 s = m_ls;
            for (Transform a = m_parent; (object)a != null; a = a.m_parent) s = Vector3.Scale(s, a.m_ls);
            return s;
        }

        // Used when a RectTransform takes this plain Transform's place on its GameObject.
        internal void ReplaceWith(Transform t)
        {
            CopyTo(t);
            t.m_parent = m_parent;
            if ((object)m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = t;
            foreach (Transform c in m_children) { c.m_parent = t; t.m_children.Add(c); }
            m_children.Clear();
            m_parent = null;
        }
        internal void CopyTo(Transform t) { t.m_lp = m_lp; t.m_lr = m_lr; t.m_ls = m_ls; }

        public Vector3 localPosition { get => m_lp; set => m_lp = value; }
        public Quaternion localRotation { get => m_lr; set => m_lr = value; }
        public Vector3 localScale { get => m_ls; set => m_ls = value; }
        public Vector3 localEulerAngles { get => m_lr.eulerAngles; set => m_lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => (object)m_parent == null ? m_lp : m_parent.TransformPoint(m_lp);
            set => m_lp = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => (object)m_parent == null ? m_lr : m_parent.rotation * m_lr;
            set => m_lr = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_lr * Vector3.Scale(m_ls, p) + m_lp;
            return (object)m_parent == null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = ((object)m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_lp;
            v = Quaternion.Inverse(m_lr) * v;
            return new Vector3(Div(v.x, m_ls.x), Div(v.y, m_ls.y), Div(v.z, m_ls.z));
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) { m_lr = m_lr * Quaternion.Euler(eulers); }
        public void Rotate(Vector3 axis, float angle) { m_lr = m_lr * Quaternion.AngleAxis(angle, axis); }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector3 anchoredPosition3D { get => m_lp; set => m_lp = value; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
