using System;
using System.Collections;

namespace data
{
    // The player's clan (user "clanData"); level is the clan's level in configData.clanLevels.
    public class ClanData
    {
        public string id;
        public string name;
        public int level;

        public ClanData(IDictionary json)
        {
            id = json["id"].ToString();
            name = json["name"].ToString();
            level = Convert.ToInt32(json["level"]);
        }
    }
}
