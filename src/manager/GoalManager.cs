using System.Collections.Generic;
using data;

namespace manager
{
    // The player's current goals and their progress (minimal: the members the rewards, breeding,
    // quests and tutorial code call; the goals issue loads the goals and completes it).
    public class GoalManager
    {
        public static bool isInitialized = false;

        private static GoalManager instance;

        public List<GoalData> currentGoals = new List<GoalData>();

        private GoalManager() { }

        public static GoalManager getInstance()
        {
            if (instance == null)
                instance = new GoalManager();
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
            isInitialized = false;
        }

        public int GetCurrentGoalsCount()
        {
            return currentGoals.Count;
        }

        // The current goals' ids joined by commas, e.g. "3,7,12".
        public string GetCurrentGoalsAsString()
        {
            List<string> ids = new List<string>();
            foreach (GoalData goal in currentGoals)
                ids.Add(goal.Id.ToString());
            return string.Join(",", ids);
        }

        public void StartGoalIconAnimation()
        {
            if (GameScene.instance != null && GameScene.instance.goalsBtn != null)
                util.Util.PunchScaleGO(GameScene.instance.goalsBtn);
        }

        public IList<GoalData> GetCurrentGoals(bool update)
        {
            return currentGoals;
        }

        // rooms: coins spent count toward the active spend-coins goals by their amount.
        public static readonly int GOAL_SPEND_COIN = 9;

        public void SpendCoin(int coins)
        {
            foreach (GoalData goal in currentGoals)
            {
                if (goal.Type != GOAL_SPEND_COIN || goal.Status != GoalData.STATUS_ACTIVE)
                    continue;
                goal.CurCount += coins;
                if (goal.CurCount >= goal.Count)
                    goal.Status = GoalData.STATUS_COMPLETED;
            }
        }

        // Counts one step of every active goal of this type whose Value is 0 or equals id; a goal
        // that reaches its Count becomes completed.
        public void HandleGoal(int goalType, int value = 0, int id = 0, string extra = "")
        {
            foreach (GoalData goal in currentGoals)
            {
                if (goal.Type != goalType || goal.Status != GoalData.STATUS_ACTIVE || (goal.Value != 0 && goal.Value != id))
                    continue;
                goal.CurCount++;
                if (goal.CurCount >= goal.Count)
                    goal.Status = GoalData.STATUS_COMPLETED;
            }
        }
    }
}
