/*
 * Parses a clan level's boost from its map, reading all three keys without a presence check.
 * BOOST_TYPE_SPIN_UPGRADE is one value ClubBoostType can hold.
 */
using System;
using System.Collections;

namespace data
{
    // A clan level's boost: its type, shown name and percent.
    public class ClubBoostData
    {
        public static readonly string BOOST_TYPE_SPIN_UPGRADE = "spin_upgrade";

        public string ClubBoostType;
        public string BoostName;
        public int ClubBoostValue;

        public ClubBoostData(IDictionary json)
        {
            ClubBoostType = json["ClubBoostType"].ToString();
            BoostName = json["BoostName"].ToString();
            ClubBoostValue = Convert.ToInt32(json["ClubBoostValue"]);
        }
    }
}
