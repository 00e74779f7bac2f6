// Stand-in for UnityEngine.Debug (plain replacement of the Unity engine, see README).
// Every message goes to standard output and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message?.ToString() ?? "Null", string.Empty, LogType.Log);
        }

        public static void LogFormat(string format, params object[] args)
        {
            // With no arguments the format is logged unformatted, unlike Unity, which always runs
            // it through string.Format.
            Log(args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Application.Log(message?.ToString() ?? "Null", string.Empty, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(message?.ToString() ?? "Null", string.Empty, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }
    }
}
