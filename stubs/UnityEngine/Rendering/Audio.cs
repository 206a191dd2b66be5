// Stand-in for UnityEngine.AudioClip and AudioSource (Unity engine, not available here): no sound
// is made; the source keeps its settings and play state to be read back. Play On Awake (on by
// default, as in Unity) starts a source that has a clip when it wakes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // For placeholders made by the Resources loader.
        internal AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;

        // Stand-in only: the latest clips given to PlayOneShot (at most 20), oldest first.
        public List<AudioClip> oneShots { get; } = new List<AudioClip>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying { get; private set; }

        void Awake()
        {
            if (m_PlayOnAwake && m_Clip != null)
                Play();
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (oneShots.Count == 20)
                oneShots.RemoveAt(0);
            oneShots.Add(clip);
        }
    }
}
