/*
 * Builds reward tiles from the list the caller passes in. The dialog keeps that same list and
 * removes rewards from it as their tiles go, so the caller's list shrinks too. Each Init destroys
 * the previous tiles and replaces the dialog modes with the single mode it is given.
 */
using System.Collections.Generic;
using UnityEngine;

// Shows a list of rewards as PackRewardItem tiles; a tile that is claimed or dismissed is
// removed, and the dialog hides when none is left. The tiles handle Escape themselves.
public class CardDialog : Dialog
{
    public static bool isCanClick = true;

    public UILabel titleLabel;
    public UIGrid grid;
    public GameObject rewardItemPrefab;

    public List<RewardData> rewards = new List<RewardData>();
    public List<PackRewardItem> rewardItems = new List<PackRewardItem>();

    /// <summary>
    /// Left empty because the mode is set per call in Init.
    /// </summary>
    public override void InitDialogMode()
    {
    }

    public void Init(List<RewardData> rewardsList, string mode, string title)
    {
        dialogModes.Clear();
        dialogModes.Add(mode);
        titleLabel.text = string.IsNullOrEmpty(title) ? StringsConstants.REWARDS_TEXT : title;

        foreach (PackRewardItem item in rewardItems)
            NGUITools.Destroy(item.gameObject);
        rewardItems.Clear();
        rewards = rewardsList;

        for (int i = 0; i < rewards.Count; i++)
        {
            PackRewardItem item = NGUITools.AddChild(grid.gameObject, rewardItemPrefab).GetComponent<PackRewardItem>();
            item.Init(rewards[i], i);
            // Card rewards also get the tile's extra buttons for the dog of that card.
            if (rewards[i].type.Equals(RewardManager.TYPE_CARD))
                item.InvokeButtonsContainer(item.curShopDogData);
            rewardItems.Add(item);
        }
        grid.Reposition();
    }

    public void RemoveRewardItem(PackRewardItem item)
    {
        // A tile that was already removed is ignored, so a second click neither drops another
        // reward nor hides the dialog twice.
        if (!rewardItems.Remove(item))
            return;
        rewards.Remove(item.rewardData);
        NGUITools.Destroy(item.gameObject);
        grid.Reposition();
        if (rewardItems.Count == 0)
            Hide();
    }

    public override void Hide()
    {
        base.Hide();
        // The queue manager is told after every hide, including the automatic hide when the last
        // tile goes.
        DialogQueueManager.instance.DialogHidden(this);
    }

    public override void Update()
    {
    }
}
