// Rooms: the rooms dialog, switching, buying, the default room, moving, the room upgrade, the producer countdown,
// through the scene as the host builds it and the seed (player 1 L3, 2500 coins; rooms 11 "Living room" L2 (4 dogs) and
// 12 "Garden" L1 (Max 105, a producer 504); slot 3 for 2000 coins from L3, slot 4 from L8).
using System;
using System.Linq;
using data;
using item;
using UnityEngine;
using Xunit;
using static GameFixture;

public class RoomsTests : IDisposable
{
    readonly GameFixture game;

    public RoomsTests()
    {
        game = PastTutorial();
    }

    public void Dispose() => game.Dispose();

    static CageCell[] Cells => Scene.cagesDialog.gridView.GetComponentsInChildren<CageCell>(true);
    static Transform Anchor => Scene.anchor.transform;

    /// <summary>
    /// Taps the HUD rooms button, then runs half a second of engine time so the dialog can finish
    /// opening before the cells are read.
    /// </summary>
    static void OpenRooms()
    {
        TapShown(Anchor.Find("HUD/roomsBtn"));
        EngineLoop.RunSeconds(0.5f);
    }

    static AlertDialog Alert => Scene.alertDialogScript;

    /// <summary>
    /// A room counts as loaded only when three things hold: the current cage id matches, the
    /// fixture reports the scene as loaded, and the black loading dialog has closed. Polling on the
    /// id alone could pass while the reload is still under way.
    /// </summary>
    bool Loaded(string userCageId) => DataManager.GetInstanse().GetUserCurCage().userCageId == userCageId && game.SceneLoaded()
        && !Scene.loadingBlackDialog.isOpen;

    [Fact]
    public void RoomsButtonShowsEveryRoomSlot()
    {
        // The first dog carries 7.5 uncollected coins. One frame runs so the collector's value is
        // applied before the dialog fills its cells.
        CurrencyCollector collector = DataManager.GetInstanse().birdObjects[0].GetComponent<CurrencyCollector>();
        collector.collected = 7.5f;
        EngineLoop.Frames(1);
        OpenRooms();
        CageCell[] cells = Cells;
        // There are four cells: the two owned rooms, the buyable slot 3 and slot 4, which is
        // locked until level 8.
        Assert.Equal(4, cells.Length);
        Assert.True(Scene.cagesDialog.IsOpen);
        Assert.True(cells[0].curRuumBg.gameObject.activeSelf);
        Assert.Equal("Living room", cells[0].LockedLevel.text);
        Assert.Equal("4", cells[0].BirdCount.text);
        // The 7.5 waiting coins show as the whole number "7".
        Assert.Equal("7", cells[0].collectLabel.text);
        Assert.False(cells[1].curRuumBg.gameObject.activeSelf);
        Assert.Equal("Garden", cells[1].LockedLevel.text);
        Assert.Equal("1", cells[1].BirdCount.text);
        Assert.False(cells[1].collectBtn.gameObject.activeSelf);
        Assert.True(cells[2].addRoomContainer.activeSelf);
        Assert.Equal("2000", cells[2].cageBuyPrice.text);
        // The buyable slot shows a price instead of a name or a lock text, so its LockedLevel
        // label is disabled.
        Assert.False(cells[2].LockedLevel.enabled);
        Assert.Equal("Unlocks at Level 8", cells[3].LockedLevel.text);
        Assert.False(cells[3].addRoomContainer.activeSelf);
        Assert.False(cells[0].defaultBtnBg.gameObject.activeSelf);
        Assert.All(cells.Skip(2), c => Assert.False(c.curRuumBg.gameObject.activeSelf));
    }

