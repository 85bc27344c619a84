/*
 * Builds a gift from a parsed JSON map, turning each entry of "rewardList" into a RewardData.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    // A gift between friends.
    public class GiftData
    {
        public int Id;
        public List<RewardData> rewardList = new List<RewardData>();
        // Who sent it. JSON {"Id":1,"SenderName":"Anna","rewardList":[RewardData, ...]}
        public string SenderName;

        public GiftData(IDictionary json)
        {
            Id = Convert.ToInt32(json["Id"]);
            SenderName = json["SenderName"].ToString();
            // The list keeps the JSON order. An empty array leaves rewardList empty, while any
            // entry that is not a map fails the cast.
            foreach (object reward in (IList)json["rewardList"])
                rewardList.Add(new RewardData((IDictionary)reward));
        }
    }
}
