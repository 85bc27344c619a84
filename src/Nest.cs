/*
 * Runs a breeding nest with two slots, the nest itself and a basket, and keeps them together in
 * one state code. ChangeState merges each request into that code, and Update refreshes two UI
 * bubbles from it every frame. Breeding flows through InitDogs, which hides the temp navmesh, then
 * one InNest call per arriving dog until both are in and the lid closes. The "close" animation
 * event then hides the dogs and starts the breed. Claims go to the server through ClaimNest and
 * ClaimBusket, and their handlers run on the main thread to reset data, references and state.
 * Animator layer 0 animates the lid and layer 1 the basket.
 */
using System;
using manager;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using data;
using util;

public class Nest : WallItem
{
	/// <summary>
	/// FREE_NEST means both slots are empty, FULL_NEST means only the nest is occupied, FULL_BASKET
	/// means only the basket is occupied, and FULL_NEST_BASKET means both are occupied.
	/// </summary>
	public static readonly int FREE_NEST = 1;
	public static readonly int FULL_NEST = 2;
	public static readonly int FULL_BASKET = 3;
	public static readonly int FULL_NEST_BASKET = 4;

	// animation names
	private readonly string ANIM_NAME_OPEN = "open";
	/// <summary>
	/// "open" and "close" are the lid transitions, and their completion comes back through
	/// AnimationCompleteEvent. "opened" and "closed" are the static lid poses.
	/// </summary>
	private readonly string ANIM_NAME_CLOSE = "close";
	private readonly string ANIM_NAME_OPENED = "opened";
	private readonly string ANIM_NAME_CLOSED = "closed";
	/// <summary>
	/// "empty" and "full" are always played on layer 1, the basket layer.
	/// </summary>
	private readonly string ANIM_NAME_EMPTY = "empty";
	private readonly string ANIM_NAME_FULL = "full";

	public int nestState = FREE_NEST;
	public BirdData firstDogData { get; set; }
	public BirdData secondDogData { get; set; }
	public BirdData basketParrot { get; set; }
	public DogAI firstDog { get; set; }
	public DogAI secondDog { get; set; }

	/// <summary>
	/// One flag per dog; inNestCnt counts the flags that are set. Both are cleared once both dogs
	/// arrive, or in Blocked.
	/// </summary>
	bool[] inNest = new bool[2];
	int inNestCnt;

	public bool cantMoveFlag;

	float oldRadius;
	float newRadius = 0.01f;

	/// <summary>
	/// Looked up by name in Start. It is switched off while dogs walk in (InitDogs) and switched
	/// back on when the lid closes and after a claim.
	/// </summary>
	public  GameObject tempNavmesh;

	// new nest bubble
	public bool canShowBubble = true;
	public NestBubble nestBubble;
	public NestBubble basketBubble;
	public Vector3 nestBubblePos;
	public Vector3 basketBubblePos;

	public Transform firstPosTransform;
	public Transform secondPosTransform;

	/// <summary>
	/// Set by InitBasket and BirdFromShopDownloadSuccess; cleared when the basket is claimed.
	/// </summary>
	public bool resourcesForBasketParrot = false;

	private void Start() {
		base.Start();
		inNestCnt = 0;

		tempNavmesh = GameObject.Find("temp-navmesh");

		// Layer 1 carries the basket animations, so its weight must be 1 for them to show over
		// layer 0.
		GetComponent<Animator> ().SetLayerWeight (1, 1);

		// Default animation
		GetComponent<Animator>().Play(ANIM_NAME_OPENED, 0);
		// The nest starts with the lid open and the basket empty, whatever state the item is later
		// given.
		GetComponent<Animator>().Play(ANIM_NAME_EMPTY, 1);

		// get reference to poses
		firstPosTransform = transform.FindChild("dog1");
		secondPosTransform = transform.FindChild("dog2");

		BLOCKED_RANGE_OFFSET = 1f;
		// blockedRange is half the XZ diagonal of the collider bounds plus the 1f offset. For
		// bounds of 4 by 3, that is sqrt(2² + 1.5²) + 1 = 3.5.
		blockedRange = Mathf.Sqrt(
			Mathf.Pow(
				GetComponent<BoxCollider>().bounds.size.x / 2,
				2) +
			Mathf.Pow(
				GetComponent<BoxCollider>().bounds.size.z / 2,
				2)
			)
			+ BLOCKED_RANGE_OFFSET;

		initBubbles ();

		var offset = transform.FindChild ("Camera").localPosition;
		offset.x -= 1.5f;
		offset.y -= 0.3f;
	}

