// Stand-in for Unity Ads, UnityEngine.Advertisements (the ad service; plain stand-in, see README).
// No ads are fetched: once initialized every placement is ready, and showing one logs it and finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            if (string.IsNullOrEmpty(gameId))
            {
                Debug.LogError("Advertisement: initialization failed, the game id is empty.");
                return;
            }
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            if (!isInitialized)
            {
                Debug.LogWarning("Advertisement: not shown, the ad service is not initialized.");
                options?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            Debug.Log("Advertisement shown: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