    [Fact]
    public void TappingAnotherRoomLoadsItsDogsAndItems()
    {
        // The same 7.5 coins wait in the Living room before switching.
        DataManager.GetInstanse().birdObjects[0].GetComponent<CurrencyCollector>().collected = 7.5f;
        OpenRooms();
        TapShown(Cells[1]);
        Assert.False(Scene.cagesDialog.IsOpen);
        Assert.True(game.RunUntil(() => Loaded("12")));
        Assert.Equal(new[] { "105" }, Scene.dogsContainer.GetComponentsInChildren<DogAI>().Select(d => d.dogData.userBirdId));
        Assert.Equal("Bone tree", Scene.itemsContainer.GetChild(0).name);
        Assert.Equal(1, Scene.itemsContainer.childCount);
        Assert.Equal("1/4", Scene.birdCountLabel.text);
        Assert.Equal(0, User.curCage);
        Assert.Equal(2507, User.coin);
    }

    [Fact]
    public void BuyingARoomAsksThenPaysOrTellsWhatIsMissing()
    {
        OpenRooms();
        TapShown(Cells[3]);
        // The level-8 slot only shows a toast and never opens the confirm alert.
        Assert.Contains("You will be able to buy this room at Level 8.", Toasts());
        Assert.False(Alert.IsOpen);

        // 1999 coins is one short of the 2000 price. Confirming therefore toasts OUT_OF_COINS, and
        // no buy_cage request reaches the server log.
        User.coin = 1999;
        TapShown(Cells[2]);
        Assert.Equal("Are you sure you want to buy this room for 2000 coins?", Alert.text.text);
        TapShown(Alert.okBtn);
        Assert.Contains(StringsConstants.OUT_OF_COINS, Toasts());
        Assert.False(Alert.IsOpen);
        Assert.DoesNotContain("buy_cage", game.State.Log);

        User.coin = 2500;
        TapShown(Cells[2]);
        TapShown(Alert.okBtn);
        Assert.True(game.RunUntil(() => User.cages.Count == 3));
        // The purchase is awaited until three cages exist. The extra 1.5 seconds let the coins
        // label settle before it is read.
        EngineLoop.RunSeconds(1.5f);
        // 2500 - 2000 leaves 500, both in the HUD and in the server seed.
        Assert.Equal("500", Scene.coinsLabel.text);
        Assert.Equal(500, (int)game.SeedUser["coin"]);
        Assert.Equal(3, game.SeedUser["cages"].AsArray().Count);
        CageCell bought = Cells[2];
        Assert.Equal("Room 3", bought.LockedLevel.text);
        Assert.Equal("0", bought.BirdCount.text);
        Assert.False(bought.addRoomContainer.activeSelf);
        Assert.True(bought.goContainer.activeSelf);
    }

    [Fact]
    public void EditViewMovesTheDefaultRoomBadge()
    {
        OpenRooms();
        // The dialog is opened, hidden and reopened so that edit mode is checked on a dialog that
        // has already been shown once.
        Scene.cagesDialog.Hide();
        OpenRooms();
        TapShown(Scene.cagesDialog.editBtn);
        Assert.True(Scene.cagesDialog.editDesc.gameObject.activeSelf);
        Assert.Equal("defaultBtnActivated", Cells[0].defaultBtnBg.spriteName);
        Assert.False(Cells[0].setDefaultBtn.gameObject.activeSelf);
        Assert.Equal("defaultBtnDeactivated", Cells[1].defaultBtnBg.spriteName);

        // Setting the Garden (index 1) as default moves the activated sprite from cell 0 to cell
        // 1, and it sets User.curCage to 1.
        TapShown(Cells[1].setDefaultBtn);
        Assert.True(game.RunUntil(() => User.curCage == 1));
        Assert.Equal(1, (int)game.SeedUser["defaultCage"]);
        Assert.Equal("defaultBtnDeactivated", Cells[0].defaultBtnBg.spriteName);
        Assert.Equal("defaultBtnActivated", Cells[1].defaultBtnBg.spriteName);

        TapShown(Scene.cagesDialog.editBtn);
        Assert.False(Cells[1].defaultBtnBg.gameObject.activeSelf);
        Assert.False(Scene.cagesDialog.editDesc.gameObject.activeSelf);
        // Reads the user back through the server's get_user handler to check that curCage 1 was
        // stored, not just held locally.
        Assert.Equal(1, (int)game.State.Handle("get_user", new() { ["user_id"] = "1" })["user"]["curCage"]);
    }

