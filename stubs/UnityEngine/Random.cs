// Stand-in for Unity's Random: a static, seedable random number source.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_seed = Environment.TickCount;
        private static System.Random s_random = new System.Random(s_seed);

        public static void InitState(int seed)
        {
            s_seed = seed;
            s_random = new System.Random(seed);
        }

        public static float value
        {
            // Never reaches 1, unlike Unity's value, whose range includes 1.
            get { return (float)s_random.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return s_random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
