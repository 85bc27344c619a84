/*
 * Reads the ten trait values of a shop dog from a parsed JSON map. Every key is read, and
 * Convert.ToInt32 turns a null value into 0 and rounds a fractional one to the nearest even
 * integer.
 */
using System;
using System.Collections;

namespace data
{
    // A shop dog's ten traits (shop.json "properties"), listed by PetInfoDialog.
    public class ShopBirdDataProperties
    {
        public int Tail, Tall, Long, Mouth, Ears, Eyes, Nose, Curvytail, Hairy, Pattern;

        public ShopBirdDataProperties(IDictionary json)
        {
            Tail = Convert.ToInt32(json["Tail"]);
            Tall = Convert.ToInt32(json["Tall"]);
            Long = Convert.ToInt32(json["Long"]);
            Mouth = Convert.ToInt32(json["Mouth"]);
            Ears = Convert.ToInt32(json["Ears"]);
            Eyes = Convert.ToInt32(json["Eyes"]);
            Nose = Convert.ToInt32(json["Nose"]);
            Curvytail = Convert.ToInt32(json["Curvytail"]);
            Hairy = Convert.ToInt32(json["Hairy"]);
            Pattern = Convert.ToInt32(json["Pattern"]);
        }
    }
}
