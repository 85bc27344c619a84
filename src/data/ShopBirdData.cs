/*
 * Reads one dog of the shop catalogue from a parsed JSON map and derives where its image is
 * fetched from. The traits object is optional, and shopBirdDataProperties stays null when it is
 * absent.
 */
using System;
using System.Collections;
using util;

namespace data
{
    // A dog of the shop catalogue: its card, rarity (1 common .. 5 legendary), gene and names.
    public class ShopBirdData
    {
        public string BirdId;
        public int CardId;
        public int RarityId;
        public string Title;
        public string specieName;
        public int geneId;
        public string geneName;
        public ShopBirdDataProperties shopBirdDataProperties;

        public ShopBirdData(IDictionary json)
        {
            BirdId = Convert.ToString(json["BirdId"]);
            // Without CardId, the card id falls back to the numeric BirdId: "12" gives 12, while a
            // non-numeric BirdId then throws FormatException.
            CardId = json.Contains("CardId") ? Convert.ToInt32(json["CardId"]) : int.Parse(BirdId);
            RarityId = Convert.ToInt32(json["RarityId"]);
            Title = Convert.ToString(json["Title"]);
            specieName = Convert.ToString(json["specieName"]);
            geneId = Convert.ToInt32(json["geneId"]);
            geneName = Convert.ToString(json["geneName"]);
            if (json.Contains("properties")) shopBirdDataProperties = new ShopBirdDataProperties((IDictionary)json["properties"]);
        }

        /// <summary>
        /// Example: BirdId "12" gives SHOP_BIRDS_URL + "12.png".
        /// </summary>
        public string Url { get { return UtilConstants.SHOP_BIRDS_URL + BirdId + ".png"; } }

        public string Path { get { return UtilConstants.SHOP_BIRD_PATH; } }
    }
}
