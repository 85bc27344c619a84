/*
 * Builds a tutorial step from a parsed map: it reads the step's fields and creates one child
 * object per sub-step. It then links every sub-step to its neighbours, so each TutorialSubStep can
 * see the one before and the one after it. While the step's object is enabled, it listens for
 * SUB_STEP_END_EVENT. Each end event switches the finished sub-step off and the next one on. Steps
 * compare by id, so a sorted list of them follows the server's numbering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using manager;

// One tutorial step: its data from the server and one TutorialSubStep child per sub-step. Activating the step's
// object runs its sub-steps in order; when the last one ends the step triggers STEP_END_EVENT.
public class TutorialStep : MonoBehaviour, IComparable<TutorialStep>
{
    public class TutorialStepData
    {
        public int id;
        public string name;
        public string type;
        public string requirement;
        public string rewardName;
        public IList<TutorialSubStep> tutorialSubSteps = new List<TutorialSubStep>();
    }

    public TutorialStepData stepData;
    public int currentSubStepIndex;

    /// <summary>
    /// Init must run before the object is enabled, because OnEnable does nothing while stepData is
    /// null. name, type, requirement, rewardName and subSteps are read without a presence check,
    /// and the text fields go through ToString.
    /// </summary>
    public void Init(object data)
    {
        IDictionary map = (IDictionary)data;
        stepData = new TutorialStepData();
        stepData.id = Convert.ToInt32(map["id"]);
        stepData.name = map["name"].ToString();
        stepData.type = map["type"].ToString();
        stepData.requirement = map["requirement"].ToString();
        stepData.rewardName = map["rewardName"].ToString();

        TutorialSubStep prevSubStep = null;
        foreach (object subStepJson in (IList)map["subSteps"])
        {
            // The new GameObject is active at creation, so the sub-step's OnEnable runs here
            // before its Init and returns at once on its null subStepData.
            TutorialSubStep subStep = new GameObject(string.Empty, new Type[] { typeof(TutorialSubStep) }).GetComponent<TutorialSubStep>();
            subStep.Init(subStepJson, prevSubStep);
            // Init runs first so the sub-step's id is known; a step named "breed" with sub-step id
            // 3 gives the child "breed_3".
            subStep.name = stepData.name + "_" + subStep.subStepData.id;
            subStep.transform.parent = transform;
            // Kept inactive so that only ActivateSubStep starts a sub-step's behaviour.
            subStep.gameObject.SetActive(false);
            if (prevSubStep != null)
            {
                // Forward link; the backward link came from Init's prevSubStep argument. The last
                // sub-step keeps a null nextSubStep, which TutorialSubStep.Complete reads when
                // deciding whether to close the bubble.
                prevSubStep.subStepData.nextSubStep = subStep;
            }
            stepData.tutorialSubSteps.Add(subStep);
            prevSubStep = subStep;
        }
    }

    void OnEnable()
    {
        if (stepData == null)
        {
            return;
        }
        // Resetting here makes a re-enabled step start again from its first sub-step.
        currentSubStepIndex = 0;
        EventManager.StartListening(TutorialManager.SUB_STEP_END_EVENT, SubStepEnded);
        ActivateSubStep();
    }

    void OnDisable()
    {
        EventManager.StopListening(TutorialManager.SUB_STEP_END_EVENT, SubStepEnded);
    }

    private void ActivateSubStep()
    {
        if (AnalyticsManager.instance != null)
        {
            // Logged once per sub-step activation, with TutorialManager's currentStepIndex
            // alongside this step.
            AnalyticsManager.instance.LogTutorialStep(TutorialManager.instance.currentStepIndex, this);
        }
        // With an empty subSteps list, index 0 is out of range here.
        stepData.tutorialSubSteps[currentSubStepIndex].gameObject.SetActive(true);
    }

    private void SubStepEnded()
    {
        // Switching the finished sub-step off runs its OnDisable, which removes its complete-event
        // listener.
        stepData.tutorialSubSteps[currentSubStepIndex].gameObject.SetActive(false);
        // With three sub-steps, indexes 0 and 1 advance to the next one, and index 2 ends the
        // step.
        if (currentSubStepIndex < stepData.tutorialSubSteps.Count - 1)
        {
            currentSubStepIndex++;
            ActivateSubStep();
        }
        else
        {
            // This step keeps listening for sub-step ends until its object is disabled.
            EventManager.TriggerEvent(TutorialManager.STEP_END_EVENT);
        }
    }

    /// <summary>
    /// Ascending by stepData.id; both steps must already have been through Init.
    /// </summary>
    public int CompareTo(TutorialStep other)
    {
        return stepData.id.CompareTo(other.stepData.id);
    }
}
