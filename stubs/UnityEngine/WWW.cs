// Stand-in for UnityEngine.WWW: reads file:// URLs and plain paths for real, at once (done on creation).
// Network URLs are not fetched here: they end with an error, so no address the code names is ever called.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        byte[] m_Bytes;
        string m_Error;

        public WWW(string url)
        {
            m_Url = url ?? "";
            try
            {
                string path = LocalPath(m_Url);
                if (path == null) m_Error = "network access is not available in the stand-in: " + m_Url;
                else if (!File.Exists(path)) m_Error = "Couldn't open file " + path;
                else m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        // the file a URL names, or null for a network URL
        internal static string LocalPath(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                var p = url.Substring(7);
                // file:///C:/x and file:///home/x
                if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
                return Uri.UnescapeDataString(p);
            }
            if (url.Contains("://")) return null;
            return url;
        }

        public override bool keepWaiting { get { return false; } }

        public bool isDone { get { return true; } }

        public float progress { get { return 1f; } }

        public string error { get { return m_Error; } }

        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }

        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (m_Bytes != null) t.LoadImage(m_Bytes);
                return t;
            }
        }

        public AudioClip GetAudioClip()
        {
            var clip = (AudioClip)Resources.Placeholder(typeof(AudioClip));
            clip.name = Path.GetFileNameWithoutExtension(m_Url);
            return clip;
        }

        public void Dispose()
        {
            m_Bytes = null;
        }
    }
}
