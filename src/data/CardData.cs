using System;
using System.Collections;

namespace data
{
    // A dog card of the shop catalogue; its id is the id of the dog it brings. count is how many
    // copies a reward or the player's collection holds.
    public class CardData
    {
        public int id;
        public string cardName;
        public int count;

        public CardData() { }

        public CardData(IDictionary json)
        {
            id = Convert.ToInt32(json["id"]);
            cardName = json.Contains("cardName") ? Convert.ToString(json["cardName"]) : string.Empty;
            count = json.Contains("count") ? Convert.ToInt32(json["count"]) : 1;
        }

        public CardData Clone()
        {
            return (CardData)MemberwiseClone();
        }
    }
}
