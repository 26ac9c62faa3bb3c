// Stand-in for the Unity engine (UnityEngine): Animator (stores its parameters and layer weights, and sends the events its clips would send) and RuntimeAnimatorController. Animates nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> m_Integers = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> m_Triggers = new Dictionary<string, bool>();
        private readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        private readonly List<ClipEvent> m_Events = new List<ClipEvent>();
        /// <summary>How many times each parameter has taken a new value.</summary>
        private readonly Dictionary<string, int> m_Changes = new Dictionary<string, int>();

        /// <summary>An event of the clip that plays once m_Parameter takes m_Value.</summary>
        private class ClipEvent
        {
            public string m_Parameter;
            public object m_Value;
            public float m_Time;
            public string m_Message;
            public object m_Argument;
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value)
            {
                m_Bools[name] = value;
                Take(name, value);
            }
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public int GetInteger(string name)
        {
            int value;
            return m_Integers.TryGetValue(name, out value) ? value : 0;
        }

        public void SetInteger(string name, int value)
        {
            if (GetInteger(name) != value)
            {
                m_Integers[name] = value;
                Take(name, value);
            }
        }

        /// <summary>Sets the trigger; it stays set until reset (no state machine consumes it), and each call plays its clip.</summary>
        public void SetTrigger(string name)
        {
            m_Triggers[name] = true;
            Take(name, true);
        }

        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

        /// <summary>
        /// Host API: an event of the clip that plays once a_Parameter takes a_Value (true for a
        /// trigger). a_Time seconds later a_Message, with a_Argument if given, is sent to the
        /// animator's object, unless the parameter has taken another value first or the animator is
        /// no longer active and enabled.
        /// </summary>
        public void AddEvent(string a_Parameter, object a_Value, float a_Time, string a_Message, object a_Argument = null)
        {
            m_Events.Add(new ClipEvent { m_Parameter = a_Parameter, m_Value = a_Value, m_Time = a_Time, m_Message = a_Message, m_Argument = a_Argument });
        }

        private void Take(string a_Parameter, object a_Value)
        {
            int change;
            m_Changes.TryGetValue(a_Parameter, out change);
            m_Changes[a_Parameter] = ++change;
            foreach (ClipEvent clipEvent in m_Events)
            {
                if (clipEvent.m_Parameter == a_Parameter && Equals(clipEvent.m_Value, a_Value))
                {
                    ClipEvent sent = clipEvent;
                    Engine.After(sent.m_Time, () =>
                    {
                        if (m_Changes[a_Parameter] == change && isActiveAndEnabled)
                        {
                            Engine.Send(gameObject, sent.m_Message, sent.m_Argument);
                        }
                    });
                }
            }
        }
    }
}
