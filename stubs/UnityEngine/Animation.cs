// Stand-in for the Unity engine: the legacy UnityEngine.Animation and AnimationClip (a clip plays for its length in game time).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        bool playing;
        float startTime;

        // Test hook: how many times Play was called.
        public int PlayCount { get; private set; }
        public string LastPlayed { get; private set; }

        public bool isPlaying => playing && clip != null && Time.time - startTime < clip.length;

        public bool Play() => Play(clip != null ? clip.name : null);
        public bool Play(string name)
        {
            PlayCount++;
            LastPlayed = name;
            playing = true;
            startTime = Time.time;
            return true;
        }

        public void Stop() { playing = false; }
    }
}
