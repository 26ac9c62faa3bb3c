// Stand-in for the Unity engine (UnityEngine): AudioClip (name and length) and AudioSource (play state and settings). Plays no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /// <summary>Length in seconds.</summary>
        public float length { get; set; }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public int samples { get { return (int)(length * frequency); } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;

        /// <summary>Play position in seconds (nothing advances it).</summary>
        public float time { get; set; }

        /// <summary>True from Play until Stop (Pause keeps it false until UnPause).</summary>
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            time = 0f;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void PlayDelayed(float delay)
        {
            Play();
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            time = 0f;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }
}
