using System;
using System.Collections;

namespace data
{
    // The player's clan (user "clanData"); level is the clan's level in configData.clanLevels.
    public class ClanData
    {
        public int level;

        public ClanData(IDictionary json)
        {
            level = Convert.ToInt32(json["level"]);
        }
    }
}
