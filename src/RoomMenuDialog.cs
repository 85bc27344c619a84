using data;

// The room menu: the current room's upgrade list, with the next level's price; no upgrade past the room's last level.
public class RoomMenuDialog : Dialog
{
    public UIButton upgradeBtn;
    public UILabel upgradePrice;

    public void Awake()
    {
        EventDelegate.Add(upgradeBtn.onClick, UpgradeBtnClick);
    }

    public override void Show()
    {
        base.Show();
        GameScene.instance.InitUpgradeValueByLevel(DataManager.GetInstanse().GetUserCurCage().level + 1);
        InitUpgradeButtonState();
    }

    public void InitUpgradeButtonState()
    {
        CageData cage = DataManager.GetInstanse().GetUserCurCage();
        upgradeBtn.isEnabled = DataManager.GetInstanse().GetCageUpgradeData(cage.level + 1, cage.cageId) != null;
    }

    public void UpgradeBtnClick()
    {
        CageData cage = DataManager.GetInstanse().GetUserCurCage();
        GameScene.instance.roomUpgradeDialog.Init(DataManager.GetInstanse().userData.configData.cageLevelsList[cage.cageId - 1]);
        GameScene.instance.roomUpgradeDialog.Show();
    }
}
