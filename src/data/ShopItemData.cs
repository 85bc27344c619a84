/*
 * Reads one catalogue item from a parsed JSON map. Only ItemId and Name are always read; the type
 * and the four prices fall back to an empty string or 0 when their keys are absent, so an item
 * with no Price costs 0 coins. ItemData's catalogue constructor copies these fields.
 */
using System;
using System.Collections;
using util;

namespace data
{
    // An item of the shop catalogue: price in coins (Price) or feathers (BuyPriceFeather), sell
    // prices and type.
    public class ShopItemData
    {
        public string ItemId;
        public string Name;
        public string Type;
        public int Price;
        public int BuyPriceFeather;
        public int SellPriceCoins;
        public int SellPriceFeather;

        public ShopItemData(IDictionary json)
        {
            ItemId = Convert.ToString(json["ItemId"]);
            Name = Convert.ToString(json["Name"]);
            Type = json.Contains("Type") ? Convert.ToString(json["Type"]) : string.Empty;
            Price = json.Contains("Price") ? Convert.ToInt32(json["Price"]) : 0;
            BuyPriceFeather = json.Contains("BuyPriceFeather") ? Convert.ToInt32(json["BuyPriceFeather"]) : 0;
            SellPriceCoins = json.Contains("SellPriceCoins") ? Convert.ToInt32(json["SellPriceCoins"]) : 0;
            SellPriceFeather = json.Contains("SellPriceFeather") ? Convert.ToInt32(json["SellPriceFeather"]) : 0;
        }

        /// <summary>
        /// Example: ItemId "7" gives SHOP_ITEMS_URL + "7.png"; Path is the same for every item.
        /// </summary>
        public string Url { get { return UtilConstants.SHOP_ITEMS_URL + ItemId + ".png"; } }

        public string Path { get { return UtilConstants.SHOP_ITEM_PATH; } }
    }
}
