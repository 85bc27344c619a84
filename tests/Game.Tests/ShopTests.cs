// Shop: the buy-feathers dialog, the store (unpaid unless a test pays), the reward video, the special offer, a chest's
// contents popup and the shop dialog, on the seed (player 1: 45 feathers; packs 50/120/300/700 at $0.99.. struck $1.99..,
// badge 50; offer 7 "Starter pack" 40 instead of 100 diamonds = chest 2 + card 5 "Goldie" rarity 4; adRewardFeathers 2).
using System;
using System.Linq;
using manager;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static GameFixture;

/// <summary>
/// The scene is not loaded in the constructor, so each test can edit the seed in Load before the
/// scene reads it.
/// </summary>
public class ShopTests : IDisposable
{
    readonly GameFixture game;

    public ShopTests()
    {
        game = new GameFixture(loadScene: false, pastTutorial: true);
    }

    public void Dispose() => game.Dispose();

    /// <summary>
    /// Applies the optional seed edit to the server user first, then loads the scene and runs two
    /// frames.
    /// </summary>
    void Load(Action<System.Text.Json.Nodes.JsonObject> seed = null)
    {
        seed?.Invoke(game.SeedUser);
        game.LoadScene();
        EngineLoop.Frames(2);
    }

    static BuyFeathersDialog Feathers => Scene.buyFeathersDialog;
    static SpecialOfferDialog Offer => Scene.specialOfferDialog;
    /// <summary>
    /// Reads the server-side feather count from the seed, as opposed to User.feather on the client.
    /// </summary>
    int ServerFeathers => (int)game.SeedUser["feather"];

    [Fact]
    public void BuyFeatherDialogShowsThePacksDiscountsAndVideoRow()
    {
        Load();
        DialogManager.GetInstance().ShowBuyFeatherDialog();
        Assert.True(Feathers.IsOpen);
        // These are the four pack sizes from the seed, in row order.
        Assert.Equal(new[] { "50", "120", "300", "700" }, new[] { Feathers.row1FeatherLabel, Feathers.row2FeatherLabel, Feathers.row3FeatherLabel, Feathers.row4FeatherLabel }.Select(l => l.text));
        Assert.Equal("$0.99", Feathers.row1DollarSighLabel.text);
        // Row 4 shows its struck price beside the sale price. The seed's badge value of 50 selects
        // the "discount_50" sprite.
        Assert.Equal("$19.99", Feathers.row4DiscountSighLabel.text);
        Assert.True(Feathers.strikedSprite4.gameObject.activeSelf);
        Assert.Equal("discount_50", Feathers.badge.spriteName);
        Assert.False(Feathers.newBadge.gameObject.activeSelf);
        // When a video is available, the full layout shows the video row on bg instead of newBg,
        // and the row offers adRewardFeathers (2).
        Assert.True(Feathers.videoRow.activeSelf && Feathers.bg.gameObject.activeSelf && !Feathers.newBg.gameObject.activeSelf);
        Assert.Equal("2", Feathers.videoFeatherLabel.text);
    }

    [Fact]
    public void WithoutVideoOrDiscountsTheCompactLayoutShowsNoStrikes()
    {
        Load();
        // Turns off the discounts in config and calls ShowAd before the dialog opens. The asserts
        // expect the compact newBg layout with no video row, no strike sprites and no badge.
        User.configData.showDiscountOnFeatherPackages = false;
        AdvertManager.GetInstance().ShowAd(() => { });
        DialogManager.GetInstance().ShowBuyFeatherDialog();
        Assert.True(Feathers.newBg.gameObject.activeSelf && !Feathers.videoRow.activeSelf);
        Assert.False(Feathers.strikedSprite1.gameObject.activeSelf || Feathers.badge.gameObject.activeSelf);
    }

