/*
 * Start shows the black loading screen and asks the server for the player. The reply is queued
 * with RunOnMainThread and handled in Update. GetUserSuccess stores the player, runs the
 * user-loaded hooks and loads the current room through setCage. The room's reply clears the old
 * dogs and items, spawns the new ones and runs the cage-loaded hooks. cageVersion ties each dog
 * download to the room it was started for. The HUD setters animate a label from its last shown
 * value once the HUD has been filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using data;
using loader;
using manager;
using util;

public partial class GameScene : MonoBehaviour
{
    public static GameScene instance;
    public static int wallMouseOver = -1;

    public UILabel coinsLabel;
    public UILabel feathersLabel;
    public UILabel foodLabel;
    public UILabel boneLabel;
    public UILabel levelLabel;
    public UILabel expLabel;
    public UISlider expSlider;
    public UILabel birdCountLabel;
    public GameObject goalsBtn;

    public AudioSource dialogSoundSource;
    public LoadingDialog loadingDialog;
    public LoadingDialog loadingBlackDialog;
    public AlertDialog alertDialogScript;

    public GameObject anchor;
    public BoxCollider floor;
    public Transform dogsContainer;
    public Transform itemsContainer;

    public string cageSetUserCageId;

    // tutorial and oven (their other members: GameScene.Tutorial.cs)
    public GameObject tutorialBubble;
    public GameObject ovenButton;
    public GameObject ovenDoneView;

    /// <summary>
    /// Work queued by callbacks that may run off the main thread. A lock guards it, and it runs at
    /// the start of the next Update.
    /// </summary>
    private List<Action> mainThreadActions = new List<Action>();
    private List<Timer> updateables = new List<Timer>();
    /// <summary>
    /// Raised by each ClearCage. A dog download started for an earlier room finds a different
    /// number, and its dog is dropped.
    /// </summary>
    private int cageVersion;
    /// <summary>
    /// False until the first UpdateSceneUIView, so the first values are written straight into the
    /// labels.
    /// </summary>
    private bool hudInited;
    private int coins, feathers, food, bone, experience;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        DialogManager.GetInstance().ShowLoadingBlackScreen();
        HttpClientManager.getInstance().userId = PreferenceManager.getInstance().GetUserId();
        HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
        request.onSuccess += delegate (object jsonObject)
        {
            // Unity objects can only be touched from the main thread, so the reply is handled in
            // Update.
            RunOnMainThread(() => GetUserSuccess(jsonObject));
        };
        HttpClientManager.getInstance().GetUser(request);
        OnStartAds();
    }

    void Update()
    {
        Action[] actions;
        lock (mainThreadActions)
        {
            // The queue is copied and emptied under the lock and run outside it. An action that
            // queues another one has it run next frame.
            actions = mainThreadActions.ToArray();
            mainThreadActions.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
        // A copy, so a timer's handler can add or remove timers during the loop.
        foreach (Timer timer in updateables.ToArray())
        {
            timer.Update(Time.deltaTime);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Each hook is a partial method: where no part of GameScene implements it, calls to it do
    /// nothing. OnCageLoaded, which starts the tutorial, is in GameScene.Tutorial.cs.
    /// </summary>
    partial void OnCageLoaded();

    // ads (GameScene.Ads.cs): the ad list, the download queue's coroutine and the video-ad SDK start with the scene
    partial void OnStartAds();

    // quests (GameScene.Quests.cs): the quest state that comes with the player; the dog info reopened after a room switch
    partial void OnUserLoaded(IDictionary json);
    partial void OnCageLoadedQuests();
    // breeding (GameScene.Breed.cs): the nest's state from the server, its breeding and basket timers
    partial void OnCageLoadedBreed();
    partial void OnUserLoadedRewards();
    // friends (GameScene.Friends.cs): the neighbour requests that come with the player; leaving for a friend's room or home
    partial void OnUserLoadedFriends(IDictionary json);
    partial void OnSetCage(FriendData friend);
    // shop (GameScene.Shop.cs): the player's special offer, the store and the reward video
    partial void OnUserLoadedShop(IDictionary user);
    // goals (GameScene.Goals.cs): the current goals once the player is loaded; the goals dialog reopened after a room switch
    partial void OnUserLoadedGoals();
    partial void OnCageLoadedGoals();

    public void ShowOvenDoneView()
    {
        ovenDoneView.SetActive(true);
    }

    public void HideOvenDoneView()
    {
        ovenDoneView.SetActive(false);
    }

    public void RunOnMainThread(Action action)
    {
        lock (mainThreadActions)
        {
            mainThreadActions.Add(action);
        }
    }

    public void AddUpdateable(Timer timer)
    {
        if (!updateables.Contains(timer))
        {
            updateables.Add(timer);
        }
    }

    public void RemoveUpdateable(Timer timer)
    {
        updateables.Remove(timer);
    }

    private void GetUserSuccess(object jsonObject)
    {
        // The player's data is stored before the hooks run. The room at cages[curCage] is loaded
        // last.
        DataManager.GetInstanse().SetUserData((IDictionary)((IDictionary)jsonObject)["user"]);
        OnUserLoaded((IDictionary)jsonObject);
        OnUserLoadedRewards();
        OnUserLoadedFriends((IDictionary)jsonObject);
        OnUserLoadedShop((IDictionary)((IDictionary)jsonObject)["user"]);
        OnUserLoadedGoals();
        UserData userData = DataManager.GetInstanse().userData;
        setCage(null, userData.cages[userData.curCage].userCageId);
    }

    // A friend's room (friend != null; userCageId null: the room the friend is in) loads in friend view mode. The coins
    // waiting in the room that is left are paid first.
    public void setCage(FriendData friend, string userCageId)
    {
        CurrencyCollectorFactory.instance.Collect();
        // The view mode is set before OnSetCage and before the request, since getCageInfoSuccess
        // reads it to decide whether the loaded room replaces one of the player's own.
        Global.currentViewMode = friend == null ? Global.ViewMode.HOME : Global.ViewMode.viewModeFriend;
        OnSetCage(friend);
        DialogManager.GetInstance().ShowLoadingBlackScreen();
        HttpClientManager.getInstance().cageOwnerId = friend == null ? DataManager.GetInstanse().userData.id : friend.Id;
        HttpClientManager.getInstance().SetSyncUserCageId(userCageId);
        HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
        request.onSuccess += getCageInfoSuccess;
        HttpClientManager.getInstance().getCageInfo(request);
    }

    public void getCageInfoSuccess(object jsonObject)
    {
        RunOnMainThread(delegate
        {
            CageData cage = new CageData((IDictionary)((IDictionary)jsonObject)["cage"]);
            UserData userData = DataManager.GetInstanse().userData;
            // Clearing first raises cageVersion, so dog downloads still running for the room being
            // left are ignored.
            ClearCage();
            if (Global.currentViewMode == Global.ViewMode.HOME)
            {
                // Only the player's own room is stored back at its index; a friend's room becomes
                // cageData alone.
                userData.cages[cage.index] = cage;
            }
            userData.cageData = cage;
            foreach (BirdData bird in cage.birds)
            {
                // Dogs in the basket get no model here; the nest shows them (GameScene.Breed.cs).
                if (!bird.isBusket)
                {
                    LoadBird(bird, null);
                }
            }
            foreach (ItemData item in cage.items)
            {
                global::item.ItemFactory.getInstance().Create(item);
            }
            UpdateSceneUIView();
            DataManager.GetInstanse().cageInited = true;
            // The hooks run in this order: tutorial, quest dog info, nest, goals. The loading
            // screen is hidden only after all of them.
            OnCageLoaded();
            OnCageLoadedQuests();
            OnCageLoadedBreed();
            OnCageLoadedGoals();
            DialogManager.GetInstance().HideLoadingBlackScreen();
        });
    }

    private void ClearCage()
    {
        cageVersion++;
        foreach (GameObject bird in DataManager.GetInstanse().birdObjects)
        {
            Destroy(bird);
        }
        DataManager.GetInstanse().birdObjects.Clear();
        foreach (Transform item in itemsContainer)
        {
            Destroy(item.gameObject);
        }
    }

    // With callbackAfterLoad false the callback runs before the bird is added and loaded (Nest's basket claim removes the basket copy).
    public void AddBirdByDataWithResourceDownload(BirdData birdData, Action<BirdData> onComplete, bool callbackAfterLoad = true)
    {
        if (!callbackAfterLoad)
        {
            // The callback runs now and is cleared, so it does not run again when the model is
            // made.
            onComplete(birdData);
            onComplete = null;
        }
        // The data joins the current room at once, before its model exists. A download that
        // finishes after a room change makes no model.
        DataManager.GetInstanse().GetUserCurCage().birds.Add(birdData);
        LoadBird(birdData, onComplete);
    }

    private void LoadBird(BirdData birdData, Action<BirdData> onComplete)
    {
        // A cached bundle makes the dog in the same frame. Otherwise the download's callback
        // creates the dog only if the room is unchanged; if the room has changed, onComplete never
        // runs.
        if (AssetBundleManager.GetInstance().loadedObjectRefs.ContainsKey(Util.getBundleKey("dog", birdData.bundleName)))
        {
            AddBirdByData(birdData, onComplete);
            return;
        }
        int version = cageVersion;
        DataLoader.getInstance().DownloadBirdAssetBundle(birdData, delegate
        {
            if (version == cageVersion)
            {
                AddBirdByData(birdData, onComplete);
            }
        });
    }

    private void AddBirdByData(BirdData birdData, Action<BirdData> onComplete)
    {
        AssetBundleManager.GetInstance().createDog(birdData).SetActive(true);
        petStatsUpdater();
        if (onComplete != null)
        {
            onComplete(birdData);
        }
    }

    public GameObject getBirdById(string userBirdId)
    {
        // A linear search of the spawned objects. Objects without DogAI are skipped, and null
        // means the dog has no model in this room.
        foreach (GameObject bird in DataManager.GetInstanse().birdObjects)
        {
            DogAI dogAI = bird.GetComponent<DogAI>();
            if (dogAI != null && dogAI.dogData.userBirdId.Equals(userBirdId))
            {
                return bird;
            }
        }
        return null;
    }

    public BirdData RemoveBirdById(string userBirdId)
    {
        // Both the data and the model are removed. The returned data is null if the dog was not in
        // the current room's list.
        BirdData birdData = RemoveBirdFromListById(userBirdId);
        RemoveBirdObjectByBirdId(userBirdId);
        return birdData;
    }

    public BirdData RemoveBirdFromListById(string userBirdId)
    {
        IList<BirdData> birds = DataManager.GetInstanse().GetUserCurCage().birds;
        // Only the first match in the current room is removed, and the count label follows.
        for (int i = 0; i < birds.Count; i++)
        {
            if (birds[i].userBirdId.Equals(userBirdId))
            {
                BirdData birdData = birds[i];
                birds.RemoveAt(i);
                petStatsUpdater();
                return birdData;
            }
        }
        return null;
    }

    public void RemoveBirdObjectByBirdId(string userBirdId)
    {
        GameObject bird = getBirdById(userBirdId);
        if (bird != null)
        {
            DataManager.GetInstanse().birdObjects.Remove(bird);
            Destroy(bird);
        }
    }

    public void callSyncCage()
    {
        if (Global.currentViewMode != Global.ViewMode.HOME)
        {
            return;
        }
        HttpClientManager.getInstance().SyncCage(DataManager.GetInstanse().userData, DataManager.GetInstanse().GetUserCurCage(), new HttpClientManager.RequestObject());
    }

    public void UpdateSceneUIView()
    {
        UserData userData = DataManager.GetInstanse().userData;
        List<int> leveling = userData.configData.leveling;
        SetCoins(userData.coin);
        SetFeathers(userData.feather);
        SetFood(userData.food);
        SetBone(userData.bone);
        // leveling holds the experience threshold for each level. With leveling [0, 100, 250, 500]
        // and level 3, the bar runs from 250 to 500; at level 4 both ends are leveling[3] and the
        // bar shows full. The level must be at least 1.
        setExp(userData.experience, leveling[Mathf.Min(userData.level, leveling.Count - 1)], leveling[userData.level - 1], userData.level);
        petStatsUpdater();
        hudInited = true;
    }

    public void petStatsUpdater()
    {
        CageData cage = DataManager.GetInstanse().GetUserCurCage();
        // Shown as the dogs in the room over the capacity of the room's current level.
        birdCountLabel.text = cage.getBirdCount() + "/" + DataManager.GetInstanse().GetCageUpgradeData(cage.level, cage.cageId).petCount;
    }

    public void SetCoins(int value)
    {
        SetLabel(coinsLabel, ref coins, value);
    }

    public void SetFeathers(int value)
    {
        SetLabel(feathersLabel, ref feathers, value);
    }

    public void SetFood(int value)
    {
        SetLabel(foodLabel, ref food, value);
    }

    public void SetBone(int value)
    {
        SetLabel(boneLabel, ref bone, value);
    }

    public void setExp(int experience, int nextLevelExp, int prevLevelExp, int curLevel)
    {
        levelLabel.text = curLevel.ToString();
        SetLabel(expLabel, ref this.experience, experience);
        // Experience 300 between 250 and 500 gives 0.2. Values outside the range are clamped, and
        // equal ends give a full bar.
        expSlider.value = nextLevelExp > prevLevelExp ? Mathf.Clamp01((float)(experience - prevLevelExp) / (nextLevelExp - prevLevelExp)) : 1f;
    }

    private void SetLabel(UILabel label, ref int shown, int value)
    {
        // A running animation is removed first so that two never write the same label.
        TextUpdater running = label.GetComponent<TextUpdater>();
        if (running != null)
        {
            Destroy(running);
        }
        if (hudInited && shown != value)
        {
            // Once the HUD is filled, a change counts up or down from the last shown value;
            // otherwise the number is written at once.
            label.gameObject.AddComponent<TextUpdater>().Set(label, shown, value, 1, "0");
        }
        else
        {
            label.text = value.ToString();
        }
        // The shown value is updated in both cases, so the next animation starts from here.
        shown = value;
    }
}
