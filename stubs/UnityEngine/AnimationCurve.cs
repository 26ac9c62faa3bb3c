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

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve()
        {
            m_Curve = new Keyframe[0];
        }

        /// <summary>A copy of the keys; setting replaces them (sorted by time).</summary>
        public Keyframe[] keys
        {
            get
            {
                Keyframe[] copy = new Keyframe[Curve.Length];
                Array.Copy(Curve, copy, copy.Length);
                return copy;
            }
            set
            {
                Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
                m_Curve = copy;
            }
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

        public Keyframe this[int index] { get { return Curve[index]; } }

        /// <summary>Adds a key and returns its index (or -1 when a key already has that time).</summary>
        public int AddKey(Keyframe key)
        {
            List<Keyframe> list = new List<Keyframe>(Curve);
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].time == key.time)
                {
                    return -1;
                }
            }
            list.Add(key);
            keys = list.ToArray();
            return Array.FindIndex(m_Curve, k => k.time == key.time);
        }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        public void RemoveKey(int index)
        {
            List<Keyframe> list = new List<Keyframe>(Curve);
            list.RemoveAt(index);
            m_Curve = list.ToArray();
        }

        public int MoveKey(int index, Keyframe key)
        {
            RemoveKey(index);
            return AddKey(key);
        }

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

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        /// <summary>An S-curve from (timeStart, valueStart) to (timeEnd, valueEnd) with flat ends.</summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return Linear(timeStart, value, timeEnd, value);
        }
    }
}
