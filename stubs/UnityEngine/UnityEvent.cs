// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, serializable callback lists. Draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>
    /// A call stored with the event (what Unity's inspector sets up): a method by name on a target
    /// Object, with an optional fixed argument. Copied by Instantiate, with targets inside the copied
    /// hierarchy pointed at the copy.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public string m_StringArgument;
        public float m_FloatArgument;
        public int m_IntArgument;
        public bool m_BoolArgument;
        public Object m_ObjectArgument;
        /// <summary>0 none / event argument, 1 string, 2 float, 3 int, 4 bool, 5 Object.</summary>
        public int m_ArgumentKind;

        internal void Invoke(object[] a_EventArgs)
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
            {
                return;
            }
            object[] args;
            switch (m_ArgumentKind)
            {
                case 1: args = new object[] { m_StringArgument }; break;
                case 2: args = new object[] { m_FloatArgument }; break;
                case 3: args = new object[] { m_IntArgument }; break;
                case 4: args = new object[] { m_BoolArgument }; break;
                case 5: args = new object[] { m_ObjectArgument }; break;
                default: args = a_EventArgs ?? new object[0]; break;
            }
            MethodInfo method = FindMethod(m_Target.GetType(), m_MethodName, args);
            if (method == null)
            {
                Debug.LogError("UnityEvent: no method " + m_MethodName + " on " + m_Target);
                return;
            }
            try
            {
                method.Invoke(m_Target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        private static MethodInfo FindMethod(Type a_Type, string a_Name, object[] a_Args)
        {
            MethodInfo noArgs = null;
            for (Type type = a_Type; type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != a_Name)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == a_Args.Length)
                    {
                        bool fits = true;
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            if (a_Args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(a_Args[i]))
                            {
                                fits = false;
                            }
                        }
                        if (fits)
                        {
                            return method;
                        }
                    }
                    if (parameters.Length == 0 && noArgs == null)
                    {
                        noArgs = method;
                    }
                }
            }
            return noArgs;
        }
    }

    /// <summary>Shared part of the UnityEvent types: stored calls plus runtime listeners.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

        /// <summary>Stand-in API: adds a stored call (a method by name on a target), as set in Unity's inspector.</summary>
        public void AddPersistentListener(Object a_Target, string a_MethodName)
        {
            PersistentCall call = new PersistentCall();
            call.m_Target = a_Target;
            call.m_MethodName = a_MethodName;
            m_PersistentCalls.Add(call);
        }

        /// <summary>Stand-in API: adds a stored call with a fixed argument (string, float, int, bool or Object).</summary>
        public void AddPersistentListener(Object a_Target, string a_MethodName, object a_Argument)
        {
            PersistentCall call = new PersistentCall();
            call.m_Target = a_Target;
            call.m_MethodName = a_MethodName;
            if (a_Argument is string) { call.m_ArgumentKind = 1; call.m_StringArgument = (string)a_Argument; }
            else if (a_Argument is float) { call.m_ArgumentKind = 2; call.m_FloatArgument = (float)a_Argument; }
            else if (a_Argument is int) { call.m_ArgumentKind = 3; call.m_IntArgument = (int)a_Argument; }
            else if (a_Argument is bool) { call.m_ArgumentKind = 4; call.m_BoolArgument = (bool)a_Argument; }
            else if (a_Argument is Object) { call.m_ArgumentKind = 5; call.m_ObjectArgument = (Object)a_Argument; }
            m_PersistentCalls.Add(call);
        }

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        public string GetPersistentMethodName(int index)
        {
            return m_PersistentCalls[index].m_MethodName;
        }

        public Object GetPersistentTarget(int index)
        {
            return m_PersistentCalls[index].m_Target;
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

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

        protected void RemoveDelegate(Delegate a_Call)
        {
            Listeners.Remove(a_Call);
        }

        protected void InvokeAll(object[] a_Args, Action<Delegate> a_CallListener)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke(a_Args);
            }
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

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            InvokeAll(null, d => ((UnityAction)d)());
        }
    }

    /// <summary>A callback list with one argument.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
        }
    }

    /// <summary>A callback list with two arguments.</summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokeAll(new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1));
        }
    }
}
