using System.Collections.Generic;

namespace data
{
    // A gift between friends (minimal: what AnalyticsManager reads; the friends issue completes it).
    public class GiftData
    {
        public int Id;
        public List<RewardData> rewardList = new List<RewardData>();
    }
}
