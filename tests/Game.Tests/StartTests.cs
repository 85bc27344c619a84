/*
 * Drives the game end to end through a GameFixture, which seeds a user record (SeedUser) and
 * exposes a call log (State.Log), and steps the engine with EngineLoop. Each test disposes its
 * fixture with a using block, and most first assert that RunUntil(game.SceneLoaded) succeeds
 * before reading GameScene.instance. The checks cover HUD labels, spawned dogs and items, counter
 * and toast animations, and the stacking of dialogs. They also compare what GameScene shows or
 * sends after a sync or a scene reload against the seeded JSON.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using data;
using manager;
using UnityEngine;
using util;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsThePlayerAndShowsTheRoomWithItsDogsAndHud()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(game.SceneLoaded));
            GameScene scene = GameScene.instance;
            JsonObject user = game.SeedUser;
            // Each label must equal the seed value's ToString form exactly, so any extra
            // formatting such as digit separators would fail these checks.
            Assert.Equal(user["coin"].ToString(), scene.coinsLabel.text);
            Assert.Equal(user["feather"].ToString(), scene.feathersLabel.text);
            Assert.Equal(user["food"].ToString(), scene.foodLabel.text);
            Assert.Equal(user["bone"].ToString(), scene.boneLabel.text);
            Assert.Equal(user["level"].ToString(), scene.levelLabel.text);
            Assert.Equal(user["experience"].ToString(), scene.expLabel.text);
            JsonArray seedDogs = user["cages"][0]["birds"].AsArray();
            // The capacity is the fixed text 6, so with four seeded dogs the label must read 4/6.
            Assert.Equal(seedDogs.Count + "/6", scene.birdCountLabel.text);
            Assert.False(scene.loadingBlackDialog.isOpen);

            List<DogAI> dogs = scene.dogsContainer.GetComponentsInChildren<DogAI>().ToList();
            // Both sides are sorted by id string, so spawn order does not matter, but every seeded
            // dog must spawn exactly once and no extra DogAI may appear.
            Assert.Equal(seedDogs.Select(d => d["userBirdId"].ToString()).OrderBy(x => x), dogs.Select(d => d.dogData.userBirdId).OrderBy(x => x));
            Assert.True(dogs.Select(d => d.dogData.geneId).Distinct().Count() >= 3);
            Assert.All(dogs, d => Assert.NotNull(d.agent));
            Assert.Equal(user["cages"][0]["items"].AsArray().Count, scene.itemsContainer.childCount);

            // Positions are taken before eight simulated seconds and matched by list index
            // afterwards; the test passes if at least one dog has moved.
            Vector3[] before = dogs.Select(d => d.transform.position).ToArray();
            EngineLoop.RunSeconds(8f);
            Assert.Contains(dogs, d => d.transform.position != before[dogs.IndexOf(d)]);
        }
    }

    [Fact]
    public void SyncCageSendsBalancesAndDogPositionsToTheServer()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(game.SceneLoaded));
            UserData userData = DataManager.GetInstanse().userData;
            // These edits change only the local UserData, so the seed record can only receive them
            // through callSyncCage.
            userData.coin = 1234;
            userData.cageData.birds[0].x = 2.25f;
            GameScene.instance.callSyncCage();
            JsonObject user = game.SeedUser;
            // The sync is awaited by polling the seeded JSON; 2.25 is exact in binary floating
            // point, so the double comparison is stable.
            Assert.True(game.RunUntil(() => (double)user["cages"][0]["birds"][0]["x"] == 2.25));
            Assert.Equal(1234, (int)user["coin"]);
            Assert.Contains("sync_cage", game.State.Log);
        }
    }

    [Fact]
    public void RestartGameReloadsTheSceneFromTheServersState()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(game.SceneLoaded));
            GameScene first = GameScene.instance;
            DataManager oldData = DataManager.GetInstanse();
            // The seed changes after the first load, so 777 can only appear if the reload reads
            // the server state again rather than the old DataManager.
            game.SeedUser["coin"] = 777;

            manager.SceneManager.Load(GameFixture.SceneName);
            Assert.True(game.RunUntil(() => GameScene.instance != null && GameScene.instance != first && game.SceneLoaded()));
            // This relies on UnityEngine.Object's == operator, under which a destroyed GameScene
            // compares equal to null even though the C# reference is still set.
            Assert.True(first == null);
            Assert.NotSame(oldData, DataManager.GetInstanse());
            Assert.Equal("777", GameScene.instance.coinsLabel.text);
            Assert.Single(Object.FindObjectsOfType<GameScene>());
        }
    }

    [Fact]
    public void ATapWhileTheGameLoadsReachesNothingUnderTheLoadingScreen()
    {
        using (var game = new GameFixture(pastTutorial: true))
        {
            // After one frame the loading screen is still open, so this first tap lands on the
            // quests button while it is covered.
            EngineLoop.Frames(1);
            Assert.True(GameScene.instance.loadingBlackDialog.isOpen);
            GameFixture.Tap(GameScene.instance.questsBtn);
            Assert.False(GameScene.instance.questStoryDialog.gameObject.activeSelf);
            Assert.True(game.RunUntil(() => game.SceneLoaded() && !GameScene.instance.loadingBlackDialog.isOpen));
            // The same tap after loading opens the dialog, which shows the button itself works and
            // only the loading screen blocked it.
            GameFixture.Tap(GameScene.instance.questsBtn);
            Assert.True(GameScene.instance.questStoryDialog.gameObject.activeSelf);
        }
    }

    [Fact]
    public void PlayerLoadHandsTheUnlockedGoodsToTheManagerOnceEach()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(game.SceneLoaded));
            UnlockedGoodsManager goods = UnlockedGoodsManager.GetInstance();
            // After loading, the seed's unlocks include item 7 and theme 1 but not item 1.
            Assert.True(goods.isItemUnlocked(7));
            Assert.True(goods.isThemeUnlocked(1));
            Assert.False(goods.isItemUnlocked(1));

            // The second init repeats good id 7 and adds a FISH entry for good 3; ids are boxed as
            // long and the type strings differ in case.
            var again = new List<object> { new Dictionary<string, object> { { "Id", 1L }, { "Type", "item" }, { "GoodId", 7L } },
                new Dictionary<string, object> { { "Id", 9L }, { "Type", "FISH" }, { "GoodId", 3L } } };
            goods.init(again);
            // Three items with good 7 listed once, and exactly fish 3, are expected after the
            // repeated init.
            Assert.Equal(3, goods.getUnlockedItemIds().Count);
            Assert.Equal(new[] { 3 }, goods.getUnlockedFisheIds());
        }
    }

    [Fact]
    public void ToastRisesFadesAndDestroysItself()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(() => GameScene.instance != null));
            Util.ShowToastMassage("Hello", Color.red, UtilConstants.TOAST_TIME);
            ToastLabel toast = GameScene.instance.anchor.GetComponentInChildren<ToastLabel>();
            Assert.Equal("Hello", toast.label.text);
            Assert.Equal(Color.red, toast.label.color);
            float startY = toast.transform.position.y;
            // Timeline: at 1 s the toast has scaled to full size, risen and is still opaque; at
            // 1.8 s it is fading; by 2.3 s it is destroyed, which the Unity null comparison
            // detects.
            EngineLoop.RunSeconds(1f);
            Assert.Equal(Vector3.one, toast.transform.localScale);
            Assert.True(toast.transform.position.y > startY);
            Assert.Equal(1f, toast.panel.alpha);
            EngineLoop.RunSeconds(0.8f);
            Assert.True(toast.panel.alpha < 1f);
            EngineLoop.RunSeconds(0.5f);
            Assert.True(toast == null);
        }
    }

    [Fact]
    public void HudCountsAChangedValueUpWithATextUpdater()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(game.SceneLoaded));
            UILabel coins = GameScene.instance.coinsLabel;
            int from = int.Parse(coins.text);
            // Raising coins by 300 attaches a TextUpdater to the label instead of writing the new
            // text at once.
            GameScene.instance.SetCoins(from + 300);
            Assert.NotNull(coins.GetComponent<TextUpdater>());
            EngineLoop.RunSeconds(0.5f);
            int middle = int.Parse(coins.text);
            // Halfway through, the shown value must lie strictly between the start and target, for
            // example 1001 to 1299 when counting from 1000 to 1300.
            Assert.InRange(middle, from + 1, from + 299);
            EngineLoop.RunSeconds(0.6f);
            Assert.Equal((from + 300).ToString(), coins.text);
            // After 1.1 s in total the final value is shown and the updater component has removed
            // itself.
            Assert.Null(coins.GetComponent<TextUpdater>());
        }
    }

    [Fact]
    public void WallUnderThePointerReportsItsIndex()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(() => GameScene.instance != null));
            // Input.hoverObject puts the pointer over the named wall; the static wallMouseOver
            // then holds that wall's number, after two frames the first time and one frame after a
            // change.
            Input.hoverObject = GameObject.Find("Main Camera/Room/Wall2");
            EngineLoop.Frames(2);
            Assert.Equal(2, GameScene.wallMouseOver);
            Input.hoverObject = GameObject.Find("Main Camera/Room/Wall3");
            EngineLoop.Frame();
            Assert.Equal(3, GameScene.wallMouseOver);
        }
    }

    [Fact]
    public void ADialogWaitsWhileAnotherIsOpenAndEscapeClosesTheTopOne()
    {
        using (var game = GameFixture.PastTutorial())
        {
            GameScene scene = GameScene.instance;
            // Four requests are made in a row: the shop, a coin reward, the news button and the
            // buy-feathers dialog.
            DialogManager.GetInstance().ShowShopDialog();
            RewardManager.GetInstance().GiveTrueReward(new List<RewardData> { new RewardData { type = "coin" } }, false);
            UICamera.Tap(scene.anchor.transform.Find("HUD/newsBtn").gameObject);
            DialogManager.GetInstance().ShowBuyFeatherDialog();
            // Only the shop and buy-feathers dialogs are open; the news and card dialogs requested
            // between them are held back.
            Assert.True(scene.ShopDialogScript.IsOpen && scene.buyFeathersDialog.IsOpen);
            Assert.False(scene.newsDialog.IsOpen || scene.cardDialog.IsOpen);

            // Each Escape closes only the topmost dialog, so the first press leaves the shop open.
            Input.PressKey(KeyCode.Escape);
            EngineLoop.Frame();
            Assert.True(scene.ShopDialogScript.IsOpen && !scene.buyFeathersDialog.IsOpen);
            Input.PressKey(KeyCode.Escape);
            EngineLoop.Frame();
            // Once the shop closes, the news dialog opens before the card dialog, and the card
            // dialog opens only when the news dialog is hidden.
            Assert.True(scene.newsDialog.IsOpen && !scene.cardDialog.IsOpen);
            scene.newsDialog.Hide();
            Assert.True(scene.cardDialog.IsOpen);
        }
    }
}
