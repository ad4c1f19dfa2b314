// Stand-in for the engine's Resources folder: assets are read from EngineHost.ResourcesPath by extension.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        // path.png gives a Texture2D, path.wav an AudioClip, path.txt a TextAsset; missing gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(EngineHost.ResourcesPath, path);
            string name = Path.GetFileName(path);
            Object asset = null;
            if (File.Exists(file + ".png"))
            {
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(File.ReadAllBytes(file + ".png"));
                texture.name = name;
                asset = texture;
            }
            else if (File.Exists(file + ".wav"))
            {
                asset = new AudioClip { name = name };
            }
            else if (File.Exists(file + ".txt"))
            {
                asset = new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
            }
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
