using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    // A goal of the content (Resources/Data/goals.json) with the player's progress. Type is the HandleGoal code it counts,
    // Value the id it needs (0: any), Level the player level that unlocks it, Cage the room it names (1-based, 0: none),
    // GoalPath where its go-to button leads (a shop category, a quest tab, scene_dog or GoalManager.CATEGORY_CAGE).
    public class GoalData
    {
        public static readonly int STATUS_ACTIVE = 0;
        public static readonly int STATUS_COMPLETED = 1;
        public static readonly int STATUS_CLAIMED = 2;

        public int Id;
        public string Title;
        public string Description;
        public string Hint;
        public int Type;
        public int Value;
        public int Count;
        public int CurCount;
        public int Level;
        public int Cage;
        public string GoalPath = string.Empty;
        public bool IsShow;
        public string ImgUrl = string.Empty;
        public bool newGoal;
        public int Status { get; set; }
        public List<RewardData> GoalReward = new List<RewardData>();

        public GoalData() { }

        public GoalData(IDictionary json)
        {
            Id = Convert.ToInt32(json["Id"]);
            Title = json["Title"].ToString();
            Description = json["Description"].ToString();
            Hint = json.Contains("Hint") ? json["Hint"].ToString() : string.Empty;
            Type = Convert.ToInt32(json["Type"]);
            Value = json.Contains("Value") ? Convert.ToInt32(json["Value"]) : 0;
            Count = Convert.ToInt32(json["Count"]);
            Level = Convert.ToInt32(json["Level"]);
            Cage = json.Contains("Cage") ? Convert.ToInt32(json["Cage"]) : 0;
            GoalPath = json["GoalPath"].ToString();
            IsShow = Convert.ToBoolean(json["IsShow"]);
            ImgUrl = json["ImgUrl"].ToString();
            foreach (object reward in (IList)json["GoalReward"])
                GoalReward.Add(new RewardData((IDictionary)reward));
        }
    }
}
