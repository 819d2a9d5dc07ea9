// Stand-in for the Unity engine (immediate-mode GUI): lets the game's code run here; not the real Unity
// engine. Nothing is drawn: each label, button, box, window and text field drawn during a frame's
// OnGUI round is recorded, and GUI.Drawn holds those of the last frame. A button returns true when its
// label equals one the host pressed (GUI.HostPress) before that frame; a press lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }

        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public string text { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle { alignment = TextAnchor.MiddleCenter };
        public GUIStyle box { get; set; } = new GUIStyle { alignment = TextAnchor.UpperCenter };
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle { alignment = TextAnchor.UpperCenter };
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        // What the last frame's OnGUI round drew, as "label: text", "button: text" and so on.
        public static List<string> Drawn { get; private set; } = new List<string>();

        static List<string> drawing = new List<string>();
        static readonly List<string> pressed = new List<string>();

        static GUI() { Engine.FrameEnded += EndFrame; }

        public static void HostPress(string label) { pressed.Add(label); }

        static void EndFrame()
        {
            Drawn = drawing;
            drawing = new List<string>();
            pressed.Clear();
        }

        internal static void Record(string kind, string text) { drawing.Add(kind + ": " + text); }

        internal static bool Press(string label)
        {
            Record("button", label);
            return pressed.Remove(label);
        }

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;

        public static void Label(Rect position, string text) { Record("label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text); }
        public static void Box(Rect position, string text) { Record("box", text); }
        public static bool Button(Rect position, string text) => Press(text);
        public static bool Button(Rect position, string text, GUIStyle style) => Press(text);
        public static string TextField(Rect position, string text) { Record("field", text); return text; }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record("window", text);
            func(id);
            return clientRect;
        }

        public static void DragWindow() { }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUILayout
    {
        static readonly GUILayoutOption option = new GUILayoutOption();

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Record("box", text); }
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Press(text);
        public static string TextField(string text, params GUILayoutOption[] options) { GUI.Record("field", text); return text; }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static GUILayoutOption Width(float width) => option;
        public static GUILayoutOption Height(float height) => option;
        public static GUILayoutOption MinWidth(float minWidth) => option;
        public static GUILayoutOption MinHeight(float minHeight) => option;
        public static GUILayoutOption ExpandWidth(bool expand) => option;
        public static GUILayoutOption ExpandHeight(bool expand) => option;
    }
}
