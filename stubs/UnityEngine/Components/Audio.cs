// Stand-in for UnityEngine.AudioClip and AudioSource (plain replacement of the Unity engine, see README).
// There is no audio device: a source only remembers what it was asked to play.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        // Host side: a named clip (the engine loads clips from assets).
        public static AudioClip Create(string name)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Mute;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        // No audio device here: the clip most recently played, for the host to see.
        public AudioClip lastPlayedClip { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            }
            else if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
            }
            else
            {
                lastPlayedClip = clip;
            }
        }
    }
}
