using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using data;
using manager;
using util;

// GameScene's members for breeding (Nest, the breed dialogs, QuestsBreedManager).
public partial class GameScene
{
    public NestPropertiesDialog nestPropetiesDialogScript;
    public BreedCompleteDialog breedCompleteDialog;
    public CarouselPopupDialog carouselPopupDialog;

    private Timer breedTimer;

    // A tap on the nest in the player's own room.
    public void initNestSelector()
    {
        nestPropetiesDialogScript.Show(QuestsBreedManager.GetInstance().nest);
    }

    // The basket's young dog has grown up and left: the basket is free for the next one.
    public void PrepareForBirth()
    {
        QuestsBreedManager.GetInstance().nest.ChangeStateAfterClaimBusket();
    }

    public BirdData RemoveBirdById(object userBirdId)
    {
        return RemoveBirdById(userBirdId.ToString());
    }

    // Once the first room is loaded its nest shows what the server holds (a pair breeding, a young dog in the basket);
    // from then on a 1 s timer counts the pair's breeding time and the basket dog's growing time down, and the open quests
    // dialog's breed timer with it.
    partial void OnCageLoadedBreed()
    {
        if (breedTimer == null)
        {
            breedTimer = new Timer(1f, true, true);
            breedTimer.completeTimerHandler += BreedTimerTick;
            AddUpdateable(breedTimer);
        }
        if (DataManager.GetInstanse().GetUserCurCage() == DataManager.GetInstanse().userData.cages[0])
        {
            StartCoroutine(RestoreNest());
        }
    }

    private IEnumerator RestoreNest()
    {
        yield return null;
        Nest nest = QuestsBreedManager.GetInstance().nest;
        if (nest == null)
        {
            yield break;
        }
        List<BirdData> pair = new List<BirdData>();
        foreach (BirdData bird in DataManager.GetInstanse().userData.cages[0].birds)
        {
            if (bird.isBreeding)
            {
                pair.Add(bird);
            }
            else if (bird.isBusket && nest.basketParrot == null)
            {
                nest.basketParrot = bird;
                nest.resourcesForBasketParrot = true;
                nest.ChangeState(Nest.FULL_BASKET);
            }
        }
        if (pair.Count == 2 && nest.firstDogData == null)
        {
            QuestsBreedManager.GetInstance().SetBreedSelectedDogs(pair);
            foreach (BirdData bird in pair)
            {
                GameObject dog = getBirdById(bird.userBirdId);
                if (dog != null)
                {
                    dog.SetActive(false);
                }
            }
        }
    }

    private void BreedTimerTick()
    {
        Nest nest = QuestsBreedManager.GetInstance().nest;
        if (nest == null)
        {
            return;
        }
        if (nest.firstDogData != null && nest.firstDogData.breedTime > 0)
        {
            nest.firstDogData.breedTime--;
        }
        if (nest.secondDogData != null && nest.secondDogData != nest.firstDogData && nest.secondDogData.breedTime > 0)
        {
            nest.secondDogData.breedTime--;
        }
        if (nest.basketParrot != null && nest.basketParrot.ageChangeTimeSeconds > 0)
        {
            nest.basketParrot.ageChangeTimeSeconds--;
        }
        if (questStoryDialog.IsOpen)
        {
            questStoryDialog.InitBreedTimeState();
        }
    }
}
