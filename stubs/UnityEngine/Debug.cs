// Stand-in for the engine's console: Debug.Log prints through EngineHost.Log.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Log(message == null ? "Null" : message.ToString());
        }
    }
}
