// Goals: the goals dialog and its rows, progress, claim, skip, the go-to jobs and the local goal store, through
// the scene as the host builds it, the seed (player 1 L3, 45 feathers, goal skip 10; rooms 11 with dogs of genes 1-4 and 12)
// and the goal content (Data/goals.json: 1 breed, 2 spend 500 coins in room 1, 3 a gene-1 puppy, 4 Luna (L3), 5 room upgrade (L3), 6 club (L5)).
using System;
using System.Linq;
using data;
using manager;
using UnityEngine;
using Xunit;
using static GameFixture;

/// <summary>
/// Each fact runs on its own fixture, since xUnit builds a new instance of the class per test and
/// calls Dispose after it. Goal progress, the local goal store and the scene therefore never carry
/// over from one test to the next.
/// </summary>
public class GoalsTests : IDisposable
{
    readonly GameFixture game;

    /// <summary>
    /// The fixture comes back with the scene loaded and the player past the tutorial. It is the
    /// only game state the tests below start from.
    /// </summary>
    public GoalsTests()
    {
        game = PastTutorial();
    }

    public void Dispose() => game.Dispose();

    static GoalManager Goals => GoalManager.getInstance();
    /// <summary>
    /// Looks a goal up by Id in the manager's full list. First throws for an unknown id, so a wrong
    /// id fails the test at the lookup rather than at a later assertion.
    /// </summary>
    static GoalData Goal(int id) => Goals.goals.First(g => g.Id == id);
    /// <summary>
    /// Re-read from the dialog's grid on every use, in child order. After the dialog rebuilds its
    /// rows, the array holds the new row objects.
    /// </summary>
    static GoalItem[] Rows => Scene.goalsDialogScript.grid.GetComponentsInChildren<GoalItem>();
    static string[] Titles => Rows.Select(r => r.Title.text).ToArray();

    /// <summary>
    /// Taps the HUD goals button, which is first asserted to be shown. It then lets half a second
    /// of game time pass so the dialog is open before rows are read.
    /// </summary>
    static void OpenGoals()
    {
        TapShown(Scene.anchor.transform.Find("HUD/goalsBtn"));
        EngineLoop.RunSeconds(0.5f);
    }

    /// <summary>
    /// Reads the goal's status back from the local store, not from the in-memory goal. Status
    /// starts at -1, so -1 is returned if ReadGoals never writes Status on the object it is given.
    /// </summary>
    static int StoredStatus(int id)
    {
        GoalData goal = new GoalData { Id = id, Status = -1 };
        DbAdapter.GetInstance().ReadGoals(new[] { goal });
        return goal.Status;
    }

    [Fact]
    public void GoalsButtonShowsTheCurrentGoals()
    {
        OpenGoals();
        Assert.True(Scene.goalsDialogScript.IsOpen);
        // The row order follows the current-goals order. Row 1 is the coins goal, which is tied to
        // a room; row 0 is not tied to a room and hides its room label.
        Assert.Equal(new[] { "Proud Parents", "Big Spender", "Retriever Puppy" }, Titles);
        GoalItem spend = Rows[1];
        Assert.Equal("Spend 500 coins", spend.Desc.text);
        Assert.Equal("0 / 500", spend.Value.text);
        Assert.Equal(StringsConstants.hint_colon + "Upgrade a room", spend.Hint.text);
        Assert.Equal("10", spend.skipPriceLbl.text);
        Assert.Equal("Living room", spend.cageInfo.text);
        Assert.False(Rows[0].cageInfoContainer.activeSelf);
        // While a goal is still active its claim button stays hidden and the progress value is
        // shown instead.
        Assert.False(spend.ClaimBtn.gameObject.activeSelf);
        Assert.Equal(new[] { "coin", "exp" }, Rows[0].gridView.GetComponentsInChildren<QuestReward>().Select(r => r.rewardImage.spriteName));
        Assert.Equal("150", Rows[0].gridView.GetComponentInChildren<QuestReward>().rewardCount.text);
        Assert.False(Scene.goalsDialogScript.emptyLabel.gameObject.activeSelf);
        // Icons arrive over the network, so frames are polled until every row's texture is set.
        Assert.True(game.RunUntil(() => Rows.All(r => r.IconTexture.mainTexture != null)), "icons downloaded");
    }

    [Fact]
    public void AnIconWithoutItsShopEntryLoadsNothingAndThrowsNothing()
    {
        // Points goal 3's icon at an id that, as the test name says, has no shop entry.
        Goal(3).Value = 99;
        var log = new System.IO.StringWriter();
        var error = Console.Error;
        // Error output is captured so that a logged exception can be found. It is put back in
        // finally so later output is not lost even if OpenGoals throws.
        Console.SetError(log);
        try { OpenGoals(); } finally { Console.SetError(error); }
        Assert.DoesNotContain("NullReferenceException", log.ToString());
    }

