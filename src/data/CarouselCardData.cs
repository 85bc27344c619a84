using System;
using System.Collections;

namespace data
{
    // A dog card that the breed carousel can give: the shop dog's id and its rarity.
    public class CarouselCardData
    {
        public int dogId;
        public int rarity;

        public CarouselCardData(IDictionary map)
        {
            dogId = Convert.ToInt32(map["dogId"]);
            rarity = Convert.ToInt32(map["rarity"]);
        }
    }
}
