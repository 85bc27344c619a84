/*
 * Grants rewards to the player by reward type and offers helpers that prepare and store reward
 * lists. AddAllRewards and AddAllRewardsAndSync pass each reward to AddReward, which uses the type
 * string to pick one of the following: an ActionManager action, a chest added through
 * ChestManager, or a server purchase request for a creature or an item. The purchase requests
 * finish in callbacks that update inventory on the main thread. GiveTrueReward and its dialog-mode
 * variant take chest rewards out of the list, show the remaining rewards in a card dialog, and
 * grant each chest one at a time. The singleton keeps the GameScene it captured when it was built,
 * and ClearInstance drops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using data;
using manager;
using ui;
using UnityEngine;
using util;
using Random = UnityEngine.Random;

public class RewardManager
{
    /// <summary>
    /// These strings are compared with RewardData.type. A reward whose type matches none of them
    /// grants nothing but still refreshes the scene UI.
    /// </summary>
    public static readonly string TYPE_COIN = "coin";
    public static readonly string TYPE_DIAMOND = "diamond";
    public static readonly string TYPE_CARD = "card";
    public static readonly string TYPE_EXP = "exp";
    public static readonly string TYPE_CREATURE = "creature";
    public static readonly string TYPE_ITEM = "item";
    public static readonly string TYPE_CHEST = "chest";
    public static readonly string TYPE_FOOD = "food";
    public static readonly string TYPE_BONE = "bone";
    /// <summary>
    /// A reward id with this value is replaced by a token id that the caller supplies in
    /// ProcessReweard.
    /// </summary>
    public static readonly int SUPER_TOKEN_ID = -1;

    private static RewardManager instance;
    public GameScene gameScene { get; set; }
    public IList<RewardData> rewardsListData = new List<RewardData>();

	private RewardManager() 
	{ 
        // This is captured once. If GameScene.instance changes later, this singleton keeps the old
        // scene until ClearInstance runs and GetInstance builds a new one.
        this.gameScene = GameScene.instance;
    }

    public static RewardManager GetInstance() 
	{
		// The instance is built on first access, so GameScene.instance must already be set at that
		// point.
		if (instance == null)
		   instance = new RewardManager();

	   return instance;
	}

    //Private methods
    private void AddReward(RewardData rewardData)
    {
        if (rewardData.type.Equals(TYPE_COIN))
        {
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_COIN, rewardData.valueObject.count);
        }
        else if (rewardData.type.Equals(TYPE_DIAMOND))
        {
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_FEATHER, rewardData.valueObject.count);
        }
        else if (rewardData.type.Equals(TYPE_FOOD))
        {
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_FOOD, rewardData.valueObject.count);
        }
        else if (rewardData.type.Equals(TYPE_BONE))
        {
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_BONE, rewardData.valueObject.count);
        }
        else if (rewardData.type.Equals(TYPE_CARD))
        {
            // The reward count is written onto the card returned by Clone(), and that card is what
            // gets passed to the add-card action.
            CardData newCardData = ShopDataManager.GetInstance().GetCardById(rewardData.valueObject.id).Clone();
            newCardData.count = rewardData.valueObject.count;
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_CARD, newCardData);
        }
        else if (rewardData.type.Equals(TYPE_EXP))
        {
            ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_EXP, rewardData.valueObject.count);
        }
        else if (rewardData.type.Equals(TYPE_CREATURE))
        {
            // Creature and item ids are stored as numbers in the reward but are passed to the
            // purchase requests as strings.
            AddCreature(rewardData.valueObject.id.ToString());
        }
        else if (rewardData.type.Equals(TYPE_ITEM))
        {
            AddItem(rewardData.valueObject.id.ToString());
        }
        else if (rewardData.type.Equals(TYPE_CHEST))
        {
            ChestData chestData = ChestManager.GetInstance().GetChestDataById(rewardData.valueObject.id);
            // AddChest receives 1 and the reward count. The GiveTrueReward paths force that count
            // to 1 before calling here.
            ChestManager.GetInstance().AddChest(chestData, 1, rewardData.valueObject.count);
        }
        // This runs once per reward, including unknown types, so a list of n rewards refreshes the
        // scene UI n times.
        this.gameScene.UpdateSceneUIView();
    }

    public void AddAllRewards(RewardData reward)
    {
        // A single reward is wrapped in a list so it goes through the same loop as a batch.
        List<RewardData> list = new List<RewardData>();
        list.Add(reward);
        AddAllRewards(list);
    }

    public void AddAllRewards(List<RewardData> rewards)
    {
        // Rewards are granted in list order and no sync call is made. An empty list does nothing.
        for (int i = 0; i < rewards.Count; i++)
        {
            AddReward(rewards[i]);
        }
    }

    public void AddAllRewardsAndSync(RewardData reward)
    {
        List<RewardData> list = new List<RewardData>();
        list.Add(reward);
        AddAllRewardsAndSync(list);
    }

    public void AddAllRewardsAndSync(List<RewardData> rewards)
    {
        // The sync call happens once after the whole batch and is skipped for an empty list. For
        // example, three rewards cause three AddReward calls and one callSyncCage.
        if (rewards.Count > 0)
        {
            for (int i = 0; i < rewards.Count; i++)
            {
                AddReward(rewards[i]);
            }
			gameScene.callSyncCage();
        }
    }

    private void AddCreature(String birdId) 
    {
        // The integer overload of Range excludes its upper bound, so sex is 0 or 1, and 0 selects
        // the female name list.
        int sex = UnityEngine.Random.Range(0, 2);
        string[] names = sex == 0 ? UtilConstants.FEMALE_PARROT_NAMES : UtilConstants.MALE_PARROT_NAMES;
        string name = names[UnityEngine.Random.Range(0, names.Length)];
        int foundByUser = 0;
        // foundByUser becomes 1 when the current cage's bird count has reached the petCount
        // allowed for its level and cage id. Otherwise it is 0, and the value is sent with the
        // purchase request.
        if (DataManager.GetInstanse().GetUserCurCage().getBirdCount() >= DataManager.GetInstanse().GetCageUpgradeData(DataManager.GetInstanse().GetUserCurCage().level, DataManager.GetInstanse().GetUserCurCage().cageId).petCount) {
            foundByUser = 1;
        }
        else {
            foundByUser = 0;
        }
        // This loading screen is hidden only in the success callback.
        DialogManager.GetInstance().ShowLoadingScreen();
        var reqObj = new HttpClientManager.RequestObject();
        reqObj.onSuccess += delegate(object response)
        {
            gameScene.RunOnMainThread(delegate
            {
                var respObject = (IDictionary)response;
                var birdData = new BirdData((IDictionary)respObject["parrot"]);
                // The new bird is reported to goal tracking under five goal kinds. int.Parse
                // throws unless specie and birdId are integer strings.
                GoalManager.getInstance().HandleGoal(10, birdData.price, int.Parse(birdData.specie), string.Empty);
                GoalManager.getInstance().HandleGoal(1, birdData.price, int.Parse(birdData.birdId), string.Empty);
                GoalManager.getInstance().HandleGoal(70, birdData.price, birdData.rarityID, string.Empty);
                GoalManager.getInstance().HandleGoal(39, birdData.price, birdData.geneId, string.Empty);
                GoalManager.getInstance().HandleGoal(45, 0, birdData.rarityID, string.Empty);
                DataManager.GetInstanse().userData.userUnlockedPetIds.Add(birdData.birdId);
                DialogManager.GetInstance().HideLoadingScreen();
                InventoryManager.GetInstance().addCreatureDataToInventory(birdData);
                Util.ShowToastMassage(StringsConstants.MOVED_REWARD_CREATURE_INVENTORY, Color.white, UtilConstants.TOAST_TIME);
                ChestManager.GetInstance().GetChests();
                return;
            });
            return;
       };

        // Every behaviour key from the shop data is collected and one is picked uniformly. With no
        // entries, behaviour stays 1.
        var behaviourEntries = ShopDataManager.GetInstance().behaviours.GetEnumerator();
        List<int> behaviourIds = new List<int>();
        while (behaviourEntries.MoveNext())
        {
            behaviourIds.Add(behaviourEntries.Current.Key);
        }

        int behaviour = 1;
        if (behaviourIds.Count > 0)
        {
            behaviour = behaviourIds[UnityEngine.Random.Range(0, behaviourIds.Count)];
        }
        // The purchase targets the first cage in userData.cages, so that list must not be empty.
        HttpClientManager.getInstance().BuyBirdAsync(DataManager.GetInstanse().userData.id, birdId, name, sex, BirdData.teenage, behaviour, Global.sizeString, Global.animQualityString, foundByUser,1, DataManager.GetInstanse().userData.cages[0].userCageId, reqObj);
    }

    public void BirdDownloadSuccess(BirdData birdData)
    {
        DialogManager.GetInstance().HideLoadingScreen();
    }

    private void AddItem(string itemId)
    {
        var reqObj = new HttpClientManager.RequestObject();
        // On success the item is rebuilt from the shop catalogue by itemId, not from the response,
        // and added to both inventory lists.
        reqObj.onSuccess += delegate(object response)
        {
            gameScene.RunOnMainThread(delegate
            {
                var respObject = (IDictionary)response;
                var itemData = new ItemData(ShopDataManager.GetInstance().GetItemById(itemId));
                InventoryManager.GetInstance().setItemsList(itemData);
                ShopDataManager.GetInstance().inventoryItems.Add(itemData);
                DialogManager.GetInstance().HideLoadingScreen();
                return;
            });
            return;
        };
        // The item is bought with a fixed placement string.
        HttpClientManager.getInstance().BuyItem(itemId, "x:0,y:0,z:0,onOff:false,rotateY:0,wallIndex:1", true, Global.sizeString,1, reqObj);
    }

    public void ProcessReweard(RewardData reward, int tokenId)
    {
        // The reward is changed in place. Only an id equal to SUPER_TOKEN_ID (-1) is replaced by
        // tokenId.
        if (reward.valueObject.id == SUPER_TOKEN_ID)
        {
            reward.valueObject.id = tokenId;
        }
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    /// <summary>
    /// Coin and exp counts are multiplied in place by the user level, and the same list is
    /// returned. For example, 5 coins at level 3 becomes 15. Calling this again multiplies again.
    /// </summary>
    public List<RewardData> RecalculateCageCleanRewards(List<RewardData> rewards)
    {
        int userLevel = DataManager.GetInstanse().userData.level;
        for (int rew = 0; rew < rewards.Count; rew++)
        {
            if (rewards[rew].type.Equals(TYPE_COIN) || rewards[rew].type.Equals(TYPE_EXP))
            {
                rewards[rew].valueObject.count *= userLevel;
            }
        }
        return rewards;
    }

    public List<RewardData> RecalculateFriendCageCleanRewards(List<RewardData> rewards)
    {
        int crystalProbability = DataManager.GetInstanse().userData.configData.cleanCageFriendRewardProbability;
        for (int rew = 0; rew < rewards.Count; rew++)
        {
            // Range(0, 100) gives 0 to 99, so each diamond reward is zeroed with
            // crystalProbability percent chance. A value of 0 never zeroes a reward, and 100 or
            // more always does.
            if (rewards[rew].type.Equals(TYPE_DIAMOND) && UnityEngine.Random.Range(0, 100) < crystalProbability)
            {
                rewards[rew].valueObject.count = 0;
            }
        }
        return rewards;
    }

    public void CreateRewardsFromPreference()
    {
        string storedRewards = PreferenceManager.getInstance().GetRewardsList();
        // An empty stored string skips all work.
        if (!storedRewards.Equals(string.Empty))
        {
            IDictionary dict = MiniJSON.Json.Deserialize(storedRewards) as IDictionary;
            if (dict != null)
            {
                List<RewardData> list = new List<RewardData>();
                RewardData reward = null;
                int index = 0;
                // The stored JSON must be an object whose values are reward dictionaries, the
                // shape ConvertDataToString writes. The keys are ignored.
                foreach (DictionaryEntry entry in dict)
                {
                    reward = new RewardData((IDictionary)entry.Value);
                    list.Add(reward);
                    index++;
                }
                AddAllRewardsAndSync(list);
                // Stored rewards are cleared only after they have been granted. If deserialization
                // does not produce a dictionary, they are left in place.
                PreferenceManager.getInstance().CleareRewards();
            }
        }
    }

    /// <summary>
    /// Moves every reward of the given type from allRewards into a new list, keeping order, so the
    /// caller's list is changed. Chest rewards also get their containerData filled in.
    /// </summary>
    public List<RewardData> CreateTwoRewardsListByType(List<RewardData> allRewards, string type)
    {
        List<RewardData> typeRewards = new List<RewardData>();
        for (int i = 0; i < allRewards.Count; i++)
        {
            if (allRewards[i].type.Equals(type))
            {
                if (type.Equals(RewardManager.TYPE_CHEST))
                {
                    allRewards[i].containerData = ChestManager.GetInstance().GetChestDataById(allRewards[i].valueObject.id);
                }
                typeRewards.Add(allRewards[i]);
                allRewards.Remove(allRewards[i]);
                // Stepping back re-checks the element that shifted into slot i. For example,
                // [chest, chest, coin] yields both chests and leaves [coin].
                i -= 1;
            }
        }
        return typeRewards;
    }

    public void GiveTrueRewardInCurrontDialogMode(List<RewardData> allRewards, string dialogMode)
    {
        // Non-chest rewards are shown in the card dialog in the given mode, and chests are granted
        // separately below.
        List<RewardData> chestRewards = GetInstance().CreateTwoRewardsListByType(allRewards, RewardManager.TYPE_CHEST);
        {
            if (allRewards.Count > 0)
            {
                DialogManager.GetInstance().ShowCardDialog(allRewards, dialogMode);
            }
        }
        List<RewardData> singleTypeItemList = new List<RewardData>();
        int itemCount = 0;
        for (int i = 0; i < chestRewards.Count; i++)
        {
            singleTypeItemList.Add(chestRewards[i]);
            // A chest with count n is granted n times with count forced to 1, and each grant syncs
            // separately. For example, count 3 means three AddChest calls and three callSyncCage
            // calls. Afterwards the reward object keeps count 1.
            itemCount = singleTypeItemList[0].valueObject.count;
            singleTypeItemList[0].valueObject.count = 1;
            // DIALOG_MODE is set before the grants for each chest reward run.
            ChestManager.DIALOG_MODE = dialogMode;
            for (int j = 0; j < itemCount; j++)
            {
                GetInstance().AddAllRewardsAndSync(singleTypeItemList);
            }
            singleTypeItemList.Clear();
        }
    }
    /// <summary>
    /// Works like GiveTrueRewardInCurrontDialogMode, with three differences: the dialog is queued
    /// last with the given title, callSync chooses whether each chest grant syncs, and cardData is
    /// not read.
    /// </summary>
    public void GiveTrueReward(List<RewardData> allRewards, bool callSync, string title = "", CardData cardData = null)
    {
        List<RewardData> chestRewards = GetInstance().CreateTwoRewardsListByType(allRewards, RewardManager.TYPE_CHEST);
        {
            if (allRewards.Count > 0)
            {
                DialogManager.GetInstance().ShowCardDialog(allRewards, Dialog.MODE_TYPE_QUEUE_LAST, title);
            }
        }
        List<RewardData> singleTypeItemList = new List<RewardData>();
        int itemCount = 0;
        for (int i = 0; i < chestRewards.Count; i++)
        {
            singleTypeItemList.Add(chestRewards[i]);
            itemCount = singleTypeItemList[0].valueObject.count;
            singleTypeItemList[0].valueObject.count = 1;
            for (int j = 0; j < itemCount; j++)
            {
                if (callSync)
                {
                    GetInstance().AddAllRewardsAndSync(singleTypeItemList);
                }
                else
                {
                    GetInstance().AddAllRewards(singleTypeItemList);
                }
            }
            singleTypeItemList.Clear();
        }
        // This flag is set after the chest loop even when there were no chests.
        ChestManager.SEND_GET_CHESTS_REQUEST = true;
    }

    /// <summary>
    /// Builds a JSON object keyed by 1-based position, for example {"1":{...},"2":{...}}. The comma
    /// is dropped after the last entry, and an empty list gives {}.
    /// </summary>
    public string ConvertDataToString(List<RewardData> rewardsList)
    {
        System.Text.StringBuilder innerText = new System.Text.StringBuilder();
        innerText.Append("{");
        string comma = ",";
        for (int i = 0; i < rewardsList.Count; i++)
        {
            if (i == rewardsList.Count - 1)
            {
                comma = string.Empty;
            }
            innerText.Append("\"" + (i + 1) + "\":" + MiniJSON.Json.Serialize(rewardsList[i].asJson) + comma);
        }
        innerText.Append("}");
        return innerText.ToString();
    }
}
