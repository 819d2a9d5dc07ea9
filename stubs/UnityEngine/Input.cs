// Stand-in for the Unity engine (input and screen): lets the game's code run here; not the real Unity engine.
// The host feeds one touch (finger 0) and key taps between frames; what is fed lasts one frame: at the
// frame's end a Began/Moved touch becomes Stationary with no delta, an Ended one goes away. The mouse
// (button 0) mirrors the touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode
    {
        Escape = 27
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // "Mouse X" is the frame's horizontal touch delta in pixels times this factor.
        public const float MouseAxisPerPixel = 0.1f;

        static bool hasTouch, mouseDown, mouseUp;
        static Touch touch;
        static Vector2 lastPosition;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        static Input() { Engine.FrameEnded += EndFrame; }

        public static void HostTouch(TouchPhase phase, Vector2 position, Vector2 delta)
        {
            touch = new Touch { phase = phase, position = position, deltaPosition = delta };
            hasTouch = true;
            lastPosition = position;
            if (phase == TouchPhase.Began) mouseDown = true;
            if (phase == TouchPhase.Ended) mouseUp = true;
        }

        public static void HostKey(KeyCode key) { keysDown.Add(key); }

        public static void HostClear()
        {
            hasTouch = mouseDown = mouseUp = false;
            keysDown.Clear();
        }

        static void EndFrame()
        {
            if (hasTouch)
            {
                if (touch.phase == TouchPhase.Ended) hasTouch = false;
                else touch = new Touch { phase = TouchPhase.Stationary, position = touch.position, deltaPosition = Vector2.zero };
            }
            mouseDown = mouseUp = false;
            keysDown.Clear();
        }

        public static int touchCount => hasTouch ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (!hasTouch || index != 0) throw new System.ArgumentException("Index out of bounds.");
            return touch;
        }

        public static Vector3 mousePosition => new Vector3(lastPosition.x, lastPosition.y, 0f);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetMouseButton(int button) =>
            button == 0 && hasTouch && touch.phase != TouchPhase.Ended;

        public static float GetAxis(string axisName)
        {
            if (!hasTouch) return 0f;
            if (axisName == "Mouse X") return touch.deltaPosition.x * MouseAxisPerPixel;
            return 0f;
        }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
