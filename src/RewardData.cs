/*
 * Parses a reward from a JSON dictionary, builds one from a card, copies one, and writes one back
 * to the same JSON shape. Parsing tolerates missing keys: an absent type becomes empty, and an
 * absent or non-dictionary valueObject leaves id and count at zero with no secondary rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using data;

// One reward: a type (RewardManager.TYPE_*) and its value object (id and count). JSON shape:
// {"type":"coin","valueObject":{"id":0,"count":50,"secondaryRewards":{"food":[5,20]}}}.
public class RewardData
{
    public class RewardValueObject
    {
        public int id;
        public int count;
        public Dictionary<string, List<int>> secondaryRewards = new Dictionary<string, List<int>>();
    }

    public string type { get; set; }
    public RewardValueObject valueObject = new RewardValueObject();
    public ChestData containerData;

    public RewardData()
    {
        type = string.Empty;
    }

    public RewardData(IDictionary json)
    {
        type = json.Contains("type") ? Convert.ToString(json["type"]) : string.Empty;
        IDictionary value = json.Contains("valueObject") ? json["valueObject"] as IDictionary : null;
        if (value == null)
            return;
        if (value.Contains("id"))
            valueObject.id = Convert.ToInt32(value["id"]);
        if (value.Contains("count"))
            valueObject.count = Convert.ToInt32(value["count"]);
        IDictionary secondary = value.Contains("secondaryRewards") ? value["secondaryRewards"] as IDictionary : null;
        if (secondary != null)
        {
            foreach (DictionaryEntry entry in secondary)
            {
                List<int> counts = new List<int>();
                // Each secondary value must be a list of numbers; a non-list value throws on the
                // cast.
                foreach (object n in (IList)entry.Value)
                    counts.Add(Convert.ToInt32(n));
                valueObject.secondaryRewards[entry.Key.ToString()] = counts;
            }
        }
    }

    public RewardData(CardData cardData)
    {
        // The "card" type matches the entry in QuestReward's sprite table.
        type = "card";
        valueObject.id = cardData.id;
        valueObject.count = cardData.count;
    }

    public RewardData Clone()
    {
        RewardData copy = new RewardData();
        copy.type = type;
        copy.valueObject.id = valueObject.id;
        copy.valueObject.count = valueObject.count;
        // type, id and count are copied, but the secondaryRewards dictionary is the same object as
        // the original's, so changing one changes the other.
        copy.valueObject.secondaryRewards = valueObject.secondaryRewards;
        copy.containerData = containerData;
        return copy;
    }

    /// <summary>
    /// A new dictionary is built on each read. secondaryRewards is written only when it has
    /// entries, and the parser reads a missing key back as an empty map.
    /// </summary>
    public Dictionary<string, object> asJson
    {
        get
        {
            Dictionary<string, object> value = new Dictionary<string, object>();
            value.Add("id", valueObject.id);
            value.Add("count", valueObject.count);
            if (valueObject.secondaryRewards.Count > 0)
            {
                Dictionary<string, object> secondary = new Dictionary<string, object>();
                foreach (KeyValuePair<string, List<int>> entry in valueObject.secondaryRewards)
                    secondary.Add(entry.Key, entry.Value);
                value.Add("secondaryRewards", secondary);
            }
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Add("type", type);
            json.Add("valueObject", value);
            return json;
        }
    }

    /// <summary>
    /// Any input that is not a list gives an empty list; each element must be a dictionary or the
    /// cast throws.
    /// </summary>
    public static List<RewardData> ListFromJson(object json)
    {
        List<RewardData> list = new List<RewardData>();
        if (json is IList)
        {
            foreach (object entry in (IList)json)
                list.Add(new RewardData((IDictionary)entry));
        }
        return list;
    }
}
