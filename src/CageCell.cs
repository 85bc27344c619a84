using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using data;
using manager;
using util;

// One room slot of CagesDialog: an owned room (name, dog count, its coins to collect), a room locked by level or one to buy.
// LockedLevel shows the room's name, or the level that unlocks it.
public class CageCell : MonoBehaviour
{
    // The item that SwitchItemCage moves.
    public static ItemData switchItemData;

    public int index;
    public int level;
    public int price;
    public bool canUpdate;
    public CageData cageData;
    public CageLevelData cagesConfig;

    public UILabel LockedLevel;
    public UILabel BirdCount;
    public UIButton cageBtn;
    public UISprite curRuumBg;
    public UILabel cageBuyPrice;
    public UIButton setDefaultBtn;
    public UISprite defaultBtnBg;
    public UISprite cageCellBg;
    public BoxCollider boxCollider;
    public GameObject addRoomContainer;
    public GameObject roomNameBg;
    public GameObject goContainer;
    public GameObject moveContainer;
    public GameObject texturesContainer;
    public UIButton collectBtn;
    public UILabel collectLabel;

    void Awake()
    {
        EventDelegate.Add(collectBtn.onClick, CollectOnClick);
    }

    void Update()
    {
        if (canUpdate)
        {
            initCageCell();
        }
    }

    // The collect button shows while the room's coins wait (rooms view only).
    public void initCageCell()
    {
        int coins;
        if (canUpdate && CurrencyCollectorFactory.instance.budgetPerCage.TryGetValue(index, out coins))
        {
            ShowRoomCollectButton(coins);
        }
        else
        {
            collectBtn.gameObject.SetActive(false);
        }
    }

    public void setBirdCount(int count) { BirdCount.text = count.ToString(); }
    public void setCageName(string name) { LockedLevel.text = name; }
    public void setLockedLevel(int level) { LockedLevel.text = string.Format(StringsConstants.UNLOCKS_AT_LEVEL, level); }

    public void ShowRoomCollectButton(int coins)
    {
        collectBtn.gameObject.SetActive(true);
        collectLabel.text = coins.ToString();
    }

    // An owned room shows its picture in place of the add-room plus.
    public void InitTextures(bool isFriendMode)
    {
        texturesContainer.SetActive(true);
        addRoomContainer.SetActive(false);
    }

    public void HideTexturesContainer() { texturesContainer.SetActive(false); }
    public void ShowAddRoomContainer() { addRoomContainer.SetActive(true); }
    public void HideAddRoomContainer() { addRoomContainer.SetActive(false); }
    public void ShowRoomNameBg() { roomNameBg.SetActive(true); }
    public void HideRoomNameBg() { roomNameBg.SetActive(false); }
    public void ShowGoContainer() { goContainer.SetActive(true); moveContainer.SetActive(false); }
    public void ShowMoveContainer() { goContainer.SetActive(false); moveContainer.SetActive(true); }
    public void HideGoContainer() { goContainer.SetActive(false); moveContainer.SetActive(false); }

    public void CollectOnClick()
    {
        CurrencyCollectorFactory.instance.Collect();
    }

    // The room before it is left is sent to the server (dog places, balances, room level), then the other one loads.
    public void SwitchCageOnClick()
    {
        GameScene.instance.cagesDialog.Hide();
        GameScene.instance.callSyncCage();
        GameScene.instance.setCage(null, cageData.userCageId);
    }

    // A room slot not owned: below its level a toast, else the player confirms buying it.
    public void ShowDialog()
    {
        if (DataManager.GetInstanse().userData.level < cagesConfig.level)
        {
            Util.ShowToastMassage(string.Format(StringsConstants.cantBuy, cagesConfig.level), Color.white, UtilConstants.TOAST_TIME);
            return;
        }
        DialogManager.GetInstance().ShowAlertDialog(StringsConstants.ADD_ROOM, string.Format(StringsConstants.newCageMessage, price, "coins"),
            StringsConstants.ok, StringsConstants.cancel, false, BuyCage, DialogManager.GetInstance().HideAlertDialog, null, false);
    }

    private void BuyCage()
    {
        DialogManager.GetInstance().HideAlertDialog();
        if (DataManager.GetInstanse().userData.coin < price)
        {
            Util.ShowToastMassage(StringsConstants.OUT_OF_COINS, Color.white, UtilConstants.TOAST_TIME);
            return;
        }
        GameScene.instance.callSyncCage();
        HttpClientManager.getInstance().BuyCage(index + 1, Request(json =>
        {
            UserData userData = DataManager.GetInstanse().userData;
            userData.cages.Add(new CageData((IDictionary)json["cage"]));
            userData.coin = Convert.ToInt32(json["coin"]);
            GameScene.instance.UpdateSceneUIView();
            GameScene.instance.InitCageCells();
        }));
    }

    // The room opened at start; the badge moves to it.
    public void SetDefaultCage()
    {
        HttpClientManager.getInstance().SetDefaultCage(cageData.userCageId, Request(json =>
        {
            UserData userData = DataManager.GetInstanse().userData;
            userData.curCage = index;
            GameScene.instance.cagesDialog.InitEditView(userData.cages, userData.level, index, userData.configData.cageLevelsList.Count, false);
        }));
    }

    // A dog needs a free place in the room; an egg takes none.
    public void SwitchBirdCage()
    {
        int capacity = DataManager.GetInstanse().GetCageUpgradeData(cageData.level, cageData.cageId).petCount;
        if (cageData.getCageBigBirdsCount(index) >= capacity)
        {
            Util.ShowToastMassage(string.Format(StringsConstants.CAGE_LIMITATION, capacity), Color.white, UtilConstants.TOAST_TIME);
            return;
        }
        SwitchEggCage();
    }

    public void SwitchEggCage()
    {
        string id = CagesDialog.dogData.userBirdId;
        MoveToCage("&user_bird_id=" + id, cage => cage.birds.Remove(cage.birds.FirstOrDefault(b => b.userBirdId == id)));
    }

    public void SwitchItemCage()
    {
        string id = switchItemData.userItemId;
        MoveToCage("&user_item_id=" + id, cage => cage.items.Remove(cage.items.FirstOrDefault(i => i.userItemId == id)));
    }

    // The server moves it into this room; this room's data comes back with it. The current room's data lets it go (so
    // the room sync of the coins paid on the reload doesn't list it there) and the current room loads again without it.
    private void MoveToCage(string what, Action<CageData> leave)
    {
        GameScene.instance.cagesDialog.Hide();
        GameScene.instance.callSyncCage();
        HttpClientManager.getInstance().MoveToCage(cageData.userCageId, what, Request(json =>
        {
            leave(DataManager.GetInstanse().GetUserCurCage());
            DataManager.GetInstanse().userData.cages[index] = new CageData((IDictionary)json["cage"]);
            GameScene.instance.setCage(null, DataManager.GetInstanse().GetUserCurCage().userCageId);
        }));
    }

    private static HttpClientManager.RequestObject Request(Action<IDictionary> onSuccess)
    {
        HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
        request.onSuccess += json => GameScene.instance.RunOnMainThread(() => onSuccess((IDictionary)json));
        return request;
    }
}
