using System;
using System.Collections;

namespace data
{
    // A clan level (configData "clanLevels"): MaxExp is the experience that ends it, boost what a clan of that level gets.
    public class ClanLevelData
    {
        public int Level;
        public int MaxExp;
        public ClubBoostData boost;

        public ClanLevelData(IDictionary json)
        {
            Level = Convert.ToInt32(json["Level"]);
            MaxExp = Convert.ToInt32(json["MaxExp"]);
            boost = new ClubBoostData((IDictionary)json["boost"]);
        }
    }
}
