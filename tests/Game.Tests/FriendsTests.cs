// Friends: the friends dialog's tabs, neighbour requests, gifts, the clan chat and a friend's room, through the
// scene as the host builds it and the seed (player 1 "Player" L3 with neighbour Anna 2; a request from Ben 3 and one to
// Cleo 4; gifts from Anna and Ben; chat by Anna (co-owner) and Dan 5; Anna's room 21 with Toby 201 and Daisy 202 (teen girl)).
using System;
using System.Linq;
using data;
using manager;
using UnityEngine;
using util;
using Xunit;
using static GameFixture;

namespace Game.Tests
{
    public class FriendsTests : IDisposable
    {
        readonly GameFixture game;

        public FriendsTests()
        {
            game = PastTutorial();
        }

        public void Dispose() => game.Dispose();

        static FriendsDialog Dialog => Scene.friendsDialogScript;
        /// <summary>
        /// Collects a grid's direct children in child index order; the tests compare rows in that
        /// order.
        /// </summary>
        static GameObject[] Rows(Component grid) => Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).gameObject).ToArray();

        static void OpenDialog()
        {
            TapShown(GameObject.Find("friendsBtn"));
            EngineLoop.RunSeconds(0.5f);
            Assert.True(Dialog.IsOpen);
        }

        ChatMessageItem[] OpenChat()
        {
            OpenDialog();
            // Server time is set to the newest message's timestamp, so time-ago labels are
            // measured from it and that message reads just now.
            User.serverTime = (long)game.State.Data["chat"].AsArray().Last()["timestamp"];
            TapShown(Dialog.communityToggle);
            // Waits until all seven seeded messages are rows, then returns them in grid order.
            Assert.True(game.RunUntil(() => Scene.chatScript.grid.transform.childCount == 7));
            return Scene.chatScript.grid.GetComponentsInChildren<ChatMessageItem>();
        }

        /// <summary>
        /// A room counts as loaded when the scene is ready and its first dog has the given id: 201
        /// for the neighbour's room, 101 for the player's own.
        /// </summary>
        bool RoomLoaded(string firstDogId) => game.RunUntil(() => game.SceneLoaded() && User.cageData.birds[0].userBirdId == firstDogId);

        [Fact]
        public void FriendsButtonOpensTheProfileTabWithTheRequestBadgeAndGiftCount()
        {
            OpenDialog();
            Assert.True(Dialog.profileTabScript.gameObject.activeSelf);
            Assert.False(Dialog.requestPanelScript.gameObject.activeSelf);
            Assert.Equal("Player", Dialog.profileTabScript.nameLabel.text);
            Assert.Equal("Level 3", Dialog.profileTabScript.levelLabel.text);
            // The badge shows for the one pending received request, and the count is the seed's
            // two gifts.
            Assert.True(Dialog.requestNotification.gameObject.activeSelf);
            Assert.Equal("2", Dialog.giftCount.text);
            EngineLoop.RunSeconds(1f);
            // A second later the badge animation has settled at unit scale.
            Assert.Equal(Vector3.one, Dialog.requestNotificationSign.transform.localScale);   // the badge settles
        }

        [Fact]
        public void FriendsTabListsTheNeighboursAndItsVisitButtonVisitsTheirRoom()
        {
            OpenDialog();
            TapShown(Dialog.friendsToggle);
            GameObject row = Assert.Single(Rows(Dialog.friendsTabScript.grid));
            Assert.Equal("Anna", row.GetComponent<UILabel>().text);
            Assert.Equal("Level 5", row.transform.Find("level").GetComponent<UILabel>().text);
            // Two entries in the list but one row: the player's own entry is not listed in the
            // tab.
            Assert.Equal(2, User.friendsDataList.Count);   // the player's own entry, then Anna; Facebook adds none

            TapShown(row.transform.Find("visitBtn").gameObject);
            Assert.True(RoomLoaded("201"));
            Assert.Equal(Global.ViewMode.viewModeFriend, Global.currentViewMode);
            Assert.Equal("2", HttpClientManager.getInstance().cageOwnerId);
            Assert.False(Dialog.IsOpen);
            Assert.Contains("2", Dialog.friendsTabScript.visitedFriendIds);
            // Coins are set on a dog in the friend's room; while visiting, the first room cell
            // must still hide its collect button.
            DataManager.GetInstanse().birdObjects[0].GetComponent<CurrencyCollector>().collected = 5;
            TapShown(GameObject.Find("roomsBtn"));
            EngineLoop.RunSeconds(0.5f);
            Assert.False(Scene.cagesDialog.gridView.GetComponentsInChildren<CageCell>()[0].collectBtn.gameObject.activeSelf);
        }

        [Fact]
        public void RequestsTabAcceptsAReceivedRequestAndRemovesASentOne()
        {
            OpenDialog();
            TapShown(Dialog.requestToggle);
            RequestItem[] items = Dialog.requestPanelScript.grid.GetComponentsInChildren<RequestItem>();
            Assert.Equal(2, items.Length);
            RequestItem received = items.Single(i => i.userName.text == "Ben"), sent = items.Single(i => i.userName.text == "Cleo");
            // The received row shows the sender's level and the accept controls; the sent row
            // shows only the waiting text.
            Assert.Equal("4", received.levelVal.text);
            Assert.True(received.acceptContainer.activeSelf && !received.waitingContainer.activeSelf);
            Assert.True(sent.waitingContainer.activeSelf && !sent.acceptBtn.gameObject.activeInHierarchy);
            Assert.Equal(StringsConstants.WAITING_FOR_RESPONSE, sent.waitingForResponseLbl.text);

            TapShown(received.acceptBtn);
            // The wait ends once the accepted row reads as null.
            Assert.True(game.RunUntil(() => received == null));
            Assert.Contains(User.friendsDataList, f => f.Id == "3" && f.FirstName == "Ben");
            // The acceptance shows in the client friends list and in the server's friends of the
            // player.
            Assert.Contains("3", game.SeedUser["friends"].AsArray().Select(f => (string)f));
            Assert.Empty(FriendsManager.GetInstance().receivedRequestsList);
            EngineLoop.Frames(2);
            // With no received requests left, the badge is off after two frames.
            Assert.False(Dialog.requestNotification.gameObject.activeSelf);

            TapShown(sent.removeRequestBtn);
            // The sent row reads null at once after the tap; the server's request list empties
            // later, so that part is waited for.
            Assert.True(sent == null);
            Assert.True(game.RunUntil(() => game.SeedUser["requests"].AsArray().Count == 0));
            Assert.Empty(FriendsManager.GetInstance().allRequestsList);
        }

        [Fact]
        public void AcceptAndAddFriendShowTheLimitToastAtTheFriendsLimit()
        {
            // A limit of 1 with one neighbour listed puts the player at the limit before any tap.
            User.configData.friendsLimit = 1;   // Anna is the one neighbour
            OpenDialog();
            TapShown(Dialog.requestToggle);
            TapShown(Dialog.requestPanelScript.grid.GetComponentsInChildren<RequestItem>().Single(i => i.userName.text == "Ben").acceptBtn);
            // Each of the two routes shows only the limit toast, and neither request reaches the
            // server log.
            Assert.Equal(new[] { StringsConstants.friendsLimit }, Toasts());
            ChatMessageItem dan = OpenChat().Last();
            TapShown(dan);
            EngineLoop.RunSeconds(3f);
            TapShown(dan.addFriendBtn);
            Assert.Equal(new[] { StringsConstants.friendsLimit }, Toasts());
            EngineLoop.RunSeconds(0.5f);
            Assert.DoesNotContain("accept_friend_request", game.State.Log);
            Assert.DoesNotContain("add_neighbor", game.State.Log);
        }

        [Fact]
        public void GiftsTabListsTheGiftsAndARowShowsItsRewards()
        {
            OpenDialog();
            TapShown(Dialog.giftToggle);
            GameObject[] rows = Rows(Dialog.giftPanelScript.grid);
            // Rows follow the seed's gift order.
            Assert.Equal(new[] { "Anna", "Ben" }, rows.Select(r => r.GetComponent<UILabel>().text));
            TapShown(rows[0]);
            Assert.True(Scene.giftPopupDialog.IsOpen);
            // The popup joins the sender's name with the reward's amount and type.
            Assert.Equal("Anna: 50 coin", Scene.giftPopupDialog.infoText.text);
        }

        [Fact]
        public void ChatShowsEachMessageKindWithRoleTimeAgoTextAndColour()
        {
            ChatMessageItem[] rows = OpenChat();
            // The chat button's collider is off while the chat is open and is back on after adding
            // a friend closes the chat.
            Assert.False(Dialog.communityTabScript.chatBtn.GetComponent<BoxCollider>().enabled);
            string[] texts = { "Welcome to the club!", "promoted Dan", "demoted Ben", "kicked out Cleo", "Banned Cleo", "Dan has donated 100 coins", "Hi all!" };
            Color[] colours = { Color.white, Color.green, Color.red, Color.red, Color.red, Color.green, Color.white };
            // Each message kind has its own text and colour: white for plain text, green for a
            // promotion or donation, red for a demotion, kick or ban.
            Assert.Equal(texts, rows.Select(r => r.message.text));
            Assert.Equal(colours, rows.Select(r => r.message.color));
            Assert.Equal("Anna", rows[0].name.text);
            Assert.Equal(StringsConstants.CO_OWNER, rows[0].grade.text);
            Assert.Equal("member", rows[6].grade.text);
            // A two-hour age and a shorter one use different label forms; the newest message reads
            // just now.
            Assert.Equal("2h 00m ago", rows[0].time.text);
            Assert.Equal("02:00 ago", rows[5].time.text);
            Assert.Equal(StringsConstants.JUST_NOW, rows[6].time.text);
        }

        [Fact]
        public void ChatRowAddFriendAddsTheSenderAndClosesTheChat()
        {
            // An active goal of count 1 is added so the test can see adding a friend complete it.
            GoalData goal = new GoalData { Type = 25, Count = 1, Status = GoalData.STATUS_ACTIVE };
            GoalManager.getInstance().currentGoals.Add(goal);
            ChatMessageItem[] rows = OpenChat();
            // Opening one row's buttons closes those of the row opened before; a neighbour's row
            // offers only visit, a non-friend's row also offers add friend.
            TapShown(rows[0]);   // Anna, a neighbour: visit only
            Assert.True(rows[0].visitButton.gameObject.activeSelf);
            Assert.False(rows[0].addFriendBtn.gameObject.activeSelf);
            TapShown(rows[6]);   // Dan: visit and add friend; Anna's buttons close
            Assert.False(rows[0].visitButton.gameObject.activeSelf);
            Assert.True(rows[6].visitButton.gameObject.activeSelf && rows[6].addFriendBtn.gameObject.activeSelf);

            TapShown(rows[6].addFriendBtn);
            Assert.True(game.RunUntil(() => !Scene.chatScript.gameObject.activeSelf));
            Assert.Contains(User.friendsDataList, f => f.Id == "5" && f.FirstName == "Dan" && f.Level == 7);
            // The server is checked from the other end: the added user's friends now include
            // player 1.
            Assert.Contains("1", game.State.UserById("5")["friends"].AsArray().Select(f => (string)f));
            Assert.Equal(GoalData.STATUS_COMPLETED, goal.Status);
            Assert.True(Dialog.communityTabScript.chatBtn.GetComponent<BoxCollider>().enabled);
            Assert.False(Scene.loadingDialog.isOpen);
        }

        [Fact]
        public void ChatRowOffersAddFriendWithAnEmptyFriendsList()
        {
            ChatMessageItem dan = OpenChat().Last();
            // With the list emptied after the chat loads, the sender is still offered add friend.
            User.friendsDataList.Clear();
            TapShown(dan);
            Assert.True(dan.addFriendBtn.gameObject.activeSelf);
        }

        [Fact]
        public void VisitFromChatShowsTheFriendsDogCardsAndHomeReturns()
        {
            ChatMessageItem anna = OpenChat()[0];
            TapShown(anna);
            TapShown(anna.visitButton);
            Assert.True(RoomLoaded("201"));
            Assert.Equal(2, Scene.dogsContainer.childCount);
            // Visiting swaps only the room shown; the player's own first room stays in the cage
            // data.
            Assert.Equal("11", User.cages[0].userCageId);   // the player's rooms stay
            Assert.True(Scene.homeBtn.activeSelf);

            TapShown(Scene.getBirdById("202"));
            FriendsBirdDialog card = Scene.friendsBirdDialogScript;
            Assert.True(card.IsOpen);
            Assert.Equal("Daisy", card.birdName.text);
            Assert.Equal(FriendsBirdDialog.FEMALE_SPRITE, card.birdSexSprite.spriteName);
            // Bars and tint come from the seeded dog: happiness 0.4, hunger 0.9, and a different
            // tint for each sex.
            Assert.Equal(0.4f, card.happyProgressBar.value, 3);
            Assert.Equal(0.9f, card.hungerProgressBar.value, 3);
            Assert.Equal((Color)new Color32(240, 189, 125, 255), card.bgOverSprite.color);
            card.Hide();
            TapShown(Scene.getBirdById("201"));
            Assert.Equal(FriendsBirdDialog.MALE_SPRITE, card.birdSexSprite.spriteName);
            Assert.Equal((Color)new Color32(107, 218, 255, 255), card.bgOverSprite.color);

            TapShown(Scene.homeBtn);
            Assert.True(RoomLoaded("101"));
            // Going home closes the friend's dog card, restores home view and hides the home
            // button.
            Assert.False(card.IsOpen);
            Assert.Equal(Global.ViewMode.HOME, Global.currentViewMode);
            Assert.False(Scene.homeBtn.activeSelf);
            // Tapping the player's own dog does not open the friend's card.
            TapShown(Scene.getBirdById("101"));   // the player's own dogs: no friend's card
            Assert.False(card.IsOpen);
        }

        [Fact]
        public void FriendsTabInfoButtonTogglesTheFriendInfoSubDialog()
        {
            OpenDialog();
            TapShown(Dialog.friendsToggle);
            TapShown(Dialog.friendsTabScript.infoBtn);
            // The info dialog opens over the friends dialog, which stays open; a second tap on the
            // same button closes it.
            Assert.True(Scene.friendInfoDialog.IsOpen && Dialog.IsOpen);
            Assert.Equal(StringsConstants.FRIENDINFO_TEXT, Scene.friendInfoDialog.infoText.text);
            TapShown(Dialog.friendsTabScript.infoBtn);
            Assert.False(Scene.friendInfoDialog.IsOpen);
        }

        [Fact]
        public void CommunityTabShowsARowPerClanLevelWithItsBoostAndTheClansLevel()
        {
            OpenChat();
            ClanBoostItem[] rows = Dialog.communityTabScript.boostGrid.GetComponentsInChildren<ClanBoostItem>();
            // There is one row for each clan level with its boost percent. The clan's level, 2,
            // has the selected background. Only levels up to it show a boost name, and level 3
            // shows the experience it still needs behind an overlap.
            Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r.level.text));
            Assert.Equal(new[] { "+5%", "+10%", "+15%" }, rows.Select(r => r.percentage.text));
            Assert.Equal("spin_upgrade", rows[1].boostImage.spriteName);
            Assert.NotEqual("spin_upgrade", rows[0].boostImage.spriteName);
            Assert.Equal(new[] { "boost_list_bg", "boost_list_bg_selected", "boost_list_bg" }, rows.Select(r => r.boostBg.spriteName));
            Assert.True(rows[0].boostName.gameObject.activeSelf && rows[1].boostName.gameObject.activeSelf && !rows[2].boostName.gameObject.activeSelf);
            Assert.Equal("Spin upgrade", rows[1].boostName.text);
            Assert.False(rows[1].requiredExp.gameObject.activeSelf || rows[1].boostBgOverlap.gameObject.activeSelf);
            Assert.True(rows[2].requiredExp.gameObject.activeSelf && rows[2].boostBgOverlap.gameObject.activeSelf);
            Assert.Equal("Required Exp: 1500", rows[2].requiredExp.text);
        }
    }
}
