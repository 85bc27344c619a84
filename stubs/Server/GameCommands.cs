// Stand-in for the game server's commands (api.php?t=COMMAND): each reads its parameters,
// changes the state and answers with the fields the client reads. Other areas add theirs as `commands["t"] = Method;`.
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        void RegisterGame()
        {
            commands["get_user"] = GetUser;
            commands["get_cage_info"] = GetCageInfo;
            commands["sync_cage"] = SyncCage;
            commands["get_news"] = p => new JsonObject { ["news"] = Data["news"].DeepClone() };
        }

        JsonNode GetUser(Dictionary<string, string> p)
        {
            AgeFoodContract(UserOf(p));
            var u = UserOf(p).DeepClone().AsObject();
            u["configData"] = Config.DeepClone();
            u["curCage"] = Get(UserOf(p), "defaultCage");
            return WithFriends(UserOf(p), new JsonObject { ["user"] = u, ["quests"] = QuestsOf(UserOf(p)) });
        }

        JsonNode GetCageInfo(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            var owner = UserById(Str(p, "owner_id") ?? (string)user["id"]);
            // a friend's room without a room id: the one the friend is in
            var cage = owner != user && string.IsNullOrEmpty(Str(p, "user_cage_id")) ? Cages(owner)[Get(owner, "curCage")].AsObject() : CageById(owner, Need(p, "user_cage_id"));
            if (owner == user) user["curCage"] = Cages(user).IndexOf(cage);
            RefreshTimers(cage);
            return new JsonObject { ["cage"] = cage.DeepClone() };
        }

        JsonNode SyncCage(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            var cage = CageById(user, Need(p, "user_cage_id"));
            var balances = new[] { "coin", "feather", "food", "bone", "experience", "level" }.Where(p.ContainsKey).ToDictionary(k => k, k => int.Parse(p[k]));
            foreach (var kv in balances) if (kv.Value < 0) throw new ServerError(kv.Key + " below zero");
            foreach (var kv in balances) user[kv.Key] = kv.Value;
            if (p.TryGetValue("birds", out var birds)) Place(user, cage, "birds", "userBirdId", JsonNode.Parse(birds).AsArray());
            if (p.TryGetValue("items", out var items)) Place(user, cage, "items", "userItemId", JsonNode.Parse(items).AsArray());
            if (p.TryGetValue("cage_level", out var cageLevel)) cage["level"] = int.Parse(cageLevel);
            if (p.TryGetValue("cards", out var cards)) user["cards"] = JsonNode.Parse(cards).AsArray();
            return new JsonObject { ["success"] = true };
        }

        // Moves each listed dog or item into the room (from whichever of the player's rooms holds it) and stores what the list says of it.
        void Place(JsonObject user, JsonObject cage, string list, string idKey, JsonArray entries)
        {
            foreach (var e in entries)
            {
                string id = e[idKey]?.ToString();
                var from = Cages(user).FirstOrDefault(c => c[list].AsArray().Any(x => (string)x[idKey] == id))
                    ?? throw new ServerError("not the player's: " + idKey + " " + id);
                var arr = from[list].AsArray();
                var own = arr.First(x => (string)x[idKey] == id).AsObject();
                if (from != cage) { arr.Remove(own); cage[list].AsArray().Add(own); if (list == "birds") own["cageId"] = int.Parse((string)cage["userCageId"]); }
                foreach (var kv in e.AsObject()) if (kv.Key != idKey) own[kv.Key] = kv.Value?.DeepClone();
            }
        }

        public JsonNode ReportException(Dictionary<string, string> p)
        {
            lock (gate)
            {
                var logs = (Data["exceptions"] ??= new JsonArray()).AsArray();
                logs.Add(new JsonObject { ["user_id"] = Str(p, "user_id"), ["message"] = Str(p, "message"), ["stack"] = Str(p, "stack"), ["v"] = Str(p, "v") });
                Console.Error.WriteLine("client exception (user " + Str(p, "user_id") + "): " + Str(p, "message") + "\n" + Str(p, "stack"));
                return new JsonObject { ["count"] = logs.Count };
            }
        }

        public JsonNode AssetBundle(string name)
        {
            lock (gate)
            {
                var bundles = Data["assetBundles"].AsObject();
                return (bundles[Uri.UnescapeDataString(name)] ?? bundles["default"]).DeepClone();
            }
        }
    }
}