    [Fact]
    public void UnpaidPackGrantsNothing()
    {
        Load();
        DialogManager.GetInstance().ShowBuyFeatherDialog();
        // The dialog is shown, hidden and shown again so the buy button is tapped on a reopened
        // dialog.
        Feathers.Hide();
        DialogManager.GetInstance().ShowBuyFeatherDialog();
        TapShown(Feathers.row1BuyBtn);
        Assert.False(Feathers.IsOpen);
        // The store still records the chosen product and its price even though the purchase is not
        // paid.
        Assert.Equal(("feathers_50", 0.99f), (Purchaser.kProductIDNonConsumable, Purchaser.dollarPrice));
        EngineLoop.Frames(3);
        // The unpaid purchase leaves the 45 feathers untouched and produces only the FAILED toast.
        Assert.Equal(45, User.feather);
        Assert.Equal(new[] { StringsConstants.FAILED }, Toasts());
    }

    [Fact]
    public void PaidPackAddsItsFeathers()
    {
        Load();
        DialogManager.GetInstance().ShowBuyFeatherDialog();
        // The next store purchase will answer as paid.
        UnityPurchasing.AnswerNextPurchasePaid();
        TapShown(Feathers.row2BuyBtn);
        EngineLoop.Frames(2);
        // 45 + 120 = 165. The server catches up to that value, and after a second the toasts are
        // gone and the HUD label shows it.
        Assert.Equal(165, User.feather);
        Assert.Contains("+120", Toasts());
        Assert.True(game.RunUntil(() => ServerFeathers == 165), "synced");
        EngineLoop.RunSeconds(1f);
        Assert.Empty(Toasts());
        Assert.Equal("165", Scene.feathersLabel.text);
    }

    [Fact]
    public void RewardVideoGrantsFeathersOnceAVideoIsThere()
    {
        Load();
        DialogManager.GetInstance().ShowBuyFeatherDialog();
        // Watching adds 2 feathers (45 to 47) and spawns a flying CoinPrefab, which is gone within
        // one second.
        TapShown(Feathers.videoRow.transform.Find("watchBtn"));
        Assert.Equal(47, User.feather);
        Assert.Contains("+2", Toasts());
        Assert.NotNull(Scene.anchor.GetComponentInChildren<CoinPrefab>());
        EngineLoop.RunSeconds(1f);
        Assert.Null(Scene.anchor.GetComponentInChildren<CoinPrefab>());
        Assert.Equal("47", Scene.feathersLabel.text);
        // One more video pays out (47 to 49). The next call finds none and toasts
        // NO_VIDEO_AVAILABLE.
        Feathers.WatchVideo();
        Feathers.WatchVideo();
        Assert.Equal(49, User.feather);
        Assert.Contains(StringsConstants.NO_VIDEO_AVAILABLE, Toasts());
    }

    [Fact]
    public void SpecialOfferShowsItsPricesAndTiles()
    {
        Load();
        TapShown(Scene.offerBtn.GetComponent<UIButton>());
        Assert.True(Offer.IsOpen);
        Assert.Equal(("Starter pack", StringsConstants.ONE_TIME_OFFER), (Offer.title.text, Offer.description.text));
        // 40 instead of 100 is 60% off, shown across two lines. The offer is priced in diamonds,
        // so the diamond sign shows instead of the dollar sign.
        Assert.Equal(("40", "100", "60%\nOFF"), (Offer.priceDiscount.text, Offer.price.text, Offer.percent.text));
        Assert.True(Offer.newDiamondSign.gameObject.activeSelf && !Offer.newDollarSign.gameObject.activeSelf);
        // The two tiles, chest 2 and card 5, are joined by a single plus sprite.
        Assert.Equal(2, Offer.offerItems.Count);
        Assert.Single(Offer.plusSprites);
        OfferItem chest = Offer.offerItems[0], card = Offer.offerItems[1];
        Assert.True(chest.packTextureContainer.activeSelf && !chest.dogCardContainer.activeSelf);
        // The chest tile shows a pack texture instead of a dog card and is scaled to 1.2.
        Assert.Equal(1.2f, chest.transform.localScale.x, 3);
        // Card rarity 4 shows the "card_epic" sprite and four stars.
        Assert.Equal(("Goldie", "x1", "card_epic", "gene_1"), (card.cardTitle.text, card.countLbl.text, card.cardSprite.spriteName, card.geneSprite.spriteName));
        Assert.Equal(4, card.starGrid.transform.childCount);
    }

