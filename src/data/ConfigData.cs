/*
 * Parses the game's configuration map into typed lists and lookup tables for leveling, rooms,
 * breeding, shop packs, goals, quests and food contracts. leveling and cageLevelsList are read
 * unconditionally. Each other group is read only when one marker key is present. That group's
 * remaining keys are then read without checks of their own, so a group's keys are expected to
 * arrive together. Fields of a missing group keep their initializers: empty collections, zero,
 * false, 60 speed-up seconds per feather and UtilConstants.FRIENDS_LIMIT.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    public class ConfigData
    {
        /// <summary>
        /// One int per entry, in the order received.
        /// </summary>
        public List<int> leveling = new List<int>();
        /// <summary>
        /// RoomMenuDialog indexes this list with cageId - 1, so entry 0 belongs to the room with
        /// cageId 1.
        /// </summary>
        public IList<CageLevelData> cageLevelsList = new List<CageLevelData>();

        // breeding
        public int breedUnlockLevel;
        /// <summary>
        /// The map's gene keys are text and are stored here as ints.
        /// </summary>
        public Dictionary<int, string> geneIdNames = new Dictionary<int, string>();
        public int rouletteRarityPercentLowMaxLevel;
        public int rouletteRarityPercentMiddleMaxLevel;
        public List<RouletteData> rouletteDataList = new List<RouletteData>();
        /// <summary>
        /// Maps a gene id to its list of rarity values.
        /// </summary>
        public Dictionary<int, List<int>> creaturesGeneRarity = new Dictionary<int, List<int>>();
        /// <summary>
        /// Keyed by the gene key exactly as received, not parsed.
        /// </summary>
        public Dictionary<string, List<CarouselCardData>> carouselDataList = new Dictionary<string, List<CarouselCardData>>();
        public Dictionary<string, int> breedGeneResults = new Dictionary<string, int>();
        public List<ItemCoolDownDurationData> nestCoolDownDurations = new List<ItemCoolDownDurationData>();
        /// <summary>
        /// Stays 60 when the map has no rouletteDataList group.
        /// </summary>
        public int speedUpSecondsPerFeather = 60;
        public int speedUpFreeSeconds;

        // tutorial and oven
        public int tutorialVersion;
        public List<FoodContractData> foodContracts = new List<FoodContractData>();

        // quests and the HUD
        public int dailyQuestsUnlockLevel;
        public int buttonsAnimationMaxLevel;
        public bool disablePayment;
        // rewards
        public int cleanCageFriendRewardProbability;
        // ads: feathers for a watched reward video
        public int adRewardFeathers;
        // friends: the most neighbours a player may have (UtilConstants.FRIENDS_LIMIT without a server value)
        public int friendsLimit = util.UtilConstants.FRIENDS_LIMIT;
        // rooms: the player level from which the rooms dialog's edit (default room) button shows
        public int showEditCageLevel;
        // shop: the feather packs' store SKUs and [amount, price, old price] per pack, the struck-out old prices and the badge
        public List<string> feather_skus = new List<string>();
        /// <summary>
        /// Values are parsed with the invariant culture, so the text "4.99" reads as 4.99 whatever
        /// the device's locale.
        /// </summary>
        public List<List<float>> paymentPackagesFeathers = new List<List<float>>();
        public bool showDiscountOnFeatherPackages;
        public bool showDiscountBadge;
        public int discountBadgeValue;
        // goals: the feathers a goal's skip costs; the level from which a goal row shows the room it names
        public int goalSkipFeather;
        public int elixirUnlockLevel;

        /// <summary>
        /// Every collection is filled by appending to or assigning into its initialized instance.
        /// </summary>
        public ConfigData(IDictionary map)
        {
            // Each value is parsed from its text form, so 10 and "10" both give 10, while a
            // non-integer throws.
            foreach (object value in (IList)map["leveling"])
            {
                leveling.Add(Int32.Parse(value.ToString()));
            }
            // Read without a presence check, unlike every later group.
            foreach (object cageLevel in (IList)map["cageLevelsList"])
            {
                cageLevelsList.Add(new CageLevelData((IDictionary)cageLevel));
            }
            if (map.Contains("cleanCageFriendRewardProbability"))
                cleanCageFriendRewardProbability = Convert.ToInt32(map["cleanCageFriendRewardProbability"]);
            if (map.Contains("adRewardFeathers"))
                adRewardFeathers = Convert.ToInt32(map["adRewardFeathers"]);
            if (map.Contains("showEditCageLevel"))
                showEditCageLevel = Convert.ToInt32(map["showEditCageLevel"]);
            // feather_skus marks the shop group. paymentPackagesFeathers and the three discount
            // keys must come with it.
            if (map.Contains("feather_skus"))
            {
                foreach (object sku in (IList)map["feather_skus"])
                    feather_skus.Add(sku.ToString());
                foreach (object pack in (IList)map["paymentPackagesFeathers"])
                {
                    List<float> values = new List<float>();
                    foreach (object value in (IList)pack) values.Add(Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture));
                    paymentPackagesFeathers.Add(values);
                }
                showDiscountOnFeatherPackages = Convert.ToBoolean(map["showDiscountOnFeatherPackages"]);
                showDiscountBadge = Convert.ToBoolean(map["showDiscountBadge"]);
                discountBadgeValue = Convert.ToInt32(map["discountBadgeValue"]);
            }
            // goalSkipFeather marks the goal group, which also brings elixirUnlockLevel.
            if (map.Contains("goalSkipFeather"))
            {
                goalSkipFeather = Convert.ToInt32(map["goalSkipFeather"]);
                elixirUnlockLevel = Convert.ToInt32(map["elixirUnlockLevel"]);
            }
            if (map.Contains("friendsLimit"))
                friendsLimit = Convert.ToInt32(map["friendsLimit"]);
            // dailyQuestsUnlockLevel brings buttonsAnimationMaxLevel and disablePayment with it.
            if (map.Contains("dailyQuestsUnlockLevel"))
            {
                dailyQuestsUnlockLevel = Convert.ToInt32(map["dailyQuestsUnlockLevel"]);
                buttonsAnimationMaxLevel = Convert.ToInt32(map["buttonsAnimationMaxLevel"]);
                disablePayment = Convert.ToBoolean(map["disablePayment"]);
            }
            // foodContracts marks the group that also carries tutorialVersion.
            if (map.Contains("foodContracts"))
            {
                tutorialVersion = Convert.ToInt32(map["tutorialVersion"]);
                foreach (object contract in (IList)map["foodContracts"])
                    foodContracts.Add(new FoodContractData((IDictionary)contract));
            }
            // rouletteDataList marks the breeding group, which brings five numbers and five
            // collections.
            if (map.Contains("rouletteDataList"))
            {
                breedUnlockLevel = Convert.ToInt32(map["breedUnlockLevel"]);
                rouletteRarityPercentLowMaxLevel = Convert.ToInt32(map["rouletteRarityPercentLowMaxLevel"]);
                rouletteRarityPercentMiddleMaxLevel = Convert.ToInt32(map["rouletteRarityPercentMiddleMaxLevel"]);
                speedUpSecondsPerFeather = Convert.ToInt32(map["speedUpSecondsPerFeather"]);
                speedUpFreeSeconds = Convert.ToInt32(map["speedUpFreeSeconds"]);
                foreach (object tile in (IList)map["rouletteDataList"])
                    rouletteDataList.Add(new RouletteData((IDictionary)tile));
                foreach (DictionaryEntry gene in (IDictionary)map["creaturesGeneRarity"])
                {
                    List<int> rarities = new List<int>();
                    foreach (object rarity in (IList)gene.Value) rarities.Add(Convert.ToInt32(rarity));
                    // Text keys are parsed, so "3" becomes 3. Assigning through the indexer keeps
                    // the last value when two keys parse to the same int, rather than throwing.
                    creaturesGeneRarity[Int32.Parse(gene.Key.ToString())] = rarities;
                }
                foreach (DictionaryEntry gene in (IDictionary)map["carouselDataList"])
                {
                    List<CarouselCardData> cards = new List<CarouselCardData>();
                    foreach (object card in (IList)gene.Value) cards.Add(new CarouselCardData((IDictionary)card));
                    carouselDataList[gene.Key.ToString()] = cards;
                }
                foreach (DictionaryEntry pair in (IDictionary)map["breedGeneResults"])
                    breedGeneResults[pair.Key.ToString()] = Convert.ToInt32(pair.Value);
                foreach (DictionaryEntry gene in (IDictionary)map["geneIdNames"])
                    geneIdNames[Int32.Parse(gene.Key.ToString())] = gene.Value.ToString();
                foreach (object row in (IList)map["nestCoolDownDurations"])
                    nestCoolDownDurations.Add(new ItemCoolDownDurationData((IDictionary)row));
            }
        }
    }
}
