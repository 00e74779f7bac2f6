// Stand-in for UnityEngine.Application (plain replacement of the Unity engine, see README).
// The program runs as a Linux player; StreamingAssets sits next to the built program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        // Raised by Quit(); the host ends its frame loop.
        public static event Action quitting;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static bool isMobilePlatform => false;

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static string persistentDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AirFighter");

        // Echo of log messages to standard output; the host may turn it off.
        public static bool logToConsole { get; set; } = true;

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitting?.Invoke();
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            if (logToConsole)
            {
                Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            }
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ResetApplication()
        {
            logMessageReceived = null;
            quitting = null;
        }
    }
}