    [Fact]
    public void RoomUpgradeSpendingCompletesTheCoinsGoal()
    {
        TapShown(Scene.anchor.transform.Find("HUD/roomMenuBtn"));
        EngineLoop.RunSeconds(0.5f);
        TapShown(Scene.roomMenuDialogScript.upgradeBtn);
        EngineLoop.RunSeconds(0.5f);
        CageUpgradeItem[] rows = null;
        // The upgrade rows are filled in over several frames, so this polls until all four exist.
        Assert.True(game.RunUntil(() => (rows = Scene.roomUpgradeDialog.itemsGrid.GetComponentsInChildren<CageUpgradeItem>()).Length == 4));
        TapShown(rows[2].upgradeBtn);
        TapShown(Scene.alertDialogScript.okBtn);
        // The upgrade costs 500. That brings the coins goal from the "0 / 500" seen earlier to
        // exactly its target, so the goal completes in memory and in the store.
        Assert.Equal(1000, User.coin);
        Assert.Equal(500, Goal(2).CurCount);
        Assert.Equal(GoalData.STATUS_COMPLETED, Goal(2).Status);
        Assert.True(Scene.goalsBtn.transform.localScale.x > 1f, "goals button punched");
        Assert.Equal(GoalData.STATUS_COMPLETED, StoredStatus(2));
        OpenGoals();
        Assert.True(Rows[1].ClaimBtn.gameObject.activeSelf);
        Assert.False(Rows[1].Value.gameObject.activeSelf);
    }

    [Fact]
    public void HandleGoalMatchesTypeAndIdAndCompletesAtCount()
    {
        // Only the pair (39, 1) advances goal 3. The pairs (39, 2) and (10, 1) each differ from it
        // in one value and leave the count at 0.
        Goals.HandleGoal(39, 0, 2, string.Empty);
        Goals.HandleGoal(10, 0, 1, string.Empty);
        Assert.Equal(0, Goal(3).CurCount);
        Goals.HandleGoal(39, 0, 1, string.Empty);
        Assert.Equal(GoalData.STATUS_COMPLETED, Goal(3).Status);
        // A match after completion does not add to the count: it stays at 1.
        Goals.HandleGoal(39, 0, 1, string.Empty);
        Assert.Equal(1, Goal(3).CurCount);
        // Spending 300 of 500 keeps the goal active. A second 300 would make 600, but the count is
        // capped at the 500 target.
        Goals.SpendCoin(300);
        Assert.Equal(GoalData.STATUS_ACTIVE, Goal(2).Status);
        Goals.SpendCoin(300);
        Assert.Equal(500, Goal(2).CurCount);
        Goals.HandleGoal(1, 0, 4, string.Empty);
        Assert.Equal(0, Goal(4).CurCount);
    }

    [Fact]
    public void ClaimShowsTheCompleteDialogAndTheRewardsAndTheNextGoals()
    {
        // HandleGoal(22) completes goal 1, so row 0 offers its claim button.
        Goals.HandleGoal(22);
        OpenGoals();
        TapShown(Rows[0].ClaimBtn);
        Assert.Equal(GoalData.STATUS_CLAIMED, Goal(1).Status);
        Assert.Equal(GoalData.STATUS_CLAIMED, StoredStatus(1));
        Assert.True(Scene.goalCompleteDialog.IsOpen);
        Assert.Equal("You just completed the following goal: Proud Parents!", Scene.goalCompleteDialog.noteLabel.text);
        // The claimed goal drops out of the list and goal 4 takes the third place. Only that newly
        // added row shows its "new" label.
        Assert.Equal(new[] { "Big Spender", "Retriever Puppy", "Meet Luna" }, Titles);
        Assert.Equal(new[] { false, false, true }, Rows.Select(r => r.newLabel.gameObject.activeInHierarchy));
        TapShown(Scene.goalCompleteDialog.transform.Find("okBtn"));
        TapShown(Scene.goalsDialogScript.transform.Find("closeBtn"));
        // Closing the dialogs clears goal 4's new flag. The claimed rewards then come up in the
        // card dialog.
        Assert.False(Goal(4).newGoal);
        Assert.True(game.RunUntil(() => Scene.cardDialog.IsOpen), "reward cards");
    }

    [Fact]
    public void SkipPaysFeathersOrOffersMore()
    {
        OpenGoals();
        TapShown(Rows[0].SkipBtn);
        Assert.Equal("Are you sure you want to skip this goal for 10 diamonds?", Scene.alertDialogScript.text.text);
        TapShown(Scene.alertDialogScript.okBtn);
        // The skip price shown earlier, 10, comes off the feathers, leaving 35. The goal is stored
        // as claimed and the next goal moves up to row 0.
        Assert.Equal(35, User.feather);
        Assert.Equal(GoalData.STATUS_CLAIMED, StoredStatus(1));
        Assert.Equal("Big Spender", Titles[0]);
        Assert.False(Scene.alertDialogScript.IsOpen);

        // With 9 feathers, fewer than the price of 10, confirming opens the buy-feathers dialog.
        // The goal stays active and no feathers are taken.
        User.feather = 9;
        TapShown(Rows[0].SkipBtn);
        TapShown(Scene.alertDialogScript.okBtn);
        Assert.True(Scene.buyFeathersDialog.IsOpen);
        Assert.Equal(GoalData.STATUS_ACTIVE, Goal(2).Status);
        Assert.Equal(9, User.feather);
    }

