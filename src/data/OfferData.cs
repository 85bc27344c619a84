using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    // The player's special offer (get_user's "offer"): a bundle of rewards at DiscountPrice instead of Price, in
    // diamonds or, with a store SKU, in money.
    public class OfferData
    {
        public string UserOfferId;
        public string Name;
        public string Description;
        public float Price;
        public float DiscountPrice;
        public bool isDiamondCurrency;
        public string Sku;
        public List<RewardData> rewardsList;

        public OfferData(IDictionary json)
        {
            UserOfferId = Convert.ToString(json["UserOfferId"]);
            Name = Convert.ToString(json["Name"]);
            Description = Convert.ToString(json["Description"]);
            Price = Convert.ToSingle(json["Price"]);
            DiscountPrice = Convert.ToSingle(json["DiscountPrice"]);
            isDiamondCurrency = Convert.ToBoolean(json["isDiamondCurrency"]);
            Sku = Convert.ToString(json["Sku"]);
            rewardsList = RewardData.ListFromJson(json["rewardsList"]);
        }
    }
}
