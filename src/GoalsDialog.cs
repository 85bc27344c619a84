using System.Collections.Generic;
using UnityEngine;
using data;

// The goals dialog (the HUD's goals button): a GoalItem row per current goal, or the empty text when no goal is unlocked.
public class GoalsDialog : Dialog
{
    // Set by a row's room label before the room switch: the dialog opens again once that room is loaded (GameScene.Goals.cs).
    public static bool reopenFlag;

    public UIGrid grid;
    public GameObject goalItemPrefab;
    public UILabel emptyLabel;

    private IList<GoalData> shownGoals = new List<GoalData>();

    public override void InitDialogMode()
    {
        dialogModes.Add(MODE_TYPE_FORCE_SHOW);
    }

    public override void Show()
    {
        base.Show();
        if (IsOpen)
            UpdateGoalView(manager.GoalManager.getInstance().GetCurrentGoals(true));
    }

    public void UpdateGoalView(IList<GoalData> goals)
    {
        grid.transform.DestroyChildren();
        foreach (GoalData goal in goals)
            NGUITools.AddChild(grid.gameObject, goalItemPrefab).GetComponent<GoalItem>().InitGoalItem(goal);
        grid.Reposition();
        emptyLabel.text = StringsConstants.EMPTY_GOALS_TEXT;
        emptyLabel.gameObject.SetActive(goals.Count == 0);
        shownGoals = new List<GoalData>(goals);
    }

    // The shown goals are no longer new.
    public override void Hide()
    {
        foreach (GoalData goal in shownGoals)
            goal.newGoal = false;
        base.Hide();
    }
}
