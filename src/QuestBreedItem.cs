using UnityEngine;

/// <summary>
/// Handles a dog toggle on the breed tab. It adds the dog to QuestsBreedManager's breeding
/// selection or removes it, and switches the quest dialog to breed mode on adding.
/// </summary>
public class QuestBreedItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnItemChange(data.BirdData dogData){
        // A toggle reading true removes the dog. During the breed tutorial step, the toggle is
        // reset to false and the selection is left unchanged.
        if (gameObject.GetComponent<UIToggle>().value ) {
            if (InputController.instance.isTutorialMode
				&& (manager.TutorialManager.instance.GetCurrenStepID() == TutorialConstants.BREED_STEP_ID)) {
				gameObject.GetComponent<UIToggle>().value = false;
				return;
			}
			manager.QuestsBreedManager.GetInstance().RemoveBreedSelectedDogs(dogData);
		} else if (manager.QuestsBreedManager.GetInstance().breedSelectedDogs.Count < 2) {
			GameScene.instance.questStoryDialog.CurrentMode = QuestStoryDialog.QuestMode.breed;
			manager.QuestsBreedManager.GetInstance().AddToBreedSelectedDogs(dogData, gameObject.GetComponent<QuestStoryItem>());
		} else {
			gameObject.GetComponent<UIToggle> ().value = true;
			util.Util.ShowToastMassage(StringsConstants.FULL, Color.white, util.UtilConstants.TOAST_TIME);
		}
	}

}
