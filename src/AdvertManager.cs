using System;
using UnityEngine.Advertisements;
using util;

// The reward video of the buy-feathers dialog (Unity Ads' rewarded placement). Only a video watched to its end rewards: the
// caller's onRewarded runs and the view is logged.
public class AdvertManager
{
    public static readonly string PLACEMENT_ID = "rewardedVideo";

    private static AdvertManager instance;

    public Advert advert = new Advert();

    private AdvertManager()
    {
        Advertisement.Initialize(UtilConstants.UNITY_PROJECT_ID);
        advert.adData.adName = PLACEMENT_ID;
    }

    public static AdvertManager GetInstance()
    {
        if (instance == null)
            instance = new AdvertManager();
        return instance;
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    public bool AdExists()
    {
        return Advertisement.IsReady(PLACEMENT_ID);
    }

    public void ShowAd(Action onRewarded)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = result =>
        {
            if (result != ShowResult.Finished)
                return;
            advert.adData.viewCount++;
            AnalyticsManager.instance.LogVideoAdComplete(advert);
            onRewarded();
        };
        Advertisement.Show(PLACEMENT_ID, options);
    }
}
