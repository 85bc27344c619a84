/*
 * A lazily created singleton holding the ad server's list, the one icon of the picked ad, and a
 * timer that later claims that ad's reward. Server answers arrive on a worker thread, so onSuccess
 * and the reward request move their work to the main thread before touching the scene or the user
 * data. The reward goes to the ad whose id is stored under AD_APP_ID in PlayerPrefs when the timer
 * ends, and RewardReceived deletes that key whatever the server answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using manager;
using util;

// The cross-promotion ad: the ad server's list, the ad picked by its probability, its icon beside the settings button,
// and the reward for an ad whose store page the player opened (claimed once the reward timer has run).
public class AdManager
{
    public static readonly string AD_APP_ID = "ad_app_id";
    public static readonly string AD_ICON_PREFAB = "Prefabs/AdIcon";
    public static readonly string REWARD_POSITION = "icon";
    public static readonly float REWARD_TIME = 30f;

    private static AdManager instance;

    public IList<AdData> ads = new List<AdData>();
    public AdData adData;
    public AdIconScript adIcon;

    private Timer rewardTimer;

    private AdManager() { }

    public static AdManager GetInstance()
    {
        if (instance == null)
        {
            instance = new AdManager();
        }
        return instance;
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    // The ad server's answer, on APIManager's worker thread.
    public void onSuccess(object jsonObject)
    {
        GameScene.instance.RunOnMainThread(delegate
        {
            SetAds((IDictionary)jsonObject);
        });
    }

    private void SetAds(IDictionary json)
    {
        if (!json.Contains("ads"))
        {
            // With no "ads" key, only the error is logged; the previous list, picked ad and icon
            // stay as they were.
            Debug.LogError("get_all_ads: " + json["error"]);
            return;
        }
        ads.Clear();
        foreach (object ad in (IList)json["ads"])
        {
            ads.Add(new AdData(ad));
        }
        int total = 0;
        foreach (AdData ad in ads)
        {
            total += ad.probability;
        }
        // The integer Random.Range excludes its upper bound, so the roll stays below the sum. If
        // every probability is 0, Range(0, 0) returns 0, PickAd finds nothing, and no icon is
        // placed.
        adData = PickAd(ads, UnityEngine.Random.Range(0, total));
        if (adData == null || GameScene.instance == null)
        {
            return;
        }
        // Destroying the old icon first keeps at most one ad icon on screen after repeated
        // answers.
        DestroyAdIcon();
        // The icon is placed in the settings button's parent, so it appears beside that button.
        GameObject icon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(AD_ICON_PREFAB), GameScene.instance.settingsBtn.transform.parent);
        icon.name = "AdIcon";
        adIcon = icon.GetComponent<AdIconScript>();
        AdImagesDataLoader.GetInstance().getAdIconsAndImages(adData, false);
    }

    // roll in [0, sum of the probabilities): the ad whose share of that range holds it.
    public static AdData PickAd(IList<AdData> ads, int roll)
    {
        // Subtracts each ad's share until the roll falls inside one. With probabilities 10, 30, 60
        // and roll 25: 25 is not below 10, so the roll becomes 15, and the second ad is picked
        // because 15 < 30.
        foreach (AdData ad in ads)
        {
            if (roll < ad.probability)
            {
                return ad;
            }
            roll -= ad.probability;
        }
        // This is reached when the roll is at or past the sum of the probabilities, or when the
        // list is empty.
        return null;
    }

    public void DestroyAdIcon()
    {
        if (adIcon != null)
        {
            UnityEngine.Object.Destroy(adIcon.gameObject);
        }
        adIcon = null;
    }

    // The player went to the ad's store page: after REWARD_TIME the stored ad's reward is claimed from the game server.
    public void SetRewardTimer()
    {
        // A timer that is still running is disposed, so a second store visit restarts the
        // countdown instead of leaving two timers to claim.
        if (rewardTimer != null)
        {
            rewardTimer.Dispose(GameScene.instance);
        }
        rewardTimer = new Timer(REWARD_TIME, false, true);
        rewardTimer.completeTimerHandler += ClaimReward;
        GameScene.instance.AddUpdateable(rewardTimer);
    }

    private void ClaimReward()
    {
        // The finished timer is disposed and cleared first, so a later SetRewardTimer starts from
        // nothing.
        rewardTimer.Dispose(GameScene.instance);
        rewardTimer = null;
        AdData ad = GetAdById(PlayerPrefs.GetString(AD_APP_ID, string.Empty));
        if (ad == null)
        {
            return;
        }
        APIManager.RequestObject request = new APIManager.RequestObject();
        request.onSuccess += delegate (object jsonObject)
        {
            GameScene.instance.RunOnMainThread(delegate
            {
                RewardReceived((IDictionary)jsonObject);
            });
        };
        APIManager.GetInstance().setAdRewardRecieved(ad.id, ad.rewardType, ad.rewardValue, REWARD_POSITION, request);
    }

    private void RewardReceived(IDictionary json)
    {
        // The stored id is removed before the error check, so a failed claim is not retried.
        PlayerPrefs.DeleteKey(AD_APP_ID);
        PlayerPrefs.Save();
        if (json.Contains("error"))
        {
            Debug.LogError("set_ad_reward_recieved: " + json["error"]);
            return;
        }
        if (AdData.REWARD_TYPE_FEATHER.Equals(json["reward_type"]))
        {
            // Only feather rewards change a balance here. Passing false makes DoAction refresh the
            // HUD without the room sync.
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_FEATHER, Convert.ToInt32(json["reward_value"]), false);
        }
    }

    private AdData GetAdById(string adId)
    {
        foreach (AdData ad in ads)
        {
            // The ids are compared as text, because PlayerPrefs stores the id as a string.
            if (ad.id.ToString() == adId)
            {
                return ad;
            }
        }
        return null;
    }
}
