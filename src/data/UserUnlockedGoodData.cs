/*
 * Records one unlocked good, either read from a parsed JSON map, where Id and GoodId must be
 * integer text, or built directly from the three values.
 */
using System;
using System.Collections;

namespace data
{
    public class UserUnlockedGoodData
    {
        public string Type;
        public int Id;
        public int GoodId;

        public UserUnlockedGoodData(IDictionary map)
        {
            Type = map["Type"].ToString();
            Id = Int32.Parse(map["Id"].ToString());
            GoodId = Int32.Parse(map["GoodId"].ToString());
        }

        public UserUnlockedGoodData(string type, int id, int goodId)
        {
            Type = type;
            Id = id;
            GoodId = goodId;
        }
    }
}
