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

    public class ParticleSystem : Component
    {
        internal float m_SimulationSpeed = 1f;
        internal bool m_EmissionEnabled = true;
        internal MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);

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
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>Child particle systems follow (withChildren) like Unity's.</summary>
        public void Play(bool withChildren = true)
        {
            ForEach(withChildren, p =>
            {
            });
        }

        public void Stop(bool withChildren = true)
        {
            ForEach(withChildren, p =>
            {
            });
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
