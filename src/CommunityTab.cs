using UnityEngine;

// The community tab: its chat button opens the clan chat over it; the tab takes no taps while the chat is open.
public class CommunityTab : MonoBehaviour
{
    public UIButton chatBtn;

    void Start()
    {
        EventDelegate.Add(chatBtn.onClick, OpenChat);
    }

    // The chat is the whole clan's, so it opens the same for any friendName.
    public void InitCommunityView(string friendName)
    {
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
