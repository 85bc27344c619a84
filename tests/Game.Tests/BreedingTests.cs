// Breeding: the breed tab, the nest and its basket, room items and dog actions, through the scene as the host
// builds it, past the tutorial, on the stand-in server's seed (living room: Rex 101 gene 1 L3 r1 = 3 points, breed 120 s;
// Bella 102 gene 2 L2 r2 = 4 points, breed 180 s; Nanook 103 gene 3 L4 r3 = 12 points; Luna 104 gene 4 L1 r1; nest 501,
// sofa 503; config: tiles Bronze 0 / Silver 8 / Gold 15, 1 feather a minute above 30 s, nest cooldown 300 s after the
// first breed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using data;
using item;
using manager;
using UnityEngine;
using util;
using Xunit;
using static GameFixture;

public class BreedingTests : IDisposable
{
    readonly GameFixture game;

    /// <summary>
    /// Each test gets a fresh fixture past the tutorial, ready once the nest and its bubble exist,
    /// and starts with no scheduled local notifications, so the notification check in the speed-up
    /// test sees only what that test schedules.
    /// </summary>
    public BreedingTests()
    {
        game = PastTutorial(until: () => Nest != null && Nest.nestBubble != null);
        LocalNotification.scheduled.Clear();
    }

    public void Dispose() => game.Dispose();

    static QuestsBreedManager Breed => QuestsBreedManager.GetInstance();
    static Nest Nest => Breed.nest;
    static QuestStoryDialog Dialog => GameScene.instance.questStoryDialog;
    /// <summary>
    /// Looks the dog up in the client data of the first room; First throws if the id is not there.
    /// </summary>
    static BirdData Dog(string id) => User.cages[0].birds.First(b => b.userBirdId == id);
    /// <summary>
    /// The dog's scene object; its active state shows whether the dog is out in the room or inside
    /// the nest.
    /// </summary>
    static DogAI DogObject(string id) => GameScene.instance.getBirdById(id).GetComponent<DogAI>();

    // The breed-now bubble over the free nest opens the quests dialog on its breed tab.
    static void OpenBreedTab()
    {
        // Two frames run before the check, so the bubble is checked after it has updated.
        EngineLoop.Frames(2);
        Assert.True(Nest.nestBubble.BreedNowContainer.gameObject.activeInHierarchy);
        Tap(Nest.nestBubble.BreedNowContainer.gameObject);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(Dialog.IsOpen);
    }

    // With the nest full the bubble is gone: the HUD quest button, then the breed tab.
    static void OpenBreedTabFromHud()
    {
        Tap(GameScene.instance.questsBtn);
        EngineLoop.RunSeconds(0.5f);
        Tap(Dialog.breedTabBtn.gameObject);
        Assert.Equal(QuestStoryDialog.QuestMode.breed, Dialog.CurrentMode);
    }

    /// <summary>
    /// Taps the card in the dialog's dog list whose data has the given id; First throws if no card
    /// shows that dog.
    /// </summary>
    static void PickCard(string id) => Tap(Dialog.dogItemsList.First(c => c.dogData.userBirdId == id).gameObject);

    // Rex and Bella walk to the nest, it closes, the server breeds them.
    void BreedRexAndBella()
    {
        OpenBreedTab();
        PickCard("101");
        PickCard("102");
        Tap(Dialog.breedStartBtn.gameObject);
        Assert.True(GameModeManager.instance.IsBreedMode());
        // Breed mode holds while the pair walks to the nest; the wait ends once the nest reads
        // full and interaction mode is back, within a limit of 30.
        Assert.True(game.RunUntil(() => Nest.nestState == Nest.FULL_NEST && GameModeManager.instance.IsInteractionMode(), 30f), "bred");
    }

