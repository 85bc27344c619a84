// Rewards and analytics, through the scene as the host builds it, past the tutorial, on the seed (player "1", dogs 1-4 unlocked) and
// the catalogue src/Resources/Data/shop.json (dog 5 "Goldie" rarity 4; chest 1 = coin 200 + food 30 + bone 5, chest 2 the Puppy pack).
using System.Collections.Generic;
using System.Linq;
using data;
using Firebase.Analytics;
using manager;
using UnityEngine;
using Xunit;
using static GameFixture;
using UnityAnalytics = UnityEngine.Analytics.Analytics;

/// <summary>
/// Each fact gets a fresh fixture with the tutorial passed. The analytics recorders are emptied
/// first, so the events checked come only from this test.
/// </summary>
public class RewardsTests : System.IDisposable
{
    readonly GameFixture game;

    public RewardsTests()
    {
        // The recorders are cleared before the fixture is built. The user id and level recorded
        // while the scene loads must stay in place for the analytics test.
        FirebaseAnalytics.Clear();
        UnityAnalytics.Clear();
        game = PastTutorial();
    }

    public void Dispose() => game.Dispose();

    /// <summary>
    /// Builds a reward of the given type. Plain resources use id 0; card, chest, creature and item
    /// rewards use the catalogue id.
    /// </summary>
    static RewardData Reward(string type, int id, int count)
    {
        RewardData reward = new RewardData();
        reward.type = type;
        reward.valueObject.id = id;
        reward.valueObject.count = count;
        return reward;
    }

    /// <summary>
    /// Reads back the rewards saved as not yet claimed. An empty string means none; otherwise the
    /// saved JSON object holds one reward per value, and each value is turned back into a
    /// RewardData.
    /// </summary>
    static List<RewardData> Saved()
    {
        string saved = PreferenceManager.getInstance().GetRewardsList();
        return saved == string.Empty ? new List<RewardData>()
            : ((System.Collections.IDictionary)MiniJSON.Json.Deserialize(saved)).Values.Cast<System.Collections.IDictionary>().Select(d => new RewardData(d)).ToList();
    }

    [Fact]
    public void RewardCardsShowTilesAndATappedResourceIsGranted()
    {
        int coins = User.coin;
        RewardManager.GetInstance().GiveTrueReward(new List<RewardData> { Reward("coin", 0, 50), Reward("diamond", 0, 3), Reward("card", 5, 1), Reward("chest", 1, 1) }, false, "Goal done");
        EngineLoop.RunSeconds(0.5f);

        CardDialog dialog = GameScene.instance.cardDialog;
        Assert.True(dialog.IsOpen);
        Assert.Equal("Goal done", dialog.titleLabel.text);
        // Three tiles are shown; the chest is not one of them.
        Assert.Equal(new[] { "coin", "diamond", "card" }, dialog.rewardItems.Select(i => i.rewardData.type));
        PackRewardItem coinTile = dialog.rewardItems[0], card = dialog.rewardItems[2];
        Assert.Equal(PackRewardItem.COIN_IMAGE, coinTile.rewardImage.spriteName);
        Assert.Equal("50", coinTile.rewardCount.text);
        Assert.Equal("Goldie", card.dogName.text);
        Assert.Equal(PackRewardItem.CARD_EPIC, card.cardBg.spriteName);
        Assert.Equal(4, card.starGrid.transform.childCount);
        Assert.True(card.nurtureBtn.gameObject.activeInHierarchy);
        Assert.False(card.moveToInventoryBtn.gameObject.activeSelf);
        // the chest waits for the pack dialog behind the open card dialog; everything unclaimed is saved
        Assert.False(GameScene.instance.packDialog.IsOpen);
        // The count of 6 matches the three tiles plus the three rewards inside chest 1, which the
        // pack test shows as three tiles.
        Assert.Equal(6, Saved().Count);

        // Tapping the coin tile grants 50 coins and removes the tile (3 to 2) and its saved entry
        // (6 to 5). The HUD label is checked after 1.5 s, and the server's balance is polled until
        // it catches up.
        Tap(coinTile);
        Assert.Equal(coins + 50, User.coin);
        Assert.Equal(2, dialog.rewardItems.Count);
        Assert.Equal(5, Saved().Count);
        EngineLoop.RunSeconds(1.5f);
        Assert.Equal((coins + 50).ToString(), GameScene.instance.coinsLabel.text);
        Assert.True(game.RunUntil(() => (int)game.SeedUser["coin"] == coins + 50));
    }

