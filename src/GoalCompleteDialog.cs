using data;

// The goal-complete dialog shown over the goals dialog when a goal is claimed; its OK button closes it.
public class GoalCompleteDialog : Dialog
{
    public UILabel titleLabel;
    public UILabel noteLabel;

    public override void InitDialogMode()
    {
        dialogModes.Add(MODE_TYPE_FORCE_SHOW);
    }

    public void Show(GoalData goal)
    {
        titleLabel.text = StringsConstants.GOAL_COMPLETED;
        noteLabel.text = string.Format(StringsConstants.rewardNote, goal.Title);
        Show();
    }
}
