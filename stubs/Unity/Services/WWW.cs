// Stand-in for UnityEngine.WWW (Unity engine web requests): the device is offline, so every request
// reports the error "offline" at once and is done from the next frame on, with no texture.
using System;

namespace UnityEngine
{
    public class WWW
    {
        private readonly int createdFrame;

        public WWW(string url)
        {
            this.url = url;
            createdFrame = Time.frameCount;
        }

        public string url { get; }
        public string error => "offline";
        public bool isDone => Time.frameCount > createdFrame;
        public Texture2D texture => null;

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? "").Replace("%20", "+");
        }
    }
}
