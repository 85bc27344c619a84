/*
 * Keeps the quest state that the server sends, namely the story chapters, today's daily set, the
 * player's position in both and the dogs shown in the quest dialog's slots, in a lazily created
 * singleton. Init rebuilds all of it from a quests JSON block, and it runs again after every claim
 * and every RequestQuests, so each server answer replaces the local state. StartQuest takes the
 * price locally, marks the quest as started and reports it to the server. A timer set up in the
 * constructor counts down the running quests and the wait for the next daily set, then fetches
 * that set. ClaimQuest is sent only when the time is up; the server decides success, after which
 * rewards are applied and the new state is loaded. Network callbacks move their work onto the main
 * thread before they touch data or UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using data;
using MiniJSON;
using UnityEngine;
using util;

namespace manager
{
    public class QuestsManager
    {
        /// <summary>
        /// These type strings are sent with start and claim requests and are compared in
        /// QuestClaimed to choose between the story and daily flags and log events.
        /// </summary>
        public static readonly string TYPE_STORY = "story";
        public static readonly string TYPE_DAILY = "daily";
        public static readonly string STATUS_SUCCESS = "success";
        public static readonly string STATUS_FAIL = "fail";

        private static QuestsManager instance;

        /// <summary>
        /// The chapters are stored in order, and chapter numbers start at 1, so chapter n is
        /// storyChapters[n - 1].
        /// </summary>
        public List<List<QuestData>> storyChapters = new List<List<QuestData>>();
        public List<QuestData> userStoryQuests = new List<QuestData>();
        public List<QuestData> userDailyQuests = new List<QuestData>();
        public int currentChapter = 1;
        public int currentStoryQuestIndex;
        public int currentDailyQuestIndex;
        /// <summary>
        /// Lowered by one on each timer tick once today's daily set is finished; at 0 a new set is
        /// requested.
        /// </summary>
        public long dailyQuestRemainingTime;
        public List<BirdData> storySelectedDogs = new List<BirdData>();
        public List<BirdData> dailySelectedDogs = new List<BirdData>();
        public int storyQuestSuccessProcent { get; set; }
        public int dailySuccessProcent { get; set; }
        /// <summary>
        /// Set by CalculateSuccessProcent when any selected dog's gene differs from its slot's
        /// requirement.
        /// </summary>
        public bool geneMismatch;
        private Timer timer;
        /// <summary>
        /// Makes sure only one get_quests request goes out when the daily wait reaches 0; Init
        /// clears it when the answer arrives.
        /// </summary>
        private bool dailyRequestSent;

        private QuestsManager()
        {
            // Needs GameScene.instance to exist, because the timer is registered with the scene,
            // which drives TimerComplete.
            timer = new Timer(1f, true, true);
            timer.completeTimerHandler += TimerComplete;
            GameScene.instance.AddUpdateable(timer);
        }

        public static QuestsManager GetInstance()
        {
            if (instance == null)
            {
                instance = new QuestsManager();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            // The next GetInstance builds a new manager, which registers a timer of its own.
            instance = null;
        }

        // The quests block of get_user / get_quests / claim_quest: the chapters, today's daily set and where the player is.
        public void Init(IDictionary json)
        {
            // Cleared first so that a repeated Init replaces the chapters instead of appending to
            // them.
            storyChapters.Clear();
            foreach (object chapter in (IList)json["chapters"])
            {
                List<QuestData> quests = new List<QuestData>();
                foreach (object quest in (IList)chapter)
                {
                    quests.Add(new QuestData((IDictionary)quest));
                }
                storyChapters.Add(quests);
            }
            currentChapter = Convert.ToInt32(json["chapter"]);
            currentStoryQuestIndex = Convert.ToInt32(json["storyIndex"]);
            // A chapter number past the last chapter, such as 4 when there are 3, leaves no story
            // quests, so GetStoryQuestData returns null.
            userStoryQuests = currentChapter <= storyChapters.Count ? storyChapters[currentChapter - 1] : new List<QuestData>();
            userDailyQuests = new List<QuestData>();
            foreach (object quest in (IList)json["dailyQuests"])
            {
                userDailyQuests.Add(new QuestData((IDictionary)quest));
            }
            currentDailyQuestIndex = Convert.ToInt32(json["dailyIndex"]);
            dailyQuestRemainingTime = Convert.ToInt64(json["dailyQuestRemainingTime"]);
            // A new daily set has arrived, so the next time the wait runs out it may send a
            // request again.
            dailyRequestSent = false;
            // The selections are rebuilt from the server's record of started quests; a quest that
            // has not started yields an empty list, so any unsent selection is dropped.
            storySelectedDogs = GetQuestDogs(GetStoryQuestData());
            dailySelectedDogs = GetQuestDogs(GetDailyQuestData());
        }

        public QuestData GetStoryQuestData()
        {
            // Returns null once the index reaches the end of the chapter, for example index 5 in a
            // chapter of 5 quests.
            return currentStoryQuestIndex < userStoryQuests.Count ? userStoryQuests[currentStoryQuestIndex] : null;
        }

        // Past the last quest there is no next one: an empty QuestData whose null requirements hide the next-quest button.
        public QuestData GetNextStoryQuestData()
        {
            // Example: at index 2 of 5 this returns the quest at index 3; at index 4 it falls
            // through to the first quest of the next chapter, which is
            // storyChapters[currentChapter] because chapter numbers start at 1.
            if (currentStoryQuestIndex + 1 < userStoryQuests.Count)
            {
                return userStoryQuests[currentStoryQuestIndex + 1];
            }
            if (currentChapter < storyChapters.Count && storyChapters[currentChapter].Count > 0)
            {
                return storyChapters[currentChapter][0];
            }
            return new QuestData();
        }

        public QuestData GetDailyQuestData()
        {
            return currentDailyQuestIndex < userDailyQuests.Count ? userDailyQuests[currentDailyQuestIndex] : null;
        }

        public string GetCurrentStateInChapter()
        {
            // Shown counting from 1, so index 2 in a chapter of 5 reads "3/5".
            return (currentStoryQuestIndex + 1) + "/" + userStoryQuests.Count;
        }

        public string GetCurrentChapter()
        {
            return StringsConstants.CHAPTER + " " + currentChapter;
        }

        public string GetCurrentDailyStateInChapter()
        {
            return (currentDailyQuestIndex + 1) + "/" + userDailyQuests.Count;
        }

        // The player's dogs in all rooms, for the quest dialog's cards.
        public List<BirdData> GetUserDogs()
        {
            // Dogs are listed in cage order, and within each cage in the cage's own order; the
            // list is built again on every call.
            List<BirdData> dogs = new List<BirdData>();
            foreach (CageData cage in DataManager.GetInstanse().userData.cages)
            {
                dogs.AddRange(cage.birds);
            }
            return dogs;
        }

        private BirdData FindDog(int userBirdId)
        {
            foreach (BirdData dog in GetUserDogs())
            {
                // The quest record holds the id as an int and BirdData holds it as a string, so
                // the int is turned into text before comparing.
                if (dog.userBirdId == userBirdId.ToString())
                {
                    return dog;
                }
            }
            return null;
        }

        // The dogs of a started quest in requirement order, as the dialog's slots show them.
        private List<BirdData> GetQuestDogs(QuestData questData)
        {
            List<BirdData> dogs = new List<BirdData>();
            if (questData == null || !questData.isQuestStarted)
            {
                return dogs;
            }
            // A copy is sorted so that questData.questDog keeps its order; dogs that are no longer
            // in any cage are skipped, so the result can be shorter than the requirement list.
            List<QuestData.QuestBirdData> questDogs = new List<QuestData.QuestBirdData>(questData.questDog);
            questDogs.Sort((a, b) => a.requirementKey.CompareTo(b.requirementKey));
            foreach (QuestData.QuestBirdData questDog in questDogs)
            {
                BirdData dog = FindDog(questDog.userBirdId);
                if (dog != null)
                {
                    dogs.Add(dog);
                }
            }
            return dogs;
        }

        public void ResetAllData()
        {
            storySelectedDogs = GetQuestDogs(GetStoryQuestData());
            // Only the story side is reset, back to what the server recorded; daily selections and
            // the daily percentage are left as they are.
            storyQuestSuccessProcent = 0;
        }

        public void ClearCurrentSlot(BirdData dogData, int index)
        {
            // The dialog then recomputes the percentage from the shortened list.
            storySelectedDogs.Remove(dogData);
            GameScene.instance.questStoryDialog.SetSuccessProcent();
        }

        public void ClearCurrentDailyQuestSlot(BirdData dogData, int index)
        {
            dailySelectedDogs.Remove(dogData);
            GameScene.instance.questStoryDialog.SetDailySuccessProcent();
        }

        // Each requirement counts alike. A dog of another gene gives nothing; a dog of the right gene gives half for its
        // level and half for its rarity, each in proportion up to the required value. The slots' markers show what fits.
        public int CalculateSuccessProcent(List<BirdData> dogs, QuestData questData, bool isStory)
        {
            // Returns 0 when there is nothing to fulfil, which also keeps the final division away
            // from a count of zero.
            if (questData == null || questData.questInputRequirments == null || questData.questInputRequirments.Count == 0)
            {
                return 0;
            }
            // Once a quest has started, the percentage fixed at the start is returned unchanged,
            // because that value is what the server was sent.
            if (questData.isQuestStarted)
            {
                return questData.successProcent;
            }
            QuestStoryDialog dialog = GameScene.instance.questStoryDialog;
            List<QuestStorySelectedItem> slots = isStory ? dialog.selectedQuestItemsList : dialog.selectedDailyQuestItemsList;
            geneMismatch = false;
            float sum = 0f;
            for (int i = 0; i < questData.questInputRequirments.Count; i++)
            {
                QuestData.QuestInputReqData requirement = questData.questInputRequirments[i];
                // Requirement i pairs with slot i; a missing slot, an unselected slot or a dog
                // that is not in the passed list adds nothing but still counts in the divisor.
                QuestStorySelectedItem slot = i < slots.Count ? slots[i] : null;
                if (slot == null || !slot.isSelected || !dogs.Contains(slot.dogData))
                {
                    continue;
                }
                BirdData dog = slot.dogData;
                // The level is stored as text and parsed here, so a non-numeric level throws.
                int level = int.Parse(dog.level);
                bool geneFits = dog.geneId == requirement.geneId;
                bool levelFits = level >= requirement.level;
                bool rarityFits = dog.rarityID >= requirement.rarityId;
                // All three markers are updated before the gene check, so a dog of the wrong gene
                // still shows its level and star results.
                if (geneFits) slot.ShowRequirementDogGreen(); else slot.ShowRequirementDogRed();
                if (levelFits) slot.ShowRequirementLevelGreen(); else slot.ShowRequirementLevelRed();
                if (rarityFits) slot.ShowRequirementStarGreen(); else slot.ShowRequirementStarRed();
                if (!geneFits)
                {
                    geneMismatch = true;
                    continue;
                }
                // Max(1, ...) keeps a required value of 0 from dividing by zero. Example:
                // requiring level 10 and rarity 3, a dog of level 5 and rarity 3 gives 0.5*0.5 +
                // 0.5*1 = 0.75.
                sum += 0.5f * Mathf.Min(1f, (float)level / Mathf.Max(1, requirement.level));
                sum += 0.5f * Mathf.Min(1f, (float)dog.rarityID / Mathf.Max(1, requirement.rarityId));
            }
            // Continuing the example, with two requirements and only one filled, RoundToInt(0.75 *
            // 100 / 2) = RoundToInt(37.5) = 38, so the result falls between 0 and 100.
            return Mathf.RoundToInt(sum * 100f / questData.questInputRequirments.Count);
        }

        public void StartStoryQuest(QuestData questData, Dictionary<int, string> dogsByRequirement)
        {
            // StartQuest must run first, because GetQuestDogs returns an empty list until
            // isQuestStarted is set.
            StartQuest(questData, TYPE_STORY);
            storySelectedDogs = GetQuestDogs(questData);
            AnalyticsManager.instance.LogStoryQuestStartEvent(questData, currentStoryQuestIndex, questData.successProcent);
        }

        public void StartDailyQuest(QuestData questData, Dictionary<int, string> dogsByRequirement)
        {
            StartQuest(questData, TYPE_DAILY);
            dailySelectedDogs = GetQuestDogs(questData);
            AnalyticsManager.instance.LogDailyQuestStartEvent(questData, currentDailyQuestIndex, questData.successProcent);
        }

        private void StartQuest(QuestData questData, string type)
        {
            UserData userData = DataManager.GetInstanse().userData;
            // Coins are taken and the UI is refreshed before the server answers; a successful
            // answer then overwrites the coin total with the server's value.
            userData.coin -= questData.questPrice;
            questData.isQuestStarted = true;
            questData.TimeRemaining = questData.Duration;
            // With a Duration of 0 the quest is finished at once, since TimerComplete only counts
            // down while TimeRemaining is above 0.
            questData.isQuestCompleted = questData.Duration == 0;
            GameScene.instance.UpdateSceneUIView();
            // The quest's dog records are sent as one JSON array string.
            List<object> dogs = new List<object>();
            foreach (QuestData.QuestBirdData questDog in questData.questDog)
            {
                dogs.Add(questDog.asJson);
            }
            HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
            request.onSuccess += delegate(object response)
            {
                // The state and UI update is passed through RunOnMainThread, because it changes
                // Unity objects.
                GameScene.instance.RunOnMainThread(delegate
                {
                    userData.coin = Convert.ToInt32(((IDictionary)response)["coin"]);
                    GameScene.instance.UpdateSceneUIView();
                });
            };
            // Sends the percentage as it stands now, and the server later uses it to decide the
            // claim.
            HttpClientManager.getInstance().StartQuest(type, questData.Id, questData.successProcent, Json.Serialize(dogs), request);
        }

        public void ClaimStoryQuest()
        {
            ClaimQuest(GetStoryQuestData(), TYPE_STORY, currentStoryQuestIndex);
        }

        public void ClaimDailyQuest()
        {
            ClaimQuest(GetDailyQuestData(), TYPE_DAILY, currentDailyQuestIndex);
        }

        // The server rolls the outcome with the chance stored at the start and answers the new quest state.
        private void ClaimQuest(QuestData questData, string type, int index)
        {
            // Nothing is sent until the quest has started and its countdown has reached 0.
            if (questData == null || !questData.isQuestStarted || questData.TimeRemaining > 0)
            {
                return;
            }
            HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
            request.onSuccess += delegate(object response)
            {
                GameScene.instance.RunOnMainThread(delegate
                {
                    IDictionary answer = (IDictionary)response;
                    // QuestClaimed runs before Init, so it still sees the claimed quest and its
                    // old index; Init then replaces the lists and indexes with the server's new
                    // state.
                    QuestClaimed(questData, type, index, Convert.ToBoolean(answer["success"]));
                    Init((IDictionary)answer["quests"]);
                });
            };
            HttpClientManager.getInstance().ClaimQuest(type, questData.Id, request);
        }

        private void QuestClaimed(QuestData questData, string type, int index, bool success)
        {
            // Frees the quest's dogs, using inQuest for story quests and inDailyQuest for daily
            // ones.
            foreach (QuestData.QuestBirdData questDog in questData.questDog)
            {
                BirdData dog = FindDog(questDog.userBirdId);
                if (dog != null)
                {
                    if (type == TYPE_STORY) dog.inQuest = false; else dog.inDailyQuest = false;
                }
            }
            List<RewardData> rewards = new List<RewardData>();
            if (success)
            {
                foreach (RewardData reward in questData.successRewards)
                {
                    // Each reward uses the token of a randomly chosen quest dog; Random.Range with
                    // ints excludes its upper bound, so any index from 0 to Count - 1 can be
                    // picked.
                    RewardManager.GetInstance().ProcessReweard(reward, questData.questDog[UnityEngine.Random.Range(0, questData.questDog.Count)].tokenId);
                    rewards.Add(reward);
                }
            }
            if (type == TYPE_STORY)
            {
                AnalyticsManager.instance.LogStoryQuestCompleteEvent(questData, index, rewards, success ? STATUS_SUCCESS : STATUS_FAIL, questData.successProcent);
            }
            else
            {
                AnalyticsManager.instance.LogDailyQuestCompleteEvent(questData, index, rewards, success ? STATUS_SUCCESS : STATUS_FAIL, questData.successProcent);
            }
            if (InputController.instance.isTutorialMode)
            {
                // In tutorial mode the outcome is also sent as an event, so the tutorial can react
                // to a completed or failed quest.
                EventManager.TriggerEvent(success ? TutorialManager.QUEST_COMPLETE : TutorialManager.QUEST_FAIL);
            }
            if (success)
            {
                // On success the gathered rewards are handed over through GiveTrueReward; on
                // failure only a toast is shown.
                RewardManager.GetInstance().GiveTrueReward(rewards, true, StringsConstants.QUEST_COMPLETED);
            }
            else
            {
                Util.ShowToastMassage(StringsConstants.FAILED, Color.white, UtilConstants.TOAST_TIME);
            }
        }

        // Once a second: the running quests count down, and so does the wait for the next daily set, which is then fetched.
        private void TimerComplete()
        {
            // The dialog is looked up on every tick, and labels are updated only while it is open.
            QuestStoryDialog dialog = GameScene.instance.questStoryDialog;
            QuestData storyQuestData = GetStoryQuestData();
            // Counts down only while a quest is running; when it reaches 0, isQuestCompleted is
            // set and ClaimQuest will accept the quest.
            if (storyQuestData != null && storyQuestData.isQuestStarted && storyQuestData.TimeRemaining > 0)
            {
                storyQuestData.TimeRemaining--;
                storyQuestData.isQuestCompleted = storyQuestData.TimeRemaining == 0;
                if (dialog.IsOpen)
                {
                    dialog.SetTimerLabel(storyQuestData.TimeRemaining);
                }
            }
            QuestData dailyQuestData = GetDailyQuestData();
            if (dailyQuestData != null && dailyQuestData.isQuestStarted && dailyQuestData.TimeRemaining > 0)
            {
                dailyQuestData.TimeRemaining--;
                dailyQuestData.isQuestCompleted = dailyQuestData.TimeRemaining == 0;
                if (dialog.IsOpen)
                {
                    dialog.SetDailyTimerLabel(dailyQuestData.TimeRemaining);
                }
            }
            // The wait for a new daily set runs only when today's set was non-empty and is
            // finished, meaning the index is past its end.
            if (dailyQuestData == null && userDailyQuests.Count > 0)
            {
                if (dailyQuestRemainingTime > 0)
                {
                    dailyQuestRemainingTime--;
                    if (dialog.IsOpen)
                    {
                        dialog.SetDailyQuestRemaningTimer();
                    }
                }
                else if (!dailyRequestSent)
                {
                    // The flag is set before the request, so later ticks at 0 send nothing until
                    // Init clears it.
                    dailyRequestSent = true;
                    RequestQuests();
                }
            }
        }

        public void RequestQuests()
        {
            HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
            request.onSuccess += delegate(object response)
            {
                GameScene.instance.RunOnMainThread(delegate
                {
                    // A successful answer reloads all quest state through Init, which also clears
                    // dailyRequestSent.
                    Init((IDictionary)((IDictionary)response)["quests"]);
                });
            };
            HttpClientManager.getInstance().GetQuests(request);
        }
    }
}