    [Fact]
    public void DiamondOfferPaysGivesTheRewardsAndEnds()
    {
        Load();
        TapShown(Scene.offerBtn.GetComponent<UIButton>());
        TapShown(Offer.buyButton);
        // Paying 40 of the 45 feathers leaves 5. The offer button hides, the current offer clears,
        // and a card or pack dialog opens for the rewards.
        Assert.Equal(5, User.feather);
        Assert.False(Offer.IsOpen || Scene.offerBtn.activeSelf);
        Assert.Null(SpecialOfferManager.GetInstance().currOfferData);
        Assert.True(Scene.cardDialog.IsOpen || Scene.packDialog.IsOpen);
        Assert.True(game.RunUntil(() => game.SeedUser["offer"] == null && ServerFeathers == 5), "offer ended on the server");
    }

    [Fact]
    public void TooFewDiamondsOpensTheFeatherShopOrToastsWhenPaymentIsOff()
    {
        // Seeds 10 feathers, fewer than the 40 the offer costs.
        Load(u => u["feather"] = 10);
        TapShown(Scene.offerBtn.GetComponent<UIButton>());
        TapShown(Offer.buyButton);
        Assert.True(Feathers.IsOpen);
        Assert.Equal(10, User.feather);
        Feathers.Hide();
        // With payment disabled, the same shortfall only toasts HAVE_NOT_MONEY. The offer stays
        // current.
        User.configData.disablePayment = true;
        TapShown(Offer.buyButton);
        Assert.False(Feathers.IsOpen);
        Assert.Contains(StringsConstants.HAVE_NOT_MONEY, Toasts());
        Assert.NotNull(SpecialOfferManager.GetInstance().currOfferData);
    }

    [Fact]
    public void MoneyOfferIsBoughtOnlyWhenTheStorePays()
    {
        // Switches the seeded offer to money, so buying goes through the store at a price of 40.
        Load(u => u["offer"]["isDiamondCurrency"] = false);
        TapShown(Scene.offerBtn.GetComponent<UIButton>());
        Assert.True(Offer.newDollarSign.gameObject.activeSelf);
        TapShown(Offer.buyButton);
        EngineLoop.Frames(2);
        // The first tap is unpaid: the store records the offer's product, but the offer stays
        // current.
        Assert.Equal(("offer_starter", 40f), (Purchaser.kProductIDNonConsumable, Purchaser.dollarPrice));
        Assert.NotNull(SpecialOfferManager.GetInstance().currOfferData);
        UnityPurchasing.AnswerNextPurchasePaid();
        TapShown(Offer.buyButton);
        EngineLoop.Frames(2);
        // Paying through the store leaves the feathers at 45 and ends the offer on both client and
        // server.
        Assert.Equal(45, User.feather);
        Assert.Null(SpecialOfferManager.GetInstance().currOfferData);
        Assert.True(game.RunUntil(() => game.SeedUser["offer"] == null), "offer ended on the server");
    }