	private void Update() {
		// Set state of nest and basket bubbles if it's visible
		base.Update ();
		SetBubbleStates ();
	}
		
	/// <summary>
	/// Bubbles are created only when both are null, so repeated calls do not duplicate them. They
	/// are parented to the UI camera rather than to the nest and start hidden.
	/// </summary>
	public void initBubbles() {
		if (nestBubble == null && basketBubble == null) {
			nestBubble = ((GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Nest Bubble"))).GetComponent<NestBubble>();
			basketBubble = ((GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Nest Bubble"))).GetComponent<NestBubble>();

			nestBubble.transform.parent = InputController.GetInstance ().uiCamera.transform;
			basketBubble.transform.parent = InputController.GetInstance ().uiCamera.transform;

			nestBubble.HideBubble ();
			basketBubble.HideBubble ();
		}
	}
		
	/// <summary>
	/// Bubble anchors are re-read from the TopPosition and BasketPosition children each frame.
	/// Bubbles appear only in self-interaction view, in interaction mode and at or above the breed
	/// unlock level; otherwise both are hidden. Any exception is logged and sent to the server
	/// instead of escaping Update.
	/// </summary>
	public void SetBubbleStates() {
		try {
			nestBubblePos = transform.FindChild ("TopPosition").transform.position;
			basketBubblePos = transform.FindChild ("BasketPosition").transform.position;

			if (util.Global.currentViewMode == Global.ViewMode.SELF_INTERACTION && GameModeManager.instance.IsInteractionMode () && DataManager.GetInstanse ().userData.level >= DataManager.GetInstanse ().userData.configData.breedUnlockLevel) {
				if (nestState == FREE_NEST) {
					// The empty-nest bubble needs the nest cooldown to be finished and no tutorial
					// running.
					if (
                        itemData.remainingCoolDownTime <= 0 && 
						!InputController.instance.isTutorialMode
                        )
						nestBubble.ShowEmptyNest (nestBubblePos);
					else
						nestBubble.HideBubble ();
					basketBubble.HideBubble ();
				} else if (nestState == FULL_NEST) {
					nestBubble.HideBubble ();
					basketBubble.HideBubble ();
				} else if (nestState == FULL_BASKET) {
					// While the parrot is still growing, the basket bubble is hidden if speeding
					// up would cost feathers. It shows as a free container when the cost is zero,
					// but in a tutorial only from step id 110 on. Once the time is up, it shows as
					// ready.
					if (basketParrot != null) {
                        if (
                        itemData.remainingCoolDownTime <= 0 && 
						!InputController.instance.isTutorialMode
                        )
						    nestBubble.ShowEmptyNest (nestBubblePos);
					    else
						    nestBubble.HideBubble ();

					    if (basketParrot.ageChangeTimeSeconds > 0) {
						    int speedUpFeatherCount = Util.CalculateSpeedUpFeatherBasedOnRemainingTime (basketParrot.ageChangeTimeSeconds);

						    if (speedUpFeatherCount > 0)
							    basketBubble.HideBubble ();
						    else {
                                // outside the tutorial, or from tutorial step 110 on -> show bubble else not.
						        TutorialManager tutorialManager = TutorialManager.instance;
							    if (!InputController.instance.isTutorialMode || (tutorialManager.IsTutorialInited() && tutorialManager.tutorialSteps [tutorialManager.currentStepIndex].stepData.id >= 110)) {
								    basketBubble.ShowFreeContainer (basketBubblePos);
							    } else{
								    basketBubble.HideBubble ();
							    }
						    }
					    } else
						    basketBubble.ShowReadyBasket (basketBubblePos);
				    }
				} else if (nestState == FULL_NEST_BASKET) {
					// Same basket logic as FULL_BASKET, except the nest bubble always stays hidden
					// because the nest is occupied.
					if (basketParrot != null) {
						nestBubble.HideBubble ();
						if (basketParrot.ageChangeTimeSeconds > 0) {
							int speedUpFeatherCount = Util.CalculateSpeedUpFeatherBasedOnRemainingTime (basketParrot.ageChangeTimeSeconds);

							if (speedUpFeatherCount > 0)
								basketBubble.HideBubble ();
							else {
							
								TutorialManager tutorialManager = TutorialManager.instance;
								if (!InputController.instance.isTutorialMode || (tutorialManager.IsTutorialInited() && tutorialManager.tutorialSteps [tutorialManager.currentStepIndex].stepData.id >= 110)) {
									basketBubble.ShowFreeContainer (basketBubblePos);
								} else{
									basketBubble.HideBubble ();
								}
							}
						} else
							basketBubble.ShowReadyBasket (basketBubblePos);
					}
				}	
			} else {
				nestBubble.HideBubble ();
				basketBubble.HideBubble ();
			}
		}catch (Exception e) {
			Debug.LogError ("======set bubble state " + e.StackTrace);
			HttpClientManager.getInstance ().SendLog (e);
		}
	}

	#region Breed

	/// <summary>
	/// The basket is filled from the egg's bird data and treated as having its resources ready.
	/// </summary>
	public void InitBasket(int state, Egg egg){
		basketParrot = egg.dogData;
		resourcesForBasketParrot = true;
		ChangeState (state);
	}

	/// <summary>
	/// Only empty slots are filled, so bDogs needs an entry at index 0 or 1 for each slot that is
	/// still null. A live DogAI is attached only when QuestsBreedManager holds one. The lid is set
	/// to closed without animating.
	/// </summary>
	public void InitNest(int state, List<BirdData> bDogs){
		if (firstDogData == null) {
			firstDogData = bDogs [0];
			if (QuestsBreedManager.GetInstance ().firstDog != null) {
				firstDog = QuestsBreedManager.GetInstance ().firstDog.GetComponent<DogAI> ();
			}
		}
		if (secondDogData == null) {
			secondDogData = bDogs [1];
			if (QuestsBreedManager.GetInstance ().secondDog != null) {
				secondDog = QuestsBreedManager.GetInstance ().secondDog.GetComponent<DogAI> ();
			}
		}
		GetComponent<Animator>().Play(ANIM_NAME_CLOSED, 0);
		ChangeState (state);
	}

	/// <summary>
	/// Merges the requested state with the current one instead of overwriting it. FREE_NEST from
	/// FULL_NEST_BASKET keeps the basket and gives FULL_BASKET. FULL_NEST while FULL_BASKET gives
	/// FULL_NEST_BASKET. FULL_BASKET while FULL_NEST also gives FULL_NEST_BASKET. FREE_NEST from
	/// FULL_BASKET gives FREE_NEST, which is how basket claims empty the basket. Any other value
	/// leaves the state unchanged, and playAnim false skips the layer-1 animation.
	/// </summary>
	public void ChangeState(int state, bool playAnim = true){
		if (state == FREE_NEST) {
			if (nestState == FULL_NEST_BASKET) {
				nestState = FULL_BASKET;
            }
            else {
				nestState = FREE_NEST;
				if (playAnim) {
					GetComponent<Animator>().Play(ANIM_NAME_EMPTY, 1);
				}
			}
		} else if (state == FULL_NEST) {
			if (nestState == FULL_BASKET) {
				nestState = FULL_NEST_BASKET;
				if (playAnim) {
					GetComponent<Animator>().Play(ANIM_NAME_FULL, 1);
				}
			} else {
				nestState = FULL_NEST;
				if (playAnim) {
					GetComponent<Animator>().Play(ANIM_NAME_EMPTY, 1);
				}
			}
		} else if (state == FULL_BASKET) {
            if (nestState == FULL_NEST) {
				nestState = FULL_NEST_BASKET;
			} else {
				nestState = FULL_BASKET;
			}
			if (playAnim) {
				GetComponent<Animator>().Play(ANIM_NAME_FULL, 1);
			}
		} else if (state == FULL_NEST_BASKET) {
			nestState = FULL_NEST_BASKET;
			if (playAnim) {
				GetComponent<Animator>().Play(ANIM_NAME_FULL, 1);
			}
		}
	}

	/// <summary>
	/// Reapplies lid and basket poses from nestState without changing it. FREE_NEST leaves the
	/// animator untouched.
	/// </summary>
	public override void SetItemState(){
		if(nestState == FULL_NEST){
			GetComponent<Animator>().Play(ANIM_NAME_CLOSED, 0);
        }
        else if(nestState == FULL_NEST_BASKET || nestState == FULL_BASKET){
			GetComponent<Animator>().Play(ANIM_NAME_CLOSED, 0);
			GetComponent<Animator>().Play(ANIM_NAME_FULL, 1);
		}
	}
		
	/// <summary>
	/// The server claim is sent only when exactly two dogs are selected. Before it goes out, the
	/// loading screen shows, a one-card reward dialog is queued last, and the breed end is logged
	/// with dad and mom at selection index 0 and 1. The carousel reward preferences are cleared
	/// either way.
	/// </summary>
	public void ClaimNest(int dogId, int rewardCount = 1) {
		if (QuestsBreedManager.GetInstance ().breedSelectedDogs.Count == 2) {
			HttpClientManager.RequestObject requestObject = new HttpClientManager.RequestObject ();
			requestObject.onSuccess += ClaimNestHandle;

			DialogManager.GetInstance ().ShowLoadingScreen ();
			int crossType = getCrossTypeBreedNumber(firstDogData.geneId, secondDogData.geneId);

			// get child dog card.
			var card = ShopDataManager.GetInstance ().GetCardById(ShopDataManager.GetInstance().GetBirdById("" + dogId).CardId).Clone();
			card.count = rewardCount;
			RewardData cardReward = new RewardData (card);
			List<RewardData> cardRewards = new List<RewardData> ();
			cardRewards.Add (cardReward);

			DialogManager.GetInstance ().ShowCardDialog (cardRewards, Dialog.MODE_TYPE_QUEUE_LAST);

			var dad = QuestsBreedManager.GetInstance ().breedSelectedDogs [0];
			var mom = QuestsBreedManager.GetInstance ().breedSelectedDogs [1];
			var child = ShopDataManager.GetInstance ().GetDogByCardId (card.id);

			AnalyticsManager.instance.LogCreaturesBreedEventEnd (dad, mom, itemData.itemId, child.BirdId, card);

			HttpClientManager.getInstance ().ClaimBreed (firstDogData.userBirdId, secondDogData.userBirdId, crossType, PreferenceManager.getInstance ().CheckIfGotShephardFromCrossBreed(), itemData.userItemId, requestObject);
		}
		PreferenceManager.getInstance ().ClearCarouselRewardDogID ();
		PreferenceManager.getInstance ().ClearCarouselRewardCount ();
	}

	/// <summary>
	/// Returns the stored cross-type count, raised by one only for a gene 3 and gene 4 pair in
	/// either order while the count is at most 2. For example, count 1 with genes (4,3) gives 2,
	/// count 3 gives 3, and genes (3,3) give the count unchanged.
	/// </summary>
	private int getCrossTypeBreedNumber(int firstDogGeneId, int secondDogGeneId) {
		var innuitGeneId = 3;
		var shephardGeneId = 4;
		if ((firstDogGeneId == shephardGeneId && secondDogGeneId == innuitGeneId ||
		    firstDogGeneId == innuitGeneId && secondDogGeneId == shephardGeneId)) {

			if (PreferenceManager.getInstance ().GetCrossTypeBreedCount () <= 2) {
				return PreferenceManager.getInstance ().GetCrossTypeBreedCount () + 1;
			}
		}
		return PreferenceManager.getInstance ().GetCrossTypeBreedCount();
	}

	private void ClaimNestHandle(object jsonObject) {
		// The success callback is handed to RunOnMainThread before it touches any scene objects.
		GameScene.instance.RunOnMainThread (() => {
			IDictionary jsonObj = (IDictionary)jsonObject;
			// The next cooldown is looked up with the usage count from before the increment
			// further down. A notification is scheduled only if that cooldown is positive.
			itemData.remainingCoolDownTime = DataManager.GetInstanse().GetNestDurationCoolDownData(itemData.itemId, itemData.currentUsageCount).coolDownDurationTime;
			if(itemData.remainingCoolDownTime > 0){
				NotificationManager.instance.SendScheduleNotification((int)itemData.remainingCoolDownTime, 
					string.Empty, 
					StringsConstants.BREEDING_AVAILABLE_NOTIFICCATION, NotificationManager.BREEDING_AVAILABLE_NOTIFICCATION);
			}
			
			BirdDownloadSuccess();
			EventManager.TriggerEvent(TutorialManager.CARD_GIVEN);

			if (jsonObj.Contains("cross_type_breed_number")) {
				PreferenceManager.getInstance().SetCrossTypeBreedCount(Util.OptInt(jsonObj, "cross_type_breed_number"));
			}

			if (jsonObj.Contains("got_shephard_from_cross_breed")) {
				PreferenceManager.getInstance().SetGotShephardFromCrossBreed(true);
			}
			itemData.currentUsageCount++;
			// The updated item data is stored under its user item id before the cage is synced.
			QuestsBreedManager.GetInstance().nestsDatas[itemData.userItemId] = itemData;
			GameScene.instance.callSyncCage();
		});
	}
		
	/// <summary>
	/// The order matters. SetDogsActive(true) still needs firstDog and secondDog, and breedTime is
	/// zeroed on the data before the references are dropped. ChangeState(FREE_NEST) turns
	/// FULL_NEST_BASKET into FULL_BASKET, so an occupied basket is kept.
	/// </summary>
	public void BirdDownloadSuccess() {
		tempNavmesh.SetActive (true);
		GetComponent<Animator> ().Play (ANIM_NAME_OPEN, 0);
		SetDogsActive (true);
		firstDogData.breedTime = 0;
		secondDogData.breedTime = 0;
		firstDogData = null;
		secondDogData = null;
		firstDog = null;
		secondDog = null;
		DialogManager.GetInstance ().HideLoadingScreen ();
		ChangeState(FREE_NEST);

		GameScene.instance.petStatsUpdater();
	
		GoalManager.getInstance().HandleGoal(48);
	
		QuestsBreedManager.GetInstance ().ClearBreedSelectedDogs ();
	}

	public void InitBasketParrot(BirdData birdData){
		basketParrot = birdData;

		// The basket countdown starts at the bird's egg period.
		basketParrot.ageChangeTimeSeconds = basketParrot.eggPeriod;
		DialogManager.GetInstance ().HideLoadingScreen ();
		GameScene.instance.petStatsUpdater();
		AnalyticsManager.instance.LogEventCreatureNurtureStart (birdData);
	}

	public void BirdFromShopDownloadSuccess(BirdData birdData){
		// Parrots are downloaded when egg successfully appears when shop prebuy successfully comlited.
		// Now all parrot resources are initialized.
	
		resourcesForBasketParrot = true;
		DialogManager.GetInstance ().HideLoadingScreen();
	}

	/// <summary>
	/// Returns true when the basket slot is free, that is in FREE_NEST or FULL_NEST.
	/// </summary>
	public bool CheckBucketFullness() {
		var result = false;
		if (nestState != FULL_BASKET && nestState != FULL_NEST_BASKET) {
			result = true;
		}
		return result;
	}

	public void SpeedUpBreed() {
		QuestsBreedManager.GetInstance ().SpinCarousel ();
	}

	public void SpeedUpBusket() {
		ClaimBusket ();
	}
		
	/// <summary>
	/// Claims the basket locally with no server call. The parrot becomes a teenager with the teen
	/// countdown, and the basket is dropped from the state: FULL_NEST_BASKET becomes FULL_NEST and
	/// FULL_BASKET becomes FREE_NEST.
	/// </summary>
	public void ClaimBasketAndCahngeCage() {
		basketParrot.isBusket = false;
		basketParrot.age = BirdData.teenage;
		basketParrot.ageChangeTimeSeconds = basketParrot.teenPeriod;

		resourcesForBasketParrot = false;
		basketParrot = null;

		if (nestState == Nest.FULL_NEST_BASKET) {
			ChangeState(Nest.FULL_NEST);
		}else if(nestState == Nest.FULL_BASKET) {
			ChangeState(Nest.FREE_NEST);
		}
	}

	/// <summary>
	/// basketParrot must be set before this is called; the loading screen stays up until
	/// ClaimBusketBirdResourceDownloaded hides it.
	/// </summary>
	public void ClaimBusket(){
		DialogManager.GetInstance ().ShowLoadingScreen ();
		HttpClientManager.RequestObject requestObject = new HttpClientManager.RequestObject ();
		requestObject.onSuccess += ClaimBusketHandle;
		HttpClientManager.getInstance().ClaimBusket(basketParrot.userBirdId, requestObject);
	}

	private void ClaimBusketHandle(object jsonObject) {
		GameScene.instance.RunOnMainThread (() => {
			basketParrot.isBusket = false;
			basketParrot.age = BirdData.teenage;
			basketParrot.ageChangeTimeSeconds = basketParrot.teenPeriod;
			// The promoted parrot is added to the scene, and ClaimBusketBirdResourceDownloaded
			// runs once its resources arrive. basketParrot stays set here and is cleared later by
			// ChangeStateAfterClaimBusket.
			GameScene.instance.AddBirdByDataWithResourceDownload(basketParrot, ClaimBusketBirdResourceDownloaded, false);
			GameScene.instance.callSyncCage();
			EventManager.TriggerEvent(TutorialManager.CARD_SPEEDUP);
		});		
	}

	public void ClaimBusketBirdResourceDownloaded(BirdData birdData) {
		// Works from basketParrot, not from the birdData argument. int.Parse throws if specie or
		// birdId is not numeric.
		GameScene.instance.RemoveBirdFromListById (basketParrot.userBirdId);
		GameScene.instance.RemoveBirdObjectByBirdId (basketParrot.userBirdId);
		GoalManager.getInstance ().HandleGoal (10, 0, int.Parse (basketParrot.specie), string.Empty);
		GoalManager.getInstance ().HandleGoal (1, 0, int.Parse (basketParrot.birdId), string.Empty);
		GoalManager.getInstance ().HandleGoal (39, 0, basketParrot.geneId, string.Empty);

		GameScene.instance.PrepareForBirth ();

		DialogManager.GetInstance ().HideLoadingScreen ();
	}

	public void ChangeStateAfterClaimBusket() {
		resourcesForBasketParrot = false;
		basketParrot = null;

		if (nestState == Nest.FULL_NEST_BASKET) {
			ChangeState(Nest.FULL_NEST);
		}
		else if (nestState == Nest.FULL_BASKET) {
			ChangeState(Nest.FREE_NEST);
		}
		GameScene.instance.petStatsUpdater();
	}

	/// <summary>
	/// With false, each dog whose userBirdId is missing from the scene's bird list is destroyed and
	/// its reference cleared; otherwise it is only deactivated. Both dogs must be non-null in that
	/// branch. With true, each dog's BreedInterruption action is completed. Afterwards, every
	/// remaining dog that is not onlyDogObject restarts its CurrencyCollector.
	/// </summary>
	public void SetDogsActive(bool active)	{
		if (!active) {
			if(GameScene.instance.getBirdById (firstDog.dogData.userBirdId) == null){
				GameObject.Destroy (firstDog.gameObject);
				firstDog = null;
			}else{
				firstDog.gameObject.SetActive(active);
			}
			if(GameScene.instance.getBirdById (secondDog.dogData.userBirdId) == null){
				GameObject.Destroy (secondDog.gameObject);
				secondDog = null;
			}else{
				secondDog.gameObject.SetActive(active);
			}
		} else {

			if (firstDog != null) {
				firstDog.GetCurActionByType<BreedInterruption> ().ActionComplete (false, true);
			}
			if (secondDog != null) {
				secondDog.GetCurActionByType<BreedInterruption> ().ActionComplete (false, true);
			}
		}

		if (firstDog != null &&
			!firstDog.gameObject.GetComponent<DogAI> ().dogData.onlyDogObject) {
			firstDog.gameObject.GetComponent<CurrencyCollector> ().ClaimAndStart ();
		}
		if (secondDog != null &&
			!secondDog.gameObject.GetComponent<DogAI> ().dogData.onlyDogObject) {
			secondDog.gameObject.GetComponent<CurrencyCollector> ().ClaimAndStart ();
		}
	}

	/* ======== INTERACTION ====== */
	public override void Interact() {
        // A nest is usable only in self-interaction view; otherwise a toast is shown.
        if (util.Global.currentViewMode == Global.ViewMode.SELF_INTERACTION)
        {
            GameScene.instance.initNestSelector();
        }
        else
        {
            Util.ShowToastMassage(StringsConstants.cantSeeFriendsNest, Color.white, UtilConstants.TOAST_TIME);
        }
	}

	/// <summary>
	/// canShowBubble stays false until the "open" event or Blocked sets it again. The completion
	/// notification uses the first dog's breedTime and is scheduled only if that time is positive.
	/// </summary>
	public void InitDogs(DogAI fDog, DogAI sDog)
	{
		firstDog = fDog;
		secondDog = sDog;

		firstDogData = fDog.dogData;
		secondDogData = sDog.dogData;

		canShowBubble = false;
		tempNavmesh.SetActive (false);

		if (firstDogData.breedTime > 0)	{
			NotificationManager.instance.SendScheduleNotification(
				(int)firstDogData.breedTime, 
				string.Empty, 
				string.Format(StringsConstants.BREEDING_COMLETED_NOTIFICCATION, firstDogData.name, secondDogData.name), NotificationManager.BREEDING_COMLETED_NOTIFICCATION);
		}
	}

	/// <summary>
	/// The "open" event allows bubbles again. The "close" event hides or destroys the dogs,
	/// restores the temp navmesh and starts the breed.
	/// </summary>
	public void AnimationCompleteEvent(string animName) {
		if(animName.Equals(ANIM_NAME_OPEN))	{
			canShowBubble = true;
		}else if(animName.Equals(ANIM_NAME_CLOSE)) {
            SetDogsActive(false);
			tempNavmesh.SetActive (true);

            QuestsBreedManager.GetInstance().StartBreed();
		}
	}

	/// <summary>
	/// Cancels a breed attempt. It clears the arrival slots, completes or cancels both dogs'
	/// actions, returns to interaction mode and marks breeding as not started.
	/// </summary>
	public void Blocked(){
		cantMoveFlag = true;
		canShowBubble = true;

		inNest [0] = false;
		inNest [1] = false;
		inNestCnt = 0;

		Util.ShowToastMassage (StringsConstants.nestBlocked, Color.white, UtilConstants.TOAST_TIME);

		DogActionComplete (firstDog);
		DogActionComplete (secondDog);

		GameModeManager.instance.SetInteractionMode ();

		QuestsBreedManager.GetInstance().breedingIsStarted = false;
	}

	/// <summary>
	/// Uses the BreedInterruption on the body layer if there is one; otherwise it cancels the
	/// interruption of global action -1.
	/// </summary>
	public void DogActionComplete (DogAI dog)
	{
		if (dog != null) {
			BreedInterruption action = dog.GetCurActionByType<BreedInterruption>(dog.locomotion.body_layer);
			if (action != null) {
				action.cannotMove = true;
				action.ActionComplete (false, true);
			} else {
				dog.GetCurGlobalAction (-1).CancelInterruption ();
			}
		}
	}

	/// <summary>
	/// Each call fills one free slot. The first call gives a count of 1 and the second gives 2,
	/// equal to the array length. That enables UI touches, starts both dogs' breed actions, clears
	/// the slots and plays "close", whose completion event reaches AnimationCompleteEvent.
	/// </summary>
	public void InNest() {
		for( int i = 0; i < inNest.Length; i++) {
			if(!inNest[i]) {
				inNest[i] = true;
				inNestCnt++;
				break;
			}
		}
		if(inNestCnt == inNest.Length) {

            InputController.GetInstance().EnableUITouches();
            BreedInterruption action = firstDog.GetCurActionByType<BreedInterruption>(firstDog.locomotion.body_layer);
            if (action != null)
                action.StartBreed();
            action = secondDog.GetCurActionByType<BreedInterruption>(secondDog.locomotion.body_layer);
            if (action != null)
                action.StartBreed();

			inNest[0] = false;
			inNest[1] = false;
			inNestCnt = 0;

			GetComponent<Animator>().Play(ANIM_NAME_CLOSE, 0);
		}
	}

	/// <summary>
	/// The bubbles are children of the UI camera, not of the nest, so Unity would not destroy them
	/// with it; they are destroyed here explicitly.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy ();
		if (nestBubble != null) {
			DestroyImmediate (nestBubble.gameObject);
		}
		if (basketBubble != null)  {
			DestroyImmediate (basketBubble.gameObject);
		}
	}

	#endregion
}