    [Fact]
    public void NurtureSpendsTheDogCardOnTheBasketOrAnswersThatItIsOccupied()
    {
        Nest nest = QuestsBreedManager.GetInstance().nest;
        RewardManager.GetInstance().GiveTrueReward(new List<RewardData> { Reward("card", 5, 1) }, false);
        EngineLoop.RunSeconds(0.5f);
        PackRewardItem card = GameScene.instance.cardDialog.rewardItems[0];

        // While the basket is full, nurture answers with a toast and the card stays.
        nest.nestState = Nest.FULL_BASKET;
        Tap(card.nurtureBtn);
        Assert.Contains(StringsConstants.NURSERY_IS_OCCUPIED, Toasts());
        Assert.Single(GameScene.instance.cardDialog.rewardItems);

        nest.nestState = Nest.FREE_NEST;
        // With a free nest the card dialog closes and dog 5 goes into the basket, filling it. The
        // card leaves the player's cards, and the server's first room records the dog as isBusket.
        Tap(card.nurtureBtn);
        Assert.False(GameScene.instance.cardDialog.IsOpen);
        Assert.True(game.RunUntil(() => nest.basketParrot != null));
        Assert.Equal("5", nest.basketParrot.birdId);
        Assert.Equal(Nest.FULL_BASKET, nest.nestState);
        Assert.DoesNotContain(User.cards, c => c.id == 5);
        Assert.Contains(game.SeedUser["cages"][0]["birds"].AsArray(), b => (int)b["birdId"] == 5 && (bool)b["isBusket"]);
    }

    [Fact]
    public void PackTilesAreGrantedOneByOneAndTheRestAtTheNextStart()
    {
        // Adding chest 1 opens the pack dialog with its three tiles.
        ChestManager.GetInstance().AddChest(ChestManager.GetInstance().GetChestDataById(1), 1, 1);
        EngineLoop.RunSeconds(0.5f);
        PackDialog pack = GameScene.instance.packDialog;
        Assert.True(pack.IsOpen);
        Assert.Equal("Resource pack", pack.titleLabel.text);
        Assert.Equal(new[] { "200", "30", "5" }, pack.rewardItems.Select(i => i.rewardCount.text));

        int food = User.food;
        // Only the tapped food tile is granted; coin and bone stay saved.
        Tap(pack.rewardItems[1]);
        Assert.Equal(food + 30, User.food);
        Assert.Equal(new[] { "coin", "bone" }, Saved().Select(r => r.type));
        Assert.True(game.RunUntil(() => (int)game.SeedUser["food"] == food + 30));

        int coins = (int)game.SeedUser["coin"], bones = (int)game.SeedUser["bone"];
        // Reloading the scene grants the saved rest at start: the server's coins plus 200 and
        // bones plus 5. The saved list ends empty and the pack dialog does not come back.
        manager.SceneManager.Load(GameFixture.SceneName);
        Assert.True(game.RunUntil(() => game.SceneLoaded() && User.coin == coins + 200));
        Assert.Equal(bones + 5, User.bone);
        Assert.Equal(string.Empty, PreferenceManager.getInstance().GetRewardsList());
        Assert.False(GameScene.instance.packDialog.IsOpen);
    }

