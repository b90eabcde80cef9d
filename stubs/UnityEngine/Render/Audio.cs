// Stand-in for Unity's audio: AudioSource, AudioClip and AudioListener. Nothing is heard; a source
// plays for its clip's length (placeholder clips are silent and zero long), and its settings are
// kept.
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public float length { get; private set; }
    }

    public sealed partial class AudioSource : Behaviour
    {
        private bool _playing;
        private float _startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (_playing && !loop && clip != null && Time.time - _startTime >= clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f))
                    _playing = false;
                return _playing;
            }
        }

        public void Play()
        {
            if (clip == null)
                return;
            _playing = true;
            _startTime = Time.time;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    public sealed partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
