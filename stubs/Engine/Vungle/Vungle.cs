// Stand-in for the Vungle video-ad SDK (Vungle): init caches an ad (available from the next frame); playAdWithOptions
// plays it at once (recorded in playedAds), raises the ad-ended event, and the next ad is available a frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Vungle
{
    public static event Action onAdEndedEvent;
    public static event Action<bool> adPlayableEvent;

    public static readonly List<Dictionary<string, object>> playedAds = new List<Dictionary<string, object>>();
    public static bool initialized;
    static bool adCached;

    public static void init(string androidAppId, string iosAppId, string winAppId)
    {
        initialized = true;
        CacheAd();
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (!initialized || !adCached)
        {
            Debug.Log("Vungle: no ad to play");
            return;
        }
        adCached = false;
        adPlayableEvent?.Invoke(false);
        playedAds.Add(new Dictionary<string, object>(options));
        Debug.Log("Vungle: ad played");
        onAdEndedEvent?.Invoke();
        CacheAd();
    }

    public static void onPause() { }

    public static void onResume() { }

    static void CacheAd()
    {
        EngineLoop.Post(() =>
        {
            adCached = true;
            adPlayableEvent?.Invoke(true);
        });
    }
}
