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
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        /// <summary>The state last asked for with Play (nothing plays it).</summary>
        public string lastPlayedState { get; private set; }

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

        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Floats[name] = value; }

        public int GetInteger(string name)
        {
            int value;
            return m_Integers.TryGetValue(name, out value) ? value : 0;
        }

        public void SetInteger(string name, int value) { m_Integers[name] = value; }

        /// <summary>Sets the trigger; it stays set until reset (no state machine consumes it).</summary>
        public void SetTrigger(string name) { m_Triggers[name] = true; }

        public void ResetTrigger(string name) { m_Triggers.Remove(name); }

        /// <summary>Whether the trigger is set (not Unity API: for the host and tests).</summary>
        public bool IsTriggerSet(string name) { return m_Triggers.ContainsKey(name); }

        public float GetLayerWeight(int layerIndex)
        {
            float value;
            return m_LayerWeights.TryGetValue(layerIndex, out value) ? value : (layerIndex == 0 ? 1f : 0f);
        }

        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

        public void Play(string stateName) { lastPlayedState = stateName; }
        public void Play(string stateName, int layer) { lastPlayedState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { lastPlayedState = stateName; }

        public void Rebind()
        {
            m_Bools.Clear();
            m_Floats.Clear();
            m_Integers.Clear();
            m_Triggers.Clear();
        }

        public void Update(float deltaTime)
        {
        }

        public static int StringToHash(string name)
        {
            return name == null ? 0 : name.GetHashCode();
        }
    }
}
