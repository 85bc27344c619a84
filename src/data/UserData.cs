/*
 * Builds the player's state from one parsed JSON map: resources, rooms, cards, friends, gifts,
 * clan, unlocked pets and inventory. The required keys are read first. Each optional section is
 * then read only when its key is present; otherwise it leaves its empty list, null or empty
 * string. The constructor depends on order: cages must be filled before the current room is
 * picked, and the clan levels are read from the same configData map that ConfigData was built
 * from.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    public class UserData
    {
        public string id;
        public int level;
        public int experience;
        public int coin;
        public int feather;
        public int food;
        public int bone;
        public int curCage;
        public ConfigData configData;
        /// <summary>
        /// Rooms are kept in JSON order, and curCage indexes into this list from 0.
        /// </summary>
        public IList<CageData> cages = new List<CageData>();
        /// <summary>
        /// The current room, which is the same object as cages[curCage], not a copy.
        /// </summary>
        public CageData cageData;
        public List<CardData> cards = new List<CardData>();
        public string fbId = string.Empty;
        public bool isPayingUser;
        public string registrationDate = string.Empty;
        public IList<string> userUnlockedPetIds = new List<string>();
        public List<BirdData> inventoryBirds = new List<BirdData>();
        public List<ItemData> inventoryItems = new List<ItemData>();
        public UserFoodContractData userFoodContractData;
        // friends: the server's clock at load, the neighbours (the player's own entry first) and the received gifts
        public string name = string.Empty;
        public long serverTime;
        public IList<FriendData> friendsDataList = new List<FriendData>();
        public IList<GiftData> giftsList = new List<GiftData>();
        public ClanData clanData;
        public IList<ClanLevelData> clanLevelDataList = new List<ClanLevelData>();

        /// <summary>
        /// Makes an exact, case-sensitive match of the id string against the unlocked list, and
        /// returns false when userUnlockedPetIds is empty.
        /// </summary>
        public bool CheckIfPetIsUnlocked(string birdId)
        {
            return userUnlockedPetIds.Contains(birdId);
        }

        public UserData(IDictionary map)
        {
            id = map["id"].ToString();
            // Each of these numbers goes through Int32.Parse of its string form, so a fractional
            // value such as 5.5 throws FormatException.
            level = Int32.Parse(map["level"].ToString());
            experience = Int32.Parse(map["experience"].ToString());
            coin = Int32.Parse(map["coin"].ToString());
            feather = Int32.Parse(map["feather"].ToString());
            food = Int32.Parse(map["food"].ToString());
            bone = Int32.Parse(map["bone"].ToString());
            curCage = Int32.Parse(map["curCage"].ToString());
            configData = new ConfigData((IDictionary)map["configData"]);
            IList cagesJson = (IList)map["cages"];
            for (int i = 0; i < cagesJson.Count; i++)
            {
                cages.Add(new CageData((IDictionary)cagesJson[i]));
            }
            // curCage must lie in 0..cages.Count-1. With three rooms and curCage 2 this picks the
            // third, while curCage 3 or an empty cage list throws ArgumentOutOfRangeException.
            cageData = cages[curCage];
            if (map.Contains("userFoodContract"))
                userFoodContractData = new UserFoodContractData((IDictionary)map["userFoodContract"]);
            if (map.Contains("cards"))
                foreach (object card in (IList)map["cards"])
                    cards.Add(new CardData((IDictionary)card));
            if (map.Contains("fbId")) fbId = map["fbId"].ToString();
            if (map.Contains("name")) name = map["name"].ToString();
            if (map.Contains("serverTime")) serverTime = Convert.ToInt64(map["serverTime"]);
            if (map.Contains("friendsDataList"))
                foreach (object friend in (IList)map["friendsDataList"])
                    friendsDataList.Add(new FriendData((IDictionary)friend));
            if (map.Contains("giftsList"))
                foreach (object gift in (IList)map["giftsList"])
                    giftsList.Add(new GiftData((IDictionary)gift));
            if (map.Contains("isPayingUser")) isPayingUser = Convert.ToBoolean(map["isPayingUser"]);
            if (map.Contains("registrationDate")) registrationDate = map["registrationDate"].ToString();
            if (map.Contains("userUnlockedPetIds"))
                foreach (object petId in (IList)map["userUnlockedPetIds"])
                    userUnlockedPetIds.Add(petId.ToString());
            if (map.Contains("clanData")) clanData = new ClanData((IDictionary)map["clanData"]);
            // configData is required above, so only its clanLevels list is optional here.
            IDictionary config = (IDictionary)map["configData"];
            if (config.Contains("clanLevels"))
                foreach (object clanLevel in (IList)config["clanLevels"])
                    clanLevelDataList.Add(new ClanLevelData((IDictionary)clanLevel));
            // The inventory section and both of its lists are optional; a missing one leaves the
            // matching list empty.
            IDictionary inventory = map.Contains("inventory") ? (IDictionary)map["inventory"] : null;
            if (inventory != null && inventory.Contains("birds"))
                foreach (object bird in (IList)inventory["birds"])
                    inventoryBirds.Add(new BirdData((IDictionary)bird));
            if (inventory != null && inventory.Contains("items"))
                foreach (object item in (IList)inventory["items"])
                    inventoryItems.Add(new ItemData((IDictionary)item));
        }
    }
}