    [Fact]
    public void PickingAPairFillsBothSlotsAndShowsTheChildGene()
    {
        OpenBreedTab();
        PickCard("101");
        Assert.Equal("101", Dialog.selectedBreedLeft.dogData.userBirdId);
        PickCard("102");
        Assert.Equal("102", Dialog.selectedBreedRight.dogData.userBirdId);
        // Points add per dog: Rex 3 + Bella 4 = 7, below Silver's 8, so the text names the Bronze
        // tile and 8 − 7 = 1 more point for Silver.
        Assert.Equal(7, Breed.trainPoint);
        Assert.Contains("Bronze: Retriever", Dialog.breedGeneText.text);
        Assert.Contains("1" + StringsConstants.MORE_FOR + "Silver", Dialog.breedMoreText.text);

        // A third pick while both slots are taken is refused with the full toast and leaves the
        // selection at two.
        PickCard("103");
        Assert.Contains(StringsConstants.FULL, Toasts());
        Assert.Equal(2, Breed.breedSelectedDogs.Count);

        Tap(Dialog.selectedBreedRight.removeBtn.gameObject);
        Assert.Equal(new[] { "101" }, Breed.breedSelectedDogs.Select(d => d.userBirdId));
        // Removing the right slot drops Bella's 4 points: 7 − 4 = 3, Rex alone.
        Assert.Equal(3, Breed.trainPoint);
    }

    [Fact]
    public void BreedingWalksThePairIntoTheNestAndAsksTheServer()
    {
        BreedRexAndBella();
        // The dog's record and the nest's first-dog record both carry 300 s, the value the timer
        // checks below count down from.
        Assert.Equal(300, Dog("101").breedTime);
        Assert.Equal(300, Nest.firstDogData.breedTime);
        // Both dogs' scene objects are hidden while they are inside the nest.
        Assert.False(DogObject("101").gameObject.activeSelf);
        Assert.False(DogObject("102").gameObject.activeSelf);
        Assert.Contains("breed_birds", game.State.Log);
        // The server's seed data, not the client copy, shows that the breed reached the server.
        var bird = game.SeedUser["cages"][0]["birds"].AsArray().First(b => (string)b["userBirdId"] == "101");
        Assert.True((bool)bird["isBreeding"]);
        EngineLoop.RunSeconds(3f);
        // Three seconds off 300 leaves 297; the range allows one second either way for frame
        // timing.
        Assert.InRange(Nest.firstDogData.breedTime, 296, 298);
        OpenBreedTabFromHud();
        EngineLoop.RunSeconds(1f);
        string shown = Dialog.breedProgressTimerLabel.text;
        // About five seconds have passed, so the label reads 04:5x inside the colour markup; the
        // last digit is left open for timing.
        Assert.Matches(@"^Breed Time: \[c\]\[ffda33\]04:5\d\[-\]\[/c\]$", shown);
        EngineLoop.RunSeconds(1f);
        // One more second must change the text, so the label is counting down and not showing a
        // fixed value.
        Assert.NotEqual(shown, Dialog.breedProgressTimerLabel.text);
    }

    // Max lives in the Garden: the game brings him into the first room's nest, and so does the server.
    [Fact]
    public void ADogFromAnotherRoomBreedsInTheFirstRoomOnTheServerToo()
    {
        OpenBreedTab();
        PickCard("105");
        PickCard("102");
        Tap(Dialog.breedStartBtn.gameObject);
        Assert.True(game.RunUntil(() => Nest.nestState == Nest.FULL_NEST && GameModeManager.instance.IsInteractionMode(), 30f), "bred");
        var max = game.SeedUser["cages"][0]["birds"].AsArray().Single(b => (string)b["userBirdId"] == "105");
        // Max's server record sits in the first room's list with cageId 11, the first room's id,
        // and the Garden's list is empty.
        Assert.Equal(11, (int)max["cageId"]);
        Assert.Empty(game.SeedUser["cages"][1]["birds"].AsArray());
    }

