/*
 * Holds one ad entry parsed from the ad server's reply, plus the icon and image textures attached
 * after download. The object constructor reads each field from a MiniJSON dictionary and parses
 * the numeric ones with Int32.Parse, so a missing key or a non-numeric value throws. setActionUrl
 * can replace the server's action URL with a store link built for the current config version.
 */
using System;
using UnityEngine;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using util;

public class AdData
{
    public static readonly string REWARD_TYPE_NONE ="none";
    public static readonly string REWARD_TYPE_FEATHER="feather";
    public static readonly string REWARD_TYPE_CREATURE="creature";
    public static readonly string REWARD_TYPE_ITEM="item";

    /// <summary>
    /// Appended to store links by setActionUrl; the utm string is URL-encoded so that it forms a
    /// single referrer value.
    /// </summary>
    private static readonly string INTERSTATIAL_REFERRER = "referrer=" + Util.UrlEncode("utm_source=fishadventureseasons&utm_medium=x&utm_content=interstatial");

    public int id;
    public int probability;
    public string iconUrl;
    public string imageUrl;
    public string actionUrl;
    public string title;
    public string description;
    public string packageName;
    public string rewardType;
    public int rewardValue;
    public int fullscreenCount;

    private Texture2D icon;
    private Texture2D image;

    public AdData() { }

    /// <summary>
    /// Each value is turned into a string before parsing, so a number sent as 5 or as "5" gives 5
    /// either way.
    /// </summary>
    public AdData(object data)
    {
        IDictionary adMap = data as IDictionary;

        id = Int32.Parse(adMap["ad_id"].ToString());
        probability = Int32.Parse(adMap["probability"].ToString());
        iconUrl = adMap["icon_url"].ToString();
        imageUrl = adMap["image_url"].ToString();
        actionUrl = adMap["action_url"].ToString();
        title = adMap["title"].ToString();
        description = adMap["description"].ToString();
        packageName = adMap["package_name"].ToString();
        rewardType = adMap["reward_type"].ToString();
        rewardValue = Int32.Parse(adMap["reward_value"].ToString());
        fullscreenCount = Int32.Parse(adMap["fullscreen_count"].ToString());
    }

    public void setImage(Texture2D image)
    {
        this.image = image;
    }

    public void setIcon(Texture2D icon)
    {
        this.icon = icon;
    }

    public Texture2D getImage()
    {
        return image;
    }

    public Texture2D getIcon()
    {
        return icon;
    }

    /// <summary>
    /// Only the Google and Amazon config versions change actionUrl, to the store prefix +
    /// packageName + "&amp;" + referrer; other versions keep the server's value.
    /// </summary>
    public void setActionUrl()
    {
        if (UtilConstants.CONFIG_VERSION.Equals(UtilConstants.GOOGLE_VERSION))
        {
            this.actionUrl = AdConstants.GOOGLE_PLAY_MARKET_URL + this.packageName+"&"+INTERSTATIAL_REFERRER;
        }
        else if (UtilConstants.CONFIG_VERSION.Equals(UtilConstants.AMAZON_VERSION))
        {
            this.actionUrl = AdConstants.AMAZON_APP_STORE_URL + this.packageName + "&" + INTERSTATIAL_REFERRER;
        }
    }
}
