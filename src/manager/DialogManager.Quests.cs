using UnityEngine;

namespace manager
{
    // DialogManager's members for quests.
    public partial class DialogManager
    {
        // The dialog over the player's dogs; questTab pre-selects the story tab (other callers pick their tab).
        public void ShowQuestsStoryDialog(bool questTab)
        {
            QuestStoryDialog dialog = GameScene.instance.questStoryDialog;
            if (questTab)
            {
                dialog.CheckQuestTab();
            }
            dialog.Show();
            dialog.Init(QuestsManager.GetInstance().GetUserDogs());
        }
    }
}
