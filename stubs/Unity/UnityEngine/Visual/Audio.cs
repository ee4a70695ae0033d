// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener (state only, no sound).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        bool paused;

        public void Play() { isPlaying = true; paused = false; }
        public void Pause() { paused = isPlaying || paused; isPlaying = false; }
        public void UnPause() { if (paused) isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }

        // A one-shot has no length here, so it is over as soon as it starts.
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener
    {
        public static bool pause { get; set; }
    }
}
