// Stand-in for Unity's audio components: UnityEngine.AudioSource and AudioListener (silent, state kept).
namespace UnityEngine
{
    public sealed partial class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private bool m_PlayOnAwake = true;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float panStereo { get; set; }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        // Nothing is heard: a clip ends at once.
        public bool isPlaying { get { return false; } }

        public void Play() { }

        public void Stop() { }
    }

    public sealed partial class AudioListener : Behaviour
    {
    }
}
