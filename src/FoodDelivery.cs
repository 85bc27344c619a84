/*
 * Update waits until the user data holds a food contract, then keeps that same object and its
 * config contract. It turns frame time into whole-second ticks for two countdowns: the production
 * queue and the upgrade. The order, claim and upgrade methods send their request and change the
 * local data at once, without waiting for a reply, so the HUD and the timers go on from the new
 * values.
 */
using System.Collections.Generic;
using UnityEngine;
using data;
using manager;
using util;

// The oven: the player's food contract (user data) against the contract levels of the config. An order queues one
// more batch of `food` that takes `duration` seconds; each finished batch adds to the produced food, which the
// player claims. The order price rises with the orders of the current run (costs[costIndex]). Upgrading claims the
// food, pays the next level's upgrade price and switches to it, which is ready when upgradeTime has run.
public class FoodDelivery : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; OnDestroy clears it only if no newer oven has replaced it.
    /// </summary>
    public static FoodDelivery instance;

    public FoodContractData currentContractData;
    public UserFoodContractData userFoodContractData;

    /// <summary>
    /// The fraction of a second left over between frames, so each tick is a whole second.
    /// </summary>
    private float foodTimer;
    private float upgradeTimer;

    /// <summary>
    /// Ordering needs no upgrade running and enough coins for the current order price, which
    /// GetUpdatePrice gives.
    /// </summary>
    public bool userCanOrder
    {
        get
        {
            return userFoodContractData.upgradeRemainingTime <= 0 && DataManager.GetInstanse().userData.coin >= GetUpdatePrice();
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        // Until the user data arrives nothing counts. The contract is looked up once, and an id
        // with no matching config contract leaves currentContractData null.
        if (userFoodContractData == null)
        {
            UserData userData = DataManager.GetInstanse().userData;
            if (userData != null && userData.userFoodContractData != null)
            {
                userFoodContractData = userData.userFoodContractData;
                currentContractData = GetContractById(userFoodContractData.contractId);
            }
            return;
        }
        if (userFoodContractData.foodProduceRemainingTime > 0)
        {
            foodTimer += Time.deltaTime;
            // A long frame gives several ticks: foodTimer 0 and deltaTime 2.5 give two ticks and
            // keep 0.5. The loop stops as soon as the queue is empty.
            while (foodTimer >= 1f && userFoodContractData.foodProduceRemainingTime > 0)
            {
                foodTimer -= 1f;
                ProduceSecond();
            }
        }
        if (userFoodContractData.upgradeRemainingTime > 0)
        {
            upgradeTimer += Time.deltaTime;
            while (upgradeTimer >= 1f && userFoodContractData.upgradeRemainingTime > 0)
            {
                upgradeTimer -= 1f;
                userFoodContractData.upgradeRemainingTime--;
            }
        }
    }

    private void ProduceSecond()
    {
        userFoodContractData.foodProduceRemainingTime--;
        // Batches end at whole multiples of the duration, counted from the end of the queue.
        if (userFoodContractData.foodProduceRemainingTime % currentContractData.duration == 0)
        {
            // With duration 60 and two orders, 120 counts down, and food is added at 60 and again
            // at 0.
            userFoodContractData.producedFood += currentContractData.food;
        }
        if (userFoodContractData.foodProduceRemainingTime == 0)
        {
            // The empty queue ends the run: the next order is priced at costs[0] again, and the
            // leftover fraction of a second is dropped.
            userFoodContractData.orderCount = 0;
            foodTimer = 0;
            if (GameScene.instance != null)
            {
                GameScene.instance.ShowOvenDoneView();
            }
        }
    }

    private FoodContractData GetContractById(int id)
    {
        foreach (FoodContractData contract in DataManager.GetInstanse().userData.configData.foodContracts)
        {
            if (contract.id == id)
            {
                return contract;
            }
        }
        return null;
    }

    public FoodContractData GetCurrentContract()
    {
        return currentContractData;
    }

    // The contract one level up, or the current one at the top level.
    public FoodContractData GetNextContractData()
    {
        // At the top level the current contract comes back, so callers tell the top by comparing
        // references.
        foreach (FoodContractData contract in DataManager.GetInstanse().userData.configData.foodContracts)
        {
            if (contract.level == currentContractData.level + 1)
            {
                return contract;
            }
        }
        return currentContractData;
    }

    public int GetCostIndex()
    {
        // Orders past the last price stay on it: costs [10, 20, 40] with orderCount 5 give index
        // 2, a price of 40.
        return Mathf.Min(userFoodContractData.orderCount, currentContractData.costs.Count - 1);
    }

    public int GetUpdatePrice()
    {
        return currentContractData.costs[GetCostIndex()];
    }

    public int GetUpGradePrice()
    {
        return GetNextContractData().upgradeCost;
    }

    public int GetFoodProduceRemainingTime()
    {
        return userFoodContractData.foodProduceRemainingTime;
    }

    public int GetUpgradeRemainingTime()
    {
        return userFoodContractData.upgradeRemainingTime;
    }

    public string GetproducedFood()
    {
        return userFoodContractData.producedFood.ToString();
    }

    public void AgreeToNewContract()
    {
        UserData userData = DataManager.GetInstanse().userData;
        HttpClientManager.getInstance().FoodContractAction(HttpClientManager.ORDER_FOOD, userFoodContractData, new HttpClientManager.RequestObject());
        // The price is read before orderCount rises, so the first order of a run pays costs[0] and
        // the next one costs[1].
        userData.coin -= GetUpdatePrice();
        userFoodContractData.orderCount++;
        // Each order adds one batch to the queue: 30 s left with duration 60 makes 90, and batches
        // end at 60 and at 0.
        userFoodContractData.foodProduceRemainingTime += currentContractData.duration;
        GameScene.instance.SetCoins(userData.coin);
    }

    public void ClaimFood()
    {
        UserData userData = DataManager.GetInstanse().userData;
        HttpClientManager.getInstance().FoodContractAction(HttpClientManager.CLAIM_FOOD, userFoodContractData, new HttpClientManager.RequestObject());
        // Only finished batches are paid; batches still cooking stay in the queue.
        userData.food += userFoodContractData.producedFood;
        userFoodContractData.producedFood = 0;
        GameScene.instance.SetFood(userData.food);
        GameScene.instance.HideOvenDoneView();
    }

    // Upgrade: the food made so far, the batches still cooking included, goes to the player first.
    public void ClaimFoodForUpgrade()
    {
        UserData userData = DataManager.GetInstanse().userData;
        FoodContractData nextContract = GetNextContractData();
        // At the top level, or while an upgrade runs, nothing happens and no toast is shown.
        if (nextContract == currentContractData || userFoodContractData.upgradeRemainingTime > 0)
        {
            return;
        }
        if (nextContract.unlockLevel > userData.level)
        {
            Util.ShowToastMassage(string.Format(StringsConstants.UNLOCKS_AT_LEVEL, nextContract.unlockLevel), Color.white, UtilConstants.TOAST_TIME);
            return;
        }
        if (userData.coin < nextContract.upgradeCost)
        {
            Util.ShowToastMassage(StringsConstants.OUT_OF_COINS, Color.white, UtilConstants.TOAST_TIME);
            return;
        }
        HttpClientManager.getInstance().FoodContractAction(HttpClientManager.UPGRADE_OVEN, userFoodContractData, new HttpClientManager.RequestObject());
        // Rounded-up division counts the batches not yet finished: 90 s left with duration 60
        // gives (90 + 59) / 60 = 2, and an empty queue gives 0.
        int cookingBatches = (userFoodContractData.foodProduceRemainingTime + currentContractData.duration - 1) / currentContractData.duration;
        userData.food += userFoodContractData.producedFood + cookingBatches * currentContractData.food;
        userData.coin -= nextContract.upgradeCost;
        userFoodContractData.producedFood = 0;
        // The queue and the run's order count start over on the new contract. The upgrade
        // countdown set below blocks ordering through userCanOrder.
        userFoodContractData.foodProduceRemainingTime = 0;
        userFoodContractData.orderCount = 0;
        userFoodContractData.contractId = nextContract.id;
        userFoodContractData.upgradeRemainingTime = nextContract.upgradeTime;
        currentContractData = nextContract;
        // Leftover fractions are dropped so neither countdown ticks early on the new contract.
        foodTimer = 0;
        upgradeTimer = 0;
        GameScene.instance.SetCoins(userData.coin);
        GameScene.instance.SetFood(userData.food);
        GameScene.instance.HideOvenDoneView();
    }
}
