// Stand-in for the engine's assets: textures (only their size is kept), fonts and text assets.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            name = string.Empty;
            this.width = width;
            this.height = height;
        }

        // Takes the size from the PNG header (the IHDR chunk, big-endian width and height).
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24)
                return false;
            for (int i = 0; i < signature.Length; i++)
                if (data[i] != signature[i])
                    return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        private static int BigEndian(byte[] data, int at)
        {
            return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
        }
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}
