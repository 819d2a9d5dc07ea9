// Stand-in for the Unity engine (Object: null rule, Instantiate, Destroy, Find): lets the game's code run here; not the real Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int s_nextId;
        int m_id = ++s_nextId;
        string m_objName = "";
        internal bool m_destroyed;

        public string name
        {
            get { GameObject g = this as GameObject ?? (this as Component)?.m_go; return g != null ? g.m_name : m_objName; }
            set { GameObject g = this as GameObject ?? (this as Component)?.m_go; if (g != null) g.m_name = value ?? ""; else m_objName = value ?? ""; }
        }

        // Unity's null rule: a destroyed object compares equal to null and is false as a bool.
        static bool IsNull(Object o) => (object)o == null || o.m_destroyed;
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && m_destroyed);
        public override int GetHashCode() => m_id;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_go;
            if (IsNull(go)) return;
            if (go.m_transform.m_parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] found = Engine.FindLive(typeof(T));
            return found.Length > 0 ? (T)found[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = Engine.FindLive(typeof(T));
            var result = new T[found.Length];
            Array.Copy(found, result, found.Length);
            return result;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        internal Object ShallowClone()
        {
            Object c = (Object)MemberwiseClone();
            c.m_id = ++s_nextId;
            c.m_objName = m_objName + "(Clone)";
            return c;
        }
    }

    // Deep copy of a GameObject tree for Instantiate: components' fields are copied, references into the
    // copied tree are remapped to the copies, lists/arrays/[Serializable] classes are copied, the rest shared.
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_go;
            // An object with no GameObject is copied with MemberwiseClone here, so its lists and
            // other referenced objects stay shared with the original, unlike Unity, which copies
            // their serialized contents into the new instance.
            if (src == null) return original.ShallowClone();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.s_suppress++;
            try
            {
                root = CloneTree(src, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component sc && !(sc is Transform))
                    {
                        if (sc is Behaviour sb) ((Behaviour)pair.Value).m_enabled = sb.m_enabled;
                        CopyFields(sc, pair.Value, map, 0);
                    }
                }
                root.m_name = src.m_name + "(Clone)";
                Transform t = root.m_transform, st = src.m_transform;
                if (parent != null)
                    t.SetParent(parent, false);
                else if (st.m_parent != null)
                {
                    t.position = st.position; t.rotation = st.rotation; t.m_ls = st.LossyScale();
                }
                if (setPose) { t.position = pos; t.rotation = rot; }
                Engine.RecomputeActive(root);
            }
            finally { Engine.s_suppress--; }
            Engine.ActivateTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.m_name);
            map[src] = go;
            go.m_tag = src.m_tag;
            go.m_activeSelf = src.m_activeSelf;
            Transform st = src.m_transform;
            if (st is RectTransform) go.AddComponent(typeof(RectTransform));
            Transform t = go.m_transform;
            st.CopyTo(t);
            map[st] = t;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_go = go;
                go.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.m_children.ToArray())
            {
                if (child.m_go.m_destroyed) continue;
                GameObject cg = CloneTree(child.m_go, map);
                cg.m_transform.SetParent(t, false);
            }
            return go;
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(object) && k != typeof(MonoBehaviour) && k != typeof(Behaviour)
                 && k != typeof(Component) && k != typeof(Object); k = k.BaseType)
            {
                // Takes private fields too, whether marked [SerializeField] or not, so a clone
                // keeps private state that Unity, which copies only serialized fields, would leave
                // at the field initializers.
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    list.Add(f);
                }
            }
            return s_fields[type] = list.ToArray();
        }

        // Marks a value that the engine would not serialize (a dictionary, a plain non-[Serializable] object):
        // the copy keeps what its own constructor gave it.
        static readonly object Keep = new object();

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                object v = CloneValue(f.GetValue(src), map, depth);
                if (!ReferenceEquals(v, Keep)) f.SetValue(dst, v);
            }
        }

        static object CloneElement(object v, Dictionary<object, object> map, int depth)
        {
            object c = CloneValue(v, map, depth);
            return ReferenceEquals(c, Keep) ? v : c;
        }

        static bool IsPlainSerializable(Type t)
        {
            if (!t.IsClass || typeof(Object).IsAssignableFrom(t) || !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            string n = t.FullName ?? "";
            return t.Assembly != typeof(object).Assembly && !n.StartsWith("System.") && !n.StartsWith("Microsoft.") && !n.StartsWith("Newtonsoft.");
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null reference stays null in the copy; Unity's serializer instead fills a null
            // field of a [Serializable] class type with a new instance.
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : uo;
            Type t = v.GetType();
            if (t.IsValueType || v is string || depth > 10) return v;
            if (v is Array a && a.Rank == 1)
            {
                var copy = (Array)a.Clone();
                Type et = t.GetElementType();
                if (!et.IsValueType && et != typeof(string))
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneElement(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CloneElement(item, map, depth + 1));
                return list;
            }
            if (IsPlainSerializable(t))
            {
                // Reuses the copy already made for the same instance, so two fields that share one
                // object still share one copy, whereas Unity's serializer copies such a class
                // separately for each field.
                if (map.TryGetValue(v, out object done)) return done;
                object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = c;
                CopyFields(v, c, map, depth + 1);
                return c;
            }
            return Keep;
        }
    }
}
