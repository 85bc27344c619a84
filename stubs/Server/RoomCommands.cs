// Stand-in for the game server's rooms commands: buying the next room slot, the default room
// (the one get_user opens), moving a dog, egg or item into another of the player's rooms.
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        void RegisterRooms()
        {
            commands["buy_cage"] = BuyCage;
            commands["set_default_cage"] = SetDefaultCage;
            commands["move_to_cage"] = MoveToCage;
        }

        JsonNode BuyCage(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            var cages = Cages(user);
            var slots = Config["cageLevelsList"].AsArray();
            int cageId = int.Parse(Need(p, "cage_id"));
            if (cageId != cages.Count + 1 || cageId > slots.Count) throw new ServerError("not the next room: " + cageId);
            var slot = slots[cageId - 1].AsObject();
            if (Get(user, "level") < Get(slot, "level")) throw new ServerError("the room unlocks at level " + Get(slot, "level"));
            if (Get(user, "coin") < Get(slot, "price")) throw new ServerError("not enough coins");
            Add(user, "coin", -Get(slot, "price"));
            var cage = new JsonObject
            {
                ["userCageId"] = NextId(), ["cageId"] = cageId, ["index"] = cages.Count, ["level"] = 1,
                ["name"] = "Room " + cageId, ["birds"] = new JsonArray(), ["items"] = new JsonArray(),
            };
            cages.Add(cage);
            return new JsonObject { ["cage"] = cage.DeepClone(), ["coin"] = Get(user, "coin") };
        }

        JsonNode SetDefaultCage(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            user["defaultCage"] = Cages(user).IndexOf(CageById(user, Need(p, "user_cage_id")));
            return new JsonObject { ["curCage"] = Get(user, "defaultCage") };
        }

        JsonNode MoveToCage(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            var cage = CageById(user, Need(p, "user_cage_id"));
            bool bird = p.ContainsKey("user_bird_id");
            string list = bird ? "birds" : "items", key = bird ? "userBirdId" : "userItemId";
            string id = Need(p, bird ? "user_bird_id" : "user_item_id");
            if (cage[list].AsArray().Any(x => x[key].ToString() == id)) throw new ServerError("already in that room: " + id);
            Place(user, cage, list, key, new JsonArray(new JsonObject { [key] = id }));
            return new JsonObject { ["cage"] = cage.DeepClone() };
        }
    }
}
