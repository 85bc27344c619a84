// Stand-in for the game server's tutorial and oven commands: get_tutorial answers the tutorial steps (content in the
// seed's "tutorial"); order_food, claim_food and upgrade_oven apply the oven's rules to the player's food contract
// (user "userFoodContract") against the config's "foodContracts".
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        void RegisterOvenTutorial()
        {
            commands["get_tutorial"] = p => Data["tutorial"].DeepClone();
            commands["order_food"] = OrderFood;
            commands["claim_food"] = ClaimFood;
            commands["upgrade_oven"] = UpgradeOven;
        }

        JsonObject FoodContract(int id) =>
            Config["foodContracts"].AsArray().FirstOrDefault(c => (int)c["id"] == id)?.AsObject() ?? throw new ServerError("no food contract " + id);

        JsonObject FoodContractOfLevel(int level) =>
            Config["foodContracts"].AsArray().FirstOrDefault(c => (int)c["level"] == level)?.AsObject();

        // Batches of food still cooking: one per started `duration` of the remaining time.
        static int Batches(int remaining, int duration) => (remaining + duration - 1) / duration;

        // Brings the player's contract to the given remaining times (the game counts the time; a smaller remaining time
        // is the time that has run): finished batches become produced food, the run ends when nothing is left.
        void RunFoodContract(JsonObject state, int foodRemaining, int upgradeRemaining)
        {
            var contract = FoodContract(Get(state, "contractId"));
            int duration = Get(contract, "duration"), before = Get(state, "foodProduceRemainingTime");
            foodRemaining = Math.Clamp(foodRemaining, 0, before);
            Add(state, "producedFood", (Batches(before, duration) - Batches(foodRemaining, duration)) * Get(contract, "food"));
            state["foodProduceRemainingTime"] = foodRemaining;
            if (foodRemaining == 0) state["orderCount"] = 0;
            state["upgradeRemainingTime"] = Math.Clamp(upgradeRemaining, 0, Get(state, "upgradeRemainingTime"));
            state["syncedAt"] = Now;
        }

        // At load the time since the last command has run too.
        void AgeFoodContract(JsonObject user)
        {
            if (user["userFoodContract"] is not JsonObject state) return;
            long passed = Math.Max(0, Now - (state["syncedAt"]?.GetValue<long>() ?? Now));
            RunFoodContract(state, (int)Math.Max(0, Get(state, "foodProduceRemainingTime") - passed), (int)Math.Max(0, Get(state, "upgradeRemainingTime") - passed));
        }

        JsonObject FoodState(Dictionary<string, string> p, out JsonObject user)
        {
            user = UserOf(p);
            var state = user["userFoodContract"]?.AsObject() ?? throw new ServerError("no food contract");
            if (Int(p, "contract_id", -1) != Get(state, "contractId")) throw new ServerError("contract mismatch");
            RunFoodContract(state, Int(p, "food_produce_remaining_time"), Int(p, "upgrade_remaining_time"));
            return state;
        }

        JsonNode FoodAnswer(JsonObject user, JsonObject state) =>
            new JsonObject { ["coin"] = Get(user, "coin"), ["food"] = Get(user, "food"), ["userFoodContract"] = state.DeepClone() };

        JsonNode OrderFood(Dictionary<string, string> p)
        {
            var state = FoodState(p, out var user);
            var contract = FoodContract(Get(state, "contractId"));
            var costs = contract["costs"].AsArray();
            int costIndex = Math.Min(Get(state, "orderCount"), costs.Count - 1), remaining = Get(state, "foodProduceRemainingTime");
            if (Get(state, "upgradeRemainingTime") > 0) throw new ServerError("oven is upgrading");
            if (costIndex * remaining > (costs.Count - 1) * Get(contract, "duration")) throw new ServerError("last contract reached");
            int price = (int)costs[costIndex];
            if (Get(user, "coin") < price) throw new ServerError("not enough coins");
            Add(user, "coin", -price);
            Add(state, "orderCount", 1);
            Add(state, "foodProduceRemainingTime", Get(contract, "duration"));
            return FoodAnswer(user, state);
        }

        JsonNode ClaimFood(Dictionary<string, string> p)
        {
            var state = FoodState(p, out var user);
            if (Get(state, "producedFood") <= 0) throw new ServerError("no food produced");
            Add(user, "food", Get(state, "producedFood"));
            state["producedFood"] = 0;
            return FoodAnswer(user, state);
        }

        JsonNode UpgradeOven(Dictionary<string, string> p)
        {
            var state = FoodState(p, out var user);
            var contract = FoodContract(Get(state, "contractId"));
            var next = FoodContractOfLevel(Get(contract, "level") + 1) ?? throw new ServerError("oven at top level");
            if (Get(state, "upgradeRemainingTime") > 0) throw new ServerError("oven is upgrading");
            if (Get(next, "unlockLevel") > Get(user, "level")) throw new ServerError("level too low");
            if (Get(user, "coin") < Get(next, "upgradeCost")) throw new ServerError("not enough coins");
            int cooking = Batches(Get(state, "foodProduceRemainingTime"), Get(contract, "duration")) * Get(contract, "food");
            Add(user, "food", Get(state, "producedFood") + cooking);
            Add(user, "coin", -Get(next, "upgradeCost"));
            state["producedFood"] = 0;
            state["foodProduceRemainingTime"] = 0;
            state["orderCount"] = 0;
            state["contractId"] = Get(next, "id");
            state["upgradeRemainingTime"] = Get(next, "upgradeTime");
            return FoodAnswer(user, state);
        }
    }
}
