// Stand-in for the Unity engine (UnityEngine): AudioClip (name and length) and AudioSource (play state and settings). Plays no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>True from Play until Stop (Pause keeps it false until UnPause).</summary>
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        public void UnPause()
        {
            m_Paused = false;
        }
    }
}
