// Quests: the quests dialog's story and daily tabs, the next-quest popup, the dog info jump and the HUD quest
// button, through the scene as the host builds it and the stand-in server's seed (chapter 1, quest 6 "Sports day":
// gene 1 level 2 rarity 1 + gene 2 level 2 rarity 2, price 100, 60 s, rewards 300 coins, 50 exp and chest 1; dogs Rex 101
// gene 1 L3 r1, Bella 102 gene 2 L2 r2, Nanook 103 gene 3 L4 r3, Luna 104 gene 4 L1 r1 in the living room, Max 105 gene 1 L1 r1
// in the garden).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using data;
using manager;
using UnityEngine;
using Xunit;
using static GameFixture;

namespace Game.Tests
{
    /// <summary>
    /// Each fact gets a fresh fixture through the constructor. The nested classes reuse the helpers
    /// through their own QuestsTests instance, built with a seed that edits the server's player
    /// first.
    /// </summary>
    public class QuestsTests : IDisposable
    {
        readonly GameFixture game;

        /// <summary>
        /// The parameterless constructor is the one xUnit calls; it passes no seed.
        /// </summary>
        public QuestsTests() : this(null) { }

        /// <summary>
        /// The seed action edits the server's player before the scene loads, so the game reads the
        /// changed values at login.
        /// </summary>
        QuestsTests(Action<JsonObject> seed)
        {
            game = PastTutorial(seed);
        }

        public void Dispose() => game.Dispose();

        QuestStoryDialog Dialog => GameScene.instance.questStoryDialog;
        QuestsManager Quests => QuestsManager.GetInstance();

        /// <summary>
        /// Taps the quests button, gives the dialog half a second of game time and asserts it
        /// opened. It returns the scene's single dialog, which stays the same object across
        /// reopenings.
        /// </summary>
        QuestStoryDialog OpenDialog()
        {
            Tap(GameScene.instance.questsBtn);
            EngineLoop.RunSeconds(0.5f);
            Assert.True(Dialog.IsOpen);
            return Dialog;
        }

        /// <summary>
        /// First throws if no card shows that dog, which fails the test right there.
        /// </summary>
        QuestStoryItem Card(string userBirdId) => Dialog.dogItemsList.First(c => c.dogData.userBirdId == userBirdId);

        int Coins => DataManager.GetInstanse().userData.coin;

        // Runs game time, then frames until the server's answer has arrived.
        void Wait(float seconds) => EngineLoop.RunSeconds(seconds);

        [Fact]
        public void QuestButtonOpensTheCurrentStoryQuest()
        {
            var d = OpenDialog();
            Assert.Equal("Quests", d.title.text);
            // The ( 6/7 ) figure means the sixth quest of seven in the chapter. The start price is
            // 100.
            Assert.Equal("Sports day ( 6/7 )", d.questChapterValue.text);
            Assert.Equal("Chapter 1", d.questChapterLabel.text);
            Assert.Equal("The relay race needs a quick pair of dogs.", d.bubbleToptext.text);
            Assert.Equal("100", d.questStartValue.text);
            Assert.Equal(2, d.selectedQuestItemsList.Count);
            Assert.Equal("Retriever", d.selectedQuestItemsList[0].emptySpecieLabel.text);
            Assert.Equal("2", d.selectedQuestItemsList[1].emptyContainerLevelNum.text);
            Assert.Equal(new[] { "coin", "exp", "chest" }, d.successRewardItemList.Select(r => r.rewardImage.spriteName));
            Assert.Equal(new[] { "300", "50", "1" }, d.successRewardItemList.Select(r => r.rewardCount.text));
            Assert.True(game.RunUntil(() => d.successRewardItemList[2].GetComponent<SuccessRewardItem>().chestTexture.mainTexture != null), "chest picture");
            // cards sorted by train points (level x rarity): Nanook 12, then Bella 4, Rex 3, then Luna and Max 1
            Assert.Equal(new[] { "103", "102", "101" }, d.dogItemsList.Take(3).Select(c => c.dogData.userBirdId));
            Assert.Equal(5, d.dogItemsList.Count);
            // The coins and diamonds shown are the player's 2500 and 45.
            Assert.Equal("2500", d.coinLabel.text);
            Assert.Equal("45", d.diamondLabel.text);
            Assert.True(d.startBtn.gameObject.activeInHierarchy);
        }

