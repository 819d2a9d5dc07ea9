// Stand-in for the Unity engine (yield instructions, Coroutine, AsyncOperation): lets the game's code run here; not the real Unity engine.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Anything that waits while keepWaiting is true (checked once a frame, from the next frame on).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Unscaled (simulated real) time: runs on while timeScale is 0.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double m_until;
        public WaitForSecondsRealtime(float time) { m_until = Time.s_unscaledTime + time; }
        public override bool keepWaiting => Time.s_unscaledTime + 1e-6 < m_until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Kind { Frame, Seconds, EndOfFrame, Child, Custom }
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_method;
        internal bool m_done;
        internal Kind m_kind;
        internal object m_wait;
        internal int m_frame;
        internal double m_until;
        internal Coroutine m_child;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction { }
}
