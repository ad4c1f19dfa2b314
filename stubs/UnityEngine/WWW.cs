// Stand-in for the engine's downloads: file:// reads the file at once, http(s):// asks in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static HttpClient client = new HttpClient();

        private byte[] data;
        private string failure;
        private volatile bool finished;

        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                try
                {
                    data = File.ReadAllBytes(url.Substring("file://".Length));
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                finished = true;
            }
            else
            {
                Task.Run(() => Fetch(url));
            }
        }

        private async Task Fetch(string url)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                if (response.IsSuccessStatusCode)
                    data = await response.Content.ReadAsByteArrayAsync();
                else
                    failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finished = true;
        }

        public bool isDone
        {
            get { return finished; }
        }

        public float progress
        {
            // This stub gives only 0 before finishing and 1 after, while the engine also reports
            // fractional progress during a download.
            get { return finished ? 1 : 0; }
        }

        public string error
        {
            get { return finished ? failure : null; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D image = new Texture2D(8, 8);
                image.LoadImage(data);
                return image;
            }
        }

        public AssetBundle assetBundle
        {
            // The engine builds the bundle from the downloaded bytes, but this stub gives an empty
            // bundle for any finished download that has bytes.
            get { return finished && data != null ? new AssetBundle() : null; }
        }

        public void Dispose()
        {
            data = null;
        }
    }

    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
