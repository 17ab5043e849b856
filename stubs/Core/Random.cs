// Stand-in for UnityEngine.Random: random numbers (int Range excludes max, float Range includes both).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Restarts the sequence from <paramref name="seed"/>, so the same calls give the same numbers.</summary>
        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>Uniform in [0, 1], both ends included.</summary>
        public static float value => generator.Next(0x1000001) / (float)0x1000000;

        /// <summary>Uniform between the two values, both included, either order.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>Uniform in [min, max); min when max &lt;= min.</summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
    }
}
