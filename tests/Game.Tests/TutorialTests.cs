/*
 * Walks a new player through the seeded tutorial steps 10 and 12 using the bubble's More button
 * and the oven dialog. Along the way it checks which colliders accept touches and how the saved
 * step index and requirement flags in PreferenceManager survive a scene reload. A second group
 * starts past the tutorial and tests the oven (FoodDelivery): prices, cooking timers, upgrades and
 * food claims, both in the local UserData and in the seeded server record. The helper properties
 * re-read TutorialManager.instance and GameScene.instance on every access, so they return the new
 * objects after a reload.
 */
using System.Linq;
using System.Text.Json.Nodes;
using data;
using manager;
using UnityEngine;
using util;
using Xunit;
using static GameFixture;

public class TutorialTests
{
    static TutorialManager Tutorial => TutorialManager.instance;
    static TutorialBubble Bubble => GameScene.instance.tutorialBubbleScript;
    static FoodDeliveryDialog Oven => GameScene.instance.foodDeliveryDialog;

    /// <summary>
    /// Ready means the manager exists, has been inited and the bubble is open.
    /// </summary>
    static bool TutorialReady() => Tutorial != null && Tutorial.IsTutorialInited() && Bubble.IsOpen;

    /// <summary>
    /// Single throws unless exactly one step object is active, so this also checks that only the
    /// current step is shown.
    /// </summary>
    static int ActiveStepId() => Tutorial.tutorialSteps.Single(s => s.gameObject.activeSelf).stepData.id;

    // Waits for the bubble to show (it slides in after the previous one slid out) and taps its More button.
    static void More(GameFixture game)
    {
        Assert.True(game.RunUntil(() => Bubble.moreButton.gameObject.activeInHierarchy));
        Tap(Bubble.moreButton.gameObject);
        // The half second lets the bubble finish sliding out before the caller checks state or
        // waits for the next bubble.
        EngineLoop.RunSeconds(0.5f);
    }

    // A player past the tutorial: the saved preference "tutorial_passed" decides.
    static GameFixture PastTutorial(System.Action<JsonObject> seed = null) =>
        GameFixture.PastTutorial(seed, () => FoodDelivery.instance.userFoodContractData != null && Tutorial != null);