    [Fact]
    public void SpeedUpPaysFeathersAndTheCarouselCardClaimsTheNest()
    {
        BreedRexAndBella();
        int feathers = User.feather;
        // About 300 s remain, five minutes at one feather a minute, so the speed-up costs 5.
        int cost = Util.CalculateSpeedUpFeatherBasedOnRemainingTime(Nest.firstDogData.breedTime);
        Assert.Equal(5, cost);
        OpenBreedTabFromHud();
        Tap(Dialog.breedSpeedupButton.gameObject);
        // The feathers are gone on the tap itself, before any more frames run.
        Assert.Equal(feathers - cost, User.feather);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(GameScene.instance.breedCompleteDialog.IsOpen);
        Assert.Equal("Rex + Bella", GameScene.instance.breedCompleteDialog.parentsLabel.text);

        Tap(GameScene.instance.breedCompleteDialog.transform.Find("spinBtn").gameObject);
        EngineLoop.RunSeconds(0.5f);
        CarouselPopupDialog popup = GameScene.instance.carouselPopupDialog;
        Assert.True(popup.IsOpen);
        Assert.Contains(CreateCarousel.dogId, new[] { 1, 7, 5 });
        Assert.Equal(3, popup.carousel.grid.transform.childCount);

        Tap(popup.transform.Find("claimBtn").gameObject);
        // Claiming frees the nest and starts its cooldown; the wait ends only when both hold.
        Assert.True(game.RunUntil(() => Nest.nestState == Nest.FREE_NEST && Nest.itemData.remainingCoolDownTime > 0), "claimed");
        Assert.Contains("claim_breed", game.State.Log);
        // The cooldown is 300 s after the first breed and a moment has run, so 299 with a
        // tolerance of 1.
        Assert.Equal(299, Nest.itemData.remainingCoolDownTime, 1f);
        Assert.Equal(1, Nest.itemData.currentUsageCount);
        Assert.True(DogObject("101").gameObject.activeSelf);
        Assert.False(Dog("101").isBreeding);
        Assert.Empty(Breed.breedSelectedDogs);
        // Claiming schedules the local notification for when breeding is available again.
        Assert.Contains(LocalNotification.scheduled, n => n.id == NotificationManager.BREEDING_AVAILABLE_NOTIFICCATION);

        // After the cooldown the nest takes the next pair.
        JsonNode nest = game.SeedUser["cages"][0]["items"].AsArray().First(it => (string)it["type"] == "nest");
        // The cooldown is cleared on both sides, the server nest's end time set to the server's
        // now and the client's remaining time to 0; a cooldown left on either side would block the
        // next pair.
        nest["coolDownEnd"] = Server.ServerState.Now;
        Nest.itemData.remainingCoolDownTime = 0;
        OpenBreedTabFromHud();
        PickCard("103");
        PickCard("104");
        Tap(Dialog.breedStartBtn.gameObject);
        // The next breed is confirmed by the server's nest record gaining breeding dog ids.
        Assert.True(game.RunUntil(() => nest["breedingBirdIds"] != null, 30f), "the next pair bred");
    }

    // The speed-up is the first event a fresh analytics logs: it still pays and logs the balance it was paid from.
    [Fact]
    public void SpeedUpAsAFreshAnalyticsFirstEventPaysAndLogsTheBalance()
    {
        BreedRexAndBella();
        int feathers = User.feather;
        OpenBreedTabFromHud();
        // Dropping the analytics instance makes the speed-up the first event that a new instance
        // logs.
        AnalyticsManager.ClearInstance();
        Tap(Dialog.breedSpeedupButton.gameObject);
        Assert.Equal(feathers - 5, User.feather);
        var logged = Firebase.Analytics.FirebaseAnalytics.events.Last(e => e.name == AnalyticsManager.EVENT_BREED_SPEED_UP);
        // Every diamond_balance parameter must equal the balance from before the payment.
        Assert.All(logged.parameters.Where(p => p.Name == "diamond_balance"), p => Assert.Equal((long)feathers, p.Value));
    }

    [Fact]
    public void SpeedUpWithTooFewFeathersOpensTheBuyFeathersDialog()
    {
        BreedRexAndBella();
        // Two feathers is below the cost of 5, so the tap must leave the balance as it is, offer
        // feathers and not complete the breed.
        User.feather = 2;
        OpenBreedTabFromHud();
        Tap(Dialog.breedSpeedupButton.gameObject);
        Assert.Equal(2, User.feather);
        Assert.True(GameScene.instance.buyFeathersDialog.IsOpen);
        Assert.False(GameScene.instance.breedCompleteDialog.IsOpen);
    }

