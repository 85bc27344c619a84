using data;

// GameScene's rooms members: the rooms dialog (the HUD's rooms button), the room menu and upgrade list, the producer's countdown.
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

    // The room menu shows the price of that level of the current room (nothing past its last level).
    public void InitUpgradeValueByLevel(int level)
    {
        CageData cage = DataManager.GetInstanse().GetUserCurCage();
        CageUpgrade upgrade = DataManager.GetInstanse().GetCageUpgradeData(level, cage.cageId);
        roomMenuDialogScript.upgradePrice.text = upgrade != null ? upgrade.levelUpgradeCoin.ToString() : string.Empty;
    }
}
