// Stand-in for the game server's reward commands: a new dog (buy_bird) or item (buy_item) from the shop catalogue
// (src/Resources/Data/shop.json, copied beside the server as data/shop.json), and the chests the shop offers (get_chests).
// Balances are not charged here: the client changes them and sends them with sync_cage.
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        const int AgeEgg = 0;
        const int GenderFemale = 1, GenderMale = 2;

        JsonObject catalogue;

        public JsonObject Catalogue => catalogue ??= JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "shop.json"))).AsObject();

        void RegisterRewards()
        {
            commands["buy_bird"] = BuyBird;
            commands["buy_item"] = BuyItem;
            commands["get_chests"] = p => new JsonObject { ["chests"] = Catalogue["chests"].DeepClone() };
        }

        static JsonObject Inventory(JsonObject user)
        {
            var inv = (user["inventory"] ??= new JsonObject { ["birds"] = new JsonArray(), ["items"] = new JsonArray() }).AsObject();
            inv["birds"] ??= new JsonArray();
            inv["items"] ??= new JsonArray();
            return inv;
        }

        // An egg goes into the basket of the nest in user_cage_id; any other age goes to the inventory.
        JsonNode BuyBird(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            string birdId = Need(p, "bird_id");
            var dog = Catalogue["dogs"].AsArray().FirstOrDefault(d => (string)d["BirdId"] == birdId)?.AsObject()
                ?? throw new ServerError("no dog " + birdId + " in the shop");
            int age = Int(p, "age", AgeTeen);
            var bird = new JsonObject
            {
                ["userBirdId"] = NextId(),
                ["birdId"] = int.Parse(birdId),
                ["name"] = Need(p, "name"),
                ["gender"] = Int(p, "sex") == 0 ? GenderFemale : GenderMale,
                ["geneId"] = dog["geneId"].DeepClone(),
                ["specie"] = dog["geneId"].DeepClone(),
                ["rarityID"] = dog["RarityId"].DeepClone(),
                ["level"] = 1,
                ["age"] = age,
                ["behaviour"] = Int(p, "behaviour", 1),
                ["bundleName"] = dog["bundleName"].DeepClone(),
                ["price"] = dog["Price"].DeepClone(),
                ["happy"] = 100, ["maxValueHappy"] = 100, ["hunger"] = 100, ["maxValue"] = 100,
                ["x"] = 0.0, ["z"] = 0.0,
                ["isBreeding"] = false, ["isBusket"] = age == AgeEgg,
                ["breedPeriod"] = 120, ["breedTime"] = 0, ["breedRestTime"] = 0, ["breedRestPeriod"] = 600,
                ["eggPeriod"] = 600, ["teenPeriod"] = 1200, ["ageChangeTimeSeconds"] = age == AgeEgg ? 600 : 0,
            };
            if (age == AgeEgg)
            {
                var cage = CageById(user, Need(p, "user_cage_id"));
                if (cage["birds"].AsArray().Any(b => b["isBusket"]?.GetValue<bool>() == true)) throw new ServerError("the basket is full");
                bird["cageId"] = int.Parse((string)cage["userCageId"]);
                bird["ageChangeEnd"] = Now + 600;
                cage["birds"].AsArray().Add(bird);
            }
            else
            {
                bird["cageId"] = 0;
                Inventory(user)["birds"].AsArray().Add(bird);
            }
            var unlocked = (user["userUnlockedPetIds"] ??= new JsonArray()).AsArray();
            if (!unlocked.Any(x => x.ToString() == birdId)) unlocked.Add(birdId);
            return new JsonObject { ["parrot"] = bird.DeepClone() };
        }

        // The item goes to the inventory (the client always sends to_inventory=1) with the placement's values
        // ("x:0,y:0,z:0,onOff:false,rotateY:0,wallIndex:1").
        JsonNode BuyItem(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            string itemId = Need(p, "item_id");
            var shopItem = Catalogue["items"].AsArray().FirstOrDefault(i => (string)i["ItemId"] == itemId)?.AsObject()
                ?? throw new ServerError("no item " + itemId + " in the shop");
            var place = (Str(p, "placement") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(kv => kv.Split(':')).Where(kv => kv.Length == 2).ToDictionary(kv => kv[0].Trim(), kv => kv[1].Trim());
            float F(string k) => place.TryGetValue(k, out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0f;
            var item = new JsonObject
            {
                ["userItemId"] = NextId(),
                ["itemId"] = itemId,
                ["name"] = shopItem["Name"].DeepClone(),
                ["type"] = shopItem["Type"].DeepClone(),
                ["price"] = shopItem["Price"].DeepClone(),
                ["buyPriceFeather"] = shopItem["BuyPriceFeather"].DeepClone(),
                ["sellPriceCoins"] = shopItem["SellPriceCoins"].DeepClone(),
                ["sellPriceFeather"] = shopItem["SellPriceFeather"].DeepClone(),
                ["x"] = F("x"), ["y"] = F("y"), ["z"] = F("z"),
                ["rotateY"] = (int)F("rotateY"), ["wallIndex"] = (int)F("wallIndex"),
                ["onOff"] = place.TryGetValue("onOff", out var on) && on == "true",
                ["currentUsageCount"] = 0, ["remainingCoolDownTime"] = 0,
            };
            Inventory(user)["items"].AsArray().Add(item);
            return new JsonObject { ["item"] = item.DeepClone() };
        }
    }
}
