// Stand-in for the Unity engine's coroutine types: Coroutine and the yield instructions.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase
        {
            Fixed,
            Update,
            EndOfFrame
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal object m_Wait;
        internal int m_Frame;
        internal float m_WaitStart;
        internal float m_WaitStartUnscaled;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal bool IsReady(Phase phase)
        {
            switch (m_Wait)
            {
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _:
                    return phase == Phase.Fixed;
            }
            if (phase != Phase.Update || Time.frameCount <= m_Frame) return false;
            switch (m_Wait)
            {
                case WaitForSeconds w:
                    return Time.time - m_WaitStart >= w.m_Seconds;
                case WaitForSecondsRealtime w:
                    return Time.unscaledTime - m_WaitStartUnscaled >= w.waitTime;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.m_Done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }
        /// <summary>
        /// This is fixed at false here, unlike Unity, where keepWaiting stays true until waitTime
        /// seconds of real time have passed; Coroutine.IsReady times this wait itself from
        /// waitTime.
        /// </summary>
        public override bool keepWaiting => false;
    }
}
