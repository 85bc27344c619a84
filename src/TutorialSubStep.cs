/*
 * Reads one sub-step's fields from a parsed map and keeps the links to its neighbouring sub-steps.
 * Enabling the object switches off all touches through TutorialManager and hands the text to the
 * shared tutorial bubble. It also arms the bubble's more button for anywhere-touch sub-steps and
 * publishes the target through TutorialManager.tutorialObject and POINT_ON_GAME_OBJECT_EVENT. When
 * the complete event fires, Complete reports any requirement, clears the target and arrow, turns
 * touches back on and may close the bubble. It then triggers SUB_STEP_END_EVENT so the owning
 * TutorialStep moves on.
 */
using System;
using System.Collections;
using UnityEngine;
using manager;

// One sub-step of a tutorial step. While its object is active it shows its text in the tutorial bubble, locks the
// touches to its target (the object named by objectName), points the arrow at it, and waits for completeEventName.
public class TutorialSubStep : MonoBehaviour
{
    public class TutorialSubStepData
    {
        public int id;
        public string text;
        public int characterId;
        public int fingerId;
        public float angle;
        public Vector2 charPosition;
        public Vector2 bubblePosition;
        public string objectName;
        public string completeEventName;
        public string requirement;
        public TutorialSubStep prevSubStep;
        public TutorialSubStep nextSubStep;
    }

    public TutorialSubStepData subStepData;

    /// <summary>
    /// prevSubStep is null for a step's first sub-step. text, objectName, completeEventName and
    /// requirement are read through ToString, so their keys must be present.
    /// </summary>
    public void Init(object data, TutorialSubStep prevSubStep)
    {
        IDictionary map = (IDictionary)data;
        subStepData = new TutorialSubStepData();
        subStepData.id = Convert.ToInt32(map["id"]);
        subStepData.text = map["text"].ToString();
        subStepData.characterId = Convert.ToInt32(map["characterId"]);
        subStepData.fingerId = Convert.ToInt32(map["fingerId"]);
        subStepData.angle = Convert.ToSingle(map["angle"]);
        // Built from two separate keys; charX 120 and charY -40 give (120, -40). bubblePosition is
        // formed the same way.
        subStepData.charPosition = new Vector2(Convert.ToSingle(map["charX"]), Convert.ToSingle(map["charY"]));
        subStepData.bubblePosition = new Vector2(Convert.ToSingle(map["bubbleX"]), Convert.ToSingle(map["bubbleY"]));
        subStepData.objectName = map["objectName"].ToString();
        subStepData.completeEventName = map["completeEventName"].ToString();
        subStepData.requirement = map["requirement"].ToString();
        subStepData.prevSubStep = prevSubStep;
    }

    void OnEnable()
    {
        // Guards against the enable that happens when TutorialStep creates the object, before Init
        // has run.
        if (subStepData == null)
        {
            return;
        }
        TutorialManager tutorialManager = TutorialManager.instance;
        TutorialBubble bubble = GameScene.instance.tutorialBubbleScript;
        // Registered before any other work; both OnDisable and Complete remove it.
        EventManager.StartListening(subStepData.completeEventName, Complete);

        tutorialManager.DisableAllTouches();
        // An empty text leaves the bubble as the previous sub-step left it.
        if (subStepData.text.Length > 0)
        {
            bubble.Init(subStepData);
        }
        if (subStepData.completeEventName.Equals(TutorialManager.ANYWHERE_TOUCH_EVENT))
        {
            // The more button keeps its delegate across sub-steps, so adding it only once prevents
            // a single tap from triggering the event several times.
            if (bubble.moreButton.onClick.Count == 0)
            {
                EventDelegate.Add(bubble.moreButton.onClick, () => EventManager.TriggerEvent(TutorialManager.ANYWHERE_TOUCH_EVENT));
            }
            // Switches the more button's colliders back on after DisableAllTouches turned them
            // off, so the tap can be made.
            foreach (BoxCollider col in bubble.moreButton.GetComponentsInChildren<BoxCollider>(true))
            {
                col.enabled = true;
            }
        }

        // An empty objectName means the sub-step has no target. GameObject.Find only returns
        // active objects.
        GameObject target = subStepData.objectName.Length > 0 ? GameObject.Find(subStepData.objectName) : null;
        if (target != null)
        {
            tutorialManager.tutorialObject = target;
            EventManager.TriggerEvent(TutorialManager.POINT_ON_GAME_OBJECT_EVENT);
        }
        else if (subStepData.objectName.Length > 0)
        {
            // A named target that isn't found only logs a warning, and the sub-step still waits
            // for its complete event.
            Debug.LogWarning("Tutorial target not found: " + subStepData.objectName);
        }
    }

    void OnDisable()
    {
        if (subStepData != null)
        {
            EventManager.StopListening(subStepData.completeEventName, Complete);
        }
    }

    private void Complete()
    {
        // Removed first so that a repeated event cannot run Complete a second time.
        EventManager.StopListening(subStepData.completeEventName, Complete);
        TutorialManager tutorialManager = TutorialManager.instance;
        // NO_DATA marks a sub-step that has no requirement to report.
        if (!subStepData.requirement.Equals(TutorialManager.NO_DATA))
        {
            tutorialManager.RequirementSatisfied(subStepData.requirement);
        }
        // The target is saved as lastTutorialObject before it is cleared.
        tutorialManager.lastTutorialObject = tutorialManager.tutorialObject;
        tutorialManager.tutorialObject = null;
        tutorialManager.tutorialArrow.SetActive(false);
        tutorialManager.EnableAllTouches();

        TutorialBubble bubble = GameScene.instance.tutorialBubbleScript;
        // A text of this sub-step still waiting for the bubble's tween is no longer shown.
        bubble.CancelInvoke("InitWhenReady");
        // The bubble stays open when the next sub-step has text, because that sub-step re-inits
        // the bubble. isTweening is cleared again by TutorialBubbleTweening.CloseTweenComplete.
        if (bubble.IsOpen && (subStepData.nextSubStep == null || subStepData.nextSubStep.subStepData.text.Length == 0))
        {
            bubble.isTweening = true;
            bubble.Close();
        }
        // Triggered last so that TutorialStep switches this sub-step off only after its cleanup is
        // done.
        EventManager.TriggerEvent(TutorialManager.SUB_STEP_END_EVENT);
    }
}
