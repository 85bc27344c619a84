/*
 * Drives a step-by-step tutorial. On Awake the first instance requests the tutorial data over HTTP
 * and builds the pointing arrow and the bubble; on success Init turns the response into hidden
 * TutorialStep children, sorted into order. The current step index and the met requirements live
 * in PreferenceManager, so a restart resumes at the saved step, and a step whose requirement is
 * already recorded is skipped. STEP_END_EVENT advances the index and activates the next step until
 * CompleteTutorial re-enables touches, marks the tutorial passed and clears all events. Each
 * frame, Update keeps the arrow on moving targets and, during two steps, on a particular dog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using manager;
using frisbee;
using data;
using item;
using System;
namespace manager
{
    public class TutorialManager : MonoBehaviour
    {
        /// <summary>
        /// Event and requirement names shared with EventManager and PreferenceManager; the string
        /// value is what matches, not the field name, so ONE_DOG_UPGRADED_TO_ADULT carries
        /// grow_level_grow.
        /// </summary>
        public static readonly string ANYWHERE_TOUCH_EVENT = "touch_anywhere";
        public static readonly string DOG_EATING_EVENT = "dog_eating";
        public static readonly string DOG_HAPPY_EVENT = "happy_dog";
        public static readonly string DOG_GROW_LEVEL = "grow_level";
        /// <summary>
        /// Marks a step that has no requirement; ActivateCurrentStep compares stepData.requirement
        /// against this value.
        /// </summary>
        public static readonly string NO_DATA = "-1";
        public static readonly string STEP_END_EVENT = "step_end";
        public static readonly string SUB_STEP_END_EVENT = "sub_step_end";
        public static readonly string POINT_ON_GAME_OBJECT_EVENT = "point_on_game_object";
        public static readonly string EXIT_NEW_DOG_CLOSE_UP_VIEW_EVENT = "exit_new_dog_close_up_view";
        public static readonly string DOGS_ABLE_TO_BREED_ACTION_EVENT = "dogs_able_to_breed_action";
        public static readonly string DOGS_ABLE_TO_BREED_EVENT = "dogs_able_to_breed";
        public static readonly string DOGS_ABLE_TO_QUEST_EVENT = "dogs_able_to_quest";
        public static readonly string DOGS_ABLE_TO_QUEST_ACTION_EVENT = "dogs_able_to_quest_action";
        public static readonly string TUTORIAL_REWARD_DIALOG_OPEN = "tutorial_reward_dialog_open";
        public static readonly string FINISH_FOOD = "finish_food";
        public static readonly string CARD_OBTAINED = "card_obtained";
        public static readonly string QUEST_COMPLETE = "quest_complete";
        public static readonly string ONE_DOG_UPGRADED_TO_ADULT = "grow_level_grow";
        public static readonly string THIRD_QUEST_ABLE_DOGS = "third_quest_able_dogs";
        public static readonly string DOG_RETURN_EVENT = "dog_return";
        public static readonly string BREED_TAB_OPENED = "breed_tab_opened";
        public static readonly string CARD_NEEDED = "card_needed";
        public static readonly string BREED_STARTED = "breed_started";
        public static readonly string USER_LEVEL_FOR_OVEN = "user_level_oven";
        public static readonly string QUEST_FAIL = "quest_fail";
        public static readonly string FOOD_ORDERED = "food_ordered";
        public static readonly string DOG_SENT_TO_QUEST = "dog_sent_to_quest";
        public static readonly string DOG_SENT_TO_QUEST_1_5 = "dog_sent_to_quest_1_5";
        public static readonly string DOG_SENT_TO_QUEST_2 = "dog_sent_to_quest_2";
        public static readonly string DOGS_BREED = "dogs_breed";
        public static readonly string OVEN_UPGRADED = "oven_upgraded";
        public static readonly string CARD_GIVEN="card_given";
        public static readonly string CARD_SPEEDUP="card_speedup",CARD_SPEEDUP_ACTION="card_speedup_action";
		public static readonly string OVEN_CLAIMED="oven_claimed";
		public static readonly string CLAIM_TERRIER = "terrier_claimed_from_quest";
		public static readonly string TERRIER_IS_BACK = "terrier_is_back";


        /// <summary>
        /// Singleton set by the first Awake; ClearInstance resets it so that a later manager can
        /// take over.
        /// </summary>
        public static TutorialManager instance;
        /// <summary>
        /// tutorialObject is the target the arrow follows while a sub-step points at something;
        /// PointOnGameObject and SetArrowPosition read it directly, so it must be set before
        /// POINT_ON_GAME_OBJECT_EVENT fires.
        /// </summary>
        public GameObject tutorialArrow, tutorialObject, lastTutorialObject;
		/// <summary>
		/// Read from PreferenceManager at the end of every Awake, including the Awake of a
		/// duplicate that destroys itself.
		/// </summary>
		public static bool showQuestButton = false;
        /// <summary>
        /// Bounds of the arrow sprite divided by 400, measured once in Awake; TweenArrow uses its y
        /// part to back the arrow off by half its length.
        /// </summary>
        private Vector2 arrowSize;

		/// <summary>
		/// Index into tutorialSteps after sorting; StepEnded saves it after advancing, while
		/// skipping in ActivateCurrentStep moves it without saving.
		/// </summary>
		public int currentStepIndex;
        public List<TutorialStep> tutorialSteps = new List<TutorialStep>();
        public List<string> requirements = new List<string>();
        private TutorialSubStep currentTutorialStep;

        private GameScene gameScene;
        private GameObject gameObjectToPoint;
        /// <summary>
        /// The dog objects with bird ids 14 and 31, found by GetDogs; PermanentArrowPointer
        /// searches again each frame while either is still null.
        /// </summary>
        private GameObject terier, labrador;

        /// <summary>
        /// Set once Init gets past the passed check; PermanentArrowPointer touches tutorialSteps
        /// only after this is true.
        /// </summary>
        private bool tutorailInited = false;
        /// <summary>
        /// True while the permanent dog arrow is shown, so the arrow is hidden just once when
        /// neither dog case applies any more.
        /// </summary>
        private bool arrowDisable = false;
        private bool cardNeededSatisfied = false;

        private void Awake()
        {
            // Only the first instance sets itself up; any other instance destroys its own game
            // object.
            if (instance == null)
            {
                instance = this;
                // Init does not run here but later, from the success callback, which is passed to
                // the main thread through GameScene.RunOnMainThread.
                RequestTutorial();
                // The prefab is loaded and then cloned under the Anchor transform;
                // SetAsFirstSibling and the depths of 100000 set its draw order, and it starts
                // hidden.
                tutorialArrow = (GameObject)Resources.Load("Prefabs/TutorialArrow");
                tutorialArrow = (GameObject)Instantiate(tutorialArrow);
                tutorialArrow.transform.parent = GameObject.Find("Anchor").transform;
                tutorialArrow.transform.SetAsFirstSibling();
                tutorialArrow.GetComponent<UISprite>().depth = 100000;
                tutorialArrow.GetComponent<UIPanel>().depth = 100000;
                tutorialArrow.SetActive(false);
                arrowSize = (tutorialArrow.GetComponent<UISprite>().CalculateBounds().size / 400f);
                // Subscribed before any step exists; CompleteTutorial removes this listener again.
                EventManager.StartListening(POINT_ON_GAME_OBJECT_EVENT, PointOnGameObject);

                // The shared bubble is moved under the Dialog Container and centred, and the
                // TutorialBubble script of its Small child is stored on GameScene and hidden.
                GameObject tutorialBubble = GameScene.instance.tutorialBubble;
                tutorialBubble.SetActive(true);
                tutorialBubble.transform.parent = GameObject.Find("Dialog Container").transform;
                GameScene.instance.tutorialBubbleScript = tutorialBubble.transform.FindChild("Small").GetComponent<TutorialBubble>();
                tutorialBubble.transform.localPosition = Vector3.zero;
                GameScene.instance.tutorialBubbleScript.Hide();
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }

			showQuestButton = PreferenceManager.getInstance ().GetShowQuestButton ();
        }

        void Start()
        {
            // Cached for PointOnTutorialObject, which reads the dog-info dialog through it.
            gameScene = GameScene.instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        private void DogRetrunedFromQuestEvent()
        {
            // Relays a dog's return from a quest as DOG_RETURN_EVENT.
            EventManager.TriggerEvent(DOG_RETURN_EVENT);
        }

        private void PointOnGameObject()
        {
            // Shows the arrow at the current sub-step's angle, then re-enables every BoxCollider
            // and BoxCollider2D under tutorialObject, so after DisableAllTouches only the pointed
            // target responds.
            tutorialArrow.SetActive(true);
            // The angle belongs to the current step's current sub-step, picked by that step's
            // currentSubStepIndex.
            float angle = tutorialSteps[currentStepIndex].stepData.tutorialSubSteps[tutorialSteps[currentStepIndex].currentSubStepIndex].subStepData.angle;
            SetArrowPosition(angle);

            BoxCollider[] box_colliders = tutorialObject.GetComponentsInChildren<BoxCollider>();

            foreach (BoxCollider col in box_colliders)
            {
                col.enabled = true;
            }

            BoxCollider2D[] box_2d_colliders = tutorialObject.GetComponentsInChildren<BoxCollider2D>();

            foreach (BoxCollider2D col in box_2d_colliders)
            {
                col.enabled = true;
            }
        }

        /// <summary>
        /// The rotation is reset to identity before turning by angle about z, so calling this every
        /// frame from Update does not add the angles up.
        /// </summary>
        private void SetArrowPosition(float angle)
        {
            tutorialArrow.transform.rotation = Quaternion.identity;
            tutorialArrow.transform.Rotate(new Vector3(0, 0, angle));
            // For UI targets the local positions up the parent chain are summed until the arrow's
            // parent is reached, giving the target in the arrow's local space; the arrow's parent
            // must be an ancestor of the target, or t runs out to null.
            if (tutorialObject.layer == LayerMask.NameToLayer("UI"))
            {

                Vector3 localPosition = new Vector3(0, 0, 0);
                for (Transform t = tutorialObject.transform.parent; !t.Equals(tutorialArrow.transform.parent); t = t.parent)
                {
                    localPosition += t.localPosition;
                }
                localPosition += tutorialObject.transform.localPosition;
                BoxCollider collider = tutorialObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    // Moves the arrow back to the collider edge along its direction: at -90
                    // degrees cos is 0 and sin is -1, so x stays and y rises by half the collider
                    // height.
                    localPosition.x -= Mathf.Cos(angle * Mathf.Deg2Rad) * collider.size.x / 2;
                    localPosition.y -= Mathf.Sin(angle * Mathf.Deg2Rad) * collider.size.y / 2;
                }
                localPosition.z = 0;
                tutorialArrow.transform.localPosition = localPosition;
            }
            else
            {
                // World targets are raised by half the collider height, then carried from the main
                // camera's screen space into the UI camera's world space, with z set to 0.
                Vector3 position = tutorialObject.transform.position;
                BoxCollider collider = tutorialObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    position.y += collider.size.y / 2;
                }
                position = InputController.GetInstance().uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(position));
                position.z = 0;
                tutorialArrow.transform.position = position;
            }

        }

        /// <summary>
        /// Same placement as SetArrowPosition, but for an explicit target, used by the permanent
        /// dog arrow; a change to one placement needs the same change in the other.
        /// </summary>
        private void SetArrowPositionPermanent(float angle, GameObject objectToPoint)
        {
            tutorialArrow.transform.rotation = Quaternion.identity;

            tutorialArrow.transform.Rotate(new Vector3(0, 0, angle));
            if (objectToPoint.layer == LayerMask.NameToLayer("UI"))
            {

                Vector3 localPosition = new Vector3(0, 0, 0);
                for (Transform t = objectToPoint.transform.parent; !t.Equals(tutorialArrow.transform.parent); t = t.parent)
                {
                    localPosition += t.localPosition;
                }
                localPosition += objectToPoint.transform.localPosition;
                BoxCollider collider = objectToPoint.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    localPosition.x -= Mathf.Cos(angle * Mathf.Deg2Rad) * collider.size.x / 2;
                    localPosition.y -= Mathf.Sin(angle * Mathf.Deg2Rad) * collider.size.y / 2;
                }
                localPosition.z = 0;
                tutorialArrow.transform.localPosition = localPosition;
            }
            else
            {
                Vector3 position = objectToPoint.transform.position;
                BoxCollider collider = objectToPoint.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    position.y += collider.size.y / 2;
                }
                position = InputController.GetInstance().uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(position));
                position.z = 0;
                tutorialArrow.transform.position = position;
            }
        }

        /// <summary>
        /// Moves the arrow back half its sprite length along angle, then has iTween ping-pong it
        /// 0.06 units further along that line over 0.3 seconds. Mathf.Cos and Sin take radians, and
        /// angle is passed to them here without the degree conversion SetArrowPosition makes.
        /// </summary>
        private void TweenArrow(float angle)
        {
            float x = tutorialArrow.transform.position.x;
            float y = tutorialArrow.transform.position.y;
            float z = tutorialArrow.transform.position.z;
            tutorialArrow.transform.position = new Vector3(x - Mathf.Cos(angle) * arrowSize.y / 2,
                y - Mathf.Sin(angle) * arrowSize.y / 2, z);
            iTween.MoveTo(tutorialArrow, iTween.Hash("x", tutorialArrow.transform.position.x - 0.06f * Mathf.Cos(angle), "y",
                tutorialArrow.transform.position.y - 0.06f * Mathf.Sin(angle), "z", z, "time", 0.3f, "looptype", "pingPong", "easetype", iTween.EaseType.easeOutSine));
        }

        /// <summary>
        /// Turns off every BoxCollider found except those whose names contain Wall Button or
        /// tutorialbounds, every BoxCollider2D, and then all colliders under DogInfoNewDialog; that
        /// last search passes includeInactive, so it also reaches inactive children, which
        /// FindObjectsOfType does not return.
        /// </summary>
        public void DisableAllTouches()
        {
            BoxCollider[] box_colliders = FindObjectsOfType<BoxCollider>();
            foreach (BoxCollider col in box_colliders)
            {
                if (col.name.Contains("Wall Button") || col.name.Contains("tutorialbounds"))
                {
                    continue;
                }
                else
                {
                    col.enabled = false;
                }
            }
            BoxCollider2D[] box_2d_colliders = FindObjectsOfType<BoxCollider2D>();

            foreach (BoxCollider2D col in box_2d_colliders)
            {
                col.enabled = false;
            }

            box_colliders = GameObject.Find("DogInfoNewDialog").GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider col in box_colliders)
            {
                col.enabled = false;
            }
        }
		/// <summary>
		/// Undoes DisableAllTouches but keeps tutorialbounds colliders off, then enables every
		/// collider under UI Root (2D), inactive children included.
		/// </summary>
		public void EnableAllTouches(){
			BoxCollider[] box_colliders = FindObjectsOfType<BoxCollider>();
			foreach (BoxCollider col in box_colliders)
			{
				if (!col.name.Contains("tutorialbounds"))
				{
					col.enabled = true;
				}
			}

			BoxCollider2D[] box_2d_colliders = FindObjectsOfType<BoxCollider2D>();

			foreach (BoxCollider2D col in box_2d_colliders)
			{
				col.enabled = true;
			}
            box_colliders = GameObject.Find("UI Root (2D)").GetComponentsInChildren<BoxCollider>(true);
			foreach (BoxCollider col in box_colliders)
			{
				col.enabled = true;
			}
		}		

        void Update()
        {
            if (tutorialObject != null)
            {
                // Dog, nest and feeder targets are placed again every frame; any other target
                // keeps the position set when PointOnGameObject ran.
                if (tutorialObject.GetComponent<DogAI>() || tutorialObject.GetComponent<Nest>() || tutorialObject.GetComponent<FeederItem>())
                {
                    SetArrowPosition(tutorialSteps[currentStepIndex].stepData.tutorialSubSteps[tutorialSteps[currentStepIndex].currentSubStepIndex].subStepData.angle);
                }
            }

            // Runs every frame, even before Init, since it only reads the steps once
            // tutorailInited is set.
            PermanentArrowPointer();
        }

        private void RequestTutorial()
        {
            HttpClientManager.RequestObject tutorialRequestObject = new HttpClientManager.RequestObject();
            tutorialRequestObject.onSuccess += TutorialAPIOnSuccess;
            // Init is reached only through the onSuccess handler attached above.
            HttpClientManager.getInstance().GetTutorial(tutorialRequestObject);
        }

        private void TutorialAPIOnSuccess(object response)
        {
            GameScene.instance.RunOnMainThread(delegate
            {
                Init(response);
            });
        }

        private void Init(object tutorialJson)
        {
            // A passed tutorial does not run again after a restart.
            if (PreferenceManager.getInstance().IsTutorialPassed())
            {
                return;
            }
            // A version of -1 means none was saved yet, so the version in the config is stored; a
            // later mismatch between the saved and config versions completes the tutorial at once.
            if (PreferenceManager.getInstance().GetTutorialVersion() == -1)
            {
                PreferenceManager.getInstance().SetTutorialVersion(DataManager.GetInstanse().userData.configData.tutorialVersion);
            }
            tutorailInited = true;
            InputController.instance.isTutorialMode = true;
            currentStepIndex = PreferenceManager.getInstance().GetTutorialStepIndex();
            // The response is taken as a list of step objects; each one becomes a hidden
            // TutorialStep child.
            List<object> tutorialStepDataList = tutorialJson as List<object>;
            foreach (object stepData in tutorialStepDataList)
            {
                TutorialStep step = GetTutorialStep(stepData);
                tutorialSteps.Add(step);

                step.gameObject.SetActive(false);
            }

            // Sort uses TutorialStep's own comparison, so the saved index refers to the sorted
            // order.
            tutorialSteps.Sort();
			// A saved index past the end, such as 12 with 12 steps, or a changed tutorial version
			// ends the tutorial without running any step.
			if (currentStepIndex >= tutorialSteps.Count || PreferenceManager.getInstance().GetTutorialVersion() != DataManager.GetInstanse().userData.configData.tutorialVersion)
            {
                CompleteTutorial();
                return;
            }
            EventManager.StartListening(STEP_END_EVENT, StepEnded);
            ActivateCurrentStep(currentStepIndex);
        }

        /// <summary>
        /// Shows the step unless its requirement is already recorded. Such a step is skipped by
        /// raising currentStepIndex and recursing, without saving. Example: with 5 steps at index 2
        /// and step 2's requirement met, the index becomes 3 and step 3 is tried; at index 4
        /// stepIndex becomes 5, which is not below 5, so the tutorial completes.
        /// </summary>
        private void ActivateCurrentStep(int stepIndex)
        {
            if (tutorialSteps[stepIndex].stepData.requirement.Equals(NO_DATA) || (!PreferenceManager.getInstance().IsTutorialRequirement(tutorialSteps[stepIndex].stepData.requirement)))
            {
                tutorialSteps[stepIndex].gameObject.SetActive(true);
            }
            else
            {
                if (currentStepIndex < tutorialSteps.Count - 1)
                {
                    stepIndex = currentStepIndex += 1;
                }
                else
                {
                    stepIndex = tutorialSteps.Count;
                }
                if (stepIndex < tutorialSteps.Count)
                {
                    // When the skipped step was one of the two dog-arrow steps, the permanent
                    // arrow is hidden and its depths go back to 100000, undoing the -3 set in
                    // PointOnTutorialObject.
                    if (tutorialSteps[stepIndex-1].stepData.id == TutorialConstants.GIVING_LABRADOR_CARD_STEP_ID || tutorialSteps[stepIndex-1].stepData.id == TutorialConstants.SELECT_JACKRUSSEL_FOR_QUEST_STEP_ID)
                    {
                        tutorialArrow.SetActive(false);
                        tutorialArrow.GetComponent<UISprite>().depth = 100000;
                        tutorialArrow.GetComponent<UIPanel>().depth = 100000;
                    }
                    ActivateCurrentStep(stepIndex);
                }
                else
                {
                    CompleteTutorial();
                }
            }
        }

        /// <summary>
        /// While SELECT_JACKRUSSEL_FOR_QUEST is the current step and dog 14 is below level 3, or
        /// GIVING_LABRADOR_CARD is current, dog 31 is below level 5 and CARD_NEEDED is not met, the
        /// arrow stays on that dog; once neither holds, the arrow is hidden a single time.
        /// </summary>
        private void PermanentArrowPointer()
        {
            if (terier == null || labrador == null)
            {
                GetDogs();
            }

            if (tutorailInited && !PreferenceManager.getInstance().IsTutorialPassed())
            {
                // The level is a string parsed with int.Parse, which throws on a non-numeric
                // value.
                if ((tutorialSteps[currentStepIndex].stepData.id == TutorialConstants.SELECT_JACKRUSSEL_FOR_QUEST_STEP_ID) && (terier != null) && int.Parse(terier.GetComponent<DogAI>().dogData.level) < 3)
                {
                    PointOnTutorialObject(14);
                    arrowDisable = true;
                }
                else if (tutorialSteps[currentStepIndex].stepData.id == TutorialConstants.GIVING_LABRADOR_CARD_STEP_ID && (labrador != null) && int.Parse(labrador.GetComponent<DogAI>().dogData.level) < 5 && !cardNeededSatisfied)
                {
                    PointOnTutorialObject(31);
                    arrowDisable = true;
                }
                else if (arrowDisable)
                {
                    tutorialArrow.SetActive(false);
                    arrowDisable = false;
                }
            }
        }

        /// <summary>
        /// Scans birdObjects and keeps the last object whose DogAI data has bird id 14 as terier
        /// and the last with 31 as labrador.
        /// </summary>
        private void GetDogs()
        {
            IList<GameObject> birds = DataManager.GetInstanse().birdObjects;
            for (int i = 0; i < birds.Count; i++)
            {
                BirdData birdDataTemp = new BirdData();
                if (birds[i].GetComponent<DogAI>() != null)
                {
                    birdDataTemp = birds[i].GetComponent<DogAI>().dogData;
                }
                if (birdDataTemp.birdId == 14.ToString())
                {
                    terier = birds[i];
                }

                if (birdDataTemp.birdId == 31.ToString())
                {

                    labrador = birds[i];
                }
            }
        }

        /// <summary>
        /// The first activation sets both arrow depths to -3. If the dog-info dialog is open for
        /// this dog, the arrow points at its grow button on the UIRoot sorting layer; otherwise at
        /// the dog object on ArrowLayer, and gameObjectToPoint keeps its previous value when no dog
        /// matches.
        /// </summary>
        private void PointOnTutorialObject(int dogID)
        {
            if (!tutorialArrow.activeInHierarchy)
            {
                tutorialArrow.SetActive(true);
                tutorialArrow.GetComponent<UISprite>().depth = -3;
                tutorialArrow.GetComponent<UIPanel>().depth = -3;
            }
            if ((gameScene.dogInfoNewDialog.IsOpen) && (gameScene.dogInfoNewDialog.petData.birdId == dogID.ToString()))
            {
                gameObjectToPoint = gameScene.dogInfoNewDialog.growBtn.gameObject;
                tutorialArrow.GetComponent<UIPanel>().sortingLayerName = "UIRoot";
            }
            else
            {
                BirdData birdDataTemp;
                IList<GameObject> birds = DataManager.GetInstanse().birdObjects;
                for (int i = 0; i < birds.Count; i++)
                {
                    if (birds[i].GetComponent<DogAI>() != null)
                    {
                        birdDataTemp = birds[i].GetComponent<DogAI>().dogData;
                        if ((birds[i].GetComponent<DogAI>().dogData != null) && (birdDataTemp.birdId == dogID.ToString()))
                        {
                            gameObjectToPoint = birds[i];
                            tutorialArrow.GetComponent<UIPanel>().sortingLayerName = "ArrowLayer";
                        }
                    }
                }
            }
            // At -90 degrees both placement branches put the arrow half the collider height above
            // the target's position.
            SetArrowPositionPermanent(-90, gameObjectToPoint);
        }

        /// <summary>
        /// Builds an unnamed GameObject holding a TutorialStep, lets the step parse its data, then
        /// names it after stepData.name and parents it to this manager.
        /// </summary>
        private TutorialStep GetTutorialStep(object data)
        {
            TutorialStep tutorialStep =
                new GameObject(string.Empty, new Type[] { typeof(TutorialStep) }).GetComponent<TutorialStep>();
            tutorialStep.Init(data);
            tutorialStep.name = tutorialStep.stepData.name;
            tutorialStep.transform.parent = transform;

            return tutorialStep;
        }

        /// <summary>
        /// Hides the finished step; if it was not the last, the index is advanced and saved before
        /// the next step is activated, so a restart resumes there, otherwise the tutorial
        /// completes.
        /// </summary>
        private void StepEnded()
        {
            tutorialSteps[currentStepIndex].gameObject.SetActive(false);
            if (currentStepIndex < tutorialSteps.Count - 1)
            {
                currentStepIndex++;
                PreferenceManager.getInstance().SetTutorialStepIndex(currentStepIndex);
                ActivateCurrentStep(currentStepIndex);
            }
            else
            {
                CompleteTutorial();
            }
        }

        /// <summary>
        /// Removes both listeners, restores touches, leaves tutorial input mode, saves the passed
        /// flag and refreshes goals; ClearAllEvents then drops every EventManager listener, not
        /// only this manager's.
        /// </summary>
        private void CompleteTutorial()
        {
            EventManager.StopListening(STEP_END_EVENT, StepEnded);
            EventManager.StopListening(POINT_ON_GAME_OBJECT_EVENT, PointOnGameObject);
            EnableAllTouches();
            InputController.instance.isTutorialMode = false;
            PreferenceManager.getInstance().SetTutorialPassed(true);
            GoalManager.getInstance().GetCurrentGoals(true);
            EventManager.ClearAllEvents();
        }

        public void RequirementSatisfied(string requirement)
        {
            // CARD_NEEDED also sets cardNeededSatisfied, which stops the Labrador arrow.
            if (requirement == CARD_NEEDED)
                cardNeededSatisfied = true;
            // Recorded requirements make ActivateCurrentStep skip any later step whose requirement
            // matches.
            PreferenceManager.getInstance().SetTutorialRequirement(requirement);
        }

        public bool IsTutorialInited()
        {
            return tutorailInited;
        }

        /// <summary>
        /// Both getters index tutorialSteps directly, so they need Init to have loaded the steps
        /// and the index to be in range.
        /// </summary>
        public TutorialStep GetCurrnetStep()
        {
            return tutorialSteps[currentStepIndex];
        }

        public int GetCurrenStepID(){
            return tutorialSteps[currentStepIndex].stepData.id;
        }
    }
}
