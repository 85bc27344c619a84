using System.Collections.Generic;
using UnityEngine;

// One reward tile of a quest or a goal: the reward's icon (named after its type) and its count; a chest's picture comes through
// the tile's SuccessRewardItem.
public class QuestReward : MonoBehaviour
{
    private static readonly Dictionary<string, string> SPRITES = new Dictionary<string, string>
    {
        { "diamond", "feather" }, { "food", "hungerIcon" }, { "card", "card_common" }
    };

    public UISprite rewardImage;
    public UILabel rewardCount;

    public void Init(RewardData data)
    {
        string sprite;
        rewardImage.spriteName = SPRITES.TryGetValue(data.type, out sprite) ? sprite : data.type;
        rewardCount.text = data.valueObject.count.ToString();
        if (data.type.Equals(RewardManager.TYPE_CHEST))
            GetComponent<SuccessRewardItem>().Init(data);
    }
}
