// Stand-in for the Unity engine (immediate-mode GUI): lets the game's code run here; not the real Unity
// engine. Nothing is drawn: each label, button and text field drawn during a frame's
// OnGUI round is recorded, and GUI.Drawn holds those of the last frame. A button returns true when its
// label equals one the host pressed (GUI.HostPress) before that frame; a press lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperRight, MiddleCenter, LowerCenter }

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
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }

        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle button { get; set; } = new GUIStyle { alignment = TextAnchor.MiddleCenter };
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }

    public static class GUI
    {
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

        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text); }
        public static bool Button(Rect position, string text, GUIStyle style) => Press(text);
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", text); }
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Press(text);
        public static string TextField(string text, params GUILayoutOption[] options) { GUI.Record("field", text); return text; }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
    }
}
