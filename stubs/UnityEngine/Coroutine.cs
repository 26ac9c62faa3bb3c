// Stand-in for the Unity engine (UnityEngine): Coroutine and the yield instructions (WaitForSeconds, WaitForEndOfFrame, AsyncOperation). Draws nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of what a coroutine can yield to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            Running,
            NextFrame,
            Seconds,
            EndOfFrame,
            Coroutine,
            Async,
            Custom
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal WaitKind m_Wait;
        internal int m_WaitFrame;
        internal double m_WaitUntil;
        internal object m_WaitObject;
        internal Coroutine m_Child;
        internal List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour a_Owner, IEnumerator a_Routine)
        {
            m_Owner = a_Owner;
            m_Routine = a_Routine;
        }
    }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Waits until the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Base for yield instructions that wait while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Progress of an asynchronous operation such as LoadSceneAsync.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public event System.Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_IsDone = true;
            System.Action<AsyncOperation> handler = completed;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
