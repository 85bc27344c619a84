/*
 * Parses the shop JSON once, when GetInstance first runs, into lists that the lookups below scan
 * in order, returning the first match or null. ClearInstance drops the singleton, so the next
 * GetInstance reads and parses the resource again. Each dog entry also yields a catalogue card
 * with count 1 and the dog's title under its CardId; UseCreatureCard spends the player's own cards
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using data;
using ui;
using UnityEngine;

namespace manager
{
    // The shop catalogue (Resources/Data/shop.json): dogs and their cards, items, chests and dog
    // behaviours; the shop's inventory row; spending a dog card on the nursery.
    public partial class ShopDataManager
    {
        public static readonly string CATEGORY_SCENE_DOG = "scene_dog";
        public static readonly string CATEGORY_BREED_QUEST = "breed_quest";
        public static readonly string CATEGORY_DAILY_QUEST = "daily_quest";
        public static readonly string CATEGORY_STORY_QUEST = "story_quest";
        public static readonly string CATEGORY_CHEST = "chests";
        public static readonly string CATEGORY_ALL_BIRDS = "all_birds";

        public static readonly string CATALOGUE_PATH = "Data/shop";

        private static ShopDataManager instance;

        public List<ShopBirdData> dogs = new List<ShopBirdData>();
        public List<CardData> cards = new List<CardData>();
        public List<ShopItemData> items = new List<ShopItemData>();
        public List<ChestData> chests = new List<ChestData>();
        public Dictionary<int, string> behaviours = new Dictionary<int, string>();
        public List<FlingerItemData> inventoryItems = new List<FlingerItemData>();

        private ShopDataManager()
        {
            TextAsset catalogue = Resources.Load<TextAsset>(CATALOGUE_PATH);
            IDictionary json = MiniJSON.Json.Deserialize(catalogue.text) as IDictionary;
            // A missing "dogs", "items", "chests" or "behaviours" key reads as null through
            // IDictionary, and the loop over it then throws.
            foreach (object dog in (IList)json["dogs"])
            {
                ShopBirdData shopBirdData = new ShopBirdData((IDictionary)dog);
                dogs.Add(shopBirdData);
                CardData card = new CardData();
                card.id = shopBirdData.CardId;
                card.cardName = shopBirdData.Title;
                // With two dogs sharing a CardId, two cards are added and GetCardById returns the
                // first.
                card.count = 1;
                cards.Add(card);
            }
            foreach (object item in (IList)json["items"])
                items.Add(new ShopItemData((IDictionary)item));
            foreach (object chest in (IList)json["chests"])
                chests.Add(new ChestData((IDictionary)chest));
            // JSON keys are strings, so {"3": "sit"} gives behaviours[3] = "sit"; a non-numeric
            // key throws FormatException, and "3" next to "03" throws from Add.
            foreach (DictionaryEntry entry in (IDictionary)json["behaviours"])
                behaviours.Add(int.Parse(entry.Key.ToString()), entry.Value.ToString());
        }

        /// <summary>
        /// No locking; the first call pays for the catalogue load.
        /// </summary>
        public static ShopDataManager GetInstance()
        {
            if (instance == null)
                instance = new ShopDataManager();
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        public CardData GetCardById(int id)
        {
            return cards.Find(c => c.id == id);
        }

        public ShopBirdData GetDogByCardId(int cardId)
        {
            return dogs.Find(d => d.CardId == cardId);
        }

        public ShopBirdData GetBirdById(string birdId)
        {
            return dogs.Find(d => d.BirdId == birdId);
        }

        /// <summary>
        /// geneId is matched as an int; BirdId and ItemId use string ==, which is ordinal and
        /// case-sensitive.
        /// </summary>
        public ShopBirdData GetDogByGeneId(int geneId)
        {
            return dogs.Find(d => d.geneId == geneId);
        }

        public ShopItemData GetItemById(string itemId)
        {
            return items.Find(i => i.ItemId == itemId);
        }

        public ChestData GetChestById(int id)
        {
            return chests.Find(c => c.id == id);
        }
    }
}
