using System.Collections;
using UnityEngine;
using data;
using manager;

// GameScene's members for friends: the friends dialog and its popups, the clan chat, a friend's dog card and the way home.
public partial class GameScene
{
    public FriendsDialog friendsDialogScript;
    public FriendsBirdDialog friendsBirdDialogScript;
    public FriendInfoDialog friendInfoDialog;
    public FriendInfoDialog giftPopupDialog;
    public ChatScript chatScript;
    public GameObject homeBtn;

    // The HUD friends button's onClick.
    public void FriendsBtnClick()
    {
        friendsDialogScript.Show();
    }

    // The home button's onClick (shown in a friend's room): back to the player's own room.
    public void GoHome()
    {
        UserData userData = DataManager.GetInstanse().userData;
        setCage(null, userData.cages[userData.curCage].userCageId);
    }

    partial void OnUserLoadedFriends(IDictionary json)
    {
        FriendsManager.GetInstance().Init((IList)json["requests"]);
    }

    partial void OnSetCage(FriendData friend)
    {
        homeBtn.SetActive(friend != null);
        if (friendsBirdDialogScript.IsOpen)
        {
            friendsBirdDialogScript.Hide();
        }
        if (friend == null)
        {
            return;
        }
        friendsDialogScript.friendsTabScript.visitedFriendIds.Add(friend.Id);
        chatScript.Close();
        if (friendsDialogScript.IsOpen)
        {
            friendsDialogScript.Hide();
        }
    }
}
