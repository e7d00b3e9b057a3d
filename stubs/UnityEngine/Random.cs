// Stand-in for the Unity engine: UnityEngine.Random, backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // The upper bound is excluded, as in Unity (min when equal; reversed bounds give (max, min]).
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : max == min ? min : rng.Next(max + 1, min + 1);

        // Both bounds are included.
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
    }
}
