// Stand-in for the game server's breeding commands: breed a pair in the first room's nest (the pair moves there), claim
// the nest (parents back, nest cooldown), claim the basket (the nurtured young dog becomes a teen).
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        const int AgeTeen = 1;

        void RegisterBreed()
        {
            commands["breed_birds"] = BreedBirds;
            commands["claim_breed"] = ClaimBreed;
            commands["claim_busket"] = ClaimBusket;
        }

        static JsonObject BirdById(JsonObject user, string userBirdId)
        {
            foreach (var c in Cages(user))
                foreach (var b in c["birds"].AsArray())
                    if ((string)b["userBirdId"] == userBirdId) return b.AsObject();
            throw new ServerError("no bird " + userBirdId);
        }

        static JsonObject ItemById(JsonObject user, string userItemId)
        {
            foreach (var c in Cages(user))
                foreach (var it in c["items"].AsArray())
                    if ((string)it["userItemId"] == userItemId) return it.AsObject();
            throw new ServerError("no item " + userItemId);
        }

        // Timers are kept as end times; a room's answer carries the seconds left.
        public static void RefreshTimers(JsonObject cage)
        {
            long now = Now;
            foreach (var b in cage["birds"]?.AsArray() ?? new JsonArray())
            {
                if (b["breedEnd"] != null) b["breedTime"] = Math.Max(0, (long)b["breedEnd"] - now);
                if (b["ageChangeEnd"] != null) b["ageChangeTimeSeconds"] = Math.Max(0, (long)b["ageChangeEnd"] - now);
            }
            foreach (var it in cage["items"]?.AsArray() ?? new JsonArray())
                if (it["coolDownEnd"] != null) it["remainingCoolDownTime"] = Math.Max(0, (long)it["coolDownEnd"] - now);
        }

        JsonNode BreedBirds(Dictionary<string, string> p)
        {
            string id1 = Need(p, "user_bird_id_1"), id2 = Need(p, "user_bird_id_2");
            if (id1 == id2) throw new ServerError("a dog can't breed with itself");
            var user = UserOf(p);
            var b1 = BirdById(user, id1);
            var b2 = BirdById(user, id2);
            foreach (var b in new[] { b1, b2 })
                if (b["isBreeding"]?.GetValue<bool>() == true || b["isBusket"]?.GetValue<bool>() == true) throw new ServerError("dog is busy: " + b["userBirdId"]);
            var first = Cages(user)[0].AsObject();
            RefreshTimers(first);
            var nest = first["items"].AsArray().FirstOrDefault(it => (string)it["type"] == "nest")?.AsObject()
                ?? throw new ServerError("no nest in the first room");
            if (nest["breedingBirdIds"] != null) throw new ServerError("nest is full");
            if (((long?)nest["remainingCoolDownTime"] ?? 0) > 0) throw new ServerError("nest is cooling down");
            int breedTime = Get(b1, "breedPeriod") + Get(b2, "breedPeriod");
            long end = Now + breedTime;
            foreach (var b in new[] { b1, b2 })
            {
                b["isBreeding"] = true;
                b["breedTime"] = breedTime;
                b["breedEnd"] = end;
            }
            nest["breedingBirdIds"] = new JsonArray(id1, id2);
            // The pair breeds in the nest's room: the game brings them there, and so does the server (with their cageId).
            Place(user, first, "birds", "userBirdId", new JsonArray(new JsonObject { ["userBirdId"] = id1 }, new JsonObject { ["userBirdId"] = id2 }));
            return new JsonObject { ["success"] = true, ["user_parrot_ids"] = new JsonArray(id1, id2) };
        }

        JsonNode ClaimBreed(Dictionary<string, string> p)
        {
            string id1 = Need(p, "user_bird_id_1"), id2 = Need(p, "user_bird_id_2");
            var user = UserOf(p);
            var nest = ItemById(user, Need(p, "user_item_id"));
            var pair = nest["breedingBirdIds"]?.AsArray().Select(x => (string)x).ToList();
            if (pair == null || !pair.Contains(id1) || !pair.Contains(id2)) throw new ServerError("these dogs are not in this nest");
            foreach (var b in new[] { BirdById(user, id1), BirdById(user, id2) })
            {
                b["isBreeding"] = false;
                b["breedTime"] = 0;
                b.Remove("breedEnd");
                b["breedRestTime"] = Get(b, "breedRestPeriod");
            }
            nest.Remove("breedingBirdIds");
            int usage = Get(nest, "currentUsageCount");
            int coolDown = NestCoolDown(nest["itemId"].ToString(), usage);
            nest["currentUsageCount"] = usage + 1;
            nest["remainingCoolDownTime"] = coolDown;
            nest["coolDownEnd"] = Now + coolDown;

            var answer = new JsonObject { ["success"] = true };
            int crossType = Int(p, "cross_type");
            answer["cross_type_breed_number"] = crossType;
            bool gotBefore = Str(p, "got_shephard") == "true" || user["gotShephardFromCrossBreed"]?.GetValue<bool>() == true;
            if (crossType >= 3 && !gotBefore)
            {
                user["gotShephardFromCrossBreed"] = true;
                answer["got_shephard_from_cross_breed"] = true;
            }
            return answer;
        }

        // The cooldown after the nest's usage-th breed: the config's entry for that item and count, or its last one.
        int NestCoolDown(string itemId, int usage)
        {
            var rows = Config["nestCoolDownDurations"]?.AsArray().Where(r => r["itemId"].ToString() == itemId)
                .OrderBy(r => (int)r["usageCount"]).ToList() ?? new List<JsonNode>();
            if (rows.Count == 0) return 0;
            var row = rows.LastOrDefault(r => (int)r["usageCount"] <= usage) ?? rows[0];
            return (int)row["coolDownDurationTime"];
        }

        JsonNode ClaimBusket(Dictionary<string, string> p)
        {
            var b = BirdById(UserOf(p), Need(p, "user_bird_id"));
            if (b["isBusket"]?.GetValue<bool>() != true) throw new ServerError("dog is not in the basket");
            b["isBusket"] = false;
            b["age"] = AgeTeen;
            b["ageChangeTimeSeconds"] = Get(b, "teenPeriod");
            b["ageChangeEnd"] = Now + Get(b, "teenPeriod");
            return new JsonObject { ["success"] = true };
        }
    }
}
