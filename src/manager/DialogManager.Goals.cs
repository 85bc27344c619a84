/*
 * Opens GameScene's goal-complete dialog for the given goal.
 */
namespace manager
{
    public partial class DialogManager
    {
        public void ShowGoalCompleteDialog(data.GoalData goal)
        {
            GameScene.instance.goalCompleteDialog.Show(goal);
        }
    }
}
