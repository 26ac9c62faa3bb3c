// Stand-in for the Unity engine (UnityEngine): Animator (stores its parameters, layer weights and played states) and RuntimeAnimatorController. Animates nothing.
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

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        public void SetBool(string name, bool value) { m_Bools[name] = value; }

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

        public void SetInteger(string name, int value) { m_Integers[name] = value; }

        /// <summary>Sets the trigger; it stays set until reset (no state machine consumes it).</summary>
        public void SetTrigger(string name) { m_Triggers[name] = true; }

        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
    }
}
