/*
 * Holds one of a player's dogs as parsed from a server map, including its breeding, age, quest and
 * friend-card state. The map constructor reads its first eleven fields with no presence check.
 * Every later field is read only if its key is present; otherwise it keeps its initializer, so age
 * stays adult, both maxima stay 100 and sellReward stays empty. It ends by computing trainPoint.
 * tokenId and geneName are looked up in ShopDataManager on every read, not stored.
 */
using System;
using System.Collections;

namespace data
{
    public class BirdData
    {
        public string userBirdId;
        public string birdId;
        public int cageId;
        public string name;
        public int geneId;
        public string specie;
        public int rarityID;
        /// <summary>
        /// Kept as text; CalculateTrainPoint parses it, so it must hold an integer.
        /// </summary>
        public string level;
        public string bundleName;
        public float x;
        public float z;
        public int price;
        public RewardData sellReward = new RewardData();

        // breeding and growing up (times in seconds)
        public static readonly int egg = 0;
        public static readonly int teenage = 1;
        public static readonly int adult = 2;
        /// <summary>
        /// Values of gender. A map without a gender key leaves gender at 0, which matches neither
        /// value.
        /// </summary>
        public static readonly int female = 1;
        public static readonly int male = 2;
        public int gender;
        /// <summary>
        /// Stays adult when the map has no age key.
        /// </summary>
        public int age = adult;
        public float trainPoint;
        public bool isBreeding;
        public bool isBusket;
        public bool onlyDogObject;
        public int oldCageId;
        public int breedPeriod;
        public long breedTime;
        public long breedRestTime;
        public long breedRestPeriod;
        public long eggPeriod;
        public long teenPeriod;
        public long ageChangeTimeSeconds;

        // quests: busy flags (sent by the server while the dog is away); card, gene name and image from the shop catalogue
        public bool inQuest;
        public bool inDailyQuest;
        // friends: the mood and hunger bars of a friend's dog card
        public float happy;
        public float maxValueHappy = 100f;
        public float hunger;
        public float maxValue = 100f;
        /// <summary>
        /// Each read looks up birdId (or geneId) in the shop catalogue again.
        /// </summary>
        public int tokenId { get { return manager.ShopDataManager.GetInstance().GetBirdById(birdId).CardId; } }
        public string geneName { get { return manager.ShopDataManager.GetInstance().GetDogByGeneId(geneId).geneName; } }
        /// <summary>
        /// Both Url and Path come from util.Util with the type "dog".
        /// </summary>
        public string Url { get { return util.Util.getLoadUrlByType("dog", birdId); } }
        public string Path { get { return util.Util.getLoadPathByType("dog"); } }

        public BirdData() { }

        public BirdData(IDictionary map)
        {
            userBirdId = map["userBirdId"].ToString();
            birdId = map["birdId"].ToString();
            // Int32.Parse takes the value's text, so "3" or 3 read as 3, while "3.5" throws a
            // FormatException. x and z use Convert.ToSingle instead.
            cageId = Int32.Parse(map["cageId"].ToString());
            name = map["name"].ToString();
            geneId = Int32.Parse(map["geneId"].ToString());
            specie = map["specie"].ToString();
            rarityID = Int32.Parse(map["rarityID"].ToString());
            level = map["level"].ToString();
            bundleName = map["bundleName"].ToString();
            x = Convert.ToSingle(map["x"]);
            z = Convert.ToSingle(map["z"]);
            // Each optional key overrides its field's default only when present.
            if (map.Contains("gender")) gender = Convert.ToInt32(map["gender"]);
            if (map.Contains("age")) age = Convert.ToInt32(map["age"]);
            if (map.Contains("isBreeding")) isBreeding = Convert.ToBoolean(map["isBreeding"]);
            if (map.Contains("isBusket")) isBusket = Convert.ToBoolean(map["isBusket"]);
            if (map.Contains("breedPeriod")) breedPeriod = Convert.ToInt32(map["breedPeriod"]);
            if (map.Contains("breedTime")) breedTime = Convert.ToInt64(map["breedTime"]);
            if (map.Contains("breedRestPeriod")) breedRestPeriod = Convert.ToInt64(map["breedRestPeriod"]);
            if (map.Contains("eggPeriod")) eggPeriod = Convert.ToInt64(map["eggPeriod"]);
            if (map.Contains("teenPeriod")) teenPeriod = Convert.ToInt64(map["teenPeriod"]);
            if (map.Contains("ageChangeTimeSeconds")) ageChangeTimeSeconds = Convert.ToInt64(map["ageChangeTimeSeconds"]);
            if (map.Contains("price")) price = Convert.ToInt32(map["price"]);
            if (map.Contains("sellReward")) sellReward = new RewardData((IDictionary)map["sellReward"]);
            if (map.Contains("inQuest")) inQuest = Convert.ToBoolean(map["inQuest"]);
            if (map.Contains("inDailyQuest")) inDailyQuest = Convert.ToBoolean(map["inDailyQuest"]);
            if (map.Contains("happy")) happy = Convert.ToSingle(map["happy"]);
            if (map.Contains("maxValueHappy")) maxValueHappy = Convert.ToSingle(map["maxValueHappy"]);
            if (map.Contains("hunger")) hunger = Convert.ToSingle(map["hunger"]);
            if (map.Contains("maxValue")) maxValue = Convert.ToSingle(map["maxValue"]);
            // Runs after level and rarityID have been set.
            CalculateTrainPoint();
        }

        // A dog's points for breeding and quests: its level times its rarity.
        public bool IsFreeState()
        {
            // A dog is free only while none of the four busy flags is set.
            return !inQuest && !inDailyQuest && !isBreeding && !isBusket;
        }

        public void CalculateTrainPoint()
        {
            // Level "4" with rarityID 3 gives 12. The int product is stored in a float.
            trainPoint = Int32.Parse(level) * rarityID;
        }
    }
}
