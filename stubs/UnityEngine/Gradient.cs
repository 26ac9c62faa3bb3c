// Stand-in for the Unity engine (UnityEngine): Gradient with colour and alpha keys, evaluated by linear blending.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys;
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys;
        public GradientMode mode = GradientMode.Blend;

        /// <summary>A new gradient is white and opaque (keys at 0 and 1).</summary>
        public Gradient()
        {
            m_ColorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            m_AlphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        }

        /// <summary>A copy of the colour keys, sorted by time.</summary>
        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])(m_ColorKeys ?? new GradientColorKey[0]).Clone(); }
            set { SetKeys(value, alphaKeys); }
        }

        /// <summary>A copy of the alpha keys, sorted by time.</summary>
        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])(m_AlphaKeys ?? new GradientAlphaKey[0]).Clone(); }
            set { SetKeys(colorKeys, value); }
        }

        /// <summary>
        /// SetKeys keeps every key it is given, with no limit on their count, whereas Unity
        /// gradients hold at most eight colour keys and eight alpha keys.
        /// </summary>
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            GradientColorKey[] colours = colorKeys == null ? new GradientColorKey[0] : (GradientColorKey[])colorKeys.Clone();
            GradientAlphaKey[] alphas = alphaKeys == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(colours, (a, b) => a.time.CompareTo(b.time));
            Array.Sort(alphas, (a, b) => a.time.CompareTo(b.time));
            m_ColorKeys = colours;
            m_AlphaKeys = alphas;
        }

        /// <summary>The colour at time (0..1): colour keys give rgb, alpha keys give a.</summary>
        public Color Evaluate(float time)
        {
            Color result = Color.white;
            GradientColorKey[] colours = m_ColorKeys ?? new GradientColorKey[0];
            if (colours.Length > 0)
            {
                int index = FindSegment(colours.Length, i => colours[i].time, time);
                Color c;
                if (index < 0)
                {
                    c = colours[0].color;
                }
                else if (index >= colours.Length - 1)
                {
                    c = colours[colours.Length - 1].color;
                }
                else if (mode == GradientMode.Fixed)
                {
                    c = colours[index + 1].color;
                }
                else
                {
                    float t = Segment(colours[index].time, colours[index + 1].time, time);
                    c = Color.LerpUnclamped(colours[index].color, colours[index + 1].color, t);
                }
                result.r = c.r;
                result.g = c.g;
                result.b = c.b;
            }
            GradientAlphaKey[] alphas = m_AlphaKeys ?? new GradientAlphaKey[0];
            if (alphas.Length > 0)
            {
                int index = FindSegment(alphas.Length, i => alphas[i].time, time);
                if (index < 0)
                {
                    result.a = alphas[0].alpha;
                }
                else if (index >= alphas.Length - 1)
                {
                    result.a = alphas[alphas.Length - 1].alpha;
                }
                else if (mode == GradientMode.Fixed)
                {
                    result.a = alphas[index + 1].alpha;
                }
                else
                {
                    float t = Segment(alphas[index].time, alphas[index + 1].time, time);
                    result.a = Mathf.LerpUnclamped(alphas[index].alpha, alphas[index + 1].alpha, t);
                }
            }
            return result;
        }

        /// <summary>Index of the last key at or before time; -1 when time is before the first key.</summary>
        private static int FindSegment(int a_Count, Func<int, float> a_TimeOf, float a_Time)
        {
            int result = -1;
            for (int i = 0; i < a_Count; ++i)
            {
                if (a_TimeOf(i) <= a_Time)
                {
                    result = i;
                }
            }
            return result;
        }

        private static float Segment(float a_Start, float a_End, float a_Time)
        {
            return a_End > a_Start ? (a_Time - a_Start) / (a_End - a_Start) : 1f;
        }

        /// <summary>A separate gradient with the same keys (LineRenderer hands out copies).</summary>
        internal Gradient Copy()
        {
            Gradient copy = new Gradient();
            copy.SetKeys(m_ColorKeys, m_AlphaKeys);
            copy.mode = mode;
            return copy;
        }
    }
}
