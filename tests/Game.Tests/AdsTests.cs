using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using data;
using manager;
using MiniJSON;
using UnityEngine;
using util;
using Xunit;

public class AdsTests
{
    const string Dialog = "UI Root (2D)/Camera/Anchor/Dialog Container/AdDialog";

    // The ad server offers only the given ads of the seed (so a test knows which one is picked).
    static GameFixture StartWithAds(params int[] adIds)
    {
        var game = new GameFixture(loadScene: false, pastTutorial: true);
        if (adIds.Length > 0)
        {
            JsonArray ads = game.State.Data["ads"].AsArray();
            foreach (JsonNode ad in ads.ToList())
                if (!adIds.Contains((int)ad["ad_id"])) ads.Remove(ad);
        }
        Application.LoadLevel(GameFixture.SceneName);
        return game;
    }

    static bool IconReady(GameFixture game) =>
        game.SceneLoaded() && AdManager.GetInstance().adIcon != null && AdManager.GetInstance().adIcon.ready;

    static GameObject Find(string path) => GameObject.Find("Main Camera").transform.Find(path).gameObject;

    static AdDialogScript OpenAdDialog(GameFixture game)
    {
        Assert.True(game.RunUntil(() => IconReady(game)));
        UICamera.Tap(AdManager.GetInstance().adIcon.gameObject);
        Assert.True(GameScene.instance.loadingDialog.isOpen);
        AdDialogScript dialog = Find(Dialog).GetComponent<AdDialogScript>();
        Assert.True(game.RunUntil(() => dialog.IsOpen && dialog.adImage.mainTexture != null && !GameScene.instance.loadingDialog.isOpen));
        EngineLoop.Frame();
        return dialog;
    }

    [Fact]
    public void StartPicksAnAdAndPlacesItsIconBesideTheSettingsButton()
    {
        using (var game = StartWithAds())
        {
            Assert.True(game.RunUntil(() => IconReady(game)));
            Assert.Contains("get_all_ads", game.State.Log);
            AdManager ads = AdManager.GetInstance();
            Assert.Equal(new[] { 1, 2, 3 }, ads.ads.Select(a => a.id));
            AdIconScript icon = ads.adIcon;
            string iconPath = UtilConstants.SHOP_BACKGROUND_PATH + "/" + Path.GetFileName(ads.adData.iconUrl);
            Assert.True(File.Exists(iconPath));
            Assert.Same(APIManager.GetInstance().textures[iconPath], icon.GetComponent<UITexture>().mainTexture);
            Assert.Same(icon.adTexture, ads.adData.getIcon());
            Transform settings = GameScene.instance.settingsBtn.transform;
            Assert.Same(settings.parent, icon.transform.parent);
            Assert.True(Vector3.Distance(settings.position - new Vector3(0.05f, 0.25f, 0), icon.transform.position) < 1e-3f);
            Assert.Equal(Vector3.one, icon.transform.localScale);
        }
    }

    [Fact]
    public void TappingTheIconShowsTheAdDialogWithItsImageAndCloseHidesIt()
    {
        using (var game = StartWithAds(2))
        {
            AdDialogScript dialog = OpenAdDialog(game);
            Assert.True(dialog.gameObject.activeSelf);
            string imagePath = UtilConstants.SHOP_BACKGROUND_PATH + "/bird_banner.png";
            Assert.True(File.Exists(imagePath));
            Assert.Same(APIManager.GetInstance().textures[imagePath], dialog.adImage.mainTexture);

            UICamera.Tap(dialog.closeBtn.gameObject);
            Assert.False(dialog.IsOpen);
            Assert.False(dialog.gameObject.activeSelf);

            int textures = APIManager.GetInstance().textures.Count;
            dialog = OpenAdDialog(game);
            Assert.Equal(textures, APIManager.GetInstance().textures.Count);
            Assert.Same(APIManager.GetInstance().textures[imagePath], dialog.adImage.mainTexture);
        }
    }

    [Fact]
    public void PlayNowStoresTheAdOpensTheStoreRemovesTheIconAndHides()
    {
        using (var game = StartWithAds(1))
        {
            AdDialogScript dialog = OpenAdDialog(game);
            GameObject icon = AdManager.GetInstance().adIcon.gameObject;
            UICamera.Tap(dialog.adImage.gameObject);
            Assert.Equal("1", PlayerPrefs.GetString(AdManager.AD_APP_ID));
            Assert.Equal(new[] { "http://store.example/app/fishtown" }, Application.openedUrls);
            Assert.Null(AdManager.GetInstance().adIcon);
            Assert.False(dialog.gameObject.activeSelf);
            EngineLoop.Frame();
            Assert.True(icon == null);
        }
    }

