// Stand-in server state: the player's data loaded from a JSON seed (data/seed.json) and changed in memory by the
// game server's commands; also the ad server's ad list. Every answer is computed from the request and this state.
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        public readonly JsonObject Data;
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Log = new System.Collections.Concurrent.ConcurrentQueue<string>();
        readonly object gate = new object();
        readonly Dictionary<string, Func<Dictionary<string, string>, JsonNode>> commands = new();
        readonly Dictionary<string, Func<Dictionary<string, string>, JsonNode>> adCommands = new();

        public ServerState(JsonObject seed)
        {
            Data = seed;
            RegisterGame();
            RegisterAds();
            RegisterBreed();
            RegisterRewards();
            RegisterQuests();
            RegisterOvenTutorial();
            RegisterFriends();
            RegisterRooms();
            RegisterShop();
        }

        public static string DefaultSeedPath => Path.Combine(AppContext.BaseDirectory, "data", "seed.json");

        public static ServerState FromSeed(string path = null) =>
            new ServerState(JsonNode.Parse(File.ReadAllText(string.IsNullOrEmpty(path) ? DefaultSeedPath : path)).AsObject());

        public JsonNode Handle(string command, Dictionary<string, string> p) => Run(commands, command, p);

        public JsonNode HandleAds(string command, Dictionary<string, string> p) => Run(adCommands, command, p);

        JsonNode Run(Dictionary<string, Func<Dictionary<string, string>, JsonNode>> table, string command, Dictionary<string, string> p)
        {
            lock (gate)
            {
                Log.Enqueue(command);
                try
                {
                    if (command == null || !table.TryGetValue(command, out var f)) throw new ServerError("unknown command: " + command);
                    return f(p)?.DeepClone();
                }
                catch (Exception e) when (e is ServerError || e is FormatException || e is InvalidOperationException || e is System.Text.Json.JsonException)
                {
                    return new JsonObject { ["error"] = e.Message };
                }
            }
        }

        // helpers over the JSON state
        public JsonObject Config => Data["configData"].AsObject();
        public JsonObject Users => Data["users"].AsObject();

        public JsonObject UserById(string id) =>
            Users[string.IsNullOrEmpty(id) ? (string)Data["defaultUserId"] : id]?.AsObject() ?? throw new ServerError("no user " + id);

        JsonObject UserOf(Dictionary<string, string> p) => UserById(Str(p, "user_id"));

        static JsonArray Cages(JsonObject user) => user["cages"].AsArray();

        static string Str(Dictionary<string, string> p, string key, string def = null) => p.TryGetValue(key, out var v) ? v : def;

        static int Int(Dictionary<string, string> p, string key, int def = 0) =>
            p.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : def;

        static string Need(Dictionary<string, string> p, string key) =>
            p.TryGetValue(key, out var v) && v != "" ? v : throw new ServerError("missing " + key);

        int Get(JsonObject o, string key) => o[key]?.GetValue<int>() ?? 0;

        void Add(JsonObject o, string key, int delta) => o[key] = Get(o, key) + delta;

        string NextId()
        {
            int n = Get(Data, "nextId");
            Data["nextId"] = n + 1;
            return n.ToString();
        }

        static JsonObject CageById(JsonObject user, string userCageId) =>
            Cages(user).FirstOrDefault(c => (string)c["userCageId"] == userCageId)?.AsObject() ?? throw new ServerError("no cage " + userCageId);

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
