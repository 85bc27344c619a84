/*
 * Holds one item, either taken fresh from the shop catalogue or read back with its placement in a
 * room. The catalogue constructor copies only name, type and prices, leaving userItemId null,
 * position and rotation zero and onOff false. The map constructor needs the placement keys and
 * takes type, usage and prices only when they are present. The is-properties below sort items by
 * an exact, case-sensitive comparison of type.
 */
using System;
using System.Collections;

namespace data
{
    public class ItemData : ui.FlingerItemData
    {
        public string userItemId;
        public string itemId;
        public string name;
        public float x;
        public float y;
        public float z;
        public int rotateY;
        public int wallIndex;
        public bool onOff;
        /// <summary>
        /// Starts empty, so every is-property is false for an item whose map has no "type".
        /// </summary>
        public string type = string.Empty;
        public int currentUsageCount;
        public float remainingCoolDownTime;
        public int price;
        public int buyPriceFeather;
        public int sellPriceCoins;
        public int sellPriceFeather;
        public bool isFeed { get { return type == "feeder"; } }
        public bool isTypeProducer { get { return type == "producer"; } }
        public bool isBirdHouse { get { return type == "house"; } }
        public bool isTypeNest { get { return type == "nest"; } }
        public bool isWallItem { get { return type == "wall"; } }
        public bool isTypeTV { get { return type == "tv"; } }
        public bool isTypeUnderItem { get { return type == "bedding"; } }
        public bool isTypeBed { get { return type == "bed"; } }
        public bool isTypeSofa { get { return type == "sofa"; } }

        /// <summary>
        /// Builds an item from its catalogue entry alone; nothing about placement or usage is set.
        /// </summary>
        public ItemData(ShopItemData shopItemData)
        {
            itemId = shopItemData.ItemId;
            name = shopItemData.Name;
            type = shopItemData.Type;
            price = shopItemData.Price;
            buyPriceFeather = shopItemData.BuyPriceFeather;
            sellPriceCoins = shopItemData.SellPriceCoins;
            sellPriceFeather = shopItemData.SellPriceFeather;
        }

        /// <summary>
        /// Missing optional keys keep the field defaults: zero counts and prices and an empty type.
        /// </summary>
        public ItemData(IDictionary map)
        {
            userItemId = map["userItemId"].ToString();
            itemId = map["itemId"].ToString();
            name = map["name"].ToString();
            x = Convert.ToSingle(map["x"]);
            y = Convert.ToSingle(map["y"]);
            z = Convert.ToSingle(map["z"]);
            // rotateY and wallIndex go through Int32.Parse of the string form, so a value such as
            // 90.5 throws FormatException instead of rounding.
            rotateY = Int32.Parse(map["rotateY"].ToString());
            wallIndex = Int32.Parse(map["wallIndex"].ToString());
            onOff = Convert.ToBoolean(map["onOff"]);
            if (map.Contains("type")) type = map["type"].ToString();
            if (map.Contains("currentUsageCount")) currentUsageCount = Convert.ToInt32(map["currentUsageCount"]);
            if (map.Contains("remainingCoolDownTime")) remainingCoolDownTime = Convert.ToSingle(map["remainingCoolDownTime"]);
            if (map.Contains("price")) price = Convert.ToInt32(map["price"]);
            if (map.Contains("buyPriceFeather")) buyPriceFeather = Convert.ToInt32(map["buyPriceFeather"]);
            if (map.Contains("sellPriceCoins")) sellPriceCoins = Convert.ToInt32(map["sellPriceCoins"]);
            if (map.Contains("sellPriceFeather")) sellPriceFeather = Convert.ToInt32(map["sellPriceFeather"]);
        }
    }
}
