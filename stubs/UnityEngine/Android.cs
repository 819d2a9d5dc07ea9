// Stand-in for the Unity engine (Android Java bridge): lets the game's code run here; not the real Unity
// engine. Calls on AndroidJavaObject/AndroidJavaClass go to small C# stand-ins registered by Java class
// name (AndroidJavaBridge.Register). A handler gets the member name and the arguments: method names as
// they are, field reads as "get:NAME", field writes as "set:NAME", constructors as "<init>".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        internal AndroidJavaObject(string className, bool isClass) { this.className = className; }

        public AndroidJavaObject(string className, params object[] args) : this(className, false)
        {
            AndroidJavaBridge.Invoke(className, "<init>", args);
        }

        static T As<T>(object v)
        {
            if (v is T t) return t;
            if (v == null) return default;
            return (T)Convert.ChangeType(v, typeof(T));
        }

        public void Call(string methodName, params object[] args) { AndroidJavaBridge.Invoke(className, methodName, args); }
        public void CallStatic(string methodName, params object[] args) { AndroidJavaBridge.Invoke(className, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) => As<T>(AndroidJavaBridge.Invoke(className, methodName, args));
        public T Get<T>(string fieldName) => As<T>(AndroidJavaBridge.Invoke(className, "get:" + fieldName, new object[0]));
        /// <summary>
        /// Static and instance field reads share the same "get:NAME" key in this stub, unlike
        /// Unity, which reads a static field of the Java class through JNI.
        /// </summary>
        public T GetStatic<T>(string fieldName) => Get<T>(fieldName);
        /// <summary>
        /// Does nothing in this stub, whereas Unity's Dispose releases the underlying Java object
        /// reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    public static class AndroidJavaBridge
    {
        static readonly Dictionary<string, Func<string, object[], object>> handlers = new Dictionary<string, Func<string, object[], object>>();

        // Texts shown by the toast library's showToast, oldest first.
        public static readonly List<string> Toasts = new List<string>();
        // The uniclipboard Clipboard's text.
        public static string ClipboardText { get; set; } = string.Empty;

        static AndroidJavaObject activity;

        static AndroidJavaBridge()
        {
            Register("com.unity3d.player.UnityPlayer", (member, args) =>
                member == "get:currentActivity" ? (activity ??= new AndroidJavaObject("android.app.Activity")) : Missing("UnityPlayer", member));
            Register("android.app.Activity", (member, args) =>
            {
                if (member == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
                else if (member != "<init>") Missing("Activity", member);
                return null;
            });
            Register("com.allens.ToastLibrary.helpers.ToastHelper", (member, args) =>
            {
                if (member != "showToast") return Missing("ToastHelper", member);
                string text = args.Length > 1 ? Convert.ToString(args[1]) : string.Empty;
                Debug.Log("[toast] " + text);
                Toasts.Add(text);
                return 0;
            });
            Register("jp.ne.donuts.uniclipboard.Clipboard", (member, args) =>
            {
                if (member == "getText") return ClipboardText;
                if (member != "setText") return Missing("Clipboard", member);
                ClipboardText = Convert.ToString(args[0]);
                Debug.Log("[clipboard] " + ClipboardText);
                return null;
            });
        }

        public static void Register(string className, Func<string, object[], object> handler) { handlers[className] = handler; }

        static object Missing(string className, string member)
        {
            Debug.LogWarning("[android] no stand-in for " + className + "." + member);
            return null;
        }

        internal static object Invoke(string className, string member, object[] args)
        {
            if (handlers.TryGetValue(className, out Func<string, object[], object> h)) return h(member, args ?? new object[0]);
            // An unregistered class or member only logs a warning and gives null here, and an
            // unregistered constructor gives nothing at all, where Unity throws an
            // AndroidJavaException.
            return member == "<init>" ? null : Missing(className, member);
        }
    }
}
