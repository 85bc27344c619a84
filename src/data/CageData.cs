/*
 * Holds one of a player's rooms as parsed from a server map: its ids, place, level and name, plus
 * the dogs and items placed in it. Each dog and item is built from its own sub-map. birds and
 * items stay empty when their keys are absent. The counting methods read only the birds list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    public class CageData
    {
        public string userCageId;
        public int cageId;
        public int index;
        public int level;
        public string name;
        public IList<BirdData> birds = new List<BirdData>();
        public IList<ItemData> items = new List<ItemData>();
        /// <summary>
        /// Returns the same list object as birds.
        /// </summary>
        public IList<BirdData> birdDataList { get { return birds; } }

        public CageData(IDictionary map)
        {
            // These five keys are read without a presence check; the ints are parsed from their
            // text form.
            userCageId = map["userCageId"].ToString();
            cageId = Int32.Parse(map["cageId"].ToString());
            index = Int32.Parse(map["index"].ToString());
            level = Int32.Parse(map["level"].ToString());
            name = map["name"].ToString();
            if (map.Contains("birds"))
            {
                foreach (object bird in (IList)map["birds"])
                {
                    // Each BirdData computes its own trainPoint while it is being built.
                    birds.Add(new BirdData((IDictionary)bird));
                }
            }
            if (map.Contains("items"))
            {
                foreach (object item in (IList)map["items"])
                {
                    items.Add(new ItemData((IDictionary)item));
                }
            }
        }

        // The dogs out of the egg (cageIndex: the room's place in its owner's list)
        public int getCageBigBirdsCount(int cageIndex)
        {
            int count = 0;
            foreach (BirdData bird in birds)
            {
                // Counts every dog whose age isn't egg; ages [0, 2, 1] give 2.
                if (bird.age != BirdData.egg)
                {
                    count++;
                }
            }
            return count;
        }

        public int GetFriendCageBigBirdsCount(int cageIndex)
        {
            // Gives the same count as getCageBigBirdsCount for a friend's room.
            return getCageBigBirdsCount(cageIndex);
        }

        public int getBirdCount()
        {
            return birds.Count;
        }
    }
}
