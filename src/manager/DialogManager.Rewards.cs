using System.Collections.Generic;

namespace manager
{
    // DialogManager's reward dialogs: each call's rewards wait in DialogQueueManager until their dialog is free.
    public partial class DialogManager
    {
        public void ShowCardDialog(List<RewardData> rewards, string mode, string title = "")
        {
            DialogQueueManager.instance.ShowRewards(GameScene.instance.cardDialog, rewards, mode, title);
        }

        public void ShowPackDialog(List<RewardData> rewards, string mode, string title = "")
        {
            DialogQueueManager.instance.ShowRewards(GameScene.instance.packDialog, rewards, mode, title);
        }
    }
}