    // The dog card's move button, then a tap on a room item: the rooms dialog picks the room it goes to.
    [Fact]
    public void MovingADogOrAnItemTakesItToTheOtherRoom()
    {
        BirdData dog = User.cages[0].birds[0];
        for (int i = 0; i < 3; i++) User.cages[1].birds.Add(new BirdData { userBirdId = "x" + i });
        Scene.dogInfoNewDialog.Show(Scene.getBirdById(dog.userBirdId).GetComponent<DogAI>());
        TapShown(Scene.dogInfoNewDialog.transform.Find("moveBtn"));
        EngineLoop.RunSeconds(0.5f);
        Assert.False(Scene.dogInfoNewDialog.IsOpen);
        Assert.True(Cells[1].moveContainer.activeSelf);
        // Move mode hides the unbought slot 3 but still shows the locked slot 4 with its level
        // text.
        Assert.False(Cells[2].gameObject.activeSelf);
        Assert.Equal("Unlocks at Level 8", Cells[3].LockedLevel.text);
        TapShown(Cells[1]);
        Assert.Contains("You can't have more then 4 dogs in this room", Toasts());

        // Removing index 1 three times drops the three placeholders and leaves Max at index 0.
        for (int i = 0; i < 3; i++) User.cages[1].birds.RemoveAt(1);
        // Coins wait in the room: the reload pays them, and that payout's room sync must not bring the dog back.
        DataManager.GetInstanse().birdObjects[0].GetComponent<CurrencyCollector>().collected = 7.5f;
        TapShown(Cells[1]);
        // The scene stays on the Living room (11) while the moved dog leaves it. The Garden then
        // holds two dogs: Max and the moved one.
        Assert.True(game.RunUntil(() => Loaded("11") && Scene.getBirdById(dog.userBirdId) == null && User.cages[1].birds.Count == 2));
        // The server's coin total must catch up with the local one after the payout.
        Assert.True(game.RunUntil(() => (int)game.SeedUser["coin"] == User.coin), "coins paid");
        Assert.Contains(game.SeedUser["cages"][1]["birds"].AsArray(), b => b["userBirdId"].ToString() == dog.userBirdId);

        // Tapping the Sofa starts the item move. The rooms dialog then opens to pick the target
        // room.
        TapShown(Scene.itemsContainer.Find("Sofa"));
        EngineLoop.RunSeconds(0.5f);
        TapShown(Cells[1]);
        Assert.True(game.RunUntil(() => Loaded("11") && User.cages[1].items.Count == 2));
        Assert.Null(Scene.itemsContainer.Find("Sofa"));
        Assert.Equal(2, game.SeedUser["cages"][1]["items"].AsArray().Count);
    }

    /// <summary>
    /// These are the rows of the room upgrade dialog, one for each room level.
    /// </summary>
    static CageUpgradeItem[] Rows => Scene.roomUpgradeDialog.itemsGrid.GetComponentsInChildren<CageUpgradeItem>();

    void OpenUpgradeList()
    {
        // Opens the room menu, then its upgrade list, with half a second after each tap for the
        // dialog to open.
        TapShown(Anchor.Find("HUD/roomMenuBtn"));
        EngineLoop.RunSeconds(0.5f);
        TapShown(Scene.roomMenuDialogScript.upgradeBtn);
        EngineLoop.RunSeconds(0.5f);
    }

