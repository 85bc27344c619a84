/*
 * Keeps the ids of unlocked goods sorted by type. init builds records from JSON dictionaries,
 * skips any whose Id is already held, and files each new GoodId into the fish, item or theme list
 * by a case-insensitive type match. Lookups are Contains checks on those lists. It is a lazily
 * created singleton; init sets PreferenceManager's unlocked-good synched flag and clearCache
 * clears it.
 */
using data;
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace manager
{
    public class UnlockedGoodsManager
    {
        public static readonly string TYPE_FISH = "fish";
        public static readonly string TYPE_ITEM = "item";
        public static readonly string TYPE_THEME = "theme";

        /// <summary>
        /// Created on the first GetInstance; ClearInstance drops it so the next call starts with
        /// empty lists.
        /// </summary>
        private static UnlockedGoodsManager instance;

        private IList<UserUnlockedGoodData> unlockedGoodsList = new List<UserUnlockedGoodData>();
        private IList<int> unlockedFishes = new List<int>();
        private IList<int> unlockedItems = new List<int>();
        private IList<int> unlockedThemes = new List<int>();

		public bool isInitialized;

        /// <summary>
        /// At construction the list is still the empty one from its initializer, so nothing is
        /// filed yet; the data arrives through init.
        /// </summary>
        private UnlockedGoodsManager()
        {
            try
            {
                if (unlockedGoodsList == null)
                {
                    unlockedGoodsList = new List<UserUnlockedGoodData>();
                }
                else
                {
                    for (int i = 0; i < unlockedGoodsList.Count; i++)
                    {
                        putGoodIdInAppropriateCollection(unlockedGoodsList[i]);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + " " + e.StackTrace);
            }
        }

        public static UnlockedGoodsManager GetInstance()
        {
            if (instance == null)
            {
                instance = new UnlockedGoodsManager();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        /// <summary>
        /// A good whose type matches none of the three constants stays in unlockedGoodsList but in
        /// no id list.
        /// </summary>
        private void putGoodIdInAppropriateCollection(UserUnlockedGoodData good)
        {
            if (string.Equals(good.Type, TYPE_FISH, StringComparison.OrdinalIgnoreCase))
            {
                unlockedFishes.Add(good.GoodId);
            }
            else if (string.Equals(good.Type, TYPE_ITEM, StringComparison.OrdinalIgnoreCase))
            {
                unlockedItems.Add(good.GoodId);
            }
            else if (string.Equals(good.Type, TYPE_THEME, StringComparison.OrdinalIgnoreCase))
            {
                unlockedThemes.Add(good.GoodId);
            }
        }

        /// <summary>
        /// The live lists are returned, so callers see later unlocks and can change the lists
        /// themselves.
        /// </summary>
        public IList<int> getUnlockedFisheIds()
        {
            return unlockedFishes;
        }

        public IList<int> getUnlockedItemIds()
        {
            return unlockedItems;
        }

        public IList<int> getUnlockedThemeIds()
        {
            return unlockedThemes;
        }

        /// <summary>
        /// isInitialized is set before parsing, so clearCache acts even if parsing throws partway;
        /// an exception is logged, and the synched flag is then not set.
        /// </summary>
        public void init(IList<object> unlockedGoodsDataJson)
        {
            try
            {
				isInitialized = true;
				if (unlockedGoodsDataJson != null) {
					for (int i = 0; i < unlockedGoodsDataJson.Count; i++) {
						UserUnlockedGoodData good = new UserUnlockedGoodData ((IDictionary)unlockedGoodsDataJson [i]);
						bool isAlreadyAdded = false;
						if (unlockedGoodsList != null && unlockedGoodsList.Count > 0) {
							for (int j = 0; j < unlockedGoodsList.Count; j++) {
								// Duplicates are found by record Id, not GoodId, and each new
								// record scans the whole list.
								if (unlockedGoodsList [j].Id == good.Id) {
									isAlreadyAdded = true;
									break;
								}
							}
						}
						if (!isAlreadyAdded) {
							unlockedGoodsList.Add (good);
							putGoodIdInAppropriateCollection (good);
						}

					}
				}
                PreferenceManager.getInstance().SetUnlockedGoodSynched(true);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + " " + e.StackTrace);
            }
        }

        /// <summary>
        /// Unlike init, this does not look for an existing Id, so unlocking the same good twice
        /// adds its GoodId twice.
        /// </summary>
        public void unlockNewGood(string type, int id, int goodId)
        {
            var userGood = new UserUnlockedGoodData(type, id, goodId);
            unlockedGoodsList.Add(userGood);
            putGoodIdInAppropriateCollection(userGood);

        }

        public bool isFishUnlocked(int fishId)
        {
            return unlockedFishes.Contains(fishId);
        }

        public bool isItemUnlocked(int itemId)
        {
            return unlockedItems.Contains(itemId);
        }

        public bool isThemeUnlocked(int themeId)
        {
            return unlockedThemes.Contains(themeId);
        }

        /// <summary>
        /// Only marks the data as not synched; the lists in memory stay as they are.
        /// </summary>
        public void clearCache()
        {
			if (!isInitialized) {
				return;
			}
            PreferenceManager.getInstance().SetUnlockedGoodSynched(false);
        }
    }
}
