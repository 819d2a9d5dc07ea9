// Stand-in for the Unity engine (Resources, TextAsset, ScriptableObject): lets the game's code run here; not the real Unity engine.
// Assets come from Engine.RegisterAsset, else from <output>/Resources/<path>.json|.txt|.bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_bytes);
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only the constructor runs here; Unity also calls the new instance's Awake and OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
        static readonly JsonSerializerSettings s_json = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        internal static void ResetState() { s_registered.Clear(); s_loaded.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            if (s_registered.TryGetValue(path, out Object a) && a) return type.IsInstanceOfType(a) ? a : null;
            string key = path + "|" + type.FullName;
            if (s_loaded.TryGetValue(key, out Object cached) && cached) return cached;
            string file = null;
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(f)) { file = f; break; }
            }
            if (file == null) return null;
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                asset = ScriptableObject.CreateInstance(type);
                JsonConvert.PopulateObject(File.ReadAllText(file), asset, s_json);
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllBytes(file));
            // A type other than a ScriptableObject or TextAsset, such as a texture or prefab,
            // loads as null here, though Unity loads it.
            if (asset == null) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            return s_loaded[key] = asset;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_loaded))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_loaded.Remove(kv.Key);
        }

        // Fills fields, public and private, like Unity's serializer (not properties).
        sealed class FieldResolver : DefaultContractResolver
        {
            /// <summary>
            /// Private fields are filled even without SerializeField, while Unity's serializer
            /// takes only public fields and fields marked with that attribute.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                var names = new HashSet<string>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.Name.Contains("<") && names.Add(f.Name)) list.Add(f);
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }
    }
}
