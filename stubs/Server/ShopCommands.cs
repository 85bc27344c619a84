// Stand-in for the game server's shop command: the player's special offer ends once bought.
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        void RegisterShop()
        {
            commands["set_offer_end_date"] = SetOfferEndDate;
        }

        JsonNode SetOfferEndDate(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            string id = Need(p, "user_offer_id");
            if ((string)user["offer"]?["UserOfferId"] != id) throw new ServerError("no running offer " + id);
            user.Remove("offer");
            return new JsonObject { ["success"] = true };
        }
    }
}
