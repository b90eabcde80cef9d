// Stand-in for Unity's Random: shared pseudo-random source (Range with exclusive int max, value in [0,1]).
namespace UnityEngine
{
    public static partial class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        public static float value => (float)s_Random.NextDouble();

        /// <summary>
        /// Built on NextDouble, which stays below 1, so maxInclusive comes only through float
        /// rounding, while Unity's Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)s_Random.NextDouble();

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return s_Random.Next(minInclusive, maxExclusive);
            if (minInclusive > maxExclusive) return minInclusive - s_Random.Next(0, minInclusive - maxExclusive);
            return minInclusive;
        }
    }
}
