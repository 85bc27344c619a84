using System;
using System.Collections;

namespace data
{
    // A neighbour request: FromTo "from" = sent to the player, "to" = sent by the player. Id is the other player's id.
    public class FriendRequestData
    {
        public static readonly string REQUEST_STATE_FROM = "from";
        public static readonly string REQUEST_STATE_TO = "to";

        public string Id;
        public string Name;
        public int Level;
        public string FromTo;
        public string Avatar;

        public FriendRequestData(IDictionary json)
        {
            Id = json["Id"].ToString();
            Name = json["Name"].ToString();
            Level = Convert.ToInt32(json["Level"]);
            FromTo = json["FromTo"].ToString();
            Avatar = json["Avatar"].ToString();
        }
    }
}
