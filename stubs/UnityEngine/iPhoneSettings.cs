// Stand-in for the engine's device settings: a device id made once per data folder and kept there.
using System;
using System.IO;

namespace UnityEngine
{
    public static class iPhoneSettings
    {
        public static string uniqueIdentifier
        {
            get
            {
                string file = Path.Combine(EngineHost.DataPath, "device_id.txt");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(EngineHost.DataPath);
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
