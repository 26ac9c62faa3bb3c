// Stand-in for the Unity engine (UnityEngine): Keyframe, one key of an AnimationCurve (time, value, tangents).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        /// <summary>Slope arriving at the key.</summary>
        public float inTangent;
        /// <summary>Slope leaving the key.</summary>
        public float outTangent;
    }
}
