// Stand-in for the ad rotator (get_all_ads) and the game server's ad-reward command (set_ad_reward_recieved).
using System.Text.Json.Nodes;

namespace Server
{
    public partial class ServerState
    {
        void RegisterAds()
        {
            adCommands["get_all_ads"] = GetAllAds;
            commands["set_ad_reward_recieved"] = SetAdRewardReceived;
        }

        JsonNode GetAllAds(Dictionary<string, string> p)
        {
            string market = Str(p, "market", ""), app = Str(p, "app", "");
            bool video = Str(p, "video_ads") == "1";
            var ads = new JsonArray();
            foreach (var ad in Data["ads"].AsArray())
            {
                var o = ad.AsObject();
                if ((string)o["app"] == app) continue;
                if (o["markets"] is JsonArray m && market != "" && !m.Any(x => (string)x == market)) continue;
                if (!video && (o["video"]?.GetValue<bool>() ?? false)) continue;
                var a = new JsonObject();
                foreach (var key in new[] { "ad_id", "probability", "icon_url", "image_url", "action_url", "title", "description",
                             "package_name", "reward_type", "reward_value", "fullscreen_count" })
                    a[key] = o[key]?.DeepClone();
                ads.Add(a);
            }
            return new JsonObject { ["ads"] = ads };
        }

        JsonNode SetAdRewardReceived(Dictionary<string, string> p)
        {
            int adId = Int(p, "ad_id");
            var ad = Data["ads"].AsArray().FirstOrDefault(a => Get(a.AsObject(), "ad_id") == adId)?.AsObject()
                ?? throw new ServerError("no ad " + adId);
            var user = UserOf(p);
            var given = (user["adRewardsReceived"] ??= new JsonArray()).AsArray();
            if (given.Any(x => x.GetValue<int>() == adId)) throw new ServerError("ad reward already received: " + adId);
            string type = (string)ad["reward_type"];
            int value = Get(ad, "reward_value");
            if (type == "feather") Add(user, "feather", value);
            else if (type != "none") throw new ServerError("reward type not given by this server: " + type);
            given.Add(adId);
            return new JsonObject { ["ad_id"] = adId, ["reward_type"] = type, ["reward_value"] = value, ["feather"] = Get(user, "feather") };
        }
    }
}
