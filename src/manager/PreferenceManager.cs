/*
 * Keeps small per-device flags and counters in Unity's PlayerPrefs, reached through a lazily
 * created singleton that holds no state of its own, so every getter reads the stored value afresh.
 * Each setter writes its key and then calls PlayerPrefs.Save, so the value reaches disk at once
 * instead of waiting for the application to quit. Booleans are stored as the ints 1 and 0, and a
 * getter treats only a stored 1 as true. Missing keys fall back to the default passed to each
 * getter. Two keys are prefixes, to which a requirement name or an ad id is appended.
 */
using UnityEngine;

namespace manager
{
    public class PreferenceManager
    {
        /// <summary>
        /// These strings are the key names on disk, so renaming one makes values saved under the
        /// old name unreadable.
        /// </summary>
        private static readonly string USER_ID = "user_id";
        private static readonly string UNLOCKED_GOOD_SYNCHED = "unlocked_good_synched";
        private static readonly string TUTORIAL_VERSION = "tutorial_version";
        private static readonly string TUTORIAL_STEP_INDEX = "tutorial_step_index";
        /// <summary>
        /// Prefix for one key per requirement, such as "tutorial_requirement_" + "x" giving
        /// "tutorial_requirement_x".
        /// </summary>
        private static readonly string TUTORIAL_REQUIREMENT = "tutorial_requirement_";
        private static readonly string TUTORIAL_PASSED = "tutorial_passed";
        private static readonly string SHOW_QUEST_BUTTON = "show_quest_button";

        private static readonly string REWARDS_LIST = "rewards_list";
        private static readonly string TUTORIAL_FIRST_QUEST_FAIL = "tutorial_first_quest_fail";
        private static readonly string TUTORIAL_FIRST_BREED = "tutorial_first_breed";
        private static readonly string LATER_CNT = "later_cnt";
        private static readonly string CROSS_TYPE_BREED_COUNT = "cross_type_breed_count";
        private static readonly string GOT_SHEPHARD_FROM_CROSS_BREED = "got_shephard_from_cross_breed";
        private static readonly string CAROUSEL_REWARD_DOG_ID = "carousel_reward_dog_id";
        private static readonly string CAROUSEL_REWARD_COUNT = "carousel_reward_count";
        /// <summary>
        /// Prefix followed by the ad id as text, such as ad 3 giving "interstatial_ad_count_3".
        /// </summary>
        private static readonly string INTERSTATIAL_AD_COUNT = "interstatial_ad_count_";

        private static PreferenceManager instance;

        private PreferenceManager() { }

        /// <summary>
        /// Built on the first call and reused afterwards.
        /// </summary>
        public static PreferenceManager getInstance()
        {
            if (instance == null)
            {
                instance = new PreferenceManager();
            }
            return instance;
        }

        /// <summary>
        /// The object holds no data, so clearing it loses no stored values; the next getInstance
        /// builds a new one over the same PlayerPrefs.
        /// </summary>
        public static void ClearInstance()
        {
            instance = null;
        }

        public string GetUserId()
        {
            // Returns an empty string while no id has been saved.
            return PlayerPrefs.GetString(USER_ID, string.Empty);
        }

        public void SetUserId(string userId)
        {
            PlayerPrefs.SetString(USER_ID, userId);
            PlayerPrefs.Save();
        }

        public void SetUnlockedGoodSynched(bool synched)
        {
            PlayerPrefs.SetInt(UNLOCKED_GOOD_SYNCHED, synched ? 1 : 0);
            PlayerPrefs.Save();
        }

        public int GetTutorialVersion()
        {
            // Returns -1 while no tutorial version has been saved.
            return PlayerPrefs.GetInt(TUTORIAL_VERSION, -1);
        }

        public void SetTutorialVersion(int version)
        {
            PlayerPrefs.SetInt(TUTORIAL_VERSION, version);
            PlayerPrefs.Save();
        }

        public int GetTutorialStepIndex()
        {
            return PlayerPrefs.GetInt(TUTORIAL_STEP_INDEX, 0);
        }

        public void SetTutorialStepIndex(int index)
        {
            PlayerPrefs.SetInt(TUTORIAL_STEP_INDEX, index);
            PlayerPrefs.Save();
        }

        public bool IsTutorialRequirement(string requirement)
        {
            // A requirement that was never set reads 0 and so counts as not met.
            return PlayerPrefs.GetInt(TUTORIAL_REQUIREMENT + requirement, 0) == 1;
        }

