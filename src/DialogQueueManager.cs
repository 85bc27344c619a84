/*
 * Rewards move through three states for each CardDialog: queued in arrival order, shown (one list
 * per dialog, keyed by the dialog), and dropped once that dialog reports it was hidden. Every
 * change re-saves the union of the shown and queued lists, or clears the saved list when both are
 * empty. The instance getter creates its own host GameObject on first use.
 */
using System.Collections.Generic;
using manager;
using UnityEngine;

// Queues reward lists for the card and pack dialogs (each shows one list at a time) and keeps
// every reward not yet claimed, shown or queued, saved in the preferences, so that the next
// start grants them (RewardManager.CreateRewardsFromPreference).
public class DialogQueueManager : MonoBehaviour
{
    private class QueuedRewards
    {
        public CardDialog dialog;
        public List<RewardData> rewards;
        public string mode;
        public string title;
    }

    private static DialogQueueManager current;

    private List<QueuedRewards> queue = new List<QueuedRewards>();
    private Dictionary<CardDialog, List<RewardData>> shown = new Dictionary<CardDialog, List<RewardData>>();

    public static DialogQueueManager instance
    {
        get
        {
            // Unity makes a destroyed component compare equal to null, so a new host is also made
            // if the old one was destroyed.
            if (current == null)
                current = new GameObject("DialogQueueManager").AddComponent<DialogQueueManager>();
            return current;
        }
    }

    public void ShowRewards(CardDialog dialog, List<RewardData> rewards, string mode, string title)
    {
        QueuedRewards entry = new QueuedRewards();
        entry.dialog = dialog;
        // The list is copied, so later changes by the caller do not alter what is shown or saved.
        entry.rewards = new List<RewardData>(rewards);
        entry.mode = mode;
        entry.title = title;
        queue.Add(entry);
        ShowNext(dialog);
        ConvertDataToStringAndSave();
    }

    public void DialogHidden(CardDialog dialog)
    {
        shown.Remove(dialog);
        ShowNext(dialog);
        ConvertDataToStringAndSave();
    }

    private void ShowNext(CardDialog dialog)
    {
        // A dialog that is already showing a list waits: its next queued entry shows only after
        // DialogHidden removes the current one.
        if (shown.ContainsKey(dialog))
            return;
        // Find returns the earliest queued entry for this dialog, so one dialog's lists show in
        // the order they were queued, while other dialogs' entries stay in place.
        QueuedRewards entry = queue.Find(q => q.dialog == dialog);
        if (entry == null)
            return;
        queue.Remove(entry);
        shown[dialog] = entry.rewards;
        dialog.Init(entry.rewards, entry.mode, entry.title);
        dialog.Show();
    }

    public List<RewardData> GetPendingRewards()
    {
        List<RewardData> pending = new List<RewardData>();
        foreach (List<RewardData> rewards in shown.Values)
            pending.AddRange(rewards);
        foreach (QueuedRewards entry in queue)
            pending.AddRange(entry.rewards);
        return pending;
    }

    public void ConvertDataToStringAndSave()
    {
        List<RewardData> pending = GetPendingRewards();
        if (pending.Count == 0)
            PreferenceManager.getInstance().CleareRewards();
        else
            PreferenceManager.getInstance().SetRewardsList(RewardManager.GetInstance().ConvertDataToString(pending));
    }
}
