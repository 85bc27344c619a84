using System.Collections;
using UnityEngine;
using manager;
using data;

// GameScene's members for quests (QuestStoryDialog, QuestButton, DogInfoNewDialog and its training cards, QuestsManager).
public partial class GameScene
{
    public QuestStoryDialog questStoryDialog;
    public GameObject questsBtn;
    public DogInfoNewDialog dogInfoNewDialog;
    public TrainingGames trainingGames;

    // The HUD quest button's onClick.
    public void QuestsBtnClick()
    {
        DialogManager.GetInstance().ShowQuestsStoryDialog(true);
    }

    partial void OnUserLoaded(IDictionary json)
    {
        QuestsManager.GetInstance().Init((IDictionary)json["quests"]);
    }

    // A quest card's location button switched rooms for a dog of another room: its info opens once the dog is placed.
    partial void OnCageLoadedQuests()
    {
        if (DogInfoNewDialog.reopenFlag)
        {
            DogInfoNewDialog.reopenFlag = false;
            StartCoroutine(ShowDogInfoWhenPlaced(QuestStoryDialog.selectedUserBirdId));
        }
    }

    private IEnumerator ShowDogInfoWhenPlaced(string userBirdId)
    {
        CageData cage = DataManager.GetInstanse().GetUserCurCage();
        GameObject dog;
        while ((dog = getBirdById(userBirdId)) == null)
        {
            if (cage != DataManager.GetInstanse().GetUserCurCage() || !CageHasDog(cage, userBirdId))
            {
                yield break;
            }
            yield return null;
        }
        dogInfoNewDialog.Show(dog.GetComponent<DogAI>());
    }

    private static bool CageHasDog(CageData cage, string userBirdId)
    {
        foreach (BirdData bird in cage.birds)
        {
            if (bird.userBirdId == userBirdId)
            {
                return true;
            }
        }
        return false;
    }
}