    [Fact]
    public void StartChecksNeedTwoDogsAFreeNestAndNoCooldown()
    {
        OpenBreedTab();
        PickCard("101");
        Tap(Dialog.breedStartBtn.gameObject);
        Assert.Contains(StringsConstants.selectBirdsToBreed, Toasts());

        // The nest state and cooldown are set directly and InitBreeding is called without the UI,
        // so each refusal comes in turn: one dog, a full nest, then 10 s of cooldown.
        Nest.nestState = Nest.FULL_NEST;
        Breed.InitBreeding();
        Assert.Contains(StringsConstants.nestIsFull, Toasts());

        Nest.nestState = Nest.FREE_NEST;
        Nest.itemData.remainingCoolDownTime = 10;
        Breed.InitBreeding();
        Assert.Contains(StringsConstants.breeding_is_blocked, Toasts());
        // After all three refusals the game has not entered breed mode.
        Assert.False(GameModeManager.instance.IsBreedMode());
    }

    [Fact]
    public void NestTapOpensTheNestSelectorAtHomeAndAToastAtAFriend()
    {
        // 65 s of cooldown gives a known label, built with the same helper the assertion uses to
        // format it.
        Nest.itemData.remainingCoolDownTime = 65;
        Tap(Nest.gameObject);
        Assert.True(GameScene.instance.nestPropetiesDialogScript.IsOpen);
        Assert.Equal(StringsConstants.NEXT_BREED_IN_TEXT + Util.convertTimeInSecondsToString(65), GameScene.instance.nestPropetiesDialogScript.nextBreedTimerLabel.text);
        EngineLoop.Frames(2);
        // The nest bubble is hidden while the nest selector is open.
        Assert.False(Nest.nestBubble.gameObject.activeSelf);

        GameScene.instance.nestPropetiesDialogScript.Hide();
        // Setting the view mode to a friend's, with no room loaded, is enough to turn the same tap
        // into a toast.
        Global.currentViewMode = Global.ViewMode.viewModeFriend;
        Tap(Nest.gameObject);
        Assert.Contains(StringsConstants.cantSeeFriendsNest, Toasts());
        Assert.False(GameScene.instance.nestPropetiesDialogScript.IsOpen);
    }

    [Fact]
    public void ABasketDogGrowsAndClaimingItMakesATeenInTheRoom()
    {
        var luna = game.SeedUser["cages"][0]["birds"].AsArray().First(b => (string)b["userBirdId"] == "104");
        // Luna becomes an egg in the basket on the server, then room 11 is reloaded so the client
        // rebuilds the nest from server data.
        luna["isBusket"] = true;
        luna["age"] = BirdData.egg;
        GameScene.instance.setCage(null, "11");
        Assert.True(game.RunUntil(() => Nest != null && Nest.basketParrot != null), "basket restored");
        Assert.Equal(Nest.FULL_BASKET, Nest.nestState);
        // A basket dog is held by the nest, not placed as a room object.
        Assert.Null(GameScene.instance.getBirdById("104"));
        EngineLoop.Frames(2);
        Assert.True(Nest.basketBubble.FreeContainer.gameObject.activeInHierarchy, "a grown basket dog is claimable");
        // Re-initialising the basket dog sets its age timer to 600 s, which then counts down: two
        // seconds later it reads 597 to 599.
        Nest.InitBasketParrot(Nest.basketParrot);
        Assert.Equal(600, Nest.basketParrot.ageChangeTimeSeconds);
        EngineLoop.RunSeconds(2f);
        Assert.InRange(Nest.basketParrot.ageChangeTimeSeconds, 597, 599);

        Nest.basketParrot.ageChangeTimeSeconds = 20;
        EngineLoop.Frames(2);
        TapShown(Nest.basketBubble.FreeContainer);
        Assert.True(game.RunUntil(() => Nest.nestState == Nest.FREE_NEST), "claimed");
        Assert.Contains("claim_busket", game.State.Log);
        // The server record now holds the teenage age, and the dog shows up in the scene and
        // exactly once in the current room's data.
        Assert.Equal(BirdData.teenage, (int)luna["age"]);
        Assert.NotNull(GameScene.instance.getBirdById("104"));
        Assert.Single(DataManager.GetInstanse().GetUserCurCage().birds, b => b.userBirdId == "104");
    }

    [Fact]
    public void RoomItemsGetTheirControllers()
    {
        Transform items = GameScene.instance.itemsContainer;
        // The breed manager's nest is the very component on the room's Nest item, and nest 501 is
        // registered by id.
        Assert.Same(Nest, items.Find("Nest").GetComponent<Nest>());
        Assert.True(Breed.nestsDatas.ContainsKey("501"));
        Assert.NotNull(items.Find("Feeder").GetComponent<FeederItem>());
        Assert.NotNull(items.Find("Sofa").GetComponent<SofaItem>());
    }

