/*
 * Polls quest state once a second and switches the quest button between three views. A countdown
 * shows the shortest running timer among the story quest, the daily quest and the first nest dog's
 * breeding. A done badge shows when any of those has finished, and a new-quest badge when none is
 * running. Update adds up frame time and calls SetQuestTimer, which reads the quest and breed
 * managers fresh each time. The static instance belongs to the first object to wake until
 * ClearInstance resets it.
 */
using UnityEngine;
using util;
using manager;
using System.Collections.Generic;

public class QuestButton : MonoBehaviour
{
    public static QuestButton instance;
    private float currentTimer;
    public UISprite icon;
    public UILabel questTimer;
    public GameObject questTimerView;
    public GameObject questDoneView;
    public GameObject questNewView;
    public GameObject questClockView;
    private readonly string BUTTON_STORY = "story";
    private readonly string BUTTON_DAILY = "daily";
    private readonly string BUTTON_BREED = "breed";
    /// <summary>
    /// Polling interval in seconds, compared against the frame-time total kept in currentTimer.
    /// </summary>
    private int TIMER = 1;
    void Start()
    {
    }

    void Update()
    {
        currentTimer += Time.deltaTime;
        if (currentTimer >= TIMER)
        {
            // Reset to zero rather than reduced by TIMER, so any overshoot past one second is
            // dropped and at most one refresh runs per frame.
            currentTimer = 0;
            CheckStateTimerComplete();
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second QuestButton destroys only this component, not its GameObject, and the first
            // registered instance stays in place.
            Destroy(this);
        }
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    private void CheckStateTimerComplete()
    {
        SetQuestTimer();
    }

    public void SetQuestTimer()
    {
        long storyTimer = 0;
        bool isComplete = false;
        if (QuestsManager.GetInstance().GetStoryQuestData() != null)
        {
            storyTimer = QuestsManager.GetInstance().GetStoryQuestData().TimeRemaining;
            // A story timer of zero counts as finished only once the quest has started; an
            // unstarted quest at zero is just left out of the running timers below.
            if (QuestsManager.GetInstance().GetStoryQuestData().isQuestStarted && storyTimer == 0)
            {
                isComplete = true;
            }
        }
        long dailyTimer = 0;

        if (QuestsManager.GetInstance().GetDailyQuestData() != null)
        {
            dailyTimer = QuestsManager.GetInstance().GetDailyQuestData().TimeRemaining;
            if (QuestsManager.GetInstance().GetDailyQuestData().isQuestStarted && dailyTimer == 0)
            {
                isComplete = true;
            }
        }

        long breedTimer = 0;
        if (QuestsBreedManager.GetInstance().nest != null &&
            QuestsBreedManager.GetInstance().nest.firstDogData != null)
        {
            breedTimer = QuestsBreedManager.GetInstance().nest.firstDogData.breedTime;
            // Unlike the quests, a breed time of zero marks completion with no started check,
            // whenever the nest has a first dog.
            if (QuestsBreedManager.GetInstance().nest.firstDogData.breedTime == 0)
            {
                isComplete = true;
            }
        }

        // Completion of any one source outranks the countdown, so the done badge shows even while
        // other timers still run.
        if (!isComplete)
        {
            Dictionary<string, long> runningTimers = new Dictionary<string, long>();
            HideQuestDoneView();
            if (storyTimer != 0)
                runningTimers.Add(BUTTON_STORY, storyTimer);
            if (dailyTimer != 0)
                runningTimers.Add(BUTTON_DAILY, dailyTimer);
            if (breedTimer != 0)
                runningTimers.Add(BUTTON_BREED, breedTimer);

            if (runningTimers.Count > 0)
            {
                // -1 marks "not yet set", so the first entry always wins. Example: story 120,
                // daily not running and breed 45 give the entries story=120 and breed=45, and
                // minTime ends as 45.
                long minTime = -1;
                string minType = string.Empty;
                foreach (KeyValuePair<string, long> entry in runningTimers)
                {
                    if (entry.Value < minTime || minTime == -1)
                    {
                        minTime = entry.Value;
                        minType = entry.Key;
                    }
                }
                
                ShowQuestTimer();
                HideQuestNewView();
                // Only the smallest remaining time is displayed; which source it came from does
                // not change the view.
                questTimer.text = Util.convertTimeInSecondsToString(minTime);
            }
            else
            {
                // No story, daily or breed timer is running, so the label is blanked and the
                // new-quest badge is shown.
                questTimer.text = string.Empty;
                HideQuestTimer();
                ShowQuestNewView();
            }
        }
        else
        {
            HideQuestTimer();
            HideQuestNewView();
            ShowQuestDoneView();
        }
    }

    public void ShowQuestTimer()
    {
        questTimerView.SetActive(true);
    }

    public void HideQuestTimer()
    {
        questTimerView.SetActive(false);
    }

    public void ShowQuestDoneView()
    {
        questDoneView.SetActive(true);
    }

    public void HideQuestDoneView()
    {
        questDoneView.SetActive(false);
    }

    public void ShowQuestNewView()
    {
        questNewView.SetActive(true);
    }

    public void HideQuestNewView()
    {
        questNewView.SetActive(false);
    }

    public void StartIconAnimation()
    {
        // The icon pulses only for players at or below the configured level cap; above it this
        // call leaves the tween as it is.
        if (DataManager.GetInstanse().userData.level <= DataManager.GetInstanse().userData.configData.buttonsAnimationMaxLevel)
        {
            icon.GetComponent<TweenScale>().enabled = true;
        }
    }

    public void StopIconAnimation()
    {
        icon.GetComponent<TweenScale>().enabled = false;
    }
}
