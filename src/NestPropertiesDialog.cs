using manager;
using util;

/// <summary>
/// The nest selector: the nest's state and the time to its next breed; breed opens the quests dialog's breed tab.
/// </summary>
public class NestPropertiesDialog : Dialog
{
    public UILabel stateLabel;
    public UILabel nextBreedTimerLabel;

    public void Show(Nest nest)
    {
        base.Show();
        stateLabel.text = nest.nestState == Nest.FREE_NEST || nest.nestState == Nest.FULL_BASKET ? StringsConstants.NEXT_BREED_TEXT : StringsConstants.breedTitle;
        SetNextBreedTimerLabel((long)nest.itemData.remainingCoolDownTime);
    }

    public void SetNextBreedTimerLabel(long seconds)
    {
        nextBreedTimerLabel.text = seconds > 0 ? StringsConstants.NEXT_BREED_IN_TEXT + Util.convertTimeInSecondsToString(seconds) : StringsConstants.BREED_DONE;
    }

    // The breed button's onClick.
    public void OpenBreedTab()
    {
        Hide();
        DialogManager.GetInstance().ShowQuestsStoryDialog(false);
        GameScene.instance.questStoryDialog.CheckBreedTab();
        GameScene.instance.questStoryDialog.InitBreedTab();
    }
}