        public void SetTutorialRequirement(string requirement)
        {
            // This class only ever stores 1 for a requirement and offers no call that sets one
            // back to 0.
            PlayerPrefs.SetInt(TUTORIAL_REQUIREMENT + requirement, 1);
            PlayerPrefs.Save();
        }

        public bool IsTutorialPassed()
        {
            return PlayerPrefs.GetInt(TUTORIAL_PASSED, 0) == 1;
        }

        public void SetTutorialPassed(bool passed)
        {
            PlayerPrefs.SetInt(TUTORIAL_PASSED, passed ? 1 : 0);
            PlayerPrefs.Save();
        }

        public bool GetShowQuestButton()
        {
            return PlayerPrefs.GetInt(SHOW_QUEST_BUTTON, 0) == 1;
        }

        public bool IsTutorialFirstQuestFail()
        {
            return PlayerPrefs.GetInt(TUTORIAL_FIRST_QUEST_FAIL, 0) == 1;
        }

        public bool IsTutorialFirstBreed()
        {
            return PlayerPrefs.GetInt(TUTORIAL_FIRST_BREED, 0) == 1;
        }

        public void SetTutorialFirstBreed(bool bred)
        {
            PlayerPrefs.SetInt(TUTORIAL_FIRST_BREED, bred ? 1 : 0);
            PlayerPrefs.Save();
        }

        public string GetRewardsList()
        {
            // The rewards are kept as one string, which is empty when nothing has been stored or
            // after CleareRewards.
            return PlayerPrefs.GetString(REWARDS_LIST, string.Empty);
        }

        public void SetRewardsList(string rewards)
        {
            PlayerPrefs.SetString(REWARDS_LIST, rewards);
            PlayerPrefs.Save();
        }

        public void CleareRewards()
        {
            // Deleting the key makes GetRewardsList fall back to its empty default again.
            PlayerPrefs.DeleteKey(REWARDS_LIST);
            PlayerPrefs.Save();
        }

        public int GetLaterCnt()
        {
            return PlayerPrefs.GetInt(LATER_CNT, 0);
        }

        public void SetLaterCnt(int count)
        {
            PlayerPrefs.SetInt(LATER_CNT, count);
            PlayerPrefs.Save();
        }

        // breeding: the inuit x shepherd cross-breed counter, and the carousel keys that the nest clears when it is claimed
        public int GetCrossTypeBreedCount()
        {
            // Returns 0 until a count has been saved.
            return PlayerPrefs.GetInt(CROSS_TYPE_BREED_COUNT, 0);
        }

        public void SetCrossTypeBreedCount(int count)
        {
            PlayerPrefs.SetInt(CROSS_TYPE_BREED_COUNT, count);
            PlayerPrefs.Save();
        }

        public bool CheckIfGotShephardFromCrossBreed()
        {
            return PlayerPrefs.GetInt(GOT_SHEPHARD_FROM_CROSS_BREED, 0) == 1;
        }

        public void SetGotShephardFromCrossBreed(bool got)
        {
            PlayerPrefs.SetInt(GOT_SHEPHARD_FROM_CROSS_BREED, got ? 1 : 0);
            PlayerPrefs.Save();
        }

        public void ClearCarouselRewardDogID()
        {
            // Deleting the key, rather than writing a value, means later reads get whatever
            // default their reader passes.
            PlayerPrefs.DeleteKey(CAROUSEL_REWARD_DOG_ID);
            PlayerPrefs.Save();
        }

        public void ClearCarouselRewardCount()
        {
            PlayerPrefs.DeleteKey(CAROUSEL_REWARD_COUNT);
            PlayerPrefs.Save();
        }

        // ads: how many times each ad has counted a full-screen showing; the tutorial-passed flag as the ad icon logs it
        public int GetInterstatialAdCount(int adId)
        {
            // Each ad id has its own counter, which starts at 0.
            return PlayerPrefs.GetInt(INTERSTATIAL_AD_COUNT + adId, 0);
        }

        public void SetInterstatialAdCount(int adId, int count)
        {
            PlayerPrefs.SetInt(INTERSTATIAL_AD_COUNT + adId, count);
            PlayerPrefs.Save();
        }

        public bool IsOldTutorialPassed()
        {
            // Reads the same key as IsTutorialPassed, so the two calls always agree.
            return IsTutorialPassed();
        }
    }
}
