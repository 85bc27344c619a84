/*
 * Shows one friend request row with a remove button. It uses an accept view for requests sent to
 * the player and a waiting view for requests the player sent. Accepting goes through
 * FriendsManager and drops the row from the requests panel only in the completion callback.
 * Removing calls the manager and drops the row at once. The avatar is loaded on init and applied
 * through a masked material.
 */
using manager;
using UnityEngine;
using util;

public class RequestItem : MonoBehaviour
{
    private data.FriendRequestData friendRequestData;
    public UILabel userName;
    public UILabel levelVal;
    public UITexture friendPic;
    public GameObject acceptContainer;
    public GameObject waitingContainer;
    public UILabel hasSentYouRequestLbl;
    public UILabel youHaveSentFriendRequestLbl;
    public UILabel waitingForResponseLbl;
    public UILabel acceptLbl;
    public UIButton acceptBtn;
    public UIButton removeRequestBtn;
    private int index;
    /// <summary>
    /// Holds the request direction copied from FromTo; it is passed back to FriendsManager when the
    /// request is removed.
    /// </summary>
    public string itemState;
    
    void Start()
    {
    }

    public void InitRequestItem(data.FriendRequestData requestData, int index)
    {
        this.index = index;
        friendRequestData = requestData;
        userName.text = friendRequestData.Name;
        levelVal.text = friendRequestData.Level.ToString();
        removeRequestBtn.gameObject.SetActive(true);
        removeRequestBtn.onClick.Clear();
        EventDelegate.Add(removeRequestBtn.onClick, RemoveRequest);
        LoadAvatar();
        // When FromTo matches neither constant, no view is activated and itemState keeps its
        // previous value.
        if (friendRequestData.FromTo.Equals(data.FriendRequestData.REQUEST_STATE_FROM))
        {
            initAcceptView();
            itemState = data.FriendRequestData.REQUEST_STATE_FROM;
        }
        else if (friendRequestData.FromTo.Equals(data.FriendRequestData.REQUEST_STATE_TO))
        {
            initWaitingView();
            itemState = data.FriendRequestData.REQUEST_STATE_TO;
        }
    }

    private void initAcceptView()
    {
        acceptContainer.SetActive(true);
        waitingContainer.SetActive(false);
        hasSentYouRequestLbl.text = StringsConstants.HAS_SENT_YOU_FRIEND_REQUEST;
        acceptLbl.text = StringsConstants.ACCEPT;
        acceptBtn.onClick.Clear();
        EventDelegate.Add(acceptBtn.onClick, AcceptRequest);
    }

    private void initWaitingView()
    {
        waitingContainer.SetActive(true);
        acceptContainer.SetActive(false);
        youHaveSentFriendRequestLbl.text = StringsConstants.YOU_HAVE_SENT_FRIEND_REQUEST;
        waitingForResponseLbl.text = StringsConstants.WAITING_FOR_RESPONSE;
    }

    void Update()
    {
    }

    private void AcceptRequest()
    {
        // Refuses when the friends list minus one already reaches the limit. With a limit of 50, a
        // list of 51 gives 50 >= 50 and is refused, while a list of 50 gives 49 and is accepted.
        if (DataManager.GetInstanse().userData.friendsDataList.Count - 1 >= DataManager.GetInstanse().userData.configData.friendsLimit)
        {
            Util.ShowToastMassage(StringsConstants.friendsLimit, Color.white, UtilConstants.TOAST_TIME);
        }
        else
        {
            // RemoveAndRefresh is passed as the callback, so the row stays until the manager
            // reports back.
            FriendsManager.GetInstance().AcceptFriendrequest(friendRequestData, RemoveAndRefresh);
        }
    }

    private void RemoveRequest()
    {
        FriendsManager.GetInstance().RemoveFriendrequest(friendRequestData, itemState);
        // Removal does not wait for a reply; the row is dropped right after the manager is asked.
        RemoveAndRefresh();
    }

    private void RemoveAndRefresh()
    {
        GameScene.instance.friendsDialogScript.requestPanelScript.RemoveRequestItem(gameObject);
    }

    private void LoadAvatar()
    {
        AssetManager.GetInstance().LoadImage(Util.getLoadUrlByType("avatar", friendRequestData.Avatar), Util.getLoadPathByType("avatar"), ImgDownloadComplete);
    }

    private void ImgDownloadComplete(string path)
    {
        // The load callback can arrive after the row is destroyed. A destroyed Unity object
        // compares equal to null, so the update is skipped.
        if (this == null)
        {
            return;
        }

        if (friendPic == null)
        {
            friendPic = GetComponent<UITexture>();
            if (friendPic == null)
            {
                return;
            }
        }

        // A fresh material for each load pairs the cached avatar with the avatarMask resource
        // under a masked shader.
        Material material = new Material(Shader.Find("Unlit/Transparent Masked"));
        material.SetTexture("_MainTex", loader.DataLoader.getInstance().textures[path]);
        material.SetTexture("_Mask", Resources.Load("avatarMask") as Texture);
        friendPic.material = material;
    }
}
