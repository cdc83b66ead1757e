// Stand-in for UnityEngine.Application: the data folders live beside the program (Assets/, Assets/StreamingAssets,
// and writable Persistent/ and TemporaryCache/ folders); Quit stops PlayerLoop.RunFrames.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        static string s_Base = AppContext.BaseDirectory;

        static string Dir(params string[] parts)
        {
            var p = Path.Combine(s_Base, Path.Combine(parts));
            Directory.CreateDirectory(p);
            return p.Replace('\\', '/').TrimEnd('/');
        }

        public static string dataPath { get { return Dir("Assets"); } }

        public static string streamingAssetsPath { get { return Dir("Assets", "StreamingAssets"); } }

        public static string persistentDataPath { get { return Dir("Persistent"); } }

        public static string temporaryCachePath { get { return Dir("TemporaryCache"); } }

        public static bool isMobilePlatform { get { return false; } }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Debug.Write("Log", "Application.Quit");
            PlayerLoop.s_QuitRequested = true;
        }

        /// <summary>
        /// Unity opens the address in the system's browser; this stub only writes it to the log.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Write("Log", "Application.OpenURL " + url);
        }
    }
}
