// Stand-in for the game server's quest commands: the story chapters and the daily set (content in the seed's "quests"),
// the player's place in them and the running quests (user "quests"); start, claim (the outcome rolled with the chance
// stored at the start), and the quests block that get_user also carries.
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        static readonly Random questRandom = new Random();

        void RegisterQuests()
        {
            commands["get_quests"] = p => new JsonObject { ["quests"] = QuestsOf(UserOf(p)) };
            commands["start_quest"] = StartQuest;
            commands["claim_quest"] = ClaimQuest;
        }

        JsonObject QuestContent => Data["quests"].AsObject();

        static JsonObject QuestState(JsonObject user) =>
            (user["quests"] ??= new JsonObject { ["chapter"] = 1, ["storyIndex"] = 0, ["dailyIndex"] = 0 }).AsObject();

        // The quest the player is on, or null past the last story quest / the day's last daily quest.
        JsonObject CurrentQuest(JsonObject state, string type)
        {
            if (type == "story")
            {
                var chapters = QuestContent["chapters"].AsArray();
                int chapter = Get(state, "chapter"), index = Get(state, "storyIndex");
                if (chapter > chapters.Count) return null;
                var quests = chapters[chapter - 1].AsArray();
                return index < quests.Count ? quests[index].AsObject() : null;
            }
            if (type == "daily")
            {
                var daily = QuestContent["dailyQuests"].AsArray();
                int index = Get(state, "dailyIndex");
                return index < daily.Count ? daily[index].AsObject() : null;
            }
            throw new ServerError("unknown quest type " + type);
        }

        // After the wait the player gets the daily set again.
        void RefreshDaily(JsonObject state)
        {
            if (Get(state, "dailyIndex") >= QuestContent["dailyQuests"].AsArray().Count && (state["dailySetEnd"]?.GetValue<long>() ?? 0) <= Now)
            {
                state["dailyIndex"] = 0;
                state.Remove("dailySetEnd");
            }
        }

        // A quest as the client reads it (QuestData): the content, and for the running one its dogs, chance and seconds left.
        JsonObject QuestJson(JsonObject quest, JsonObject running)
        {
            var q = quest.DeepClone().AsObject();
            if (running != null && (int)running["questId"] == (int)quest["Id"])
            {
                q["isQuestStarted"] = true;
                q["TimeRemaining"] = Math.Max(0, (long)running["end"] - Now);
                q["successProcent"] = running["successProcent"].DeepClone();
                q["questDog"] = running["dogs"].DeepClone();
            }
            return q;
        }

        JsonObject QuestsOf(JsonObject user)
        {
            var state = QuestState(user);
            RefreshDaily(state);
            var story = state["story"]?.AsObject();
            var daily = state["daily"]?.AsObject();
            var chapters = new JsonArray();
            foreach (var chapter in QuestContent["chapters"].AsArray())
                chapters.Add(new JsonArray(chapter.AsArray().Select(q => (JsonNode)QuestJson(q.AsObject(), story)).ToArray()));
            var dailyQuests = new JsonArray(QuestContent["dailyQuests"].AsArray().Select(q => (JsonNode)QuestJson(q.AsObject(), daily)).ToArray());
            long setEnd = state["dailySetEnd"]?.GetValue<long>() ?? 0;
            return new JsonObject
            {
                ["chapters"] = chapters,
                ["chapter"] = Get(state, "chapter"),
                ["storyIndex"] = Get(state, "storyIndex"),
                ["dailyQuests"] = dailyQuests,
                ["dailyIndex"] = Get(state, "dailyIndex"),
                ["dailyQuestRemainingTime"] = Math.Max(0, setEnd - Now),
            };
        }

        JsonNode StartQuest(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            string type = Need(p, "type");
            var state = QuestState(user);
            RefreshDaily(state);
            var quest = CurrentQuest(state, type) ?? throw new ServerError("no " + type + " quest to start");
            if ((int)quest["Id"] != int.Parse(Need(p, "quest_id"))) throw new ServerError("not the current " + type + " quest");
            if (state[type] != null) throw new ServerError("quest already started");
            if (type == "daily" && Get(user, "level") < (int)Config["dailyQuestsUnlockLevel"]) throw new ServerError("daily quests are locked");
            int price = (int)quest["questPrice"];
            if (Get(user, "coin") < price) throw new ServerError("not enough coins");
            var dogs = JsonNode.Parse(Need(p, "dogs")).AsArray();
            var requirements = quest["questInputRequirments"].AsArray();
            if (dogs.Count != requirements.Count) throw new ServerError("every requirement needs a dog");
            var birds = new List<JsonObject>();
            foreach (var d in dogs)
            {
                var b = BirdById(user, d["userBirdId"].ToString());
                foreach (var busy in new[] { "inQuest", "inDailyQuest", "isBreeding", "isBusket" })
                    if (b[busy]?.GetValue<bool>() == true) throw new ServerError("dog is busy: " + b["userBirdId"]);
                if (birds.Contains(b)) throw new ServerError("dog chosen twice: " + b["userBirdId"]);
                birds.Add(b);
            }
            foreach (var b in birds) b[type == "story" ? "inQuest" : "inDailyQuest"] = true;
            Add(user, "coin", -price);
            long duration = (long)quest["Duration"];
            state[type] = new JsonObject
            {
                ["questId"] = (int)quest["Id"],
                ["end"] = Now + duration,
                ["successProcent"] = Math.Clamp(Int(p, "success_procent"), 0, 100),
                ["dogs"] = dogs.DeepClone(),
            };
            return new JsonObject { ["success"] = true, ["coin"] = Get(user, "coin") };
        }

        // Success (rolled with the chance stored at the start) moves the player to the next quest; a failure leaves the
        // same quest to try again. The dogs come back either way. The client grants the rewards and syncs the balances.
        JsonNode ClaimQuest(Dictionary<string, string> p)
        {
            var user = UserOf(p);
            string type = Need(p, "type");
            var state = QuestState(user);
            var running = state[type]?.AsObject() ?? throw new ServerError("no running " + type + " quest");
            if ((int)running["questId"] != int.Parse(Need(p, "quest_id"))) throw new ServerError("not the running " + type + " quest");
            foreach (var d in running["dogs"].AsArray())
                BirdById(user, d["userBirdId"].ToString())[type == "story" ? "inQuest" : "inDailyQuest"] = false;
            state.Remove(type);
            bool success = questRandom.Next(100) < (int)running["successProcent"];
            if (success && type == "story")
            {
                var chapters = QuestContent["chapters"].AsArray();
                int chapter = Get(state, "chapter"), index = Get(state, "storyIndex") + 1;
                if (index >= chapters[chapter - 1].AsArray().Count && chapter < chapters.Count)
                {
                    chapter++;
                    index = 0;
                }
                state["chapter"] = chapter;
                state["storyIndex"] = index;
            }
            if (success && type == "daily")
            {
                Add(state, "dailyIndex", 1);
                if (Get(state, "dailyIndex") >= QuestContent["dailyQuests"].AsArray().Count)
                    state["dailySetEnd"] = Now + (long)QuestContent["dailyQuestsPeriod"];
            }
            return new JsonObject { ["success"] = success, ["quests"] = QuestsOf(user) };
        }
    }
}
