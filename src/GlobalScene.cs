/*
 * Resets the game's process-wide state so a restart begins fresh. It drops each listed manager's
 * shared instance, clears all event listeners, and sets the view mode back to home and the wall
 * hover index back to -1.
 */
using loader;
using manager;
using util;

public class GlobalScene
{
    public static void RestartGame()
    {
        HttpClientManager.ClearInstance();
        DataManager.ClearInstance();
        DialogManager.ClearInstance();
        PreferenceManager.ClearInstance();
        SoundManager.ClearInstance();
        AssetManager.ClearInstance();
        DataLoader.ClearInstance();
        AssetBundleManager.ClearInstance();
        UnlockedGoodsManager.ClearInstance();
        APIManager.ClearInstance();
        AdManager.ClearInstance();
        ShopDataManager.ClearInstance();
        InventoryManager.ClearInstance();
        ActionManager.ClearInstance();
        GoalManager.ClearInstance();
        DbAdapter.ClearInstance();
        ChestManager.ClearInstance();
        RewardManager.ClearInstance();
        AnalyticsManager.ClearInstance();
        QuestsBreedManager.ClearInstance();
        QuestsManager.ClearInstance();
        QuestButton.ClearInstance();
        TutorialManager.ClearInstance();
        FriendsManager.ClearInstance();
        SpecialOfferManager.ClearInstance();
        // Purchaser.ClearInstance nulls its instance, so the next GetInstance builds a new store
        // object whose InitializePurchasing must run again before anything can be bought.
        Purchaser.ClearInstance();
        AdvertManager.ClearInstance();
        EventManager.ClearAllEvents();
        Global.currentViewMode = Global.ViewMode.HOME;
        GameScene.wallMouseOver = -1;
    }
}
