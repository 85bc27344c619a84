/*
 * DataManager is a lazily made singleton that holds the signed-in player's UserData and answers
 * lookups over it: rooms (cages) by id, the dogs in the rooms and in the inventory, cage upgrades
 * and nest cooldowns. SetUserData has to run before any lookup, because each lookup reads
 * userData. ClearInstance drops the whole state, so the next GetInstanse call starts with an empty
 * manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using data;
using manager;

public class DataManager
{
    private static DataManager instance;

    public UserData userData;
    public IList<GameObject> birdObjects = new List<GameObject>();
    public bool cageInited;

    private DataManager() { }

    public static DataManager GetInstanse()
    {
        if (instance == null)
        {
            instance = new DataManager();
        }
        return instance;
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    public void SetUserData(IDictionary userJson)
    {
        // userData is rebuilt from the login JSON, and its id is then handed to the HTTP client
        // and the preferences. userJson must hold a "userUnlockedGoods" list, or the cast throws.
        userData = new UserData(userJson);
        UnlockedGoodsManager.GetInstance().init((IList<object>)userJson["userUnlockedGoods"]);
        HttpClientManager.getInstance().userId = userData.id;
        PreferenceManager.getInstance().SetUserId(userData.id);
    }

    public CageData GetUserCurCage()
    {
        return userData.cageData;
    }

    /// <summary>
    /// The id is compared as a string across every room, and the result is null when no room has
    /// that id.
    /// </summary>
    public CageData GetCageByUserCageId(string userCageId)
    {
        foreach (CageData cage in userData.cages)
        {
            if (cage.userCageId.Equals(userCageId))
            {
                return cage;
            }
        }
        return null;
    }

    // breeding
    // The nest's cooldown after its usageCount-th breed: the config's entry with the greatest usage count up to it (none: no cooldown).
    public ItemCoolDownDurationData GetNestDurationCoolDownData(string itemId, int usageCount)
    {
        ItemCoolDownDurationData result = null;
        foreach (ItemCoolDownDurationData data in userData.configData.nestCoolDownDurations)
        {
            if (data.itemId == itemId && data.usageCount <= usageCount && (result == null || data.usageCount > result.usageCount))
            {
                result = data;
            }
        }
        // Suppose the config has entries for this item at usage counts 0, 3 and 5. Then usageCount
        // 4 picks the 3 entry and usageCount 2 picks the 0 entry. When nothing matches, a fresh
        // default object is returned, never null.
        return result ?? new ItemCoolDownDurationData();
    }

    public bool CheckCageContainsDog(string userBirdId, int cageIndex)
    {
        foreach (BirdData bird in userData.cages[cageIndex].birds)
        {
            if (bird.userBirdId.Equals(userBirdId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rooms are searched in list order and only the first dog with that id is removed. The removed
    /// dog is returned, or null if no room holds it.
    /// </summary>
    public BirdData RemoveDogByUserDogId(string userBirdId)
    {
        foreach (CageData cage in userData.cages)
        {
            for (int i = 0; i < cage.birds.Count; i++)
            {
                if (cage.birds[i].userBirdId.Equals(userBirdId))
                {
                    BirdData bird = cage.birds[i];
                    cage.birds.RemoveAt(i);
                    return bird;
                }
            }
        }
        return null;
    }

    public void AddDogDataByCageIndex(BirdData birdData, int cageIndex)
    {
        // The room's userCageId has to parse as an int, because the dog stores its room as a
        // number; int.Parse throws on any other text.
        birdData.cageId = int.Parse(userData.cages[cageIndex].userCageId);
        userData.cages[cageIndex].birds.Add(birdData);
    }

    public CageUpgrade GetCageUpgradeData(int level, int cageId)
    {
        // cageId counts from 1, so cage 1 reads cageLevelsList[0]. The result is null when that
        // cage has no upgrade entry for the level.
        foreach (CageUpgrade cageUpgrade in userData.configData.cageLevelsList[cageId - 1].cageUpgradeList)
        {
            if (cageUpgrade.level == level)
            {
                return cageUpgrade;
            }
        }
        return null;
    }

    public int GetDogsCountByID(string birdId)
    {
        // The count covers dogs placed in any room plus those in the inventory.
        int count = 0;
        foreach (CageData cage in userData.cages)
        {
            foreach (BirdData bird in cage.birds)
            {
                if (bird.birdId == birdId)
                {
                    count++;
                }
            }
        }
        foreach (BirdData bird in userData.inventoryBirds)
        {
            if (bird.birdId == birdId)
            {
                count++;
            }
        }
        return count;
    }

    // The player's dogs of that gene in all rooms, room by room
    public IList<BirdData> GetDogsListByGeneId(int geneId)
    {
        List<BirdData> dogs = new List<BirdData>();
        foreach (CageData cage in userData.cages)
        {
            foreach (BirdData bird in cage.birds)
            {
                if (bird.geneId == geneId)
                {
                    dogs.Add(bird);
                }
            }
        }
        return dogs;
    }
}
