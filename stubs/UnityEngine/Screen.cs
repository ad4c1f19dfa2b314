// Stand-in for the engine's screen: its size comes from the GAME_SCREEN setting ("WxH", 800x480 by default).
namespace UnityEngine
{
    public static class Screen
    {
        private static int[] size;

        public static int width
        {
            get { return (size ??= EngineHost.ScreenSize())[0]; }
        }

        public static int height
        {
            get { return (size ??= EngineHost.ScreenSize())[1]; }
        }
    }
}
