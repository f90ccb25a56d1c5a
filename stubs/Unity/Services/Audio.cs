// Stand-in for UnityEngine.AudioSource and AudioListener (Unity engine sound): no sound is played;
// an AudioSource keeps its settings and its playing state.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerVolume { get; set; }
        public float time { get; set; }

        private bool playing;
        private float startedAt;

        // Playing lasts as long as the clip would, in real time; placeholder clips have no length,
        // so only a looping source stays playing until it is stopped.
        public bool isPlaying =>
            playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length - time);

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
