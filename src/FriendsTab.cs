/*
 * Each row is named after its friend's id, which is how InitVisitedFriends finds the rows to mark.
 * GameScene adds the visited ids when a friend's room is opened, and they last as long as this
 * tab.
 */
using System.Collections.Generic;
using UnityEngine;
using data;
using manager;

// The neighbours tab: a row per neighbour (name, level, visit button, a mark once visited this session) and the info button.
// The player's own entry of friendsDataList gets no row. This build has no remove mode, so no remove buttons are shown.
public class FriendsTab : MonoBehaviour
{
    public UIGrid grid;
    public GameObject itemPrefab;
    public UIButton infoBtn;
    public bool isInfoOpened;
    public bool isGiftInfoOpened;
    public bool removeBtnsVisible;
    public List<string> visitedFriendIds = new List<string>();

    void Start()
    {
        EventDelegate.Add(infoBtn.onClick, InfoBtnClick);
    }

    public void InitFriendView(IList<FriendData> friends)
    {
        // A full rebuild: the old rows go, one row is added per friend except the player, then the
        // marks and the layout follow.
        grid.transform.DestroyChildren();
        foreach (FriendData friend in friends)
        {
            AddRow(friend);
        }
        InitVisitedFriends();
        grid.Reposition();
    }

    public void UpdateView()
    {
        InitFriendView(DataManager.GetInstanse().userData.friendsDataList);
    }

    public void AddFriend(FriendData friend)
    {
        IList<FriendData> friends = DataManager.GetInstanse().userData.friendsDataList;
        foreach (FriendData known in friends)
        {
            // A known id is ignored. A new friend goes into the user's shared list and gets one
            // row without a full rebuild, so its visited mark is not set here.
            if (known.Id == friend.Id)
            {
                return;
            }
        }
        friends.Add(friend);
        AddRow(friend);
        grid.Reposition();
    }

    public void InitVisitedFriends()
    {
        foreach (Transform row in grid.transform)
        {
            // Each row needs a child named visited.
            row.Find("visited").gameObject.SetActive(visitedFriendIds.Contains(row.name));
        }
    }

    public void EnableTouches()
    {
        foreach (Collider collider in GetComponentsInChildren<Collider>(true))
        {
            collider.enabled = true;
        }
    }

    public void HideRemoveBtns()
    {
        // Only the flag changes; no buttons are touched.
        removeBtnsVisible = false;
    }

    private void AddRow(FriendData friend)
    {
        if (friend.Id == DataManager.GetInstanse().userData.id)
        {
            return;
        }
        GameObject row = NGUITools.AddChild(grid.gameObject, itemPrefab);
        row.name = friend.Id;
        row.GetComponent<UILabel>().text = friend.FirstName;
        row.transform.Find("level").GetComponent<UILabel>().text = string.Format(StringsConstants.FRIEND_LEVEL, friend.Level);
        EventDelegate.Add(row.transform.Find("visitBtn").GetComponent<UIButton>().onClick, delegate
        {
            // setCage with a null room id opens the room the friend is in, and it sets cageOwnerId
            // to the friend again.
            HttpClientManager.getInstance().cageOwnerId = friend.Id;
            GameScene.instance.setCage(friend, null);
        });
    }

    private void InfoBtnClick()
    {
        if (isInfoOpened)
        {
            DialogManager.GetInstance().HideFriendPopupDialog();
        }
        else
        {
            DialogManager.GetInstance().ShowFriendPopupDialog();
        }
        // The flag flips on each click, so clicks alternate between showing and hiding the popup.
        isInfoOpened = !isInfoOpened;
    }
}
