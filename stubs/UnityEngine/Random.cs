// Stand-in for the engine's random numbers: a fixed seed, so runs are repeatable.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random(0);

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        // The upper bound is excluded.
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