    // Now and then an idle dog walks onto a free sofa seat: one dog a seat, held until it walks on.
    [Fact]
    public void IdleDogsTakeFreeSofaSeatsOneDogASeat()
    {
        Transform sofa = GameScene.instance.itemsContainer.Find("Sofa");
        // Seat positions come from the sofa's two match children; a dog counts as seated within
        // 0.01 units of one.
        Vector3[] seats = { sofa.Find("match1/seat").position, sofa.Find("match2/seat").position };
        DogAI[] dogs = GameScene.instance.dogsContainer.GetComponentsInChildren<DogAI>();
        DogAI[] On(Vector3 seat) => dogs.Where(d => Vector3.Distance(d.transform.position, seat) < 0.01f).ToArray();
        bool BothTaken()
        {
            // Each poll also asserts that no seat holds two dogs, so a double booking fails when
            // it happens and is not missed between polls.
            Assert.All(seats, s => Assert.InRange(On(s).Length, 0, 1));
            return seats.All(s => On(s).Length == 1);
        }
        Assert.True(game.RunUntil(BothTaken), "both seats taken");
        DogAI first = On(seats[0])[0];
        // Both seats must be full again with a different dog on the first seat, so that seat was
        // released and taken again.
        Assert.True(game.RunUntil(() => BothTaken() && On(seats[0])[0] != first), "the seat freed and taken again");
    }

    // The dog card's train button, then a training card: the card's action plays on the card's dog.
    [Fact]
    public void TrainingCardPlaysItsActionOnTheDogOfTheCard()
    {
        // The dialog is shown directly for dog 103, then its train button and a card are tapped as
        // a player would.
        GameScene.instance.dogInfoNewDialog.Show(DogObject("103"));
        TapShown(GameScene.instance.dogInfoNewDialog.transform.Find("trainBtn"));
        TapShown(GameScene.instance.trainingGames.transform.Find("jumpCard"));
        Assert.Equal("Jump", DogObject("103").GetCurGlobalAction(-1).name);
        // The next card cuts the clip off and plays its own; the end of that clip completes it and the dog walks on.
        TapShown(GameScene.instance.trainingGames.transform.Find("sitCard"));
        Assert.Equal("Sit", DogObject("103").GetCurGlobalAction(-1).name);
        // 1.5 s after the sit card the dog has no current action left.
        EngineLoop.RunSeconds(1.5f);
        Assert.Null(DogObject("103").GetCurGlobalAction(-1));
    }

    [Fact]
    public void RouletteUsesTheLevelBandAndLowersARarityTheGeneLacks()
    {
        var config = User.configData;
        // All the probability goes to rarity 2 with a count of 4, so any low-level roll lands on
        // rarity 2.
        var onlyRarity2 = new Dictionary<int, RouletteData.RouletteProbs>
        {
            [1] = new RouletteData.RouletteProbs { probability = 0, count = 1 },
            [2] = new RouletteData.RouletteProbs { probability = 100, count = 4 },
            [3] = new RouletteData.RouletteProbs { probability = 0, count = 1 },
        };
        // This table replaces the low-level table of every tile.
        foreach (var tile in config.rouletteDataList) tile.rarity_percent_low_levels = onlyRarity2;
        // Rex twice makes a pair of gene 1 only.
        Breed.breedSelectedDogs.AddRange(new[] { Dog("101"), Dog("101") });
        // A fixed random seed makes the spins repeatable.
        UnityEngine.Random.InitState(3);
        Breed.SpinCarousel();
        // gene 1 has no rarity 2: lowered to 1, its only rarity-1 card is dog 1; the count is the rolled tier's
        Assert.Equal("1", CreateCarousel.geneId);
        Assert.Equal(1, CreateCarousel.dogId);
        Assert.Equal(4, CreateCarousel.rewardCount);

        // One level above the middle band's top takes the player off the low-level table, so the
        // forced count of 4 no longer applies.
        User.level = config.rouletteRarityPercentMiddleMaxLevel + 1;
        Breed.SpinCarousel();
        Assert.NotEqual(4, CreateCarousel.rewardCount);
    }
}
