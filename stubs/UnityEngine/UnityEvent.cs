// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, serializable callback lists. Draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners live only at runtime, in a list recreated if deserialization leaves it null;
    /// Invoke runs a copy, so listeners added during a call wait for the next.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Shared part of the UnityEvent types: the runtime listeners.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

        internal List<Delegate> Listeners
        {
            get
            {
                if (m_Listeners == null)
                {
                    m_Listeners = new List<Delegate>();
                }
                return m_Listeners;
            }
        }

        protected void AddDelegate(Delegate a_Call)
        {
            if (a_Call != null)
            {
                Listeners.Add(a_Call);
            }
        }

        protected void InvokeAll(Action<Delegate> a_CallListener)
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                a_CallListener(listener);
            }
        }
    }

    /// <summary>A callback list with no argument.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void Invoke()
        {
            InvokeAll(d => ((UnityAction)d)());
        }
    }
}
