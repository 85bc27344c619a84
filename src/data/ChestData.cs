/*
 * Holds one chest of the shop catalogue parsed from a server map. id and type are read without a
 * presence check. name, description, price, priceCurrency and both reward fields are read only
 * when present. When absent, they fall back to empty text, a price of 0, an empty reward list or
 * an empty RewardData. Url and Path give the chest image's location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using util;

namespace data
{
    // A chest (pack) of the shop catalogue: its price, the rewards it holds (rewardList) and the
    // possible extra rewards (additionalRewardData.valueObject.secondaryRewards).
    public class ChestData
    {
        public static readonly string TYPE_RESOURCE = "resource";

        public int id;
        public string name;
        public string type;
        public string description;
        public int price;
        public string priceCurrency;
        public IList<RewardData> rewardList = new List<RewardData>();
        public RewardData additionalRewardData = new RewardData();

        public ChestData(IDictionary json)
        {
            id = Convert.ToInt32(json["id"]);
            name = json.Contains("name") ? Convert.ToString(json["name"]) : string.Empty;
            type = Convert.ToString(json["type"]);
            description = json.Contains("description") ? Convert.ToString(json["description"]) : string.Empty;
            price = json.Contains("price") ? Convert.ToInt32(json["price"]) : 0;
            priceCurrency = json.Contains("priceCurrency") ? Convert.ToString(json["priceCurrency"]) : string.Empty;
            if (json.Contains("rewardList"))
                rewardList = RewardData.ListFromJson(json["rewardList"]);
            if (json.Contains("additionalRewardData"))
                additionalRewardData = new RewardData((IDictionary)json["additionalRewardData"]);
        }

        /// <summary>
        /// A chest with id 5 gives SHOP_CHEST_URL followed by "5.png".
        /// </summary>
        public string Url { get { return UtilConstants.SHOP_CHEST_URL + id + ".png"; } }

        public string Path { get { return UtilConstants.SHOP_CHEST_PATH; } }
    }
}