        [Fact]
        public void ACardInitialisedAgainIsPickedOnceByATap()
        {
            OpenDialog();
            // Init runs a second time on the same card. One tap must still add dog 101 to the
            // selection only once.
            Card("101").Init(Card("101").dogData);
            Tap(Card("101"));
            Assert.Equal(new[] { "101" }, Quests.storySelectedDogs.Select(b => b.userBirdId));
        }

        [Fact]
        public void StoryQuestRunsFromStartToClaim()
        {
            var d = OpenDialog();
            Tap(Card("101"));
            Tap(Card("102"));
            // Rex and Bella fill both slots fully, giving 100%.
            Assert.Equal("100%", d.sliderValue.text);
            Assert.Equal(1f, d.successChanceSlider.value);
            Tap(d.startBtn);
            Assert.False(d.IsOpen);
            // Starting takes the price of 100: 2500 becomes 2400. The server's copy is polled
            // until it shows the quest and the same balance.
            Assert.Equal(2400, Coins);
            Assert.True(Quests.GetStoryQuestData().isQuestStarted);
            Assert.True(Card("101").dogData.inQuest);
            Assert.True(game.RunUntil(() => game.SeedUser["quests"]["story"] != null), "start reached the server");
            Assert.Equal(2400, (int)game.SeedUser["coin"]);

            // 61 seconds outlast the 60 s quest, so the HUD button turns to its done view.
            Wait(61);
            var button = GameScene.instance.questsBtn.GetComponent<QuestButton>();
            Assert.True(button.questDoneView.activeSelf);
            OpenDialog();
            Assert.True(d.claimBtn.gameObject.activeInHierarchy);
            Tap(d.claimBtn);
            // Claiming moves on to quest 7, frees Rex and then shows the reward cards.
            Assert.True(game.RunUntil(() => Quests.GetStoryQuestData().Id == 7), "next story quest");
            Assert.False(DataManager.GetInstanse().userData.cages[0].birds.First(b => b.userBirdId == "101").inQuest);
            var cards = GameScene.instance.cardDialog;
            Assert.True(game.RunUntil(() => cards.IsOpen), "rewards shown");
            Assert.Equal(StringsConstants.QUEST_COMPLETED, cards.titleLabel.text);
            // Tapping a tile grants it and removes it from rewardItems, so the loop runs over a
            // copy. The 300 coins take 2400 to 2700.
            foreach (var tile in cards.rewardItems.ToArray()) Tap(tile);
            Assert.Equal(2700, Coins);
            OpenDialog();
            Assert.Equal("Mountain walk ( 7/7 )", d.questChapterValue.text);
        }

        [Fact]
        public void SlotRemoveButtonEmptiesItAndAnEmptySlotBlocksTheStart()
        {
            var d = OpenDialog();
            Tap(Card("101"));
            Tap(Card("102"));
            var slot = d.selectedQuestItemsList[1];
            Assert.True(slot.FullContainer.activeSelf);
            // Emptying the second slot also unsets Bella's card toggle, and the chance halves to
            // 50%.
            Tap(slot.removeBtn);
            Assert.False(slot.isSelected);
            Assert.True(slot.EmptyContainer.activeSelf);
            Assert.False(Card("102").GetComponent<UIToggle>().value);
            Assert.Equal("50%", d.sliderValue.text);
            // A start with an empty slot gets only the out-of-limit toast: the dialog stays open
            // and no quest starts.
            Tap(d.startBtn);
            Assert.Contains(StringsConstants.OUT_OF_LIMIT, Toasts());
            Assert.True(d.IsOpen);
            Assert.False(Quests.GetStoryQuestData().isQuestStarted);
        }

