// Stand-in for the Unity engine (UnityEngine): AudioClip (name and length) and AudioSource (play state and settings). Plays no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }

        /// <summary>Seconds the clip lasts (the host sets it; 0 for a clip with no samples).</summary>
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;
        /// <summary>Unscaled seconds of the clip played up to the last Pause, and the time of the last Play or UnPause.</summary>
        private double m_Played;
        private double m_Resumed;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>
        /// True from Play until Stop (Pause keeps it false until UnPause), or until a source that
        /// does not loop has played its clip through.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !m_Paused && !loop && m_Played + Time.s_UnscaledTime - m_Resumed > (clip == null ? 0f : clip.length))
                {
                    m_Playing = false;
                }
                return m_Playing && !m_Paused;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_Played = 0;
            m_Resumed = Time.s_UnscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (!m_Paused)
            {
                m_Paused = true;
                m_Played += Time.s_UnscaledTime - m_Resumed;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_Resumed = Time.s_UnscaledTime;
            }
        }
    }
}
