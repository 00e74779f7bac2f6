// Stand-in for UnityEngine.WWW (plain replacement of the Unity engine, see README).
// Reads a file:// URL; as in the engine, a path without a URL scheme is an error. There is no network here.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            if (!url.StartsWith("file://", StringComparison.Ordinal))
            {
                error = "malformed URL: " + url;
                text = string.Empty;
                return;
            }
            try
            {
                text = File.ReadAllText(url.Substring("file://".Length));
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