    [Fact]
    public void UpgradingTheRoomPaysAndRaisesItsCapacity()
    {
        OpenUpgradeList();
        CageUpgradeItem[] rows = Rows;
        // The room is at L2. Row 0 (L1) is checked and dimmed to alpha 0.7, row 1 is framed as the
        // current level, row 2 offers the upgrade, and row 3 is locked behind player level 5.
        Assert.Equal(4, rows.Length);
        Assert.True(rows[0].checkedSprite.gameObject.activeSelf);
        Assert.Equal(0.7f, rows[0].itemPanel.alpha, 3);
        Assert.True(rows[1].currentItemFrame.gameObject.activeSelf);
        Assert.True(rows[2].upgradeBtn.gameObject.activeSelf);
        Assert.Equal(new[] { "12", "8", "1500" }, new[] { rows[2].earnRate.text, rows[2].capacity.text, rows[2].upgradePrice.text });
        Assert.True(rows[3].unlockPanel.gameObject.activeSelf);
        Assert.Equal("Unlocks at Player Level 5", rows[3].unlockLabel.text);
        // The list panel is placed at y = 200.
        Assert.Equal(200f, Scene.roomUpgradeDialog.itemsPanel.transform.localPosition.y, 1);

        TapShown(rows[2].upgradeBtn);
        Assert.Equal(StringsConstants.ARE_YOU_SURE_YOU_WANT_TO_UPGRADE_UPGRADE_ROOM, Alert.text.text);
        TapShown(Alert.okBtn);
        // Paying 1500 of 2500 coins leaves 1000. The room capacity rises to 8, so the 4 dogs read
        // "4/8", and the menu now shows the next price, 3000.
        Assert.Equal(3, User.cageData.level);
        Assert.Equal(1000, User.coin);
        Assert.Equal("4/8", Scene.birdCountLabel.text);
        Assert.Contains(StringsConstants.SUCCESSFULLY_UPGRADED_ROOM, Toasts());
        Assert.False(Scene.roomUpgradeDialog.IsOpen);
        Assert.False(Alert.IsOpen);
        Assert.Equal("3000", Scene.roomMenuDialogScript.upgradePrice.text);
        // Syncing the cage pushes level 3 and the 1000 coins into the server seed.
        Scene.callSyncCage();
        Assert.True(game.RunUntil(() => (int)game.SeedUser["cages"][0]["level"] == 3 && (int)game.SeedUser["coin"] == 1000));
    }

    [Fact]
    public void UpgradeNeedsCoinsPlayerLevelAndANextLevel()
    {
        OpenUpgradeList();
        // 1499 coins is one short of the 1500 upgrade price. The tap only toasts and opens no
        // alert.
        User.coin = 1499;
        TapShown(Rows[2].upgradeBtn);
        Assert.Contains(StringsConstants.OUT_OF_COINS, Toasts());
        Assert.False(Alert.IsOpen);

        // With the room at L3, the next upgrade needs player level 5 and the player is at L3.
        // UpgradeRoom therefore toasts and leaves the level unchanged.
        User.cageData.level = 3;
        Rows[0].UpgradeRoom();
        Assert.Contains("You must be at 5 Level to upgrade the room.", Toasts());
        Assert.Equal(3, User.cageData.level);

        // At L4 there is no fourth row above the room's level, so the menu disables its upgrade
        // button and blanks the price.
        User.cageData.level = 4;
        Scene.roomMenuDialogScript.Show();
        Assert.False(Scene.roomMenuDialogScript.upgradeBtn.isEnabled);
        Assert.Equal("", Scene.roomMenuDialogScript.upgradePrice.text);
    }

    [Fact]
    public void TappingAProducerShowsItsCountdown()
    {
        // Loads the Garden directly, without going through the rooms dialog.
        Scene.setCage(null, "12");
        Assert.True(game.RunUntil(() => Loaded("12")));
        ProducerItem producer = Scene.itemsContainer.GetComponentInChildren<ProducerItem>();
        // 3725 seconds is 3600 + 120 + 5, which gives "1h 2m 5s".
        producer.itemData.remainingCoolDownTime = 3725;
        TapShown(producer);
        Assert.True(Scene.producerItemDialog.IsOpen);
        Assert.Equal("1h 2m 5s", Scene.producerItemDialog.timerLbl.text);
        Assert.Equal(260, Scene.producerItemDialog.background.width);
        Assert.Equal("2m 5s", Scene.producerItemDialog.SecondsToFormattedTime(125));
        Assert.Equal(200, Scene.producerItemDialog.background.width);
        Assert.Equal("5s", Scene.producerItemDialog.SecondsToFormattedTime(5));
        Assert.Equal("", Scene.producerItemDialog.SecondsToFormattedTime(0));
    }
}
