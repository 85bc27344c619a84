/*
 * Holds one clan chat entry parsed from a server map. messageType holds one of the TYPE_ values,
 * which separate plain messages from promotions, demotions, kicks, bans and donations. All seven
 * keys are read without a presence check.
 */
using System.Collections;

namespace data
{
    // One clan chat message; timestamp is the server's unix time in seconds.
    public class ChatItemData
    {
        public static readonly string TYPE_MESSAGE = "message";
        public static readonly string TYPE_PROMOTE = "promote";
        public static readonly string TYPE_DEMOTE = "demote";
        public static readonly string TYPE_KICK = "kick";
        public static readonly string TYPE_BAN = "ban";
        public static readonly string TYPE_DONATE_MONEY = "donate";

        public string userId;
        public string userName;
        public string role;
        /// <summary>
        /// Kept as the received text, not converted to a number.
        /// </summary>
        public string timestamp;
        public string messageType;
        public string message;
        public string targetName;

        public ChatItemData(IDictionary json)
        {
            // Each value goes through ToString, so a key missing from the map makes this throw.
            userId = json["userId"].ToString();
            userName = json["userName"].ToString();
            role = json["role"].ToString();
            timestamp = json["timestamp"].ToString();
            messageType = json["messageType"].ToString();
            message = json["message"].ToString();
            targetName = json["targetName"].ToString();
        }
    }
}
