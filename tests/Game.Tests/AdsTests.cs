/*
 * Exercises the game's ad features against the in-process server state. Each test builds a
 * GameFixture past the tutorial without a scene, lets StartWithAds trim the seed's ad list, and
 * only then loads the scene. The tests step the engine with RunUntil, Frame, Frames and
 * RunSeconds. They check three sides together: scene objects, the client's managers and user data,
 * and the server's JSON data with its log of command names. OpenAdDialog is the shared route into
 * the ad dialog. Several tests rely on seed values, such as ad 2's banner file and the 3- and
 * 2-feather rewards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using data;
using manager;
using UnityEngine;
using util;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Written relative to the Main Camera object, as Find below resolves it.
    /// </summary>
    const string Dialog = "UI Root (2D)/Camera/Anchor/Dialog Container/AdDialog";

    // The ad server offers only the given ads of the seed (so a test knows which one is picked).
    static GameFixture StartWithAds(params int[] adIds)
    {
        var game = new GameFixture(loadScene: false, pastTutorial: true);
        // With no ids every seed ad is kept, which the first test relies on to see ids 1, 2 and 3.
        if (adIds.Length > 0)
        {
            JsonArray ads = game.State.Data["ads"].AsArray();
            // Loops over a copy, so entries can be removed from the live array inside the loop.
            foreach (JsonNode ad in ads.ToList())
                if (!adIds.Contains((int)ad["ad_id"])) ads.Remove(ad);
        }
        // The scene is loaded only after the pruning, so the trimmed list is in place before the
        // scene starts.
        Application.LoadLevel(GameFixture.SceneName);
        return game;
    }

    /// <summary>
    /// The adIcon null check lets this run on frames before the manager has made its icon.
    /// </summary>
    static bool IconReady(GameFixture game) =>
        game.SceneLoaded() && AdManager.GetInstance().adIcon != null && AdManager.GetInstance().adIcon.ready;

    static GameObject Find(string path) => GameObject.Find("Main Camera").transform.Find(path).gameObject;

    /// <summary>
    /// Taps the icon and checks that the loading dialog opened at once. It then waits until the ad
    /// dialog is open with an image texture and loading has closed. The extra Frame runs one more
    /// update before the caller taps anything.
    /// </summary>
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
            // The server state's Run logs each command name, so this shows the ad list was fetched
            // before the icon appeared.
            Assert.Contains("get_all_ads", game.State.Log);
            AdManager ads = AdManager.GetInstance();
            // Unpruned, the seed's ads arrive in the order 1, 2, 3.
            Assert.Equal(new[] { 1, 2, 3 }, ads.ads.Select(a => a.id));
            AdIconScript icon = ads.adIcon;
            // The icon file is expected in the shop background folder, under the file name taken
            // from the ad's icon URL.
            string iconPath = UtilConstants.SHOP_BACKGROUND_PATH + "/" + Path.GetFileName(ads.adData.iconUrl);
            Assert.True(File.Exists(iconPath));
            Assert.Same(APIManager.GetInstance().textures[iconPath], icon.GetComponent<UITexture>().mainTexture);
            Assert.Same(icon.adTexture, ads.adData.getIcon());
            Transform settings = GameScene.instance.settingsBtn.transform;
            Assert.Same(settings.parent, icon.transform.parent);
            // The icon sits at the settings button's position moved by -0.05 in x and -0.25 in y,
            // within 0.001.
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
            // Ad 2 of the seed is expected to use this banner file.
            string imagePath = UtilConstants.SHOP_BACKGROUND_PATH + "/bird_banner.png";
            Assert.True(File.Exists(imagePath));
            Assert.Same(APIManager.GetInstance().textures[imagePath], dialog.adImage.mainTexture);
            // the open dialog covers the HUD: its icon takes no tap
            UICamera.Tap(AdManager.GetInstance().adIcon.gameObject);
            // A tap that reached the icon would have opened the loading dialog again.
            Assert.False(GameScene.instance.loadingDialog.isOpen);

            UICamera.Tap(dialog.closeBtn.gameObject);
            Assert.False(dialog.IsOpen);
            Assert.False(dialog.gameObject.activeSelf);

            // The second open must reuse the cached texture: the count of textures stays the same
            // and the same object is shown.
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
            // Tapping the ad image is the play-now action.
            UICamera.Tap(dialog.adImage.gameObject);
            Assert.Equal("1", PlayerPrefs.GetString(AdManager.AD_APP_ID));
            Assert.Equal(new[] { "http://store.example/app/fishtown" }, Application.openedUrls);
            // The manager drops its reference at once, but the icon object is only gone after the
            // next frame. The check uses == because the engine's equality treats a destroyed
            // object as null, which Assert.Null would not see.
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
            // Marks ad 1 as the ad whose reward is still owed, as play-now does.
            PlayerPrefs.SetString(AdManager.AD_APP_ID, "1");
            AdManager.GetInstance().SetRewardTimer();
            // One second short of REWARD_TIME no claim has gone out yet.
            EngineLoop.RunSeconds(AdManager.REWARD_TIME - 1);
            Assert.DoesNotContain("set_ad_reward_recieved", game.State.Log);

            // Once the timer fires, the claim adds 3 feathers, and the label, the server's user
            // and the client's user data all show it.
            Assert.True(game.RunUntil(() => GameScene.instance.feathersLabel.text == (feathers + 3).ToString()));
            Assert.Equal(feathers + 3, (int)user["feather"]);
            Assert.Equal(feathers + 3, DataManager.GetInstanse().userData.feather);
            // After the claim the stored ad id is removed.
            Assert.False(PlayerPrefs.HasKey(AdManager.AD_APP_ID));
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
            // The ad's limit is 2 showings.
            Assert.Equal(2, AdManager.GetInstance().adData.fullscreenCount);

            // Sets ad 1's interstitial count to start, spawns a fresh ready icon from the prefab
            // and returns the count after two frames, during which the icon's update may raise it.
            int CountAfterNewIcon(int start)
            {
                prefs.SetInterstatialAdCount(1, start);
                var icon = ((GameObject)Object.Instantiate(Resources.Load(AdManager.AD_ICON_PREFAB))).GetComponent<AdIconScript>();
                icon.ready = true;
                EngineLoop.Frames(2);
                return prefs.GetInterstatialAdCount(1);
            }

            // From 2 the count rises to 3; from 3, already past the limit of 2, it stays at 3.
            Assert.Equal(3, CountAfterNewIcon(2));
            Assert.Equal(3, CountAfterNewIcon(3));
            // With the tutorial bubble or an alert dialog open, a count of 0 stays at 0.
            GameScene.instance.tutorialBubbleScript.IsOpen = true;
            Assert.Equal(0, CountAfterNewIcon(0));
            GameScene.instance.tutorialBubbleScript.IsOpen = false;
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
            // The seed's config grants 2 feathers per video.
            Assert.Equal(2, user.configData.adRewardFeathers);
            int played = Vungle.playedAds.Count;

            // Showing plays exactly one more ad, marked incentivized, and adds the 2 feathers
            // before any frame runs.
            video.ShowAdVideo();
            Assert.Equal(played + 1, Vungle.playedAds.Count);
            Assert.Equal("YES", Vungle.playedAds.Last()["incentivized"]);
            Assert.Equal(feathers + 2, user.feather);
            // The ad is unavailable right after playing and is available again within 40 frames.
            Assert.False(video.isAdAvailable);
            EngineLoop.Frames(40);
            Assert.True(video.isAdAvailable);
            Assert.Equal((feathers + 2).ToString(), GameScene.instance.feathersLabel.text);
        }
    }

    [Fact]
    public void DownloadKeepsAnExistingFileAndCachesItsTextureOnce()
    {
        using (var game = StartWithAds())
        {
            Assert.True(game.RunUntil(game.SceneLoaded));
            string dir = UtilConstants.SHOP_BACKGROUND_PATH;
            Directory.CreateDirectory(dir);
            // Bytes written in advance: if Download fetched the file, they would be replaced.
            byte[] cached = { 1, 2, 3, 4 };
            File.WriteAllBytes(dir + "/cached_banner.png", cached);
            var done = new List<string>();
            APIManager api = APIManager.GetInstance();
            // The URL's file name matches the file already in dir, so the callback is expected to
            // get that existing path.
            api.Download("http://img.example/ads/cached_banner.png", dir, done.Add);
            Assert.True(game.RunUntil(() => done.Count == 1));
            Assert.Equal(dir + "/cached_banner.png", done[0]);
            Assert.Equal(cached, File.ReadAllBytes(done[0]));
            Texture2D texture = api.textures[done[0]];
            // The texture holds the file's raw bytes, which shows it was built from the local
            // file.
            Assert.Equal(cached, texture.GetRawTextureData());

            int count = api.textures.Count;
            // Downloading the same URL again reuses the cached texture: the count is unchanged and
            // the same object is returned.
            api.Download("http://img.example/ads/cached_banner.png", dir, done.Add);
            Assert.True(game.RunUntil(() => done.Count == 2));
            Assert.Equal(count, api.textures.Count);
            Assert.Same(texture, api.textures[done[1]]);
        }
    }

    // Nothing answers at the proxy: the icon download keeps no file to be taken as cached, and the request's caller hears of it.
    [Fact]
    public void ANetworkFailureKeepsNoDownloadAndReachesTheRequestsOnError()
    {
        using (var game = StartWithAds())
        {
            Assert.True(game.RunUntil(() => IconReady(game)));
            // Both the HttpClient and the WebRequest default proxies point at it, covering
            // whichever of the two the requests use.
            var down = new System.Net.WebProxy("http://127.0.0.1:1");
            System.Net.Http.HttpClient.DefaultProxy = down;
            System.Net.WebRequest.DefaultWebProxy = down;
            var done = new List<string>();
            string error = null;
            var request = new APIManager.RequestObject();
            request.onError += e => error = e;
            // Both calls start before the wait. The test needs the icon callback to fire and the
            // reward request's onError to get a message.
            APIManager.GetInstance().DownLoadAdIcon("http://img.example/ads/lost_icon.png", done.Add);
            APIManager.GetInstance().setAdRewardRecieved(1, AdData.REWARD_TYPE_FEATHER, 3, AdManager.REWARD_POSITION, request);
            Assert.True(game.RunUntil(() => done.Count == 1 && error != null));
            // The callback still receives a path after the failure; that path must not exist on
            // disk.
            Assert.False(File.Exists(done[0]));
        }
    }
}
