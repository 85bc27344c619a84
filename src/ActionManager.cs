using System;
using System.Collections.Generic;
using data;

// Applies the player's balance changes (coins, feathers, food, bones, experience, cards) to
// DataManager's user data, refreshes the HUD and, unless told not to, sends the room and the
// balances to the server.
public class ActionManager
{
    public enum Actions
    {
        ACTION_ADD_COIN,
        ACTION_ADD_FEATHER,
        ACTION_ADD_FOOD,
        ACTION_ADD_BONE,
        ACTION_ADD_EXP,
        ACTION_ADD_CARD,
        ACTION_BREED_CLAIM,
        ACTION_BUY_OFFER,
        ACTION_SKIP_GOAL
    }

    private static ActionManager instance;

    private ActionManager() { }

    public static ActionManager getInstanse()
    {
        if (instance == null)
            instance = new ActionManager();
        return instance;
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    // ADD_* and BREED_CLAIM add the value (negative spends); BUY_OFFER and SKIP_GOAL take a price
    // in feathers and spend it. ADD_CARD takes a CardData and adds its count to the collection.
    public void DoAction(Actions action, object value, bool sync = true)
    {
        UserData userData = DataManager.GetInstanse().userData;
        switch (action)
        {
            case Actions.ACTION_ADD_COIN:
                userData.coin += Convert.ToInt32(value);
                break;
            case Actions.ACTION_ADD_FEATHER:
            case Actions.ACTION_BREED_CLAIM:
                userData.feather += Convert.ToInt32(value);
                break;
            case Actions.ACTION_BUY_OFFER:
            case Actions.ACTION_SKIP_GOAL:
                userData.feather -= Convert.ToInt32(value);
                break;
            case Actions.ACTION_ADD_FOOD:
                userData.food += Convert.ToInt32(value);
                break;
            case Actions.ACTION_ADD_BONE:
                userData.bone += Convert.ToInt32(value);
                break;
            case Actions.ACTION_ADD_EXP:
                AddExperience(userData, Convert.ToInt32(value));
                break;
            case Actions.ACTION_ADD_CARD:
                AddCard(userData, (CardData)value);
                break;
        }

        if (GameScene.instance != null)
        {
            GameScene.instance.UpdateSceneUIView();
            if (sync)
                GameScene.instance.callSyncCage();
        }
    }

    // leveling[L] is the experience that ends level L; each threshold passed raises the level by
    // one and logs a level-up event.
    private void AddExperience(UserData userData, int exp)
    {
        userData.experience += exp;
        List<int> leveling = userData.configData.leveling;
        while (userData.level < leveling.Count && userData.experience >= leveling[userData.level])
        {
            userData.level++;
            AnalyticsManager.instance.LogUserLevelUp();
        }
    }

    private void AddCard(UserData userData, CardData cardData)
    {
        CardData owned = userData.cards.Find(c => c.id == cardData.id);
        if (owned == null)
            userData.cards.Add(cardData.Clone());
        else
            owned.count += cardData.count;
    }
}
