/*
 * Reads a quest from a parsed JSON map together with the player's progress on it.
 * QuestInputReqData holds each input requirement, QuestBirdData holds each dog attached to the
 * quest, and rewards come from RewardData.ListFromJson. The progress keys are optional.
 * isQuestCompleted is worked out from them at the end of the constructor, so it reflects only what
 * the map held at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    public class QuestData
    {
        public class QuestBirdData
        {
            public int userBirdId;
            public int birdId;
            public string name;
            public int rarityID;
            public int tokenId;
            public int requirementKey;

            public QuestBirdData(int userBirdId, int birdId, string name, int rarityID, int tokenId, int requirementKey)
            {
                this.userBirdId = userBirdId;
                this.birdId = birdId;
                this.name = name;
                this.rarityID = rarityID;
                this.tokenId = tokenId;
                this.requirementKey = requirementKey;
            }

            public QuestBirdData(IDictionary map) : this(Convert.ToInt32(map["userBirdId"]), Convert.ToInt32(map["birdId"]), Convert.ToString(map["name"]),
                Convert.ToInt32(map["rarityID"]), Convert.ToInt32(map["tokenId"]), Convert.ToInt32(map["requirementKey"]))
            {
            }

            /// <summary>
            /// Builds a new dictionary on each read, with the same keys the map constructor reads,
            /// so new QuestBirdData(x.asJson) gives back an object with equal fields.
            /// </summary>
            public Dictionary<string, object> asJson
            {
                get
                {
                    Dictionary<string, object> json = new Dictionary<string, object>();
                    json.Add("userBirdId", userBirdId);
                    json.Add("birdId", birdId);
                    json.Add("name", name);
                    json.Add("rarityID", rarityID);
                    json.Add("tokenId", tokenId);
                    json.Add("requirementKey", requirementKey);
                    return json;
                }
            }
        }

        public class QuestInputReqData
        {
            public int geneId;
            public int level;
            public int rarityId;

            public QuestInputReqData(IDictionary map)
            {
                geneId = Convert.ToInt32(map["geneId"]);
                level = Convert.ToInt32(map["level"]);
                rarityId = Convert.ToInt32(map["rarityId"]);
            }
        }

        public int Id;
        public int chapterId;
        public string Title;
        public string Description;
        public long Duration;
        public int questPrice;
        public int QuestInfoID;
        public List<QuestInputReqData> questInputRequirments;
        public List<RewardData> successRewards = new List<RewardData>();
        public List<QuestBirdData> questDog = new List<QuestBirdData>();
        public int successProcent;
        /// <summary>
        /// Read with Convert.ToInt64. A value of 0 together with isQuestStarted is what marks the
        /// quest completed.
        /// </summary>
        public long TimeRemaining;
        public bool isQuestStarted;
        public bool isQuestCompleted;

        public QuestData() { }

        public QuestData(IDictionary map)
        {
            Id = Convert.ToInt32(map["Id"]);
            chapterId = Convert.ToInt32(map["chapterId"]);
            Title = Convert.ToString(map["Title"]);
            Description = Convert.ToString(map["Description"]);
            Duration = Convert.ToInt64(map["Duration"]);
            questPrice = Convert.ToInt32(map["questPrice"]);
            QuestInfoID = Convert.ToInt32(map["QuestInfoID"]);
            // questInputRequirments is required: a null value fails the foreach, while an empty
            // array leaves the list empty.
            questInputRequirments = new List<QuestInputReqData>();
            foreach (object req in (IList)map["questInputRequirments"])
            {
                questInputRequirments.Add(new QuestInputReqData((IDictionary)req));
            }
            // Replaces the list created by the field initializer with whatever ListFromJson
            // returns.
            successRewards = RewardData.ListFromJson(map["successRewards"]);
            // questDog, successProcent, TimeRemaining and isQuestStarted may be absent; each then
            // keeps its default (empty list, 0, 0, false).
            if (map.Contains("questDog"))
            {
                foreach (object dog in (IList)map["questDog"])
                {
                    questDog.Add(new QuestBirdData((IDictionary)dog));
                }
            }
            if (map.Contains("successProcent"))
                successProcent = Convert.ToInt32(map["successProcent"]);
            if (map.Contains("TimeRemaining"))
                TimeRemaining = Convert.ToInt64(map["TimeRemaining"]);
            if (map.Contains("isQuestStarted"))
                isQuestStarted = Convert.ToBoolean(map["isQuestStarted"]);
            // Must run after the optional reads above. Example: isQuestStarted true with
            // TimeRemaining 0, or with no TimeRemaining key at all, gives true; a started quest
            // with 120 left, or one not started, gives false.
            isQuestCompleted = isQuestStarted && TimeRemaining == 0;
        }
    }
}