        [Fact]
        public void SuccessChanceCountsGeneLevelAndRarity()
        {
            var d = OpenDialog();
            Tap(Card("104"));   // Luna, gene 4, in the gene 1 slot: no share
            Assert.Equal("0%", d.sliderValue.text);
            Assert.True(Quests.geneMismatch);
            Assert.True(d.selectedQuestItemsList[0].requirementDogRed.activeSelf);
            Tap(Card("104"));   // deselect
            Tap(Card("105"));   // Max, gene 1 but level 1 of 2: half the level part of one of two slots
            // The figures fit each slot being worth 50%. Max loses 12.5 of his slot's 50 and shows
            // 37.5, rounded to 38; Bella's full 50 then gives 87.5, shown as 88.
            Assert.Equal("38%", d.sliderValue.text);
            Assert.False(Quests.geneMismatch);
            Assert.True(d.selectedQuestItemsList[0].requirementDogGreen.activeSelf);
            Assert.True(d.selectedQuestItemsList[0].requirementLevelRed.activeSelf);
            Tap(Card("102"));   // Bella fits the second slot fully
            Assert.Equal("88%", d.sliderValue.text);
        }

        [Fact]
        public void StartWithoutEnoughCoinsShowsTheToast()
        {
            var d = OpenDialog();
            // 99 coins are one short of the price of 100. Start answers with a toast, takes
            // nothing and leaves the quest unstarted.
            DataManager.GetInstanse().userData.coin = 99;
            Tap(Card("101"));
            Tap(Card("102"));
            Tap(d.startBtn);
            Assert.Contains(StringsConstants.OUT_OF_COINS, Toasts());
            Assert.False(Quests.GetStoryQuestData().isQuestStarted);
            Assert.Equal(99, Coins);
        }

        /// <summary>
        /// The player is seeded at level 2, below the level 3 the daily tab needs. The tab stays on
        /// the story quest and shows the unlock toast.
        /// </summary>
        public class Locked : IDisposable
        {
            /// <summary>
            /// The field initializer builds the fixture for each fact, and Dispose passes the
            /// teardown on.
            /// </summary>
            readonly QuestsTests t = new QuestsTests(user => user["level"] = 2);
            public void Dispose() => t.Dispose();

            [Fact]
            public void DailyTabBelowItsLevelAnswersWithTheUnlockToast()
            {
                var d = t.OpenDialog();
                Tap(d.dailyQuestTabBtn);
                Assert.Contains(string.Format(StringsConstants.UNLOCKS_AT_LEVEL, 3), Toasts());
                Assert.Equal(QuestStoryDialog.QuestMode.story_quest, d.CurrentMode);
                Assert.False(d.dailyTabCheckmark.gameObject.activeSelf);
            }
        }

        public class LastDaily : IDisposable
        {
            /// <summary>
            /// dailyIndex 2 puts the player on the third of the three daily quests, shown as ( 3/3
            /// ), so claiming it finishes the daily set.
            /// </summary>
            readonly QuestsTests t = new QuestsTests(user => user["quests"]["dailyIndex"] = 2);
            public void Dispose() => t.Dispose();

            [Fact]
            public void DailyQuestRunsAndThenTheNewQuestsCountdownShows()
            {
                var d = t.OpenDialog();
                Tap(d.dailyQuestTabBtn);
                Assert.Equal(QuestStoryDialog.QuestMode.daily_story_quest, d.CurrentMode);
                Assert.Equal("Evening show ( 3/3 )", d.dailyQuestChapterValue.text);
                Tap(t.Card("102"));
                // Bella alone fills the single daily slot, giving 100%. The start takes 100 coins.
                Assert.Equal("100%", d.dailySliderValue.text);
                Tap(d.dailyStartBtn);
                Assert.False(d.IsOpen);
                Assert.Equal(2400, t.Coins);
                Assert.True(t.Card("102").dogData.inDailyQuest);
                // 181 seconds of game time let the daily quest finish before the claim button is
                // checked.
                t.Wait(181);
                t.OpenDialog();
                Tap(d.dailyQuestTabBtn);
                Assert.True(d.dailyClaimBtn.gameObject.activeInHierarchy);
                Tap(d.dailyClaimBtn);
                Assert.True(t.game.RunUntil(() => t.Quests.GetDailyQuestData() == null), "daily set done");
                // After the last daily quest, the wait for new ones is between 14000 and 14400 s.
                // 14400 s is 4h 00m and 14000 s is 3h 53m 20s, which is why the label may read 3h
                // 5xm or 4h 00m.
                Assert.InRange(t.Quests.dailyQuestRemainingTime, 14000, 14400);
                t.OpenDialog();
                Tap(d.dailyQuestTabBtn);
                Assert.True(d.dailyQuestRemainingTimeContainer.activeSelf);
                Assert.Matches(@"^(3h 5\dm|4h 00m)", d.dailyQuestRemainingTime.text);
            }
        }

