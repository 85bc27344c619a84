using System;
using System.Collections;
using System.Collections.Generic;
using data;
using UnityEngine;

namespace manager
{
    // The goals (content: Resources/Data/goals.json; progress: DbAdapter). Once the tutorial is passed the current goals are
    // the first CURRENT_GOALS_MAX unclaimed goals that the player's level unlocks; the game's HandleGoal/SpendCoin calls count them on.
    public class GoalManager
    {
        public static readonly string CATEGORY_CAGE = "cages";
        public static readonly string CONTENT_PATH = "Data/goals";
        public static readonly int CURRENT_GOALS_MAX = 3;
        // Coins spent count toward the active spend-coins goals by their amount.
        public static readonly int GOAL_SPEND_COIN = 9;

        public static bool isInitialized = false;

        private static GoalManager instance;

        public List<GoalData> goals = new List<GoalData>();
        public List<GoalData> currentGoals = new List<GoalData>();

        private GoalManager()
        {
            foreach (object goal in (IList)MiniJSON.Json.Deserialize(Resources.Load<TextAsset>(CONTENT_PATH).text))
                goals.Add(new GoalData((IDictionary)goal));
            DbAdapter.GetInstance().ReadGoals(goals);
        }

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

        // Every caller passes update true.
        public IList<GoalData> GetCurrentGoals(bool update)
        {
            UpdateCurrentGoals();
            return currentGoals;
        }

        // Goals that join the list after the first update are marked new (until the goals dialog has shown them).
        public void UpdateCurrentGoals()
        {
            List<GoalData> previous = currentGoals;
            currentGoals = new List<GoalData>();
            if (PreferenceManager.getInstance().IsTutorialPassed())
            {
                foreach (GoalData goal in goals)
                {
                    if (currentGoals.Count == CURRENT_GOALS_MAX)
                        break;
                    if (goal.Status == GoalData.STATUS_CLAIMED || goal.Level > DataManager.GetInstanse().userData.level)
                        continue;
                    if (isInitialized && !previous.Contains(goal))
                        goal.newGoal = true;
                    currentGoals.Add(goal);
                }
            }
            isInitialized = true;
        }

        public void SpendCoin(int coins)
        {
            Progress(GOAL_SPEND_COIN, 0, coins);
        }

        // One step of every current goal of this type that needs id (value and extra name nothing a goal checks).
        public void HandleGoal(int goalType, int value = 0, int id = 0, string extra = "")
        {
            Progress(goalType, id, 1);
        }

        // A current active goal of this type whose Value is 0 or id goes on by step; at its Count it is completed. Stored.
        private void Progress(int goalType, int id, int step)
        {
            foreach (GoalData goal in currentGoals)
            {
                if (goal.Type != goalType || goal.Status != GoalData.STATUS_ACTIVE || (goal.Value != 0 && goal.Value != id))
                    continue;
                goal.CurCount = Math.Min(goal.CurCount + step, goal.Count);
                if (goal.CurCount >= goal.Count)
                {
                    goal.Status = GoalData.STATUS_COMPLETED;
                    AnalyticsManager.instance.LogGoalEvent(goal);
                    StartGoalIconAnimation();
                }
                DbAdapter.GetInstance().CreateOrUpdateGoal(goal);
            }
        }
    }
}
