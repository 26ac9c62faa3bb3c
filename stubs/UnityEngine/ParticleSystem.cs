// Stand-in for the Unity engine (UnityEngine): ParticleSystem with its main and emission modules (settings held, play state kept). Emits nothing.
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;

        internal float m_SimulationSpeed = 1f;
        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal bool m_PlayOnAwake = true;
        internal MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        internal MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
        internal MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        internal Color m_StartColor = Color.white;
        internal float m_GravityModifier;
        internal int m_MaxParticles = 1000;
        internal bool m_EmissionEnabled = true;
        internal MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        internal MinMaxCurve m_RateOverDistance = new MinMaxCurve(0f);

        /// <summary>A constant, a range of constants, or curves (a curve is read at time 0 by Evaluate without time).</summary>
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin;
            public float constantMax;
            public float curveMultiplier;
            public AnimationCurve curveMin;
            public AnimationCurve curveMax;

            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = constant;
                constantMax = constant;
                curveMultiplier = 1f;
                curveMin = null;
                curveMax = null;
            }

            public MinMaxCurve(float min, float max)
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
                curveMultiplier = 1f;
                curveMin = null;
                curveMax = null;
            }

            public MinMaxCurve(float multiplier, AnimationCurve curve)
            {
                mode = ParticleSystemCurveMode.Curve;
                constantMin = 0f;
                constantMax = 0f;
                curveMultiplier = multiplier;
                curveMin = null;
                curveMax = curve;
            }

            public float constant
            {
                get { return constantMax; }
                set
                {
                    constantMin = value;
                    constantMax = value;
                }
            }

            public AnimationCurve curve
            {
                get { return curveMax; }
                set { curveMax = value; }
            }

            public float Evaluate(float time)
            {
                return Evaluate(time, 1f);
            }

            public float Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemCurveMode.Constant:
                        return constantMax;
                    case ParticleSystemCurveMode.TwoConstants:
                        return Mathf.Lerp(constantMin, constantMax, lerpFactor);
                    case ParticleSystemCurveMode.Curve:
                        return curveMax != null ? curveMax.Evaluate(time) * curveMultiplier : 0f;
                    default:
                        float min = curveMin != null ? curveMin.Evaluate(time) : 0f;
                        float max = curveMax != null ? curveMax.Evaluate(time) : 0f;
                        return Mathf.Lerp(min, max, lerpFactor) * curveMultiplier;
                }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        /// <summary>The main settings; a handle whose setters write to the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem a_System)
            {
                m_System = a_System;
            }

            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
            public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
            public Color startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
            public float gravityModifier { get { return m_System.m_GravityModifier; } set { m_System.m_GravityModifier = value; } }
            public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = value; } }
        }

        /// <summary>The emission settings; a handle whose setters write to the system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem a_System)
            {
                m_System = a_System;
            }

            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return m_System.m_RateOverTime.constantMax; } set { m_System.m_RateOverTime.constant = value; } }
            public MinMaxCurve rateOverDistance { get { return m_System.m_RateOverDistance; } set { m_System.m_RateOverDistance = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing; } }
        public bool isEmitting { get { return isPlaying && m_EmissionEnabled; } }
        public int particleCount { get { return 0; } }
        public float time { get; set; }

        /// <summary>Child particle systems follow (withChildren) like Unity's.</summary>
        public void Play(bool withChildren = true)
        {
            ForEach(withChildren, p =>
            {
                p.m_Playing = true;
                p.m_Paused = false;
            });
        }

        public void Stop(bool withChildren = true)
        {
            ForEach(withChildren, p =>
            {
                p.m_Playing = false;
                p.m_Paused = false;
                p.time = 0f;
            });
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            Stop(withChildren);
        }

        public void Pause(bool withChildren = true)
        {
            ForEach(withChildren, p => p.m_Paused = true);
        }

        public void Clear(bool withChildren = true)
        {
        }

        public void Emit(int count)
        {
        }

        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
        }

        public bool IsAlive(bool withChildren = true)
        {
            return m_Playing;
        }

        private void ForEach(bool a_WithChildren, Action<ParticleSystem> a_Action)
        {
            if (!a_WithChildren || gameObject == null)
            {
                a_Action(this);
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                a_Action(system);
            }
        }
    }
}