    [Fact]
    public void TheRewardTimerClaimsTheStoredAdsRewardFromTheServer()
    {
        using (var game = StartWithAds(1))
        {
            Assert.True(game.RunUntil(() => IconReady(game)));
            JsonObject user = game.SeedUser;
            int feathers = (int)user["feather"];
            PlayerPrefs.SetString(AdManager.AD_APP_ID, "1");
            AdManager.GetInstance().SetRewardTimer();
            EngineLoop.RunSeconds(AdManager.REWARD_TIME - 1);
            Assert.DoesNotContain("set_ad_reward_recieved", game.State.Log);

            Assert.True(game.RunUntil(() => GameScene.instance.feathersLabel.text == (feathers + 3).ToString()));
            Assert.Equal(feathers + 3, (int)user["feather"]);
            Assert.Equal(feathers + 3, DataManager.GetInstanse().userData.feather);
            Assert.False(PlayerPrefs.HasKey(AdManager.AD_APP_ID));
        }
    }

    [Fact]
    public void TheReadyIconCountsAFullScreenShowing()
    {
        using (var game = StartWithAds(1))
        {
            Assert.True(game.RunUntil(() => IconReady(game)));
            EngineLoop.Frame();
            Assert.Equal(1, PreferenceManager.getInstance().GetInterstatialAdCount(1));
        }
    }

    [Fact]
    public void FullScreenCountStopsPastTheAdsLimitAndWhileATutorialOrAlertIsOpen()
    {
        using (var game = StartWithAds(1))
        {
            Assert.True(game.RunUntil(() => IconReady(game)));
            EngineLoop.Frame();
            PreferenceManager prefs = PreferenceManager.getInstance();
            Assert.Equal(2, AdManager.GetInstance().adData.fullscreenCount);

            int CountAfterNewIcon(int start)
            {
                prefs.SetInterstatialAdCount(1, start);
                var icon = ((GameObject)Object.Instantiate(Resources.Load(AdManager.AD_ICON_PREFAB))).GetComponent<AdIconScript>();
                icon.ready = true;
                EngineLoop.Frames(2);
                return prefs.GetInterstatialAdCount(1);
            }

            Assert.Equal(3, CountAfterNewIcon(2));
            Assert.Equal(3, CountAfterNewIcon(3));
            GameScene.instance.tutorialDialogDynamic.IsOpen = true;
            Assert.Equal(0, CountAfterNewIcon(0));
            GameScene.instance.tutorialDialogDynamic.IsOpen = false;
            GameScene.instance.alertDialogScript.IsOpen = true;
            Assert.Equal(0, CountAfterNewIcon(0));
        }
    }

    [Fact]
    public void AVideoAdPlaysInTheSdkAndItsEndGrantsTheConfiguredFeathers()
    {
        using (var game = StartWithAds())
        {
            VungleAdManager video = VungleAdManager.GetInstanse();
            Assert.True(game.RunUntil(() => game.SceneLoaded() && video.isAdAvailable));
            Assert.True(Vungle.initialized);
            UserData user = DataManager.GetInstanse().userData;
            int feathers = user.feather;
            Assert.Equal(2, user.configData.adRewardFeathers);
            int played = Vungle.playedAds.Count;

            video.ShowAdVideo();
            Assert.Equal(played + 1, Vungle.playedAds.Count);
            Assert.Equal("YES", Vungle.playedAds.Last()["incentivized"]);
            Assert.Equal(feathers + 2, user.feather);
            Assert.False(video.isAdAvailable);
            EngineLoop.Frames(40);
            Assert.True(video.isAdAvailable);
            Assert.Equal((feathers + 2).ToString(), GameScene.instance.feathersLabel.text);
        }
    }

    [Fact]
    public void AdDataReadsTheAdServersAnswer()
    {
        using (var game = new GameFixture(false))
        {
            var query = new Dictionary<string, string> { ["market"] = UtilConstants.CONFIG_VERSION, ["app"] = AdConstants.appName };
            var answer = (IDictionary)Json.Deserialize(game.State.HandleAds("get_all_ads", query).ToJsonString());
            List<AdData> ads = ((IList)answer["ads"]).Cast<object>().Select(a => new AdData(a)).ToList();
            Assert.Equal(new[] { 1, 2 }, ads.Select(a => a.id));
            AdData fish = ads[0];
            Assert.Equal(60, fish.probability);
            Assert.Equal("http://img.example/ads/fish_icon.png", fish.iconUrl);
            Assert.Equal("http://img.example/ads/fish_banner.jpg", fish.imageUrl);
            Assert.Equal("http://store.example/app/fishtown", fish.actionUrl);
            Assert.Equal("Fish Town", fish.title);
            Assert.Equal("com.example.fishtown", fish.packageName);
            Assert.Equal(AdData.REWARD_TYPE_FEATHER, fish.rewardType);
            Assert.Equal(3, fish.rewardValue);
            Assert.Equal(2, fish.fullscreenCount);
            Assert.Equal(AdData.REWARD_TYPE_NONE, ads[1].rewardType);
        }
    }

