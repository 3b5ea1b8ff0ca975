// Stand-in for UnityEngine's AudioSource and AudioClip; they keep state only, no sound is made (the engine is not available here).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; blank clips are 0 long unless the host sets it.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }
    }
}
