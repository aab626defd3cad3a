// Stand-in for the Unity engine: WWW reading a local file at once (file paths and file:// URLs only).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] data;

        public WWW(string url)
        {
            this.url = url;
            var path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            try
            {
                // Any other scheme fails at once with an error. Unity's WWW downloads http and
                // https URLs.
                if (path.Contains("://")) error = "no network in the stand-in: " + url;
                else data = File.ReadAllBytes(path);
            }
            catch (Exception e) { error = e.Message; }
        }

        public string url { get; }
        public string error { get; }
        public bool isDone { get { return true; } }
        public void Dispose() { }
        public override bool keepWaiting { get { return false; } }
        public byte[] bytes { get { return data ?? new byte[0]; } }

        public string text
        {
            get
            {
                if (data == null) return "";
                var s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url) };
                t.LoadImage(bytes); // not a PNG: Unity's 8x8 placeholder size stays
                return t;
            }
        }
    }
}
