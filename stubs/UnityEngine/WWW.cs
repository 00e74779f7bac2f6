// Stand-in for UnityEngine.WWW (plain replacement of the Unity engine, see README).
// Reads a local file path or a file:// URL; there is no network here.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring("file://".Length) : url;
            try
            {
                text = File.ReadAllText(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                error = e.Message;
                text = string.Empty;
            }
        }

        public string url { get; }

        public string text { get; }

        public string error { get; }

        public bool isDone => true;

        public override bool keepWaiting => !isDone;

        public void Dispose()
        {
        }
    }
}
