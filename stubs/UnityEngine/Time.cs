// Stand-in for the Unity engine (Time): lets the game's code run here; not the real Unity engine. Simulated time only.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_delta, s_unscaledDelta, s_slept;
        internal static float s_timeScale = 1f;
        internal static int s_frameCount;

        // Inside FixedUpdate, deltaTime is the fixed step, as in Unity.
        public static float deltaTime => Engine.s_inFixed ? fixedDeltaTime : (float)s_delta;
        public static float unscaledDeltaTime => (float)s_unscaledDelta;
        public static float time => (float)s_time;
        // Keeps counting while the application sleeps in the background (Engine.Sleep).
        public static float realtimeSinceStartup => (float)(s_unscaledTime + s_slept);
        public static int frameCount => s_frameCount;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale
        {
            get => s_timeScale;
            set => s_timeScale = value < 0f ? 0f : value;
        }
    }
}
