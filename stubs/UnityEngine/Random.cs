// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. One global xorshift128
// generator; InitState reseeds it, so a seeded run repeats.
namespace UnityEngine
{
    public static class Random
    {
        private static uint s0;
        private static uint s1;
        private static uint s2;
        private static uint s3;

        static Random()
        {
            InitState(DefaultSeed);
        }

        internal const int DefaultSeed = 1;

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (Next() & 0x7FFFFFu) / 8388607f; }
        }

        // min..max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; min when they are equal. With min > max: max excluded, min included.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return (int)(min + Next() % (uint)((long)max - min));
            }
            return (int)(min - Next() % (uint)((long)min - max));
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }
    }
}
