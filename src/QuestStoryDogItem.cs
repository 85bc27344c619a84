/*
 * Handles a click on a dog card in the story quest picker. The click either releases the dog from
 * the requirement slot it fills or tries to place it into a matching slot. After any add attempt
 * it refreshes the dialog's success estimate.
 */
using UnityEngine;
using data;
using loader;
using sizeUtil;
using util;
using anim;
using manager;

public class QuestStoryDogItem : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }

	public void OnItemChange(BirdData dogData)
    {
		int index = -1;
        // A toggle that reads true takes the release path. During the three dog-selection tutorial
        // steps, the toggle is forced back off instead and the slot is left untouched. Outside
        // tutorial mode the step stays 0.
        if (gameObject.GetComponent<UIToggle>().value)
        {
            int currentTutorialStep = 0;
            if (InputController.instance.isTutorialMode)
            {
                currentTutorialStep = TutorialManager.instance.GetCurrenStepID();
            }

            if (currentTutorialStep == TutorialConstants.SELECT_JACKRUSSEL_FOR_QUEST_STEP_ID ||
                currentTutorialStep == TutorialConstants.SELECT_LABRADOR_FOR_QUEST_STEP_ID ||
                currentTutorialStep == TutorialConstants.SELECT_HERDING_FOR_QUEST_STEP_ID)
            {
                gameObject.GetComponent<UIToggle>().value = false;
            }
            else
            {
                QuestStorySelectedItem item = GameScene.instance.questStoryDialog.GetStorySelectedItemByDogData(dogData);
                index = item.indexRequirment;
                item.ClearStoryQuestItem();
            }
        }
        else
        {
            // Adding is allowed only while fewer dogs are selected than the current story quest
            // has input requirements. CheckDogForQuest returns the slot index, or -1 when no slot
            // accepts the dog. On either rejection the toggle is set back to true and a toast
            // gives the reason.
            if (QuestsManager.GetInstance().storySelectedDogs.Count < QuestsManager.GetInstance().userStoryQuests[QuestsManager.GetInstance().currentStoryQuestIndex].questInputRequirments.Count)
            {
                index = GameScene.instance.questStoryDialog.CheckDogForQuest(dogData);
                if (index != -1)
                {
                    GameScene.instance.questStoryDialog.AddToSelectedDogs(index, dogData, GetComponent<QuestStoryItem>());
                } else {
                    gameObject.GetComponent<UIToggle>().value = true;
                    Util.ShowToastMassage(StringsConstants.HIGH_LEVEL_REUIRED, Color.white, UtilConstants.TOAST_TIME);
                }
            }
            else
            {
                gameObject.GetComponent<UIToggle>().value = true;
                Util.ShowToastMassage(StringsConstants.FULL, Color.white, UtilConstants.TOAST_TIME);
            }

            GameScene.instance.questStoryDialog.SetSuccessProcent();
        }
    }
}