    /// <summary>
    /// Overwrites the goal's path in memory before the dialog opens, so the row's go-to button
    /// follows that path. A Value below 0 keeps the goal's own value. The tap must close the goals
    /// dialog, and half a second lets the target dialog open.
    /// </summary>
    void GoTo(int row, string path, int value = -1)
    {
        GoalData goal = Goals.currentGoals[row];
        goal.GoalPath = path;
        if (value >= 0) goal.Value = value;
        OpenGoals();
        TapShown(Rows[row].GoToItemBtn);
        Assert.False(Scene.goalsDialogScript.IsOpen);
        EngineLoop.RunSeconds(0.5f);
    }

    [Fact]
    public void GoToFollowsTheGoalPath()
    {
        GoTo(2, ShopDataManager.CATEGORY_SCENE_DOG);
        Assert.True(Scene.dogInfoNewDialog.IsOpen);
        Assert.Equal("101", Scene.dogInfoNewDialog.petData.userBirdId);
        Scene.dogInfoNewDialog.Hide();

        // With Value 9 there is no matching dog, so only a toast appears.
        GoTo(2, ShopDataManager.CATEGORY_SCENE_DOG, 9);
        Assert.Contains(StringsConstants.DOG_IS_NOT_AVAILABLE, Toasts());

        GoTo(0, ShopDataManager.CATEGORY_BREED_QUEST);
        Assert.True(Scene.questStoryDialog.IsOpen);
        Scene.questStoryDialog.Hide();

        GoTo(1, GoalManager.CATEGORY_CAGE);
        Assert.True(Scene.cagesDialog.IsOpen);
        Scene.cagesDialog.Hide();

        GoTo(0, ShopDataManager.CATEGORY_ALL_BIRDS, 4);
        Assert.True(Scene.ShopDialogScript.IsOpen);
        Assert.Equal("4", Scene.ShopDialogScript.currentGoalItemId);
        Scene.ShopDialogScript.Hide();

        // In friend view mode the go-to jump is refused with a warning toast, and the goals dialog
        // stays open.
        util.Global.currentViewMode = util.Global.ViewMode.viewModeFriend;
        OpenGoals();
        TapShown(Rows[0].GoToItemBtn);
        Assert.Contains(StringsConstants.friendsCageWarning, Toasts());
        Assert.True(Scene.goalsDialogScript.IsOpen);
    }

    [Fact]
    public void RoomLabelSwitchesRoomAndReopensTheGoals()
    {
        // Moving goal 2 to room 2 makes its row name the garden. Tapping that label switches to
        // room 12, which reloads the scene.
        Goal(2).Cage = 2;
        OpenGoals();
        Assert.Equal("Garden", Rows[1].cageInfo.text);
        GoalItem row = Rows[1];
        TapShown(row.cageInfoContainer.transform);
        // Polls until the room id, the reloaded scene and the cleared reopen flag all agree. The
        // reopened dialog has built new rows, so the old row object is not among them.
        Assert.True(game.RunUntil(() => User.cageData.userCageId == "12" && game.SceneLoaded() && !GoalsDialog.reopenFlag));
        Assert.True(Scene.goalsDialogScript.IsOpen);
        Assert.Equal(3, Rows.Length);
        Assert.DoesNotContain(row, Rows);
    }

    [Fact]
    public void StoredProgressIsReadBackAfterARestart()
    {
        Goals.SpendCoin(200);
        Goals.HandleGoal(22);
        Goal(1).Status = GoalData.STATUS_CLAIMED;
        // Clearing both singletons makes the next Goals access build a new manager from the store.
        // The counts and statuses read back show what was persisted.
        DbAdapter.GetInstance().CreateOrUpdateGoal(Goal(1));
        GoalManager.ClearInstance();
        DbAdapter.ClearInstance();
        Assert.Equal(200, Goal(2).CurCount);
        Assert.Equal(GoalData.STATUS_CLAIMED, Goal(1).Status);
        // Claimed goal 1 is left out, so the current goals are 2, 3 and 4.
        Assert.Equal(new[] { 2, 3, 4 }, Goals.GetCurrentGoals(true).Select(g => g.Id));

        PreferenceManager.getInstance().SetTutorialPassed(false);
        // With the tutorial not passed, no current goals are offered.
        Assert.Empty(Goals.GetCurrentGoals(true));
    }
}
