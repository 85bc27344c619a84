using UnityEngine;
using data;

// The community tab: the clan's boosts, a row per clan level, beside the chat button; the chat button opens the clan chat over
// it; the tab takes no taps while the chat is open.
public class CommunityTab : MonoBehaviour
{
    public UIButton chatBtn;
    public UIGrid boostGrid;
    public GameObject boostItemPrefab;

    void Start()
    {
        EventDelegate.Add(chatBtn.onClick, OpenChat);
    }

    // The chat is the whole clan's, so it opens the same for any friendName.
    public void InitCommunityView(string friendName)
    {
        UserData user = DataManager.GetInstanse().userData;
        boostGrid.transform.DestroyChildren();
        foreach (ClanLevelData clanLevel in user.clanLevelDataList)
            NGUITools.AddChild(boostGrid.gameObject, boostItemPrefab).GetComponent<ClanBoostItem>().InitClanBoostItem(clanLevel.boost, clanLevel.Level, user.clanData == null ? 0 : user.clanData.level);
        boostGrid.Reposition();
        OpenChat();
    }

    public void OpenChat()
    {
        SetTouches(false);
        GameScene.instance.chatScript.Open();
    }

    public void EnableTouches()
    {
        SetTouches(true);
    }

    private void SetTouches(bool enabled)
    {
        foreach (Collider collider in GetComponentsInChildren<Collider>(true))
        {
            collider.enabled = enabled;
        }
    }
}