    // Chest 1 (resources only) stands in the left half of the flinger, chest 2 in the right half.
    [Fact]
    public void ChestInfoOpensTowardTheWiderHalfWithItsPossibleContentsUntilTheFeatherShopOpens()
    {
        Load();
        TapShown(Scene.anchor.transform.Find("HUD/shopBtn"));
        TapShown(Scene.ShopDialogScript.staticWidgets.transform.Find("chests"));
        EngineLoop.RunSeconds(0.5f);
        PossibleContentDialog popup = Scene.possibleContentDialog;
        Transform btn = Scene.ShopDialogScript.flinger.transform.Find("1/infoBtn");
        TapShown(btn);
        // Chest 1, in the left half, flips the background both ways and places the popup 0.47 to
        // the right of its button. It uses the small height, with no scrolling panel, because that
        // chest holds resources only.
        Assert.Equal((UIBasicSprite.Flip.Both, btn.position.x + 0.47f), (popup.bg.flip, popup.transform.position.x));
        Assert.Equal(PossibleContentDialog.BACKGROUND_SMALL_HEIGHT, popup.bg.height);
        Assert.False(popup.DraggablePanel.activeSelf);
        Assert.True(popup.possibleDogsLabelSmall.gameObject.activeSelf);
        btn = Scene.ShopDialogScript.flinger.transform.Find("2/infoBtn");
        TapShown(btn);
        // Chest 2, in the right half, flips only vertically and sits 0.3 to the left of its
        // button. It uses the big height and a scrolling panel because it also holds a card.
        Assert.Equal((UIBasicSprite.Flip.Vertically, btn.position.x - 0.3f), (popup.bg.flip, popup.transform.position.x));
        Assert.True(popup.IsOpen && popup.DraggablePanel.activeSelf);
        Assert.Equal(PossibleContentDialog.BACKGROUND_BIG_HEIGHT, popup.bg.height);
        Assert.Equal(new[] { "coin", "reward_exp" }, popup.grid.GetComponentsInChildren<PossibleRewardItem>().Select(i => i.resourceIcon.spriteName));
        // The four stars come from card 5's rarity 4, shown under the chance label.
        Assert.Equal((4, StringsConstants.CHANCE_OF_GETTING), (popup.starGrid.transform.childCount, popup.chanceLabel.text));
        // Opening the feather shop closes the popup.
        DialogManager.GetInstance().ShowBuyFeatherDialog();
        Assert.False(popup.IsOpen);
    }

    // Chest 2 without its cards and with a second coin reward: no stars, no ribbon, the possible contents.
    [Fact]
    public void ChestInfoOfAChestWithoutCardsAndTwoCoinRewardsShowsItsContents()
    {
        Load();
        // The chest's reward list is cast to a List so the test can edit it in place before the
        // shop reads it.
        var rewards = (System.Collections.Generic.List<RewardData>)ShopDataManager.GetInstance().GetChestById(2).rewardList;
        rewards.RemoveAll(r => r.type == "card");
        // Duplicates the first remaining reward, the coin reward named in the comment above the
        // test, so two coin rewards are present.
        rewards.Add(rewards[0]);
        TapShown(Scene.anchor.transform.Find("HUD/shopBtn"));
        TapShown(Scene.ShopDialogScript.staticWidgets.transform.Find("chests"));
        EngineLoop.RunSeconds(0.5f);
        TapShown(Scene.ShopDialogScript.flinger.transform.Find("2/infoBtn"));
        PossibleContentDialog popup = Scene.possibleContentDialog;
        // The duplicated coin reward still yields one coin row, so the grid matches chest 2 as
        // seeded.
        Assert.Equal(new[] { "coin", "reward_exp" }, popup.grid.GetComponentsInChildren<PossibleRewardItem>().Select(i => i.resourceIcon.spriteName));
        // With no cards left, there are no stars and no ribbon.
        Assert.Equal(0, popup.starGrid.transform.childCount);
        Assert.False(popup.ribbon.gameObject.activeSelf);
    }

