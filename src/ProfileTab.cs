using UnityEngine;
using data;

// The player's own profile: name and level, refreshed whenever the tab is shown.
public class ProfileTab : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel levelLabel;

    void OnEnable()
    {
        UpdateProfile();
    }

    public void UpdateProfile()
    {
        UserData userData = DataManager.GetInstanse().userData;
        nameLabel.text = userData.name;
        levelLabel.text = string.Format(StringsConstants.FRIEND_LEVEL, userData.level);
    }
}
