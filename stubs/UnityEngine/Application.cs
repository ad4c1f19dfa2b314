// Stand-in for the engine's Application: scene loads, platform, links, quitting and the data folder.
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string loadedLevelName
        {
            get { return EngineHost.loadedLevelName; }
        }

        public static int loadedLevel
        {
            get { return EngineHost.loadedLevel; }
        }

        // The game is an Android build.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static string persistentDataPath
        {
            get { return EngineHost.DataPath; }
        }

        // The load happens at the end of the frame.
        public static void LoadLevel(string name)
        {
            EngineHost.pendingLevel = name;
        }

        public static void OpenURL(string url)
        {
            EngineHost.Log("url: " + url);
        }

        public static void Quit()
        {
            EngineHost.Log("quit");
            EngineHost.QuitRequested = true;
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10
    }
}
