// Stand-in for the engine's clock: a fixed step of 1/30 s a frame, so runs are repeatable.
namespace UnityEngine
{
    public static class Time
    {
        private const double step = 1.0 / 30;
        private static double now;
        // The engine's clock is past 0 when scripts first run.
        private static double realtime = step;

        public static float timeScale = 1;
        public static float deltaTime = (float)step;

        public static float time
        {
            get { return (float)now; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realtime; }
        }

        internal static void Advance()
        {
            realtime += step;
            deltaTime = (float)(step * timeScale);
            now += step * timeScale;
        }

        internal static void Reset()
        {
            now = 0;
            realtime = step;
            timeScale = 1;
            deltaTime = (float)step;
        }
    }
}
