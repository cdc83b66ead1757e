// Stand-in for Loxodon Framework's logging (Loxodon.Log): loggers that write to Unity's Debug log.
using System;
using UnityEngine;

namespace Loxodon.Log
{
    public interface ILog
    {
        bool IsWarnEnabled { get; }
        void WarnFormat(string format, params object[] args);
    }

    public static class LogManager
    {
        public static ILog GetLogger(Type type)
        {
            return new DebugLog(type != null ? type.Name : "");
        }

        private class DebugLog : ILog
        {
            private readonly string name;

            public DebugLog(string name)
            {
                this.name = name;
            }

            /// <summary>
            /// Fixed true here; Loxodon's loggers follow their level setting.
            /// </summary>
            public bool IsWarnEnabled { get { return true; } }

            public void WarnFormat(string format, params object[] args)
            {
                Debug.LogWarning(name + ": " + string.Format(format, args));
            }
        }
    }
}
