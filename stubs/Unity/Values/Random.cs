// Stand-in for UnityEngine.Random (Unity engine random numbers).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static readonly object gate = new object();

        public static void InitState(int seed)
        {
            lock (gate)
            {
                generator = new System.Random(seed);
            }
        }

        // 0.0 to 1.0, both inclusive.
        public static float value
        {
            get
            {
                lock (gate)
                {
                    return (float)(generator.Next(0, 16777217) / 16777216.0);
                }
            }
        }

        // min inclusive, max exclusive; returns min when max <= min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (gate)
            {
                return generator.Next(min, max);
            }
        }

        // min and max inclusive.
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
