/*
 * Reads one cooldown rule from a JSON map; usageCount goes through Convert.ToInt32, so a
 * fractional count rounds to the nearest even integer, 2.5 giving 2.
 */
using System;
using System.Collections;

namespace data
{
    // The cooldown (seconds) of an item after its usageCount-th use.
    public class ItemCoolDownDurationData
    {
        public string itemId;
        public int usageCount;
        public float coolDownDurationTime;

        public ItemCoolDownDurationData() { }

        public ItemCoolDownDurationData(IDictionary map)
        {
            itemId = map["itemId"].ToString();
            usageCount = Convert.ToInt32(map["usageCount"]);
            coolDownDurationTime = Convert.ToSingle(map["coolDownDurationTime"]);
        }
    }
}
