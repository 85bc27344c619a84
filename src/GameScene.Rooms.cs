using data;

// GameScene's rooms members: the rooms dialog (the HUD's rooms button, or moving a dog or an item), the room menu and upgrade list, the producer's countdown.
public partial class GameScene
{
    public CagesDialog cagesDialog;
    public RoomMenuDialog roomMenuDialogScript;
    public CageUpgradeDialog roomUpgradeDialog;
    public ProducerItemDialog producerItemDialog;

    public void InitCageCells()
    {
        UserData userData = DataManager.GetInstanse().userData;
        cagesDialog.isCageDialog = true;
        cagesDialog.InitView(userData.cages, true, userData.level, DataManager.GetInstanse().GetUserCurCage().index, userData.configData.cageLevelsList.Count);
        cagesDialog.Show();
    }

    // The rooms dialog picks where a dog (the dog card's move button) or a room item (a tap on it) goes.
    public void ShowSwitchCageView(BirdData dog, ItemData item)
    {
        UserData userData = DataManager.GetInstanse().userData;
        CageCell.switchItemData = item;
        cagesDialog.isCageDialog = false;
        cagesDialog.InitSwitchCageView(userData.cages, DataManager.GetInstanse().GetUserCurCage().index, dog, userData.configData.cageLevelsList.Count, dog != null, false, false);
        cagesDialog.Show();
    }

    // The room menu shows the price of that level of the current room (nothing past its last level).
    public void InitUpgradeValueByLevel(int level)
    {
        CageData cage = DataManager.GetInstanse().GetUserCurCage();
        CageUpgrade upgrade = DataManager.GetInstanse().GetCageUpgradeData(level, cage.cageId);
        roomMenuDialogScript.upgradePrice.text = upgrade != null ? upgrade.levelUpgradeCoin.ToString() : string.Empty;
    }
}
