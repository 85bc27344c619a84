using System.Collections.Generic;

namespace data
{
    // A goal (minimal: what AnalyticsManager and GoalManager's progress count read; the goals
    // issue completes it). Type is the HandleGoal code it counts, Value the id it needs (0: any).
    public class GoalData
    {
        public static readonly int STATUS_ACTIVE = 0;
        public static readonly int STATUS_COMPLETED = 1;
        public static readonly int STATUS_CLAIMED = 2;

        public int Id;
        public string Title;
        public int Type;
        public int Value;
        public int Count;
        public int CurCount;
        public int Status { get; set; }
        public List<RewardData> GoalReward = new List<RewardData>();
    }
}
