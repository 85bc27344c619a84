/*
 * Reads one food contract level from a parsed JSON map into typed fields. Every key is required,
 * and each number goes through Int32.Parse of its string form, so a fractional or non-numeric
 * value throws FormatException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    public class FoodContractData
    {
        public int id;
        public int level;
        public int unlockLevel;
        public int food;
        public int duration;
        public List<int> costs = new List<int>();
        public int upgradeCost;
        public string upgradeCurrency;
        public int upgradeTime;

        public FoodContractData(IDictionary map)
        {
            id = Int32.Parse(map["id"].ToString());
            level = Int32.Parse(map["level"].ToString());
            unlockLevel = Int32.Parse(map["unlockLevel"].ToString());
            food = Int32.Parse(map["food"].ToString());
            duration = Int32.Parse(map["duration"].ToString());
            // Each entry of "costs" is parsed the same way, and the list keeps the JSON order.
            foreach (object cost in (IList)map["costs"])
            {
                costs.Add(Int32.Parse(cost.ToString()));
            }
            upgradeCost = Int32.Parse(map["upgradeCost"].ToString());
            upgradeCurrency = map["upgradeCurrency"].ToString();
            upgradeTime = Int32.Parse(map["upgradeTime"].ToString());
        }
    }
}
