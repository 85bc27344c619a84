// Stand-in for Unity Ads (UnityEngine.Advertisements): Initialize caches a video, ready from the next frame; Show plays the ready
// video at once and answers Finished, and the next video is ready a frame later; with no ready
// video Show answers Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        static bool ready;

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Cache();
        }

        public static bool IsReady(string placementId) { return isInitialized && ready; }

        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady(placementId))
            {
                options.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            ready = false;
            Debug.Log("Unity Ads: video played (" + placementId + ")");
            options.resultCallback?.Invoke(ShowResult.Finished);
            Cache();
        }

        static void Cache() { EngineLoop.Post(() => ready = true); }
    }
}
