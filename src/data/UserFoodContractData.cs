/*
 * Reads the player's running food contract from a parsed JSON map. All five keys are required, and
 * each goes through Int32.Parse of its string form, so a fractional or non-numeric value throws
 * FormatException.
 */
using System;
using System.Collections;

namespace data
{
    public class UserFoodContractData
    {
        public int contractId;
        public int producedFood;
        public int orderCount;
        public int foodProduceRemainingTime;
        public int upgradeRemainingTime;

        public UserFoodContractData(IDictionary map)
        {
            contractId = Int32.Parse(map["contractId"].ToString());
            producedFood = Int32.Parse(map["producedFood"].ToString());
            orderCount = Int32.Parse(map["orderCount"].ToString());
            foodProduceRemainingTime = Int32.Parse(map["foodProduceRemainingTime"].ToString());
            upgradeRemainingTime = Int32.Parse(map["upgradeRemainingTime"].ToString());
        }
    }
}
