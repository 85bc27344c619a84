// Stand-in for the game server's neighbour commands: neighbours, neighbour requests and the clan chat.
// A user's "friends" holds the neighbours' ids; the client's friendsDataList is the player's own entry followed by them.
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        void RegisterFriends()
        {
            commands["add_neighbor"] = p => AddNeighbor(UserOf(p), Need(p, "friend_id"));
            commands["accept_friend_request"] = p =>
            {
                TakeRequest(UserOf(p), Need(p, "friend_id"), "from");
                return AddNeighbor(UserOf(p), Need(p, "friend_id"));
            };
            commands["remove_friend_request"] = p =>
            {
                TakeRequest(UserOf(p), Need(p, "friend_id"), Need(p, "state"));
                return new JsonObject { ["success"] = true };
            };
            commands["get_chat"] = p => new JsonObject { ["chat"] = Data["chat"].DeepClone() };
            foreach (var message in Data["chat"].AsArray()) message["timestamp"] = Now - Get(message.AsObject(), "ago");
        }

        // get_user's friends part: the server's clock, the neighbours and the requests (the other player's name, level, avatar).
        JsonObject WithFriends(JsonObject user, JsonObject answer)
        {
            var u = answer["user"].AsObject();
            u["serverTime"] = Now;
            u["friendsDataList"] = new JsonArray(Friends(user).Select(id => (string)id).Prepend((string)user["id"]).Select(id => (JsonNode)FriendJson(id)).ToArray());
            answer["requests"] = new JsonArray(user["requests"].AsArray().Select(r => (JsonNode)new JsonObject
            {
                ["Id"] = (string)r["Id"], ["Name"] = UserById((string)r["Id"])["name"].DeepClone(), ["Level"] = UserById((string)r["Id"])["level"].DeepClone(),
                ["FromTo"] = (string)r["FromTo"], ["Avatar"] = (string)r["Id"]
            }).ToArray());
            return answer;
        }

        JsonNode AddNeighbor(JsonObject user, string id)
        {
            var other = UserById(id);
            if (other == user || Friends(user).Any(f => (string)f == id)) throw new ServerError("already neighbors: " + id);
            if (Friends(user).Count >= Get(Config, "friendsLimit")) throw new ServerError("neighbor limit reached");
            Friends(user).Add(id);
            Friends(other).Add((string)user["id"]);
            return new JsonObject { ["neighbor"] = FriendJson(id) };
        }

        void TakeRequest(JsonObject user, string id, string fromTo)
        {
            var requests = user["requests"].AsArray();
            requests.Remove(requests.FirstOrDefault(r => (string)r["Id"] == id && (string)r["FromTo"] == fromTo) ?? throw new ServerError("no request " + fromTo + " " + id));
        }

        static JsonArray Friends(JsonObject user) => (user["friends"] ??= new JsonArray()).AsArray();

        JsonObject FriendJson(string id) =>
            new JsonObject { ["Id"] = id, ["FirstName"] = UserById(id)["name"].DeepClone(), ["Level"] = UserById(id)["level"].DeepClone() };
    }
}
