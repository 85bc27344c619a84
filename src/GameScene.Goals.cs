// GameScene's goals members: the goals dialog (HUD goals button), the goal-complete dialog, the goals' start and reopening.
public partial class GameScene
{
    public GoalsDialog goalsDialogScript;
    public GoalCompleteDialog goalCompleteDialog;

    partial void OnUserLoadedGoals()
    {
        manager.GoalManager.getInstance().GetCurrentGoals(true);
    }

    partial void OnCageLoadedGoals()
    {
        if (GoalsDialog.reopenFlag)
        {
            GoalsDialog.reopenFlag = false;
            goalsDialogScript.Show();
        }
    }
}
