// Stand-in for UnityEngine.Debug and UnityEngine.ILogger: log lines go to the console with their level.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public sealed class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        static readonly Logger s_Logger = new Logger();
        static readonly object s_Lock = new object();

        // what was logged, for the host and tests (level, text)
        internal static event Action<string, string> Logged;

        public static ILogger unityLogger { get { return s_Logger; } }

        internal static void Write(string level, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            var h = Logged;
            if (h != null) h(level, text);
            if (!s_Logger.logEnabled) return;
            lock (s_Lock)
            {
                (level == "Log" ? Console.Out : Console.Error).WriteLine("[" + level + "] " + text);
            }
        }

        public static void Log(object message) { Write("Log", message); }

        public static void LogError(object message) { Write("Error", message); }

        public static void LogWarning(object message) { Write("Warning", message); }

        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }

        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }

        public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }

        /// <summary>
        /// Draws nothing in this stub, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }

        // used by the stand-in for exceptions thrown from messages and coroutines
        internal static void LogException(Exception exception) { Write("Exception", exception); }
    }
}
