// Stand-in for EzSharing (the asset-store sharing package, see README): builds each network's share link
// from the arguments and opens it with Application.OpenURL.
using System.Collections.Generic;
using UnityEngine;

public static class EzSharing
{
    public static void FacebookShare(string url)
    {
        Open("https://www.facebook.com/sharer/sharer.php", ("u", url));
    }

    public static void VKShare(string url, string title, string description, string image, bool noparse)
    {
        Open("https://vk.com/share.php", ("url", url), ("title", title), ("description", description), ("image", image), ("noparse", noparse ? "true" : "false"));
    }

    public static void TwitterShare(string url, string text)
    {
        Open("https://twitter.com/intent/tweet", ("url", url), ("text", text));
    }

    // Arguments that are null are left out of the query.
    private static void Open(string baseUrl, params (string key, string value)[] query)
    {
        List<string> parts = new List<string>();
        foreach ((string key, string value) in query)
        {
            if (value != null)
            {
                parts.Add(key + "=" + System.Uri.EscapeDataString(value));
            }
        }
        Application.OpenURL(parts.Count == 0 ? baseUrl : baseUrl + "?" + string.Join("&", parts));
    }
}