    [Fact]
    public void DogAndItemRewardsComeFromTheServerIntoTheInventory()
    {
        // With the first catalogue chest removed on the server, the shop later lists only chest 2.
        game.State.Catalogue["chests"].AsArray().RemoveAt(0);   // the server offers the Puppy pack only
        // A creature reward goes to the inventory, unlocks dog 6, shows a toast and is written to
        // the server's inventory under the same userBirdId.
        RewardManager.GetInstance().AddAllRewards(Reward("creature", 6, 1));
        Assert.True(game.RunUntil(() => InventoryManager.GetInstance().creatures.Count == 1));
        BirdData dog = InventoryManager.GetInstance().creatures[0];
        Assert.Equal("6", dog.birdId);
        Assert.Contains("6", User.userUnlockedPetIds);
        Assert.Contains(StringsConstants.MOVED_REWARD_CREATURE_INVENTORY, Toasts());
        Assert.Equal(dog.userBirdId, game.SeedUser["inventory"]["birds"][0]["userBirdId"].ToString());
        Assert.True(game.RunUntil(() => ShopDataManager.GetInstance().chests.Count == 1));
        TapShown(GameScene.instance.anchor.transform.Find("HUD/shopBtn"));
        TapShown(GameScene.instance.ShopDialogScript.staticWidgets.transform.Find("chests"));
        Assert.Equal("2", GameScene.instance.ShopDialogScript.flinger.transform.GetChild(0).name);
        Assert.Equal(1, GameScene.instance.ShopDialogScript.flinger.transform.childCount);

        // An item reward (105, the TV) lands in the local inventory, in the shop's inventory list
        // and on the server.
        RewardManager.GetInstance().AddAllRewards(Reward("item", 105, 1));
        Assert.True(game.RunUntil(() => InventoryManager.GetInstance().items.Count == 1));
        Assert.Equal("TV", InventoryManager.GetInstance().items[0].name);
        Assert.Single(ShopDataManager.GetInstance().inventoryItems);
        Assert.Equal("105", game.SeedUser["inventory"]["items"][0]["itemId"].ToString());
    }

    [Fact]
    public void EachRewardTypeChangesItsBalanceAndExperienceRaisesTheLevel()
    {
        int coin = User.coin, feather = User.feather, food = User.food, bone = User.bone, level = User.level;
        // leveling[level] minus the current experience is exactly the experience still needed, so
        // granting it raises the level by one.
        int toNextLevel = User.configData.leveling[level] - User.experience;
        RewardManager.GetInstance().AddAllRewards(new List<RewardData> {
            Reward("coin", 0, 10), Reward("diamond", 0, 2), Reward("food", 0, 3), Reward("bone", 0, 4), Reward("exp", 0, toNextLevel), Reward("card", 2, 2) });
        Assert.Equal(new[] { coin + 10, feather + 2, food + 3, bone + 4, level + 1 }, new[] { User.coin, User.feather, User.food, User.bone, User.level });
        // After the grant the player's card 2 has a count of 2, while the shop's entry for card 2
        // reads 1.
        Assert.Equal(2, User.cards.Single(c => c.id == 2).count);
        Assert.Equal(1, ShopDataManager.GetInstance().GetCardById(2).count);
        Assert.Contains(FirebaseAnalytics.events, e => e.name == AnalyticsManager.EVENT_LEVEL_UP);
        // Polls until the server has both the card and the new level.
        Assert.True(game.RunUntil(() => game.SeedUser["cards"]?.AsArray().Count == 1 && (int)game.SeedUser["level"] == level + 1));
    }

    [Fact]
    public void ChestRewardsAreSplitFromTheOthers()
    {
        List<RewardData> all = new List<RewardData> { Reward("coin", 0, 1), Reward("chest", 1, 1), Reward("chest", 2, 1), Reward("food", 0, 1) };
        // The chests are taken out of the list that was passed in and returned with their
        // container data filled in.
        List<RewardData> chests = RewardManager.GetInstance().CreateTwoRewardsListByType(all, RewardManager.TYPE_CHEST);
        Assert.Equal(new[] { "coin", "food" }, all.Select(r => r.type));
        Assert.Equal(new[] { "Resource pack", "Puppy pack" }, chests.Select(r => r.containerData.name));
    }

