// Stand-in for the Unity engine (UnityEngine): AnimationCurve, keys evaluated with cubic Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        /// <summary>The keys, kept sorted by time.</summary>
        [SerializeField] private Keyframe[] m_Curve;

        public AnimationCurve()
        {
            m_Curve = new Keyframe[0];
        }

        private Keyframe[] Curve
        {
            get
            {
                if (m_Curve == null)
                {
                    m_Curve = new Keyframe[0];
                }
                return m_Curve;
            }
        }

        public int length { get { return Curve.Length; } }

        /// <summary>The key at index, in time order.</summary>
        public Keyframe this[int index] { get { return Curve[index]; } }

        /// <summary>The value at time: clamped before the first and after the last key, Hermite between keys; 0 without keys.</summary>
        public float Evaluate(float time)
        {
            Keyframe[] curve = Curve;
            if (curve.Length == 0)
            {
                return 0f;
            }
            if (curve.Length == 1 || time <= curve[0].time)
            {
                return curve[0].value;
            }
            Keyframe last = curve[curve.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            int index = 0;
            while (index < curve.Length - 2 && time >= curve[index + 1].time)
            {
                ++index;
            }
            Keyframe k0 = curve[index];
            Keyframe k1 = curve[index + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            float m0 = k0.outTangent;
            float m1 = k1.inTangent;
            if (float.IsInfinity(m0) || float.IsInfinity(m1))
            {
                // Infinite tangents mean a stepped curve: hold the left value.
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
        }
    }
}