    // Dog 3 stands in the left half of the flinger, dog 8 in the right half.
    [Fact]
    public void DogInfoListsTheTraitsBesideTheButtonOnItsSide()
    {
        Load();
        TapShown(Scene.anchor.transform.Find("HUD/shopBtn"));
        EngineLoop.RunSeconds(0.5f);
        PetInfoDialog dialog = Scene.petInfoDialog;
        // The tuple pairs each dog id with whether its entry stands in the left half of the
        // flinger.
        foreach (var (id, left) in new[] { ("3", true), ("8", false) })
        {
            Transform btn = Scene.ShopDialogScript.flinger.transform.Find(id + "/infoBtn");
            TapShown(btn);
            Assert.True(dialog.IsOpen);
            data.ShopBirdDataProperties p = ShopDataManager.GetInstance().GetBirdById(id).shopBirdDataProperties;
            // Each of the ten trait labels must show its property's value as text, in the same
            // order.
            Assert.Equal(new[] { p.Tail, p.Tall, p.Long, p.Mouth, p.Ears, p.Eyes, p.Nose, p.Curvytail, p.Hairy, p.Pattern }.Select(v => v.ToString()),
                new[] { dialog.tail, dialog.tall, dialog.longTxt, dialog.mouth, dialog.ears, dialog.eyes, dialog.nose, dialog.curvytail, dialog.hairy, dialog.pattern }.Select(l => l.text));
            // A left-half entry shows the left arrow and the right close button, and a right-half
            // entry shows the opposite pair. The dialog sits 0.8 right or 6 left of the button.
            Assert.Equal((left, !left, left, !left), (dialog.leftArrow.gameObject.activeSelf, dialog.rightArrow.gameObject.activeSelf, dialog.rightClose.gameObject.activeSelf, dialog.leftClose.gameObject.activeSelf));
            Assert.Equal(btn.position.x + (left ? 0.8f : -6f), dialog.transform.position.x, 3);
            TapShown(left ? dialog.rightClose : dialog.leftClose);
            Assert.False(dialog.IsOpen);
        }
    }

    [Fact]
    public void ShopListsACategoryAndBringsTheGoalEntryForward()
    {
        Load();
        TapShown(Scene.anchor.transform.Find("HUD/shopBtn"));
        ShopDialog shop = Scene.ShopDialogScript;
        Assert.True(shop.IsOpen);
        // The opening view lists ten flinger entries.
        Assert.Equal(10, shop.flinger.transform.childCount);
        TapShown(shop.staticWidgets.transform.Find("sofa"));
        // The sofa category starts with item 103 and leaves the empty label blank. The lamp
        // category has no items, so NO_ITEMS_SHOP shows.
        Assert.Equal(("103", string.Empty), (shop.flinger.transform.GetChild(0).name, shop.emptyLabel.text));
        shop.SetShopViewByCategory("lamp");
        Assert.Equal(StringsConstants.NO_ITEMS_SHOP, shop.emptyLabel.text);
        // The goal entry is dog 7 in the all-dogs category. Going to it shifts the flinger by the
        // entry's negative x so the entry lands at the flinger's origin. Here that shift is
        // non-zero, and the static widgets are hidden.
        shop.ShowShopView(ShopDataManager.CATEGORY_ALL_BIRDS, "7");
        shop.SetShopViewByCategory(ShopDataManager.CATEGORY_ALL_BIRDS);
        shop.DisableStaticWidgets();
        shop.GoToFlingerDogItem();
        Transform entry = shop.flinger.transform.Find("7");
        Assert.Equal("Champ", entry.GetComponentInChildren<UILabel>().text);
        Assert.Equal(-entry.localPosition.x, shop.flinger.transform.localPosition.x);
        Assert.NotEqual(0f, shop.flinger.transform.localPosition.x);
        Assert.False(shop.staticWidgets.activeSelf);
    }

    [Fact]
    public void FeatherShopStopsTheShopTouchesUntilItCloses()
    {
        Load();
        DialogManager.GetInstance().ShowShopDialog();
        // Takes the first entry's collider to check that touches are blocked.
        BoxCollider entry = Scene.ShopDialogScript.flinger.GetComponentInChildren<BoxCollider>();
        DialogManager.GetInstance().ShowBuyFeatherDialog();
        // While the feather shop is open, both the entry's collider and the shop's close button
        // collider are disabled. Closing the feather shop turns the entry's collider back on.
        Assert.False(entry.enabled || Scene.ShopDialogScript.closeBtn.GetComponent<BoxCollider>().enabled);
        TapShown(Feathers.closeBtn);
        Assert.True(entry.enabled && !Feathers.IsOpen);
    }
}