    [Fact]
    public void RoomCleaningRewardsScaleWithTheLevelAndFriendDiamondsFollowTheProbability()
    {
        int level = User.level;
        List<RewardData> own = RewardManager.GetInstance().RecalculateCageCleanRewards(new List<RewardData> { Reward("coin", 0, 5), Reward("exp", 0, 2), Reward("diamond", 0, 1) });
        // Coin and experience are multiplied by the level and diamonds are not: at level 3, 5 and
        // 2 become 15 and 6.
        Assert.Equal(new[] { 5 * level, 2 * level, 1 }, own.Select(r => r.valueObject.count));

        // With the probability at 100 the diamond count comes back 0 and the coins stay at 5. At 0
        // the two diamonds stay.
        User.configData.cleanCageFriendRewardProbability = 100;
        Assert.Equal(new[] { 0, 5 }, RewardManager.GetInstance().RecalculateFriendCageCleanRewards(new List<RewardData> { Reward("diamond", 0, 2), Reward("coin", 0, 5) }).Select(r => r.valueObject.count));
        User.configData.cleanCageFriendRewardProbability = 0;
        Assert.Equal(2, RewardManager.GetInstance().RecalculateFriendCageCleanRewards(new List<RewardData> { Reward("diamond", 0, 2) })[0].valueObject.count);
    }

    [Fact]
    public void AnalyticsSendsBaseParametersToFirebaseAndTheTopTenToUnity()
    {
        // The user id and level are set on both analytics services during the scene load.
        Assert.Equal("1", FirebaseAnalytics.userId);
        Assert.Equal(User.level.ToString(), FirebaseAnalytics.userProperties[FirebaseAnalytics.ParameterLevel]);
        Assert.Equal("1", UnityAnalytics.userId);

        ChestData chest = ChestManager.GetInstance().GetChestDataById(1);
        AnalyticsManager.instance.LogEventPackBuy(chest, chest.rewardList.ToList());
        var firebase = FirebaseAnalytics.events.Last();
        // The event name carries the chest id. The first four parameters are the base ones, and
        // the chest's 200 coins appear as a long.
        Assert.Equal("pack_buy_1", firebase.name);
        Assert.Equal(new[] { "user_id", "level", "value", "diamond_balance" }, firebase.parameters.Take(4).Select(p => p.Name));
        Assert.Equal("purchases_diamond", firebase.parameters.Single(p => p.Name == "category").Value);
        Assert.Equal(20.0, firebase.parameters.Single(p => p.Name == "value").Value);
        Assert.Equal(200L, firebase.parameters.Single(p => p.Name == "reward_coin_count").Value);
        Assert.Equal(24, firebase.parameters.Length);

        var unity = UnityAnalytics.events.Last();
        // Unity receives only ten parameters, and category and price_currency are not among them.
        Assert.Equal(10, unity.parameters.Count);
        Assert.DoesNotContain("category", unity.parameters.Keys);
        Assert.DoesNotContain("price_currency", unity.parameters.Keys);
    }

    [Fact]
    public void UnityParametersAreOrderedByPriorityCutToTenAndDuplicatesSummed()
    {
        // Twelve distinct names arrive in thirteen entries, since amount comes twice.
        List<AnalyticsParameterData> parameters = new List<AnalyticsParameterData> {
            new AnalyticsParameterData("late", 1), new AnalyticsParameterData("third", 1, AnalyticsParameterData.THIRD_PRIORITY),
            new AnalyticsParameterData("amount", 5, AnalyticsParameterData.FIRST_PRIORITY), new AnalyticsParameterData("amount", 3, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("second", "s", AnalyticsParameterData.SECOND_PRIORITY), new AnalyticsParameterData("later", 2) };
        for (int i = 0; i < 7; i++)
            parameters.Add(new AnalyticsParameterData("p" + i, i, AnalyticsParameterData.FIRST_PRIORITY));

        // The result fits a cut to the ten highest-priority entries before summing. Those are the
        // two amounts, p0 to p6 and second; the amounts merge to 8, leaving nine keys, and third,
        // late and later are dropped.
        Dictionary<string, object> unity = AnalyticsManager.instance.CreateUnityParametrs(parameters.ToArray());
        Assert.Equal(8, unity["amount"]);
        Assert.Equal(new[] { "amount", "p0", "p1", "p2", "p3", "p4", "p5", "p6", "second" }.OrderBy(x => x), unity.Keys.OrderBy(x => x));
    }
}
