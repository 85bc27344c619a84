/*
 * Parses a roulette tile, filling all three rarity tables through the same ReadProbs routine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    /// <summary>
    /// A roulette tile: reached from `point` breeding points on, with the rarity odds (rarity id -> probability in
    /// percent and card count) for low, middle and high player levels.
    /// </summary>
    public class RouletteData
    {
        public string name;
        public int point;
        public Dictionary<int, RouletteProbs> rarity_percent_low_levels = new Dictionary<int, RouletteProbs>();
        public Dictionary<int, RouletteProbs> rarity_percent_middle_levels = new Dictionary<int, RouletteProbs>();
        public Dictionary<int, RouletteProbs> rarity_percent_high_levels = new Dictionary<int, RouletteProbs>();

        public class RouletteProbs
        {
            public float probability;
            /// <summary>
            /// This default only holds for RouletteProbs built elsewhere, because ReadProbs always
            /// overwrites count from the JSON.
            /// </summary>
            public int count = 1;
        }

        public RouletteData(IDictionary map)
        {
            name = map["name"].ToString();
            point = Convert.ToInt32(map["point"]);
            ReadProbs((IDictionary)map["rarity_percent_low_levels"], rarity_percent_low_levels);
            ReadProbs((IDictionary)map["rarity_percent_middle_levels"], rarity_percent_middle_levels);
            ReadProbs((IDictionary)map["rarity_percent_high_levels"], rarity_percent_high_levels);
        }

        /// <summary>
        /// Each key is parsed as an int, so "3" becomes 3 and a non-numeric key throws
        /// FormatException. Assigning through the indexer means a key that parses to an existing
        /// id, such as "03" after "3", replaces the earlier entry instead of throwing.
        /// </summary>
        private static void ReadProbs(IDictionary map, Dictionary<int, RouletteProbs> probs)
        {
            foreach (DictionaryEntry entry in map)
            {
                // Each value must itself be a map that holds probability and count.
                IDictionary value = (IDictionary)entry.Value;
                RouletteProbs p = new RouletteProbs();
                p.probability = Convert.ToSingle(value["probability"]);
                p.count = Convert.ToInt32(value["count"]);
                probs[Int32.Parse(entry.Key.ToString())] = p;
            }
        }
    }
}
