// Stand-in for the Unity engine: UnityEngine.AudioSource and AudioClip (no sound; the source keeps its state).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip() { }
        public AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1f;
        bool playing;
        float startTime;

        // A looped clip plays until stopped; a single one for its length (audio ignores timeScale).
        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length);

        public void Play() { playing = true; startTime = Time.unscaledTime; }
        public void Stop() { playing = false; }
    }
}
