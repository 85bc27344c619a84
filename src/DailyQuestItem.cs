using UnityEngine;
using data;
using util;

// Click handler for a pet card in the daily quest picker, as QuestStoryDogItem is for the story quest.
public class DailyQuestItem : MonoBehaviour
{
    public void OnItemChange(BirdData dogData)
    {
        QuestStoryDialog dialog = GameScene.instance.questStoryDialog;
        // The toggle is read before it flips: true means the card is being deselected.
        if (gameObject.GetComponent<UIToggle>().value)
        {
            QuestStorySelectedItem item = dialog.GetDailySelectedItemByDogData(dogData);
            if (item != null)
            {
                item.ClearDailyQuestItem();
            }
            return;
        }
        int index = dialog.CheckDogForDailyQuest(dogData);
        if (index != -1)
        {
            dialog.AddToDailySelectedDogs(index, dogData, GetComponent<QuestStoryItem>());
        }
        else
        {
            gameObject.GetComponent<UIToggle>().value = true;
            Util.ShowToastMassage(StringsConstants.FULL, Color.white, UtilConstants.TOAST_TIME);
        }
        dialog.SetDailySuccessProcent();
    }
}