    [Fact]
    public void NewPlayerRunsTheSeedTutorialThroughTheOvenUntilPassed()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(TutorialReady));
            // The seeded tutorial has two steps, with ids 10 and 12, in that order.
            Assert.Equal(new[] { 10, 12 }, Tutorial.tutorialSteps.Select(s => s.stepData.id));
            Assert.True(InputController.instance.isTutorialMode);
            Assert.Equal(10, ActiveStepId());
            Assert.StartsWith("Welcome to your dog house!\n", Bubble.emptyLabel.text);
            Assert.Equal(TutorialGuideManager.spritePrefix + "1", Bubble.character.GetComponent<UISprite>().spriteName);

            // The first More moves step 10 to its sub-step 1; the second ends step 10 and saves
            // index 1, which is step 12.
            More(game);
            More(game);
            Assert.Equal(12, ActiveStepId());
            Assert.Equal(1, PreferenceManager.getInstance().GetTutorialStepIndex());
            Assert.True(Tutorial.tutorialArrow.activeSelf);
            Assert.Same(GameScene.instance.ovenButton, Tutorial.tutorialObject);

            Tap(GameScene.instance.ovenButton);
            Tap(Oven.orderBtn.gameObject);
            // Ordering food advances step 12 to sub-step 1, records FOOD_ORDERED and moves the
            // arrow target to the upgrade button.
            Assert.Equal(1, Tutorial.GetCurrnetStep().currentSubStepIndex);
            Assert.True(PreferenceManager.getInstance().IsTutorialRequirement(TutorialManager.FOOD_ORDERED));
            Assert.Same(Oven.upgradeBtn.gameObject, Tutorial.tutorialObject);

            Tap(Oven.upgradeBtn.gameObject);
            // During the tutorial the contract reads level 2 right after the tap, unlike the 301 s
            // wait in the upgrade test below.
            Assert.Equal(2, FoodDelivery.instance.currentContractData.level);
            More(game);

            // After the last More the tutorial is passed, tutorial input mode is off, the arrow is
            // hidden and the floor collider is enabled again.
            Assert.True(PreferenceManager.getInstance().IsTutorialPassed());
            Assert.False(InputController.instance.isTutorialMode);
            Assert.False(Tutorial.tutorialArrow.activeSelf);
            Assert.True(GameScene.instance.floor.enabled);
            EngineLoop.RunSeconds(0.5f);
            Assert.False(Bubble.gameObject.activeSelf);
        }
    }

    [Fact]
    public void BubbleMoreGoesToTheNextSubStepAndCloseSlidesTheBubbleOut()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(TutorialReady));
            Assert.True(Bubble.moreButton.gameObject.activeSelf);
            More(game);
            Assert.Equal(10, ActiveStepId());
            Assert.Equal(1, Tutorial.GetCurrnetStep().currentSubStepIndex);
            Assert.Equal("Dogs get hungry. The oven cooks food for them.", Bubble.emptyLabel.text);
            // The second sub-step shows its own text and a horizontally flipped bubble sprite.
            Assert.Equal(UIBasicSprite.Flip.Horizontally, Bubble.bubble.GetComponent<UISprite>().flip);

            Bubble.Close();
            EngineLoop.RunSeconds(0.5f);
            Assert.False(Bubble.gameObject.activeSelf);
            Assert.False(Bubble.IsOpen);
        }
    }

    [Fact]
    public void DuringAStepOnlyItsTargetTakesTouchesUntilTheyAreEnabledAgain()
    {
        using (var game = new GameFixture())
        {
            // Saving index 1 before the scene loads makes the tutorial start directly at step 12.
            PreferenceManager.getInstance().SetTutorialStepIndex(1);
            Assert.True(game.RunUntil(TutorialReady));
            Assert.Equal(12, ActiveStepId());
            // On this action step only the target's collider is enabled, the floor and walls are
            // disabled, and there is no More button.
            Assert.True(GameScene.instance.ovenButton.GetComponent<BoxCollider>().enabled);
            Assert.False(GameScene.instance.floor.enabled);
            Assert.False(GameObject.Find("Wall1").GetComponent<BoxCollider>().enabled);
            Assert.False(Bubble.moreButton.gameObject.activeSelf);
            Tap(GameScene.instance.goalsBtn);
            Assert.False(GameScene.instance.goalsDialogScript.IsOpen);

            // EnableAllTouches restores the floor and wall colliders that the step had turned off.
            Tutorial.EnableAllTouches();
            Assert.True(GameScene.instance.floor.enabled);
            Assert.True(GameObject.Find("Wall1").GetComponent<BoxCollider>().enabled);
        }
    }

    [Fact]
    public void TheSavedIndexResumesAfterARestartAndRecordedRequirementsSkipTheirSteps()
    {
        using (var game = new GameFixture())
        {
            Assert.True(game.RunUntil(TutorialReady));
            More(game);
            More(game);
            Assert.Equal(1, PreferenceManager.getInstance().GetTutorialStepIndex());
            Tap(GameScene.instance.ovenButton);
            Tap(Oven.orderBtn.gameObject);

            TutorialManager old = Tutorial;
            manager.SceneManager.Load(GameFixture.SceneName);
            // old == null uses Unity's destroyed-object equality to confirm the first manager is
            // gone before the new one is checked.
            Assert.True(game.RunUntil(() => old == null && TutorialReady()));
            // After the reload the saved index resumes step 12 at the oven button again, even
            // though FOOD_ORDERED was recorded before the reload.
            Assert.Equal(12, ActiveStepId());
            Assert.Same(GameScene.instance.ovenButton, Tutorial.tutorialObject);

            // With OVEN_UPGRADED also recorded, the next load reaches the passed state with no
            // taps at all.
            PreferenceManager.getInstance().SetTutorialRequirement(TutorialManager.OVEN_UPGRADED);
            old = Tutorial;
            manager.SceneManager.Load(GameFixture.SceneName);
            Assert.True(game.RunUntil(() => old == null && Tutorial != null && PreferenceManager.getInstance().IsTutorialPassed()));
            Assert.False(InputController.instance.isTutorialMode);
        }
    }

    [Fact]
    public void PassedTutorialDoesNotRunAgain()
    {
        using (var game = PastTutorial())
        {
            // Waiting for the get_tutorial call and 30 more frames gives the manager time to load;
            // it must still have no steps and leave the oven collider on.
            Assert.True(game.RunUntil(() => game.State.Log.Contains("get_tutorial")));
            EngineLoop.Frames(30);
            Assert.False(Tutorial.IsTutorialInited());
            Assert.Empty(Tutorial.tutorialSteps);
            Assert.False(InputController.instance.isTutorialMode);
            Assert.True(GameScene.instance.ovenButton.GetComponent<BoxCollider>().enabled);
        }
    }

    [Fact]
    public void OvenButtonOpensTheDialogWithTheContract()
    {
        using (var game = PastTutorial())
        {
            // The oven icon's TweenScale runs until the dialog is first opened and is stopped by
            // opening it.
            Assert.True(GameScene.instance.ovenButton.GetComponent<OvenButton>().icon.GetComponent<TweenScale>().enabled);
            Tap(GameScene.instance.ovenButton);
            Assert.True(Oven.IsOpen);
            // At level 1 an upgrade costs 1000, the first order 100, and each order makes 20 food
            // in 10:00.
            Assert.Equal("LV. 1", Oven.levelLabel.text);
            Assert.Equal("1000", Oven.upgradePrice.text);
            Assert.Equal("100", Oven.orderValueLabel.text);
            Assert.Equal("20/10:00", Oven.foodDuration.text);
            Assert.Equal("00:00", Oven.timeLabel.text);
            Assert.Equal("0", Oven.foodLabel.text);
            Assert.Equal(StringsConstants.ORDER, Oven.orderLabel.text);
            Assert.False(GameScene.instance.ovenButton.GetComponent<OvenButton>().icon.GetComponent<TweenScale>().enabled);
        }
    }

    [Fact]
    public void OrderCooksFoodThatTapToClaimAddsToThePlayer()
    {
        using (var game = PastTutorial())
        {
            UserData user = DataManager.GetInstanse().userData;
            Tap(GameScene.instance.ovenButton);
            Tap(Oven.orderBtn.gameObject);
            // From the seeded coins, the first order costs 100 and leaves 2400, and the next price
            // shows 200; the second order leaves 2200 and queues 20:00 of cooking.
            Assert.Equal(2400, user.coin);
            Assert.Equal("10:00", Oven.timeLabel.text);
            Assert.Equal(StringsConstants.ORDER_MORE, Oven.orderLabel.text);
            Assert.Equal("200", Oven.orderValueLabel.text);
            Tap(Oven.orderBtn.gameObject);
            Assert.Equal(2200, user.coin);
            Assert.Equal("20:00", Oven.timeLabel.text);

            // A third order charges nothing, shows the last-contract message and disables the
            // button.
            Tap(Oven.orderBtn.gameObject);
            Assert.Equal(2200, user.coin);
            Assert.Contains(StringsConstants.OVEN_LAST_CONTRACT, GameScene.instance.anchor.GetComponentsInChildren<UILabel>().Select(l => l.text));
            Assert.Equal("btn_disabled", Oven.orderBtn.normalSprite);

            // 600.5 s finishes the first batch (20 food), another 600 s the second (40), after
            // which the done view shows and orderCount is back to 0.
            EngineLoop.RunSeconds(600.5f);
            Assert.Equal("20", Oven.foodLabel.text);
            EngineLoop.RunSeconds(600);
            Assert.Equal("40", Oven.foodLabel.text);
            Assert.True(GameScene.instance.ovenDoneView.activeSelf);
            Assert.Equal(0, FoodDelivery.instance.userFoodContractData.orderCount);

            int food = user.food;
            // Claiming adds the 40 food locally at once; the server copy is then awaited, with
            // exactly one claim_food call and coins unchanged at 2200.
            Tap(Oven.tapToClaimBtn.gameObject);
            Assert.Equal(food + 40, user.food);
            Assert.Equal("0", Oven.foodLabel.text);
            JsonObject seed = game.SeedUser;
            Assert.True(game.RunUntil(() => game.State.Log.Count(c => c == "claim_food") == 1 && (int)seed["food"] == food + 40));
            Assert.Equal(2200, (int)seed["coin"]);
        }
    }

    [Fact]
    public void UpgradePaysShowsUpgradingAndRaisesTheLevelWhenTheTimeHasRun()
    {
        using (var game = PastTutorial())
        {
            UserData user = DataManager.GetInstanse().userData;
            Tap(GameScene.instance.ovenButton);
            Assert.Equal("btn_passive", Oven.upgradeBtn.normalSprite);
            // The upgrade charges 1000 (2500 to 1500) and starts a 05:00 timer that hides ordering
            // while the level still reads 1.
            Tap(Oven.upgradeBtn.gameObject);
            Assert.Equal(1500, user.coin);
            Assert.True(Oven.upgradingLabel.gameObject.activeSelf);
            Assert.False(Oven.orderBtn.gameObject.activeSelf);
            Assert.Equal("LV. 1", Oven.levelLabel.text);
            Assert.Equal("05:00", Oven.timeLabel.text);

            // After 301 s the five-minute upgrade has run, the level reads 2 and the upgrade
            // button is disabled, and the server contract becomes contractId 2.
            EngineLoop.RunSeconds(301);
            Assert.Equal("LV. 2", Oven.levelLabel.text);
            Assert.True(Oven.orderBtn.gameObject.activeSelf);
            Assert.Equal("btn_disabled", Oven.upgradeBtn.normalSprite);
            JsonObject seed = game.SeedUser;
            Assert.True(game.RunUntil(() => (int)seed["userFoodContract"]["contractId"] == 2));
            Assert.Equal(1500, (int)seed["coin"]);

            // Tapping the disabled upgrade button changes neither the level nor the coins.
            Tap(Oven.upgradeBtn.gameObject);
            Assert.Equal(2, FoodDelivery.instance.currentContractData.level);
            Assert.Equal(1500, user.coin);
        }
    }

    [Fact]
    public void OrderNeedsTheCoinsAndStopsAtTheLastPriceUntilCookingTimeHasRun()
    {
        using (var game = PastTutorial(u => u["coin"] = 250))
        {
            UserData user = DataManager.GetInstanse().userData;
            FoodDelivery oven = FoodDelivery.instance;
            Tap(GameScene.instance.ovenButton);
            // With 250 coins, the first order (100) leaves 150, which is below the next price of
            // 200, so a second tap leaves orderCount at 1.
            Tap(Oven.orderBtn.gameObject);
            Assert.Equal(150, user.coin);
            Assert.False(oven.userCanOrder);
            Tap(Oven.orderBtn.gameObject);
            Assert.Equal(1, oven.userFoodContractData.orderCount);

            // The server copy is awaited at 150 before both the local and server balances are set
            // to 5000.
            Assert.True(game.RunUntil(() => (int)game.SeedUser["coin"] == 150));
            user.coin = 5000;
            game.SeedUser["coin"] = 5000;
            // The 200 order leaves 4800 and queues 20:00 (1200 s), which disables the button;
            // after 300 s, 900 s remain and it turns green again.
            Tap(Oven.orderBtn.gameObject);
            Assert.Equal(2, oven.GetCostIndex());
            Assert.Equal("btn_disabled", Oven.orderBtn.normalSprite);
            EngineLoop.RunSeconds(300);
            Assert.Equal(900, oven.GetFoodProduceRemainingTime());
            Assert.Equal("btn_green", Oven.orderBtn.normalSprite);
            // The third order costs 400 (4800 to 4400), so the prices run 100, 200, 400, and the
            // server balance must follow.
            Tap(Oven.orderBtn.gameObject);
            Assert.Equal(4400, user.coin);
            Assert.Equal(3, oven.userFoodContractData.orderCount);
            Assert.True(game.RunUntil(() => (int)game.SeedUser["coin"] == 4400));
        }
    }
}
