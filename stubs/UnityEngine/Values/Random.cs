// Stand-in for UnityEngine.Random: random numbers from a fixed seed, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random(0);

        // Inclusive of both ends, as in Unity.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);

        // Max is exclusive, as in Unity; min is returned when max <= min.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);

        public static float value => (float)s_Random.NextDouble();

    }
}