        [Fact]
        public void NextQuestPopupListsTheNextRequirementsAndClosesOnATapOutside()
        {
            var d = OpenDialog();
            Tap(d.nextQuestOpenBtn);
            Assert.True(d.nextQuestContainer.activeInHierarchy);
            // The popup lists a single next requirement: level 3, gene 3, two stars.
            var item = Assert.Single(d.nextQuestGridView.GetComponentsInChildren<NextQuestItem>());
            Assert.Equal("3", item.level.text);
            Assert.Equal("gene_3", item.geneImage.spriteName);
            Assert.Equal(2, item.starGrid.transform.childCount);
            // Tapping inside the popup keeps it open; tapping the title outside it closes it.
            Tap(item);
            Assert.True(d.nextQuestContainer.activeSelf);
            Tap(d.title);
            Assert.False(d.nextQuestContainer.activeSelf);
        }

        [Fact]
        public void LocationButtonOpensTheDogInfoInItsRoom()
        {
            var d = OpenDialog();
            // Rex is in the current room, so his location button closes the quests dialog and
            // opens his dog info at once.
            Tap(Card("101").locationButton);
            Assert.False(d.IsOpen);
            Assert.True(GameScene.instance.dogInfoNewDialog.IsOpen);
            Assert.Equal("Rex", GameScene.instance.dogInfoNewDialog.nameLabel.text);
            GameScene.instance.dogInfoNewDialog.Hide();

            OpenDialog();
            Tap(Card("105").locationButton);   // Max lives in the garden
            // For Max the room first switches to the garden (12), which reloads the scene, so the
            // dog info is polled for.
            Assert.True(game.RunUntil(() => GameScene.instance.dogInfoNewDialog.IsOpen), "dog info after the room switch");
            Assert.Equal("12", DataManager.GetInstanse().userData.cageData.userCageId);
            Assert.Equal("105", GameScene.instance.dogInfoNewDialog.petData.userBirdId);
        }

        [Fact]
        public void QuestButtonShowsTheSmallestRunningTimer()
        {
            var button = GameScene.instance.questsBtn.GetComponent<QuestButton>();
            // 1.1 s of game time lets the button show its new-quest view.
            EngineLoop.RunSeconds(1.1f);
            Assert.True(button.questNewView.activeSelf);
            var d = OpenDialog();
            Tap(Card("101"));
            Tap(Card("102"));
            Tap(d.startBtn);
            OpenDialog();
            Tap(d.dailyQuestTabBtn);
            Tap(Card("104"));
            Tap(d.dailyStartBtn);
            EngineLoop.RunSeconds(1.1f);
            Assert.True(button.questTimerView.activeSelf);
            // With the story and daily quests both running, the button shows the smaller remaining
            // time, about 30 s here. After 30 more seconds it switches to the done view.
            Assert.Matches("^00:(2[89]|30)$", button.questTimer.text);
            Wait(30);
            Assert.True(button.questDoneView.activeSelf);
            Assert.False(button.questTimerView.activeSelf);

            Assert.True(game.RunUntil(() => game.SeedUser["quests"]["story"] != null));
            GameScene first = Scene;
            manager.SceneManager.Load(SceneName);
            // Reloading destroys the first scene object, and Unity's overloaded == then reports it
            // as null. Only about 31 s of the 60 s story quest have passed, so after the restart
            // no claim is offered.
            Assert.True(game.RunUntil(() => first == null && game.SceneLoaded()), "restarted");
            Assert.False(OpenDialog().claimBtn.gameObject.activeSelf);
        }
    }
}