    [Fact]
    public void TheAdIsPickedByItsShareOfTheProbabilities()
    {
        var ads = new List<AdData> { new AdData { id = 1, probability = 60 }, new AdData { id = 0, probability = 0 }, new AdData { id = 2, probability = 40 } };
        Assert.Equal(1, AdManager.PickAd(ads, 0).id);
        Assert.Equal(1, AdManager.PickAd(ads, 59).id);
        Assert.Equal(2, AdManager.PickAd(ads, 60).id);
        Assert.Equal(2, AdManager.PickAd(ads, 99).id);
        Assert.Null(AdManager.PickAd(ads, 100));
        Assert.Null(AdManager.PickAd(new List<AdData>(), 0));
    }

    [Fact]
    public void DownloadKeepsAnExistingFileAndCachesItsTextureOnce()
    {
        using (var game = StartWithAds())
        {
            Assert.True(game.RunUntil(game.SceneLoaded));
            string dir = UtilConstants.SHOP_BACKGROUND_PATH;
            Directory.CreateDirectory(dir);
            byte[] cached = { 1, 2, 3, 4 };
            File.WriteAllBytes(dir + "/cached_banner.png", cached);
            var done = new List<string>();
            APIManager api = APIManager.GetInstance();
            api.Download("http://img.example/ads/cached_banner.png", dir, done.Add);
            Assert.True(game.RunUntil(() => done.Count == 1));
            Assert.Equal(dir + "/cached_banner.png", done[0]);
            Assert.Equal(cached, File.ReadAllBytes(done[0]));
            Texture2D texture = api.textures[done[0]];
            Assert.Equal(cached, texture.GetRawTextureData());

            int count = api.textures.Count;
            api.Download("http://img.example/ads/cached_banner.png", dir, done.Add);
            Assert.True(game.RunUntil(() => done.Count == 2));
            Assert.Equal(count, api.textures.Count);
            Assert.Same(texture, api.textures[done[1]]);
        }
    }

    [Fact]
    public void TheAdRewardRequestIsSignedAndOnlyGivenOnce()
    {
        using (var game = new GameFixture(false))
        {
            HttpClientManager.getInstance().userId = "1";
            int feathers = (int)game.SeedUser["feather"];
            var answers = new List<IDictionary>();
            var request = new APIManager.RequestObject();
            request.onSuccess += json => { lock (answers) answers.Add((IDictionary)json); };
            APIManager.GetInstance().setAdRewardRecieved(1, "feather", 3, "icon", request);

            Assert.Equal("POST", request.requestMethod);
            Assert.StartsWith(UtilConstants.SERVER_URL + "t=set_ad_reward_recieved&user_id=1&sig=", request.requestString);
            var query = request.requestString.Substring(request.requestString.IndexOf('?') + 1).Split('&')
                .Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
            Assert.Equal(APIManager.Md5(query["r"] + APIManager.secret + "1"), query["sig"]);
            Assert.Equal(UtilConstants.APP_VERSION, query["v"]);
            Assert.Equal(UtilConstants.CONFIG_VERSION, query["configVersion"]);
            Assert.Equal("&ad_id=1&reward_type=feather&reward_value=3&anim_quality=" + Global.animQualityString
                + "&position=icon&size=" + Global.sizeString, request.requestParams);

            Assert.True(game.RunUntil(() => { lock (answers) return answers.Count == 1; }));
            Assert.Equal(feathers + 3, System.Convert.ToInt32(answers[0]["feather"]));

            var again = new APIManager.RequestObject();
            again.onSuccess += json => { lock (answers) answers.Add((IDictionary)json); };
            APIManager.GetInstance().setAdRewardRecieved(1, "feather", 3, "icon", again);
            Assert.True(game.RunUntil(() => { lock (answers) return answers.Count == 2; }));
            Assert.Equal("ad reward already received: 1", answers[1]["error"]);
            Assert.Equal(feathers + 3, (int)game.SeedUser["feather"]);
        }
    }
}
