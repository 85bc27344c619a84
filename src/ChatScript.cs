/*
 * Open makes the panel visible before the request returns and asks HttpClientManager for the chat.
 * The reply's "chat" list becomes one row per message. The close button hides the panel and gives
 * the community tab its taps back.
 */
using System.Collections;
using UnityEngine;
using data;
using manager;

// The clan chat (GameScene.chatScript): loads the messages from the server and shows a ChatMessageItem row for each.
public class ChatScript : MonoBehaviour
{
    public UIGrid grid;
    public GameObject itemPrefab;
    public UIButton closeBtn;

    void Start()
    {
        EventDelegate.Add(closeBtn.onClick, CloseBtnClick);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
        request.onSuccess += delegate (object json)
        {
            // The rows are built through RunOnMainThread so that the Unity objects are made on the
            // main thread. The reply must be a dictionary whose "chat" entry is a list, or the
            // casts throw.
            GameScene.instance.RunOnMainThread(() => ShowMessages((IList)((IDictionary)json)["chat"]));
        };
        HttpClientManager.getInstance().GetChat(request);
    }

    private void ShowMessages(IList messages)
    {
        // Clearing the old rows first means that reopening the chat never shows a message twice.
        grid.transform.DestroyChildren();
        foreach (object json in messages)
        {
            ChatMessageItem item = NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponent<ChatMessageItem>();
            item.setChatItemData(new ChatItemData((IDictionary)json));
            item.drawMessage();
            item.InitRowHeight();
        }
        grid.Reposition();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void CloseBtnClick()
    {
        Close();
        // This undoes CommunityTab.OpenChat, which turned off every collider under the tab.
        GameScene.instance.friendsDialogScript.communityTabScript.EnableTouches();
    }
}
