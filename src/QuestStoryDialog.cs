/*
 * Drives a tabbed dialog where the player picks birds from a sorted list for a story quest, a
 * daily quest or a breeding pair, and shows each activity's timers, success rate, rewards and
 * claim buttons. Init sorts the bird list in place, builds one item per bird in a shared grid and
 * opens the story tab. Each tab initializer swaps the mode component on every bird item through
 * AddComponentToDogItem and sets CurrentMode. Chosen birds live in QuestsManager and
 * QuestsBreedManager lists, mirrored here by slot item lists and requirement-index-to-bird-id
 * dictionaries that the start methods read to build QuestBirdData entries. Starting, claiming or
 * speeding up hands control to those managers and hides the dialog; Show and Hide reload the guide
 * image and reset the sliders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using data;
using DG.Tweening;
using loader;
using manager;
using UnityEngine;
using util;

public class QuestStoryDialog : Dialog
{
	/// <summary>
	/// Which activity the shared bird list currently serves; the tab initializers and
	/// AddComponentToDogItem set it, and InitDailyQuestTab reads it.
	/// </summary>
	public enum QuestMode
	{
		breed,
		story_quest,
		daily_story_quest
	}

	/// <summary>
	/// Orders birds by trainPoint from highest to lowest: with 30 and 10 points, Compare returns
	/// -1, so the 30-point bird comes first. Equal points return 0, and List.Sort is not stable, so
	/// tied birds may come out in any order.
	/// </summary>
	public class QuestDogItemComparator : IComparer<BirdData>
	{
		public int Compare(BirdData object1, BirdData object2)
		{
			if (object1.trainPoint > object2.trainPoint)
			{
				return -1;
			}
			if (object1.trainPoint < object2.trainPoint)
			{
				return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Shown instead of questPaidStartContainer when the story quest costs nothing;
	/// ShowQuestCanStartView picks one of the two from questPrice.
	/// </summary>
	public GameObject questFreeStartContainer;

	public GameObject questPaidStartContainer;

	public UILabel freeStartLabel;

	public UILabel questReadyLabel;

	public UILabel dailyQuestReadyLabel;

	/// <summary>
	/// Text colors for the child gene name, chosen by gene id in SetBreedGeneTextAndImage.
	/// </summary>
	public Color commonColor;

	public Color uncommonColor;

	public Color epicColor;

	public Color legendaryColor;

	public Color rareColor;

	public UISprite dailyTabCheckmark;

	public UISprite breedTabCheckmark;

	/// <summary>
	/// Tab label colors: each tab initializer gives its own chapter label whiteColor and the other
	/// two brownColor.
	/// </summary>
	public Color whiteColor;

	public Color brownColor;

	/// <summary>
	/// Receives the character texture whose download Show starts; Hide sets it back to null.
	/// </summary>
	public UITexture guide;

	public UISprite breedresultContainer;

	public UISprite breedFirstGeneImage;

	public UISprite breedSecondGeneImage;

	public UISprite breedFinalGeneImage;

	public UISprite topBubble;

	public GameObject guideBubble;

	public UILabel speedUpLabel;

	public GameObject speedupPriceBg;

	public UILabel freeSpeedUpLabel;

	public UILabel title;

	public GameObject breedHintContainer;

	public UILabel youWillSpinLabel;

	public UILabel breedHintTitleLabel;

	public UILabel bubbleToptext;

	public UILabel bubbleTopBreedText;

	public UILabel bubbleTopDailytext;

	public GameObject returnContainer;

	public GameObject returnContainerDaily;

	public UILabel returnIntext;

	public UILabel dailyQuestRemainingTimeText;

	public UILabel dailyQuestRemainingTimeTitle;

	public UILabel dailyQuestRemainingTime;

	public GameObject dailyQuestRemainingTimeContainer;

	public UILabel returnTimeText;

	public UILabel returnTimeTextRight;

	public UISprite returnTimeTextRightBg;

	public UILabel returnIntextDaily;

	public UILabel returnTimeTextDaily;

	public UILabel returnTimeTextDailyRight;

	public UISprite returnTimeTextDailyRightBg;

	/// <summary>
	/// Percent texts beside the story and daily success sliders; both are reset to zero percent on
	/// Hide.
	/// </summary>
	public UILabel sliderValue;

	public UILabel dailySliderValue;

	public UILabel startText;

	public UILabel dailyStartText;

	public UILabel questClaimButtonText;

	public UILabel dailyQuestClaimButtonText;

	public UILabel breedClaimButtonText;

	public UILabel questStartValue;

	public UILabel dailyQuestStartValue;

	public UILabel breedStartText;

	public UILabel successChanceText;

	public UILabel dailySuccessChanceText;

	public UILabel breedSpeedupLabel;

	public UILabel breedSpeedupPriceLabel;

	public UILabel rewardText;

	public UIButton startBtn;

	public UIButton breedHintButton;

	public UIButton breedSpeedupButton;

	public UIButton closeBreedHintButton;

	public UIButton dailyStartBtn;

	public UIButton dailyClaimBtn;

	public UIButton breedStartBtn;

	public UIButton breedClaimBtn;

	public UIButton claimBtn;

	public UIButton questTabBtn;

	public UIButton dailyQuestTabBtn;

	public UIButton breedTabBtn;

	public UIToggle questTabToggleBtn;

	public UIToggle questDailyTabToggleBtn;

	public UIToggle breedTabToggleBtn;

	/// <summary>
	/// Slider fill is the success percent divided by 100, written by SetSuccessProcent and
	/// SetDailySuccessProcent.
	/// </summary>
	public UISlider successChanceSlider;

	public UISlider dailySuccessChanceSlider;

	/// <summary>
	/// Parent of one QuestStoryItem per bird, built by InitDogsList and emptied by ClearGridView.
	/// </summary>
	public GameObject questGridView;

	public GameObject successGridView;

	public GameObject dailySuccessGridView;

	public GameObject successRewardPrefab;

	public GameObject itemPrefab;

	public UIGrid selectedQuestDogsGrid;

	public UIGrid selectedDailyQuestDogsGrid;

	public UIGrid selectedBreedItemsGrid;

	/// <summary>
	/// Prefab for requirement slots in all three slot grids; the creators scale each copy to 0.85.
	/// </summary>
	public GameObject selectedDogPrefab;

	public UILabel dailyQuestChapterLabel;

	public UILabel questChapterLabel;

	public UILabel questChapterValue;

	public UILabel dailyQuestChapterValue;

	public UILabel breedChapterLabel;

	public UILabel breedChapterValue;

	/// <summary>
	/// Story requirement slots in requirement order, so index i is requirement i; ResetAllData
	/// empties this list and CreateSelectedDogtem appends to it.
	/// </summary>
	public List<QuestStorySelectedItem> selectedQuestItemsList = new List<QuestStorySelectedItem>();

	public List<QuestStorySelectedItem> selectedDailyQuestItemsList = new List<QuestStorySelectedItem>();

	public List<QuestStoryItem> dogItemsList = new List<QuestStoryItem>();

	public List<NextQuestItem> nextQuestItemList = new List<NextQuestItem>();

	public List<QuestReward> successRewardItemList = new List<QuestReward>();

	public List<QuestReward> dailySuccessRewardItemList = new List<QuestReward>();

	/// <summary>
	/// Maps a requirement slot index to the userBirdId placed there; the start methods look each
	/// chosen bird up here to get its slot key.
	/// </summary>
	public Dictionary<int, string> selectedDogsByRequarment = new Dictionary<int, string>();

	public Dictionary<int, string> selectedDailyDogsByRequarment = new Dictionary<int, string>();

	/// <summary>
	/// Running counter appended to next-quest item names; this class only increments it and never
	/// resets it.
	/// </summary>
	private int itemIndex;

	public GameObject breedContainer;

	public GameObject questContainer;

	public GameObject dailyQquestContainer;

	public UILabel breedResultText;

	public UILabel breedPointsText;

	public UILabel breedGeneText;

	public UISprite breedGeneImage;

	public UILabel breedMoreText;

	/// <summary>
	/// The two breed slots; SelectDogForBreed fills the left one first, then the right.
	/// </summary>
	public QuestStorySelectedItem selectedBreedLeft;

	public QuestStorySelectedItem selectedBreedRight;

	public UISprite questTabDoneIcon;

	public UISprite dailyQuestTabDoneIcon;

	public UISprite breedTabDoneIcon;

	public UILabel questTabTimerLabel;

	public UIButton diamondBtn;

	public UILabel coinLabel;

	public UILabel diamondLabel;

	/// <summary>
	/// When inactive, SetSuccessProcent and ResetSliderValues leave the story slider untouched;
	/// InitDialog hides it for early chapter 1 quests.
	/// </summary>
	public GameObject successRateContainer;

	public GameObject nextQuestContainer;

	public UILabel nextQuestLabel;

	public UILabel nextQuestBtnLabel;

	public UIButton nextQuestCloseBtn;

	public UIButton nextQuestOpenBtn;

	public GameObject nextQuestGridView;

	public GameObject nextQuestItemPrefab;

	public UILabel nextBreedLabel;

	public UISprite nextBreedLabelBg;

	public UILabel breedProgressTimerLabel;

	public UISprite breedProgressTimerLabelBg;

	public UISprite questShadow;

	public UISprite dailyQuestShadow;

	public UISprite questTabNewIcon;

	public UISprite dailyQuestTabNewIcon;

	public UISprite breedTabNewIcon;

	public UILabel questTabNewIconLabel;

	public UILabel dailyQuestTabNewIconLabel;

	public UILabel breedTabNewIconLabel;

	/// <summary>
	/// Set once a tab's bubble has played its scale-in and typewriter animation; afterwards the
	/// Setup*BubbleResources methods show that bubble at full size instead of replaying it.
	/// </summary>
	private bool isQuestTabOpened;

	private bool isDailyQuestTabOpened;

	private bool isBreedTabOpened;

	public UISprite questTabBubble;

	public UISprite dailyQuestTabBubble;

	public UISprite breedTabBubble;

	/// <summary>
	/// The list passed to Init and sorted in place, so the caller's list is reordered as well.
	/// </summary>
	private List<BirdData> dogDataList;

	/// <summary>
	/// Panel shown instead of the bird strip when no story quest exists.
	/// </summary>
	public GameObject emptyQuestContainer;

	public UILabel questComingSoonLabel;

	public UILabel finishedAllQuestLabel;

	public GameObject dogsBottomBg;

	private QuestDogItemComparator questDogItemComparator = new QuestDogItemComparator();

	/// <summary>
	/// Collider tags that mark the next-quest and breed-hint popups; Update closes a popup when a
	/// click hits no collider with its tag.
	/// </summary>
	private static readonly string NEXT_QUEST_TAG = "NextQuestContainer";

	private static readonly string BREED_HINT_TAG = "BreedHintContainer";

	public static string selectedUserBirdId = string.Empty;

	/// <summary>
	/// Bubble scales: zero while hidden, one when fully shown, tweened linearly over time seconds
	/// (0.2).
	/// </summary>
	private Vector3 startScale = new Vector3(0f, 0f, 0f);

	private Vector3 endScale = new Vector3(1f, 1f, 1f);

	private float time = 0.2f;

	/// <summary>
	/// Always returns the reward dialog sound; the setter discards any value assigned to it.
	/// </summary>
	public override string openDialogSoundName
	{
		get
		{
			return SoundManager.REWARD_DIALOG_SOUND;
		}
		set
		{
		}
	}

	public QuestMode CurrentMode { get; set; }

	/// <summary>
	/// Wires every button to its handler and fills the fixed labels from StringsConstants; the
	/// handler subscriptions are added once when the component starts.
	/// </summary>
	private void Start()
	{
		EventDelegate.Add(breedStartBtn.onClick, StartBreed);
		EventDelegate.Add(startBtn.onClick, StartStoryQuest);
		EventDelegate.Add(dailyStartBtn.onClick, DailyStartButton);
		EventDelegate.Add(dailyClaimBtn.onClick, DailyClaimButton);
		EventDelegate.Add(breedSpeedupButton.onClick, BreedSpeedup);
		EventDelegate.Add(breedClaimBtn.onClick, ClaimBreed);
		EventDelegate.Add(claimBtn.onClick, ClaimQuest);
		EventDelegate.Add(questTabBtn.onClick, InitQuestTab);
		EventDelegate.Add(dailyQuestTabBtn.onClick, InitDailyQuestTab);
		EventDelegate.Add(breedTabBtn.onClick, InitBreedTab);
		EventDelegate.Add(breedHintButton.onClick, ShowBreedHintContainer);
		EventDelegate.Add(closeBreedHintButton.onClick, HideBreedHintContainer);
		EventDelegate.Add(diamondBtn.onClick, OpenDiamondDialog);
		EventDelegate.Add(nextQuestOpenBtn.onClick, ShowNextQuestContainer);
		EventDelegate.Add(nextQuestCloseBtn.onClick, HideNextQuestContainer);
		finishedAllQuestLabel.text = StringsConstants.FINISHED_ALL_QUESTS;
		questComingSoonLabel.text = StringsConstants.NEW_QUESTS_ARE_COMING_SOON;
		nextQuestLabel.text = StringsConstants.NEXT_QUEST;
		nextQuestBtnLabel.text = StringsConstants.NEXT_QUEST;
		questClaimButtonText.text = StringsConstants.CLAIM;
		breedClaimButtonText.text = StringsConstants.SPIN_THE_WHEEL;
		youWillSpinLabel.text = StringsConstants.YOU_WILL_SPIN;
		dailyQuestClaimButtonText.text = StringsConstants.CLAIM;
		breedSpeedupLabel.text = StringsConstants.SPPEDUP;
		breedHintTitleLabel.text = StringsConstants.HINT;
		bubbleTopBreedText.text = StringsConstants.LOVE_STORY_TITLE;
		bubbleTopDailytext.text = StringsConstants.DAILY_QUEST_TITLE;
		questReadyLabel.text = StringsConstants.READY;
		dailyQuestReadyLabel.text = StringsConstants.READY;
		dailyQuestRemainingTimeTitle.text = StringsConstants.FINISHED_ALL_DAILY_QUESTS;
		dailyQuestRemainingTimeText.text = StringsConstants.NEW_QUEST_AVAILABLE_IN;
		freeStartLabel.text = StringsConstants.FREE_START;
		questTabNewIconLabel.text = StringsConstants.EXCLAMATION_SIGN;
		dailyQuestTabNewIconLabel.text = StringsConstants.EXCLAMATION_SIGN;
		breedTabNewIconLabel.text = StringsConstants.EXCLAMATION_SIGN;
	}

	/// <summary>
	/// On each left-button press, casts a ray from the UI camera through the pointer and gathers
	/// every collider along it, not only the nearest, so a click on any widget stacked inside a
	/// popup still counts as inside it.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = InputController.instance.uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			bool nextQuestHit = false;
			bool breedHintHit = false;
			for (int i = 0; i < hits.Length; i++)
			{
				Collider collider = hits[i].collider;
				if (collider.tag == NEXT_QUEST_TAG)
				{
					nextQuestHit = true;
				}
				if (collider.tag == BREED_HINT_TAG)
				{
					breedHintHit = true;
				}
			}
			// A popup closes only when it is open and none of the hits carried its tag: outside
			// clicks dismiss it, clicks on it keep it open.
			if (!nextQuestHit && nextQuestContainer.activeSelf)
			{
				HideNextQuestContainer();
			}
			if (!breedHintHit && breedHintContainer.activeSelf)
			{
				HideBreedHintContainer();
			}
		}
	}

	/// <summary>
	/// The claim button pulses only at or below buttonsAnimationMaxLevel; with a limit of 10, level
	/// 10 animates and level 11 does not. The stop method has no level check.
	/// </summary>
	public void StartStoryClaimBtnAnimation()
	{
		if (DataManager.GetInstanse().userData.level <= DataManager.GetInstanse().userData.configData.buttonsAnimationMaxLevel)
		{
			claimBtn.GetComponent<TweenScale>().enabled = true;
		}
	}

	public void StopStoryClaimBtnIconAnimation()
	{
		claimBtn.GetComponent<TweenScale>().enabled = false;
	}

	public void StartDailyClaimBtnAnimation()
	{
		if (DataManager.GetInstanse().userData.level <= DataManager.GetInstanse().userData.configData.buttonsAnimationMaxLevel)
		{
			dailyClaimBtn.GetComponent<TweenScale>().enabled = true;
		}
	}

	public void StopDailyClaimBtnIconAnimation()
	{
		dailyClaimBtn.GetComponent<TweenScale>().enabled = false;
	}

	/// <summary>
	/// The breed tab badge appears only from breedUnlockLevel on; below it the call changes nothing
	/// and leaves the badge's current state.
	/// </summary>
	public void ShowBreedTabNewIcon()
	{
		if (DataManager.GetInstanse().userData.level >= DataManager.GetInstanse().userData.configData.breedUnlockLevel)
		{
			breedTabNewIcon.gameObject.SetActive(true);
			Util.PunchScaleGO(breedTabNewIconLabel.gameObject);
		}
	}

	public void HideBreedTabNewIcon()
	{
		breedTabNewIcon.gameObject.SetActive(false);
	}

	public void ShowDailyQuestTabNewIcon()
	{
		dailyQuestTabNewIcon.gameObject.SetActive(true);
		Util.PunchScaleGO(dailyQuestTabNewIconLabel.gameObject);
	}

	public void HideDailyQuestTabNewIcon()
	{
		dailyQuestTabNewIcon.gameObject.SetActive(false);
	}

	public void ShowQuestTabNewIcon()
	{
		questTabNewIcon.gameObject.SetActive(true);
		Util.PunchScaleGO(questTabNewIconLabel.gameObject);
	}

	public void HideQuestTabNewIcon()
	{
		questTabNewIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hands claiming to QuestsBreedManager and closes the dialog; InitBreedTab redraws the tab
	/// from manager state on the next visit.
	/// </summary>
	public void ClaimBreed()
	{
		QuestsBreedManager.GetInstance().ClaimBreed();
		Hide();
	}

	/// <summary>
	/// Leaves the feather price and speed-up rules to QuestsBreedManager, then closes the dialog.
	/// </summary>
	public void BreedSpeedup()
	{
		QuestsBreedManager.GetInstance().SpeedUpBreedClick();
		Hide();
	}

	public void ShowBreedSpeedupButton()
	{
		breedSpeedupButton.gameObject.SetActive(true);
	}

	public void HideBreedSpeedupButton()
	{
		breedSpeedupButton.gameObject.SetActive(false);
	}

	public void ShowBreedHintContainer()
	{
		breedHintContainer.SetActive(true);
	}

	public void HideBreedHintContainer()
	{
		breedHintContainer.SetActive(false);
	}

	/// <summary>
	/// Starts the daily quest after checking coins first and then that every requirement slot holds
	/// a bird; either failure shows a toast and returns without changing any bird or quest data.
	/// </summary>
	public void DailyStartButton()
	{
		QuestData dailyQuestData = QuestsManager.GetInstance().GetDailyQuestData();
		if (DataManager.GetInstanse().userData.coin < dailyQuestData.questPrice)
		{
			Util.ShowToastMassage(StringsConstants.OUT_OF_COINS, Color.white, UtilConstants.TOAST_TIME);
			return;
		}
		List<BirdData> dailySelectedDogs = QuestsManager.GetInstance().dailySelectedDogs;
		if (dailySelectedDogs.Count == dailyQuestData.questInputRequirments.Count)
		{
			// Marks each chosen bird as on a daily quest and finds its requirement slot by
			// matching userBirdId against the slot dictionary; a bird not found there gets key -1.
			for (int i = 0; i < dailySelectedDogs.Count; i++)
			{
				int key = -1;
				dailySelectedDogs[i].inDailyQuest = true;
				foreach (KeyValuePair<int, string> item in selectedDailyDogsByRequarment)
				{
					if (dailySelectedDogs[i].userBirdId.Equals(item.Value))
					{
						key = item.Key;
						break;
					}
				}
				// int.Parse throws if userBirdId or birdId is not an integer string, so both ids
				// must be numeric text.
				dailyQuestData.questDog.Add(new QuestData.QuestBirdData(int.Parse(dailySelectedDogs[i].userBirdId), int.Parse(dailySelectedDogs[i].birdId), dailySelectedDogs[i].name, dailySelectedDogs[i].rarityID, dailySelectedDogs[i].tokenId, key));
			}
			// The stored percent is the manager's last value from SetDailySuccessProcent, not
			// recomputed here.
			dailyQuestData.successProcent = QuestsManager.GetInstance().dailySuccessProcent;
			// The started view hides the start button before the manager starts the quest, then
			// the dialog closes.
			ShowDailyQuestStartedView();
			QuestsManager.GetInstance().StartDailyQuest(dailyQuestData, selectedDailyDogsByRequarment);
			Hide();
		}
		else
		{
			Util.ShowToastMassage(StringsConstants.OUT_OF_LIMIT, Color.white, UtilConstants.TOAST_TIME);
		}
	}

	/// <summary>
	/// Stops the claim button pulse before the manager claims the reward, then closes.
	/// </summary>
	public void DailyClaimButton()
	{
		StopDailyClaimBtnIconAnimation();
		QuestsManager.GetInstance().ClaimDailyQuest();
		Hide();
	}

	/// <summary>
	/// Rebuilds the preview of the next story quest's requirements and shows the button that opens
	/// it; a null list hides the button and leaves the old preview items in the grid.
	/// </summary>
	private void InitNextQuestList(IList<QuestData.QuestInputReqData> questInputRequirments)
	{
		if (questInputRequirments != null)
		{
			ClearNextQuestGridView();
			for (int i = 0; i < questInputRequirments.Count; i++)
			{
				CreateNextQuestItem(questInputRequirments[i]);
			}
			nextQuestOpenBtn.gameObject.SetActive(true);
		}
		else
		{
			nextQuestOpenBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Instantiates one preview item under the grid, repositions the grid after each add and
	/// appends the running itemIndex to its name so siblings differ. Failures are logged with
	/// message and stack trace and rethrown.
	/// </summary>
	public void CreateNextQuestItem(QuestData.QuestInputReqData data)
	{
		try
		{
			NextQuestItem nextQuestItem = NGUITools.AddChild(nextQuestGridView, nextQuestItemPrefab).GetComponent<NextQuestItem>();
			nextQuestItem.Init(data);
			nextQuestGridView.GetComponent<UIGrid>().Reposition();
			nextQuestItemList.Add(nextQuestItem);
			nextQuestItem.name = nextQuestItem.name + string.Empty + itemIndex++;
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.Log(exception.Message);
			UnityEngine.Debug.Log(exception.StackTrace);
			throw exception;
		}
	}

	/// <summary>
	/// Destroys children one at a time from the front; the loop ends only because the child count
	/// drops as each child is removed, so it relies on NGUITools.Destroy detaching the child at
	/// once.
	/// </summary>
	public void ClearNextQuestGridView()
	{
		while (nextQuestGridView.transform.childCount > 0)
		{
			NGUITools.Destroy(nextQuestGridView.transform.GetChild(0).gameObject);
		}
	}

	public void ShowNextQuestContainer()
	{
		nextQuestContainer.SetActive(true);
	}

	public void HideNextQuestContainer()
	{
		nextQuestContainer.SetActive(false);
	}

	/// <summary>
	/// Opens the feather shop unless payments are disabled in config, in which case the button does
	/// nothing.
	/// </summary>
	public void OpenDiamondDialog()
	{
		if (!DataManager.GetInstanse().userData.configData.disablePayment)
		{
			DialogManager.GetInstance().ShowBuyFeatherDialog();
		}
	}

	public void ShowQuestTabDoneIcon()
	{
		questTabDoneIcon.gameObject.SetActive(true);
	}

	public void HideQuestTabDoneIcon()
	{
		questTabDoneIcon.gameObject.SetActive(false);
	}

	public void ShowDailyQuestTabDoneIcon()
	{
		dailyQuestTabDoneIcon.gameObject.SetActive(true);
	}

	public void HideDailyQuestTabDoneIcon()
	{
		dailyQuestTabDoneIcon.gameObject.SetActive(false);
	}

	public void ShowBreedTabDoneIcon()
	{
		breedTabDoneIcon.gameObject.SetActive(true);
	}

	public void HideBreedTabDoneIcon()
	{
		breedTabDoneIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows or hides the point badge on every bird item in one pass, skipping items whose badge
	/// object tests null.
	/// </summary>
	public void InitDogPoints(bool isShowDogPoints)
	{
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (dogItemsList[i].dogPoint.gameObject != null)
			{
				if (isShowDogPoints)
				{
					dogItemsList[i].dogPoint.gameObject.SetActive(true);
				}
				else
				{
					dogItemsList[i].dogPoint.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// The breed tab shows these badges and the quest tabs hide them; items without a badge are
	/// skipped.
	/// </summary>
	public void ShowDogPonts()
	{
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (dogItemsList[i].dogPoint != null)
			{
				dogItemsList[i].dogPoint.gameObject.SetActive(true);
			}
		}
	}

	public void HideDogPonts()
	{
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (dogItemsList[i].dogPoint != null)
			{
				dogItemsList[i].dogPoint.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Replaces any typewriter on the label with a fresh one at 50 characters per second and
	/// restarts it, so a 100-character description types out in about two seconds.
	/// </summary>
	public void PlayTypewriteEffect(GameObject labelObject, string text)
	{
		UnityEngine.Object.Destroy(labelObject.GetComponent<TypewriterEffect>());
		labelObject.GetComponent<UILabel>().text = text;
		labelObject.AddComponent<TypewriterEffect>();
		labelObject.GetComponent<TypewriterEffect>().charsPerSecond = 50;
		labelObject.GetComponent<TypewriterEffect>().ResetToBeginning();
	}

	/// <summary>
	/// Takes the typewriter off the label when present; the Setup*BubbleResources methods call this
	/// for bubbles that have already played once.
	/// </summary>
	public void ResetTypeWriterEffectSettings(GameObject labelObject)
	{
		if (labelObject.GetComponent<TypewriterEffect>() != null)
		{
			UnityEngine.Object.Destroy(labelObject.GetComponent<TypewriterEffect>());
		}
	}

	public void HideEmptyQuestContainer()
	{
		emptyQuestContainer.SetActive(false);
	}

	public void ShowEmptyQuestContainer()
	{
		emptyQuestContainer.SetActive(true);
	}

	public void HideDogsBottomBG()
	{
		dogsBottomBg.SetActive(false);
	}

	public void ShowDogsBottomBG()
	{
		dogsBottomBg.SetActive(true);
	}

	/// <summary>
	/// Opens the story tab. With no story quest it only hides the bird strip and shows the
	/// empty-state panel; otherwise it resets selection state and rebuilds the requirement slots
	/// from QuestsManager.
	/// </summary>
	public void InitQuestTab()
	{
		QuestData storyQuestData = QuestsManager.GetInstance().GetStoryQuestData();
		ResetContainers();
		dailyQuestChapterLabel.color = brownColor;
		questChapterLabel.color = whiteColor;
		breedChapterLabel.color = brownColor;
		HideDailyQuestChaperValue();
		if (storyQuestData != null)
		{
			ShowDogsBottomBG();
			HideEmptyQuestContainer();
			EnableDogItemsColliders();
			SetupQuestBubbleResources();
			HideInfoPopups();
			// ResetAllData must run before CreateSelectedDogsView: it empties
			// selectedQuestItemsList and the slot map, and the view then appends one fresh slot
			// per requirement, keeping slot index equal to requirement index.
			ResetAllData();
			ClearSelectedQuestDogView();
			// ShowQuestContainer also gives every bird item the story-quest component and sets
			// CurrentMode.
			ShowQuestContainer();
			ShowQuestChaperValue();
			CurrentMode = QuestMode.story_quest;
			guideBubble.SetActive(true);
			dailyQuestRemainingTimeContainer.SetActive(false);
			CreateSelectedDogsView(storyQuestData);
			DeselectDogs();
			// A remaining time of zero or less switches to the ready view, but only when the quest
			// was started.
			SetTimerLabel(QuestsManager.GetInstance().GetStoryQuestData().TimeRemaining);
			InitNextQuestList(QuestsManager.GetInstance().GetNextStoryQuestData().questInputRequirments);
			HideDogPonts();
			// Recomputes the success percent for the story birds now held by QuestsManager.
			SetSuccessProcent();
		}
		else
		{
			HideDogsBottomBG();
			ShowEmptyQuestContainer();
		}
	}

	/// <summary>
	/// Scales the story bubble in and types the quest description on the first call only; later
	/// calls and a null quest do nothing.
	/// </summary>
	public void ShowQuestTabBubble(QuestData questData)
	{
		if (!isQuestTabOpened && questData != null)
		{
			iTween.ScaleTo(questTabBubble.gameObject, iTween.Hash("scale", endScale, "time", time, "easetype", "linear"));
			PlayTypewriteEffect(bubbleToptext.gameObject, questData.Description);
			isQuestTabOpened = true;
		}
	}

	/// <summary>
	/// Plays once per dialog instance, like the story bubble, typing the daily quest description.
	/// </summary>
	public void ShowQuestDailyTabBubble(QuestData questData)
	{
		if (!isDailyQuestTabOpened)
		{
			iTween.ScaleTo(dailyQuestTabBubble.gameObject, iTween.Hash("scale", endScale, "time", time, "easetype", "linear"));
			PlayTypewriteEffect(bubbleTopDailytext.gameObject, questData.Description);
			isDailyQuestTabOpened = true;
		}
	}

	/// <summary>
	/// Plays once per dialog instance and types the fixed love story title.
	/// </summary>
	public void ShowBreedTabBubble()
	{
		if (!isBreedTabOpened)
		{
			iTween.ScaleTo(breedTabBubble.gameObject, iTween.Hash("scale", endScale, "time", time, "easetype", "linear"));
			PlayTypewriteEffect(bubbleTopBreedText.gameObject, StringsConstants.LOVE_STORY_TITLE);
			isBreedTabOpened = true;
		}
	}

	/// <summary>
	/// The bird strip and colliders are switched on before the level check, so they change even
	/// when the tab is locked and only the unlock toast follows.
	/// </summary>
	public void InitDailyQuestTab()
	{
		ShowDogsBottomBG();
		HideEmptyQuestContainer();
		EnableDogItemsColliders();
		HideInfoPopups();
		if (DataManager.GetInstanse().userData.level >= DataManager.GetInstanse().userData.configData.dailyQuestsUnlockLevel)
		{
			CurrentMode = QuestMode.daily_story_quest;
			ShowDailyQuestChaperValue();
			dailyQuestChapterLabel.color = whiteColor;
			questChapterLabel.color = brownColor;
			breedChapterLabel.color = brownColor;
			QuestData dailyQuestData = QuestsManager.GetInstance().GetDailyQuestData();
			// With a daily quest available, rebuilds slots, rewards, success rate, price and
			// timer; as in InitQuestTab, ResetAllDailyData runs before CreateDailySelectedDogsView
			// so slots line up with requirements.
			if (dailyQuestData != null)
			{
				questDailyTabToggleBtn.value = true;
				SetupDailyBubbleResources();
				bubbleTopDailytext.text = dailyQuestData.Description;
				dailyQuestRemainingTime.text = string.Empty;
				returnTimeTextDaily.text = Util.convertTimeInSecondsToString(dailyQuestData.Duration);
				ResetAllDailyData();
				ClearSelectedDailyQuestDogView();
				ShowDailyQuestContainer();
				guideBubble.SetActive(true);
				CreateDailySelectedDogsView(dailyQuestData);
				InitDailySuccessRewards(dailyQuestData.successRewards);
				SetDailySuccessProcent();
				DeselectDogs();
				dailyQuestStartValue.text = dailyQuestData.questPrice.ToString();
				dailyQuestRemainingTimeContainer.SetActive(false);
				SetDailyTimerLabel(QuestsManager.GetInstance().GetDailyQuestData().TimeRemaining);
				HideDogPonts();
				ShowQuestDailyTabBubble(dailyQuestData);
			}
			else
			{
				// No daily quest is available. CurrentMode was set to daily just above, so the
				// bird colliders are disabled and birds cannot be picked; the countdown to the
				// next daily quest is shown instead.
				if (CurrentMode == QuestMode.daily_story_quest)
				{
					DisableDogItemsColliders();
				}
				DeselectDogs();
				ResetContainers();
				dailyQuestRemainingTimeContainer.SetActive(true);
				SetDailyQuestRemaningTimer();
				HideDailyQuestTabInfo();
			}
		}
		else
		{
			Util.ShowToastMassage(string.Format(StringsConstants.UNLOCKS_AT_LEVEL, DataManager.GetInstanse().userData.configData.dailyQuestsUnlockLevel), Color.white, UtilConstants.TOAST_TIME);
		}
	}

	public void HideDailyQuestTabInfo()
	{
		HideDailyQuestTabDoneIcon();
		HideDailyQuestChaperValue();
	}

	public void ShowDailyQuestTabInfo()
	{
		ShowDailyQuestTabDoneIcon();
		ShowDailyQuestChaperValue();
	}

	/// <summary>
	/// Formats the manager's seconds until the next daily quest as time text.
	/// </summary>
	public void SetDailyQuestRemaningTimer()
	{
		dailyQuestRemainingTime.text = Util.convertTimeInSecondsToString(QuestsManager.GetInstance().dailyQuestRemainingTime);
	}

	/// <summary>
	/// Only one chapter value label is visible at a time; showing one hides the other.
	/// </summary>
	public void ShowQuestChaperValue()
	{
		questChapterValue.gameObject.SetActive(true);
		dailyQuestChapterValue.gameObject.SetActive(false);
	}

	public void HideQuestChaperValue()
	{
		questChapterValue.gameObject.SetActive(false);
	}

	public void ShowDailyQuestChaperValue()
	{
		dailyQuestChapterValue.gameObject.SetActive(true);
		questChapterValue.gameObject.SetActive(false);
	}

	public void HideDailyQuestChaperValue()
	{
		dailyQuestChapterValue.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each Check*Tab method marks exactly one of the three tab toggles to start active.
	/// </summary>
	public void CheckBreedTab()
	{
		breedTabToggleBtn.startsActive = true;
		questTabToggleBtn.startsActive = false;
		questDailyTabToggleBtn.startsActive = false;
	}

	public void CheckQuestTab()
	{
		breedTabToggleBtn.startsActive = false;
		questTabToggleBtn.startsActive = true;
		questDailyTabToggleBtn.startsActive = false;
	}

	public void CheckDailyQuestTab()
	{
		breedTabToggleBtn.startsActive = false;
		questTabToggleBtn.startsActive = false;
		questDailyTabToggleBtn.startsActive = true;
	}

	/// <summary>
	/// Opens the breed tab if unlocked. Empties both breed slots, gives each bird item the breed
	/// component, clears the breeding selection in QuestsBreedManager, then redraws the slots from
	/// any pair already breeding.
	/// </summary>
	public void InitBreedTab()
	{
		ShowDogsBottomBG();
		HideEmptyQuestContainer();
		EnableDogItemsColliders();
		HideInfoPopups();
		if (DataManager.GetInstanse().userData.level >= DataManager.GetInstanse().userData.configData.breedUnlockLevel)
		{
			CurrentMode = QuestMode.breed;
			SetupBreedBubbleResources();
			dailyQuestChapterLabel.color = brownColor;
			questChapterLabel.color = brownColor;
			breedChapterLabel.color = whiteColor;
			breedTabToggleBtn.value = true;
			ClearSelectedBreedDogView();
			ShowBreedContainer();
			AddComponentToDogItem(QuestMode.breed);
			ResetBreedInfo();
			HideQuestChaperValue();
			HideDailyQuestChaperValue();
			dailyQuestRemainingTimeContainer.SetActive(false);
			// ClearForBreedingTab runs before ShowBreedSelectedViewIfDogsBreeding reads
			// breedSelectedDogs, so whatever the manager keeps after clearing decides between the
			// empty and in-progress views.
			QuestsBreedManager.GetInstance().ClearForBreedingTab();
			ShowBreedSelectedViewIfDogsBreeding();
			DeselectDogs();
			DrawBreedSpeedupButtonState();
			// Applies the cooldown of each nest with time left; with several cooling nests the
			// last one enumerated wins, e.g. nests at 120 s and 300 s show whichever comes last.
			// The float cast to long drops any fraction.
			foreach (KeyValuePair<string, ItemData> nestsData in QuestsBreedManager.GetInstance().nestsDatas)
			{
				if (nestsData.Value.remainingCoolDownTime > 0f)
				{
					SetNextBreedTimer((long)nestsData.Value.remainingCoolDownTime);
				}
			}
			ShowDogPonts();
			ShowBreedTabBubble();
		}
		else
		{
			Util.ShowToastMassage(string.Format(StringsConstants.UNLOCKS_AT_LEVEL, DataManager.GetInstanse().userData.configData.breedUnlockLevel), Color.white, UtilConstants.TOAST_TIME);
		}
	}

	/// <summary>
	/// Shows the first breeding bird's remaining time inside inline color markup; does nothing
	/// without a label or with no bird breeding.
	/// </summary>
	public void InitBreedTimeState()
	{
		if (breedProgressTimerLabel != null && QuestsBreedManager.GetInstance().breedSelectedDogs.Count > 0)
		{
			breedProgressTimerLabel.text = StringsConstants.BREED_TIME + "[c][ffda33]" + Util.convertTimeInSecondsToString(QuestsBreedManager.GetInstance().breedSelectedDogs[0].breedTime) + "[-][/c]";
		}
	}

	/// <summary>
	/// The feather price comes from the first bird's remaining breed time: above zero shows the
	/// priced button and the timer background, zero shows the free label instead. With no birds
	/// breeding nothing changes.
	/// </summary>
	public void DrawBreedSpeedupButtonState()
	{
		if (QuestsBreedManager.GetInstance().breedSelectedDogs.Count <= 0)
		{
			return;
		}
		int speedUpPrice = Util.CalculateSpeedUpFeatherBasedOnRemainingTime(QuestsBreedManager.GetInstance().breedSelectedDogs[0].breedTime);
		if (speedUpPrice > 0)
		{
			speedUpLabel.gameObject.SetActive(true);
			breedSpeedupPriceLabel.text = speedUpPrice.ToString();
			freeSpeedUpLabel.gameObject.SetActive(false);
			breedProgressTimerLabelBg.gameObject.SetActive(true);
			speedupPriceBg.SetActive(true);
		}
		else
		{
			speedupPriceBg.SetActive(false);
			speedUpLabel.gameObject.SetActive(false);
			freeSpeedUpLabel.gameObject.SetActive(true);
			breedProgressTimerLabelBg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Exactly two chosen birds mean a pair is breeding: both slots show their bird without remove
	/// buttons and the start button goes away. A breedTime of 0 on the first bird means the result
	/// can be claimed; any other count shows the start button.
	/// </summary>
	public void ShowBreedSelectedViewIfDogsBreeding()
	{
		if (QuestsBreedManager.GetInstance().breedSelectedDogs.Count == 2)
		{
			selectedBreedLeft.InitFullView(QuestsBreedManager.GetInstance().breedSelectedDogs[0], false);
			selectedBreedRight.InitFullView(QuestsBreedManager.GetInstance().breedSelectedDogs[1], false);
			selectedBreedLeft.removeBtn.gameObject.SetActive(false);
			selectedBreedRight.removeBtn.gameObject.SetActive(false);
			breedStartBtn.gameObject.SetActive(false);
			HideBreedTabNewIcon();
			if (QuestsBreedManager.GetInstance().breedSelectedDogs.Count > 0 && QuestsBreedManager.GetInstance().breedSelectedDogs[0].breedTime == 0L)
			{
				breedClaimBtn.gameObject.SetActive(true);
				ShowBreedTabDoneIcon();
				HideBreedSpeedupButton();
				breedProgressTimerLabelBg.gameObject.SetActive(false);
			}
			else
			{
				breedClaimBtn.gameObject.SetActive(false);
				HideBreedTabDoneIcon();
				ShowBreedSpeedupButton();
				breedProgressTimerLabelBg.gameObject.SetActive(true);
				breedFirstGeneImage.spriteName = "gene_" + QuestsBreedManager.GetInstance().breedSelectedDogs[0].geneId;
				breedSecondGeneImage.spriteName = "gene_" + QuestsBreedManager.GetInstance().breedSelectedDogs[1].geneId;
			}
			// Breeding points come from the manager's calculation for the pair;
			// SetChildGeneAndRouletteTile then sets the predicted child gene and wheel tile.
			GameScene.instance.questStoryDialog.SetBreedPointsText(QuestsBreedManager.GetInstance().CalculateBreedingPoint());
			QuestsBreedManager.GetInstance().SetChildGeneAndRouletteTile();
		}
		else
		{
			ShowBreedTabNewIcon();
			breedStartBtn.gameObject.SetActive(true);
			breedClaimBtn.gameObject.SetActive(false);
			HideBreedTabDoneIcon();
			HideBreedSpeedupButton();
		}
	}

	/// <summary>
	/// Hides all three tab panels; each Show*Container calls this first so exactly one panel is
	/// open afterwards.
	/// </summary>
	public void ResetContainers()
	{
		HideQuestContainer();
		HideBreedContainer();
		HideDailyQuestContainer();
	}

	/// <summary>
	/// Download callback that can arrive after the dialog is destroyed; Unity's overloaded null
	/// check on this catches that. If guide is unset, a UITexture on this object is used, and with
	/// none the texture is dropped.
	/// </summary>
	public void ImgDownloadComplete(string path)
	{
		if (this == null)
		{
			return;
		}
		if (guide == null)
		{
			guide = GetComponent<UITexture>();
			if (guide == null)
			{
				return;
			}
		}
		guide.mainTexture = DataLoader.getInstance().textures[path];
	}

	public void HideQuestContainer()
	{
		questContainer.SetActive(false);
	}

	/// <summary>
	/// Hides the other panels, then clears both breed slots and all three gene images so no
	/// previous pair stays visible.
	/// </summary>
	public void ShowBreedContainer()
	{
		ResetContainers();
		breedContainer.SetActive(true);
		selectedBreedLeft.InitBreedEmptyView();
		selectedBreedRight.InitBreedEmptyView();
		breedFirstGeneImage.spriteName = string.Empty;
		breedSecondGeneImage.spriteName = string.Empty;
		breedFinalGeneImage.spriteName = string.Empty;
	}

	public void HideBreedContainer()
	{
		breedContainer.SetActive(false);
	}

	/// <summary>
	/// Besides opening the panel, swaps every bird item to the story-quest component.
	/// </summary>
	public void ShowQuestContainer()
	{
		ResetContainers();
		questContainer.SetActive(true);
		AddComponentToDogItem(QuestMode.story_quest);
	}

	public void ShowDailyQuestContainer()
	{
		ResetContainers();
		dailyQquestContainer.SetActive(true);
		AddComponentToDogItem(QuestMode.daily_story_quest);
	}

	public void HideDailyQuestContainer()
	{
		dailyQquestContainer.SetActive(false);
	}

	/// <summary>
	/// Registers the force-show mode with the base Dialog; its effect is handled there.
	/// </summary>
	public override void InitDialogMode()
	{
		dialogModes.Add(Dialog.MODE_TYPE_FORCE_SHOW);
	}

	/// <summary>
	/// Each open clears the breeding tab state, starts loading the story quest's character picture
	/// when a story quest exists, selects the story tab toggle and sets the breed tab icons from
	/// manager state.
	/// </summary>
	public override void Show()
	{
		base.Show();
		QuestsBreedManager.GetInstance().ClearForBreedingTab();
		QuestData storyQuestData = QuestsManager.GetInstance().GetStoryQuestData();
		if (storyQuestData != null)
		{
			AssetManager.GetInstance().LoadImage(Util.getLoadUrlByType("character", storyQuestData.QuestInfoID.ToString()), Util.getLoadPathByType("character"), ImgDownloadComplete);
		}
		questTabToggleBtn.value = true;
		InitReadyIconsModeOnShow();
	}

	/// <summary>
	/// An already-played bubble is shown at full scale without a typewriter; an unplayed one starts
	/// at zero scale to be tweened in.
	/// </summary>
	public void SetupDailyBubbleResources()
	{
		if (isDailyQuestTabOpened)
		{
			dailyQuestTabBubble.transform.localScale = endScale;
			ResetTypeWriterEffectSettings(bubbleTopDailytext.gameObject);
		}
		else
		{
			dailyQuestTabBubble.transform.localScale = startScale;
		}
	}

	public void SetupQuestBubbleResources()
	{
		if (isQuestTabOpened)
		{
			questTabBubble.transform.localScale = endScale;
			ResetTypeWriterEffectSettings(bubbleToptext.gameObject);
		}
		else
		{
			questTabBubble.transform.localScale = startScale;
		}
	}

	public void SetupBreedBubbleResources()
	{
		if (isBreedTabOpened)
		{
			breedTabBubble.transform.localScale = endScale;
			ResetTypeWriterEffectSettings(bubbleTopBreedText.gameObject);
		}
		else
		{
			breedTabBubble.transform.localScale = startScale;
		}
	}

	/// <summary>
	/// Breed tab icons follow the same rules as ShowBreedSelectedViewIfDogsBreeding: a first bird
	/// with breedTime 0 shows the done icon, and a full pair of two hides the start button and new
	/// badge.
	/// </summary>
	public void InitReadyIconsModeOnShow()
	{
		if (QuestsBreedManager.GetInstance().breedSelectedDogs.Count > 0 && QuestsBreedManager.GetInstance().breedSelectedDogs[0].breedTime == 0L)
		{
			ShowBreedTabDoneIcon();
		}
		else
		{
			HideBreedTabDoneIcon();
		}
		if (QuestsBreedManager.GetInstance().breedSelectedDogs.Count == 2)
		{
			breedStartBtn.gameObject.SetActive(false);
			HideBreedTabNewIcon();
		}
		else
		{
			ShowBreedTabNewIcon();
			breedStartBtn.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Entry point: sorts the birds by train points, fills labels and per-quest states, builds the
	/// bird grid, then opens the story tab. InitDogsList must run before InitQuestTab because the
	/// tab setup swaps components on dogItemsList.
	/// </summary>
	public void Init(List<BirdData> filteredDogDataList)
	{
		dogDataList = filteredDogDataList;
		dogDataList.Sort(questDogItemComparator);
		InitDialog();
		InitDogsList(dogDataList);
		InitQuestTab();
		InitBreedTabState();
		InitDailyQuestTabState();
		UpdateQuestStoryCurrencyLabels();
	}

	/// <summary>
	/// Copies the player's coin and feather counts into the top bar labels.
	/// </summary>
	public void UpdateQuestStoryCurrencyLabels()
	{
		coinLabel.text = DataManager.GetInstanse().userData.coin.ToString();
		diamondLabel.text = DataManager.GetInstanse().userData.feather.ToString();
	}

	/// <summary>
	/// Below breedUnlockLevel the tab's UIToggle is disabled and its checkmark hidden, so the tab
	/// cannot switch on; a click still reaches InitBreedTab, which shows the unlock toast.
	/// </summary>
	public void InitBreedTabState()
	{
		if (DataManager.GetInstanse().userData.level >= DataManager.GetInstanse().userData.configData.breedUnlockLevel)
		{
			breedTabToggleBtn.GetComponent<UIToggle>().enabled = true;
			breedTabCheckmark.gameObject.SetActive(true);
		}
		else
		{
			breedTabToggleBtn.GetComponent<UIToggle>().enabled = false;
			breedTabCheckmark.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same gate as the breed tab, using dailyQuestsUnlockLevel.
	/// </summary>
	public void InitDailyQuestTabState()
	{
		if (DataManager.GetInstanse().userData.level >= DataManager.GetInstanse().userData.configData.dailyQuestsUnlockLevel)
		{
			dailyQuestTabBtn.GetComponent<UIToggle>().enabled = true;
			dailyTabCheckmark.gameObject.SetActive(true);
		}
		else
		{
			dailyQuestTabBtn.GetComponent<UIToggle>().enabled = false;
			dailyTabCheckmark.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Strips any mode component from every bird item, then adds the one for questMode. CurrentMode
	/// is set inside the loop, so with an empty or fully destroyed item list it keeps its old
	/// value.
	/// </summary>
	public void AddComponentToDogItem(QuestMode questMode)
	{
		RemoveComponentsFromDogItem();
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (!(dogItemsList[i] != null))
			{
				continue;
			}
			if (questMode == QuestMode.story_quest)
			{
				dogItemsList[i].gameObject.AddComponent<QuestStoryDogItem>();
				CurrentMode = QuestMode.story_quest;
			}
			else if (questMode == QuestMode.breed)
			{
				dogItemsList[i].gameObject.AddComponent<QuestBreedItem>();
				CurrentMode = QuestMode.breed;
			}
			else if (questMode == QuestMode.daily_story_quest)
			{
				dogItemsList[i].gameObject.AddComponent<DailyQuestItem>();
				CurrentMode = QuestMode.daily_story_quest;
			}
		}
		// In tutorial mode, opening the breed tab raises the tutorial event a tenth of a second
		// later through Invoke by method name, so the string must match TriggerBreedEvent.
		if (InputController.instance.isTutorialMode && CurrentMode == QuestMode.breed)
		{
			Invoke("TriggerBreedEvent", 0.1f);
		}
	}

	private void TriggerBreedEvent()
	{
		EventManager.TriggerEvent(TutorialManager.BREED_TAB_OPENED);
	}

	/// <summary>
	/// Removes the story, breed and daily components from each live item; Object.Destroy takes
	/// effect at frame end, so a component added right after stays alongside the old one until
	/// then.
	/// </summary>
	public void RemoveComponentsFromDogItem()
	{
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (dogItemsList[i] != null)
			{
				if (dogItemsList[i].gameObject.GetComponent<QuestStoryDogItem>() != null || dogItemsList[i].gameObject.GetComponent<QuestBreedItem>() != null || dogItemsList[i].gameObject.GetComponent<DailyQuestItem>() != null)
				{
					UnityEngine.Object.Destroy(dogItemsList[i].gameObject.GetComponent<QuestStoryDogItem>());
				}
				UnityEngine.Object.Destroy(dogItemsList[i].gameObject.GetComponent<QuestBreedItem>());
				UnityEngine.Object.Destroy(dogItemsList[i].gameObject.GetComponent<DailyQuestItem>());
			}
		}
	}

	/// <summary>
	/// Clears the slot grid and creates one slot per requirement in order.
	/// </summary>
	public void CreateDailySelectedDogsView(QuestData questData)
	{
		ClearSelectedDailyQuestDogView();
		for (int i = 0; i < questData.questInputRequirments.Count; i++)
		{
			CreateSelectedDailyDogtem(questData, i);
		}
	}

	/// <summary>
	/// Resets each slot's content without destroying the slot objects.
	/// </summary>
	public void ClearSelectedDailyQuestViewIfExists()
	{
		if (selectedDailyQuestItemsList != null)
		{
			for (int i = 0; i < selectedDailyQuestItemsList.Count; i++)
			{
				selectedDailyQuestItemsList[i].ClearStoryQuestItem();
			}
		}
	}

	/// <summary>
	/// Builds a slot at 0.85 scale. When the manager already holds chosen birds, slot i shows bird
	/// i, so that list must hold one bird per requirement; otherwise the slot shows requirement i.
	/// Remove buttons are hidden once the quest has started.
	/// </summary>
	public void CreateSelectedDailyDogtem(QuestData questData, int indexRequirement)
	{
		try
		{
			QuestStorySelectedItem slot = NGUITools.AddChildOriginalScale(selectedDailyQuestDogsGrid.gameObject, selectedDogPrefab).GetComponent<QuestStorySelectedItem>();
			slot.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
			if (QuestsManager.GetInstance().dailySelectedDogs.Count > 0)
			{
				slot.InitFullView(QuestsManager.GetInstance().dailySelectedDogs[indexRequirement], false);
			}
			else
			{
				slot.InitDefaultView(questData, indexRequirement);
			}
			if (questData.isQuestStarted)
			{
				slot.removeBtn.gameObject.SetActive(false);
			}
			else
			{
				slot.removeBtn.gameObject.SetActive(true);
			}
			selectedDailyQuestItemsList.Add(slot);
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.Log(exception.Message);
			UnityEngine.Debug.Log(exception.StackTrace);
			throw exception;
		}
		// The grid is repositioned after each slot, outside the try, so a failed slot is rethrown
		// before any reposition.
		selectedDailyQuestDogsGrid.Reposition();
	}

	public void CreateSelectedDogsView(QuestData questData)
	{
		ClearSelectedQuestDogView();
		for (int i = 0; i < questData.questInputRequirments.Count; i++)
		{
			CreateSelectedDogtem(questData, i);
		}
	}

	/// <summary>
	/// Resets each story slot's content in place without destroying the objects.
	/// </summary>
	public void ClearSelectedQuestViewIfExists()
	{
		if (selectedQuestItemsList != null)
		{
			for (int i = 0; i < selectedQuestItemsList.Count; i++)
			{
				selectedQuestItemsList[i].ClearStoryQuestItem();
			}
		}
	}

	/// <summary>
	/// Adds one empty slot at 0.85 scale to the breed grid and repositions it.
	/// </summary>
	public void AddSelectedBreedDogs()
	{
		QuestStorySelectedItem questStorySelectedItem = NGUITools.AddChildOriginalScale(selectedBreedItemsGrid.gameObject, selectedDogPrefab).GetComponent<QuestStorySelectedItem>();
		questStorySelectedItem.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		selectedBreedItemsGrid.Reposition();
	}

	public void CreateSelectedDogtem(QuestData questData, int indexRequirement)
	{
		try
		{
			QuestStorySelectedItem slot = NGUITools.AddChildOriginalScale(selectedQuestDogsGrid.gameObject, selectedDogPrefab).GetComponent<QuestStorySelectedItem>();
			slot.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
			if (QuestsManager.GetInstance().storySelectedDogs.Count > 0)
			{
				slot.InitFullView(QuestsManager.GetInstance().storySelectedDogs[indexRequirement], false);
			}
			else
			{
				slot.InitDefaultView(questData, indexRequirement);
			}
			if (questData.isQuestStarted)
			{
				slot.removeBtn.gameObject.SetActive(false);
			}
			else
			{
				slot.removeBtn.gameObject.SetActive(true);
			}
			selectedQuestItemsList.Add(slot);
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.Log(exception.Message);
			UnityEngine.Debug.Log(exception.StackTrace);
			throw exception;
		}
		selectedQuestDogsGrid.Reposition();
	}

	/// <summary>
	/// Same front-first destroy loop as the other grid clears; the list of slot items is not
	/// touched here.
	/// </summary>
	public void ClearSelectedQuestDogView()
	{
		while (selectedQuestDogsGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(selectedQuestDogsGrid.transform.GetChild(0).gameObject);
		}
	}

	public void ClearSelectedDailyQuestDogView()
	{
		while (selectedDailyQuestDogsGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(selectedDailyQuestDogsGrid.transform.GetChild(0).gameObject);
		}
	}

	public void ClearSelectedBreedDogView()
	{
		while (selectedBreedItemsGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(selectedBreedItemsGrid.transform.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// The story quest is running: the start button and new badge go away.
	/// </summary>
	public void ShowQuestStartedView()
	{
		startBtn.gameObject.SetActive(false);
		HideQuestTabNewIcon();
	}

	public void ShowDailyQuestStartedView()
	{
		dailyStartBtn.gameObject.SetActive(false);
		HideDailyQuestTabNewIcon();
	}

	/// <summary>
	/// Switches the story panel to the claimable state: raises the tutorial event, swaps start for
	/// claim, hides the countdown, and shows the ready label, done icon and a claim pulse subject
	/// to the level limit.
	/// </summary>
	public void ShowQuestReadyView()
	{
		EventManager.TriggerEvent(TutorialManager.TERRIER_IS_BACK);
		startBtn.gameObject.SetActive(false);
		claimBtn.gameObject.SetActive(true);
		returnTimeTextRightBg.gameObject.SetActive(false);
		returnContainer.SetActive(true);
		questShadow.gameObject.SetActive(true);
		ShowQuestTabDoneIcon();
		returnIntext.gameObject.SetActive(false);
		questReadyLabel.gameObject.SetActive(true);
		returnTimeText.gameObject.SetActive(false);
		HideQuestTabNewIcon();
		StartStoryClaimBtnAnimation();
	}

	/// <summary>
	/// Daily counterpart of the ready view, without any tutorial event.
	/// </summary>
	public void ShowDailyQuestReadyView()
	{
		dailyStartBtn.gameObject.SetActive(false);
		dailyClaimBtn.gameObject.SetActive(true);
		returnTimeTextDailyRightBg.gameObject.SetActive(false);
		returnContainerDaily.gameObject.SetActive(true);
		dailyQuestShadow.gameObject.SetActive(true);
		ShowDailyQuestTabDoneIcon();
		returnIntextDaily.gameObject.SetActive(false);
		dailyQuestReadyLabel.gameObject.SetActive(true);
		returnTimeTextDaily.gameObject.SetActive(false);
		HideDailyQuestTabNewIcon();
		StartDailyClaimBtnAnimation();
	}

	/// <summary>
	/// A questPrice of 0 or less shows the free start container; any positive price shows the paid
	/// one.
	/// </summary>
	public void ShowQuestCanStartView()
	{
		startBtn.gameObject.SetActive(true);
		if (QuestsManager.GetInstance().GetStoryQuestData().questPrice <= 0)
		{
			questPaidStartContainer.SetActive(false);
			questFreeStartContainer.SetActive(true);
		}
		else
		{
			questPaidStartContainer.SetActive(true);
			questFreeStartContainer.SetActive(false);
		}
		claimBtn.gameObject.SetActive(false);
		questReadyLabel.gameObject.SetActive(false);
		returnTimeText.gameObject.SetActive(true);
		HideQuestTabDoneIcon();
		ShowQuestTabNewIcon();
	}

	/// <summary>
	/// Shows the daily start button with its return time and the new badge, and hides claim and
	/// ready.
	/// </summary>
	public void ShowDailyQuestCanStartView()
	{
		dailyStartBtn.gameObject.SetActive(true);
		dailyClaimBtn.gameObject.SetActive(false);
		dailyQuestReadyLabel.gameObject.SetActive(false);
		returnIntextDaily.gameObject.SetActive(true);
		returnTimeTextDaily.gameObject.SetActive(true);
		HideDailyQuestTabDoneIcon();
		ShowDailyQuestTabNewIcon();
	}

	/// <summary>
	/// Fills labels and picks each quest's view in this order: a positive TimeRemaining means
	/// running, otherwise a started flag means ready to claim, otherwise it can start. With
	/// TimeRemaining 0 and isQuestStarted true, the ready view is chosen.
	/// </summary>
	private void InitDialog()
	{
		QuestData storyQuestData = QuestsManager.GetInstance().GetStoryQuestData();
		QuestData dailyQuestData = QuestsManager.GetInstance().GetDailyQuestData();
		title.text = StringsConstants.QUESTS;
		returnIntext.text = StringsConstants.RETURN_IN;
		returnIntextDaily.text = StringsConstants.RETURN_IN;
		startText.text = StringsConstants.START;
		if (storyQuestData != null)
		{
			questStartValue.text = storyQuestData.questPrice.ToString();
			bubbleToptext.text = storyQuestData.Description;
			returnTimeText.text = Util.convertTimeInSecondsToString(storyQuestData.Duration);
			questChapterValue.text = storyQuestData.Title + " ( " + QuestsManager.GetInstance().GetCurrentStateInChapter() + " )";
			questChapterLabel.text = QuestsManager.GetInstance().GetCurrentChapter();
			SetSuccessProcent();
		}
		breedStartText.text = StringsConstants.START;
		// The success rate stays hidden for the first five story quests of chapter 1: index 4
		// gives 4 + 1 = 5 < 6 and hides it, index 5 gives 6 and shows it. Both success labels get
		// their text only in the shown branch.
		if (QuestsManager.GetInstance().currentStoryQuestIndex + 1 < 6 && QuestsManager.GetInstance().currentChapter == 1)
		{
			successRateContainer.SetActive(false);
		}
		else
		{
			successRateContainer.SetActive(true);
			successChanceText.text = StringsConstants.SUCCESS_RATE;
			dailySuccessChanceText.text = StringsConstants.SUCCESS_RATE;
		}
		rewardText.text = StringsConstants.REWARD;
		returnIntext.gameObject.SetActive(true);
		breedChapterLabel.text = StringsConstants.LOVE_STORY;
		dailyQuestChapterLabel.text = StringsConstants.DAILY_QUESTS;
		if (storyQuestData != null)
		{
			if (storyQuestData.TimeRemaining > 0)
			{
				ShowQuestStartedView();
			}
			else if (storyQuestData.isQuestStarted)
			{
				ShowQuestReadyView();
			}
			else
			{
				ShowQuestCanStartView();
			}
			InitSuccessRewards(storyQuestData.successRewards);
		}
		if (dailyQuestData != null)
		{
			if (dailyQuestData.TimeRemaining > 0)
			{
				ShowDailyQuestStartedView();
			}
			else if (dailyQuestData.isQuestStarted)
			{
				ShowDailyQuestReadyView();
			}
			else
			{
				ShowDailyQuestCanStartView();
			}
			// Daily chapter text is the quest title followed by the manager's progress in
			// brackets.
			dailyQuestChapterValue.text = dailyQuestData.Title + " ( " + QuestsManager.GetInstance().GetCurrentDailyStateInChapter() + " )";
		}
	}

	/// <summary>
	/// Empties the daily reward grid and adds one reward view per entry, in order.
	/// </summary>
	private void InitDailySuccessRewards(List<RewardData> successRewardsList)
	{
		ClearDailySuccessRewardsView();
		for (int i = 0; i < successRewardsList.Count; i++)
		{
			CreateDailySuccessRewardsList(successRewardsList[i], i);
		}
	}

	public void CreateDailySuccessRewardsList(RewardData data, int index)
	{
		CreateDailySuccessRewardItem(data, index);
	}

	/// <summary>
	/// Each reward view is scaled to 0.8 after Init and added to dailySuccessRewardItemList; errors
	/// are logged and rethrown.
	/// </summary>
	public void CreateDailySuccessRewardItem(RewardData data, int index)
	{
		try
		{
			QuestReward reward = NGUITools.AddChild(dailySuccessGridView, successRewardPrefab).GetComponent<QuestReward>();
			reward.Init(data);
			reward.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			dailySuccessGridView.GetComponent<UIGrid>().Reposition();
			dailySuccessRewardItemList.Add(reward);
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.Log(exception.Message);
			UnityEngine.Debug.Log(exception.StackTrace);
			throw exception;
		}
	}

	/// <summary>
	/// Closes both info popups; every tab initializer calls it so no popup stays open across tabs.
	/// </summary>
	public void HideInfoPopups()
	{
		HideNextQuestContainer();
		HideBreedHintContainer();
	}

	public void ClearDailySuccessRewardsView()
	{
		while (dailySuccessGridView.transform.childCount > 0)
		{
			NGUITools.Destroy(dailySuccessGridView.transform.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// Story counterpart of InitDailySuccessRewards, filling successGridView.
	/// </summary>
	private void InitSuccessRewards(List<RewardData> successRewardsList)
	{
		ClearSuccessRewardsView();
		for (int i = 0; i < successRewardsList.Count; i++)
		{
			CreateSuccessRewardsList(successRewardsList[i], i);
		}
	}

	public void CreateSuccessRewardsList(RewardData data, int index)
	{
		CreateSuccessRewardItem(data, index);
	}

	public void CreateSuccessRewardItem(RewardData data, int index)
	{
		try
		{
			QuestReward reward = NGUITools.AddChild(successGridView, successRewardPrefab).GetComponent<QuestReward>();
			reward.Init(data);
			reward.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			successGridView.GetComponent<UIGrid>().Reposition();
			successRewardItemList.Add(reward);
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.Log(exception.Message);
			UnityEngine.Debug.Log(exception.StackTrace);
			throw exception;
		}
	}

	public void ClearSuccessRewardsView()
	{
		while (successGridView.transform.childCount > 0)
		{
			NGUITools.Destroy(successGridView.transform.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// For a positive remaining time, writes it into the main and the side labels and shows the
	/// countdown state; at zero or below it switches to the ready view, but only for a started
	/// quest.
	/// </summary>
	public void SetTimerLabel(long value)
	{
		if (value > 0)
		{
			returnTimeText.text = Util.convertTimeInSecondsToString(value);
			returnTimeTextRight.text = StringsConstants.RETURN_IN + "\n[c][ffda33]" + Util.convertTimeInSecondsToString(value) + "[-][/c]";
			returnTimeTextRightBg.gameObject.SetActive(true);
			returnContainer.SetActive(false);
			questShadow.gameObject.SetActive(false);
			returnIntext.gameObject.SetActive(true);
		}
		else if (QuestsManager.GetInstance().GetStoryQuestData().isQuestStarted)
		{
			ShowQuestReadyView();
		}
	}

	/// <summary>
	/// A positive cooldown hides both breed buttons and shows the countdown. Otherwise the buttons
	/// follow breeding state: a first bird still counting down shows neither, one at 0 that is
	/// breeding shows claim, one at 0 not breeding shows start, and no birds shows start.
	/// </summary>
	public void SetNextBreedTimer(long value)
	{
		if (value > 0)
		{
			nextBreedLabelBg.gameObject.SetActive(true);
			breedStartBtn.gameObject.SetActive(false);
			breedClaimBtn.gameObject.SetActive(false);
			HideBreedTabNewIcon();
			breedProgressTimerLabelBg.gameObject.SetActive(false);
			nextBreedLabel.text = StringsConstants.NEXT_STORY_IN_TEXT + "\n[c][ffda33]" + Util.convertTimeInSecondsToString(value) + "[-][/c]";
			return;
		}
		nextBreedLabelBg.gameObject.SetActive(false);
		if (QuestsBreedManager.GetInstance().breedSelectedDogs.Count > 0 && QuestsBreedManager.GetInstance().breedSelectedDogs[0].breedTime > 0L)
		{
			breedStartBtn.gameObject.SetActive(false);
			breedClaimBtn.gameObject.SetActive(false);
		}
		else if (QuestsBreedManager.GetInstance().breedSelectedDogs.Count > 0 && QuestsBreedManager.GetInstance().breedSelectedDogs[0].breedTime == 0L)
		{
			if (QuestsBreedManager.GetInstance().breedSelectedDogs[0].isBreeding)
			{
				breedStartBtn.gameObject.SetActive(false);
				breedClaimBtn.gameObject.SetActive(true);
			}
			else
			{
				breedStartBtn.gameObject.SetActive(true);
				breedClaimBtn.gameObject.SetActive(false);
			}
		}
		else if (QuestsBreedManager.GetInstance().breedSelectedDogs.Count == 0)
		{
			breedStartBtn.gameObject.SetActive(true);
			breedClaimBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Daily counterpart of SetTimerLabel, checking the daily quest's started flag.
	/// </summary>
	public void SetDailyTimerLabel(long value)
	{
		if (value > 0)
		{
			returnTimeTextDaily.text = Util.convertTimeInSecondsToString(value);
			returnTimeTextDailyRight.text = StringsConstants.RETURN_IN + "\n[c][ffda33]" + Util.convertTimeInSecondsToString(value) + "[-][/c]";
			returnTimeTextDailyRightBg.gameObject.SetActive(true);
			returnContainerDaily.gameObject.SetActive(false);
			dailyQuestShadow.gameObject.SetActive(false);
			returnIntextDaily.gameObject.SetActive(true);
		}
		else if (QuestsManager.GetInstance().GetDailyQuestData().isQuestStarted)
		{
			ShowDailyQuestReadyView();
		}
	}

	/// <summary>
	/// Clears the grid and the item list, then builds one item per bird in the sorted order.
	/// </summary>
	private void InitDogsList(List<BirdData> filteredDogDataList)
	{
		ClearGridView();
		for (int i = 0; i < filteredDogDataList.Count; i++)
		{
			CreateDogsList(filteredDogDataList[i]);
		}
	}

	public void CreateDogsList(BirdData dogData)
	{
		CreateQuestStoryItem(dogData);
	}

	/// <summary>
	/// Names each item "gene" plus its gene id, so birds sharing a gene get the same object name;
	/// errors are logged and rethrown.
	/// </summary>
	public void CreateQuestStoryItem(BirdData dogData)
	{
		try
		{
			QuestStoryItem dogItem = NGUITools.AddChild(questGridView, itemPrefab).GetComponent<QuestStoryItem>();
			dogItem.Init(dogData);
			dogItem.name = "gene" + dogData.geneId;
			questGridView.GetComponent<UIGrid>().Reposition();
			dogItemsList.Add(dogItem);
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.Log(exception.Message);
			UnityEngine.Debug.Log(exception.StackTrace);
			throw exception;
		}
	}

	/// <summary>
	/// Empties dogItemsList first, then destroys every grid child.
	/// </summary>
	public void ClearGridView()
	{
		dogItemsList.Clear();
		while (questGridView.transform.childCount > 0)
		{
			NGUITools.Destroy(questGridView.transform.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// Unticks the toggle of each item whose data Equals dogData.
	/// </summary>
	public void DeselectDogItemByData(BirdData dogData)
	{
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (dogItemsList[i].dogData.Equals(dogData) && dogItemsList[i] != null)
			{
				dogItemsList[i].gameObject.GetComponent<UIToggle>().value = false;
			}
		}
	}

	/// <summary>
	/// Unticks every live bird item; each item must carry a UIToggle.
	/// </summary>
	public void DeselectDogs()
	{
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (dogItemsList[i] != null)
			{
				dogItemsList[i].gameObject.GetComponent<UIToggle>().value = false;
			}
		}
	}

	/// <summary>
	/// Without their colliders the items stop receiving clicks; each item must carry a BoxCollider.
	/// </summary>
	public void DisableDogItemsColliders()
	{
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (dogItemsList[i] != null)
			{
				dogItemsList[i].gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	public void EnableDogItemsColliders()
	{
		for (int i = 0; i < dogItemsList.Count; i++)
		{
			if (dogItemsList[i] != null)
			{
				dogItemsList[i].gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Appends the percent sign to the given number text.
	/// </summary>
	public void SetProgressValue(string valueText)
	{
		sliderValue.text = valueText + StringsConstants.PERCENT;
	}

	public void SetDailyProgressValue(string valueText)
	{
		dailySliderValue.text = valueText + StringsConstants.PERCENT;
	}

	public void ShowGuideBubble()
	{
		guideBubble.SetActive(true);
	}

	public void HideGuideBubble()
	{
		guideBubble.SetActive(false);
	}

	public void ShowTopBubble()
	{
		topBubble.gameObject.SetActive(true);
	}

	public void HideTopBubble()
	{
		topBubble.gameObject.SetActive(false);
	}

	/// <summary>
	/// Restarts the main quest button animation after the very first quest, meaning any chapter
	/// past 1 or quest index 1 onward, then lets QuestsManager claim and closes the dialog.
	/// </summary>
	public void ClaimQuest()
	{
		StopStoryClaimBtnIconAnimation();
		if (GameScene.instance != null && (QuestsManager.GetInstance().currentChapter > 1 || QuestsManager.GetInstance().currentStoryQuestIndex + 1 > 1))
		{
			GameScene.instance.questsBtn.GetComponent<QuestButton>().StartIconAnimation();
		}
		QuestsManager.GetInstance().ClaimStoryQuest();
		Hide();
	}

	/// <summary>
	/// QuestsBreedManager starts breeding from its own selection; the dialog just closes.
	/// </summary>
	public void StartBreed()
	{
		QuestsBreedManager.GetInstance().InitBreeding();
		Hide();
	}

	/// <summary>
	/// Checks run in order: every requirement slot filled, enough coins, then the early-quest
	/// success rule. Any failure shows a toast and returns before any bird or quest data changes.
	/// </summary>
	public void StartStoryQuest()
	{
		QuestData storyQuestData = QuestsManager.GetInstance().GetStoryQuestData();
		List<BirdData> storySelectedDogs = QuestsManager.GetInstance().storySelectedDogs;
		if (storySelectedDogs.Count != storyQuestData.questInputRequirments.Count)
		{
			Util.ShowToastMassage(StringsConstants.OUT_OF_LIMIT, Color.white, UtilConstants.TOAST_TIME);
			return;
		}
		if (DataManager.GetInstanse().userData.coin < storyQuestData.questPrice)
		{
			Util.ShowToastMassage(StringsConstants.OUT_OF_COINS, Color.white, UtilConstants.TOAST_TIME);
			return;
		}
		// For the first five quests of chapter 1 (indices 0 to 4), a success rate below 100 blocks
		// the start; the toast says whether genes or levels mismatch, and a level mismatch also
		// pulses the first slot's location button. Empty slider text skips the rule.
		if (sliderValue.text.Length != 0 && QuestsManager.GetInstance().storyQuestSuccessProcent < 100 && QuestsManager.GetInstance().currentStoryQuestIndex < 5 && QuestsManager.GetInstance().currentChapter == 1)
		{
			if (QuestsManager.GetInstance().geneMismatch)
			{
				Util.ShowToastMassage(StringsConstants.GENE_MISMATCH_FOR_QUEST, Color.white, UtilConstants.TOAST_TIME);
			}
			else
			{
				Util.ShowToastMassage(StringsConstants.LEVEL_MISMATCH_FOR_QUEST, Color.white, UtilConstants.TOAST_TIME);
				selectedQuestItemsList[0].questStoryItem.locationButton.GetComponent<TweenScale>().enabled = true;
			}
			return;
		}
		GameScene.instance.questsBtn.GetComponent<QuestButton>().StopIconAnimation();
		// Same slot-key lookup as the daily start: each bird is marked in quest and gets its slot
		// index, or -1 if absent from the map.
		for (int i = 0; i < storySelectedDogs.Count; i++)
		{
			int key = -1;
			storySelectedDogs[i].inQuest = true;
			foreach (KeyValuePair<int, string> item in selectedDogsByRequarment)
			{
				if (storySelectedDogs[i].userBirdId.Equals(item.Value))
				{
					key = item.Key;
					break;
				}
			}
			storyQuestData.questDog.Add(new QuestData.QuestBirdData(int.Parse(storySelectedDogs[i].userBirdId), int.Parse(storySelectedDogs[i].birdId), storySelectedDogs[i].name, storySelectedDogs[i].rarityID, storySelectedDogs[i].tokenId, key));
		}
		storyQuestData.successProcent = QuestsManager.GetInstance().storyQuestSuccessProcent;
		ShowQuestStartedView();
		QuestsManager.GetInstance().StartStoryQuest(storyQuestData, selectedDogsByRequarment);
		// Only one tutorial event fires, the first unmet one checked in order: first quest sent,
		// then a send at index 5 or later, then a send at index 1.
		if (InputController.instance.isTutorialMode)
		{
			if (!PreferenceManager.getInstance().IsTutorialRequirement(TutorialManager.DOG_SENT_TO_QUEST))
			{
				EventManager.TriggerEvent(TutorialManager.DOG_SENT_TO_QUEST);
			}
			else if (!PreferenceManager.getInstance().IsTutorialRequirement(TutorialManager.DOG_SENT_TO_QUEST_2) && QuestsManager.GetInstance().currentStoryQuestIndex >= 5)
			{
				EventManager.TriggerEvent(TutorialManager.DOG_SENT_TO_QUEST_2);
			}
			else if (!PreferenceManager.getInstance().IsTutorialRequirement(TutorialManager.DOG_SENT_TO_QUEST_1_5) && QuestsManager.GetInstance().currentStoryQuestIndex == 1)
			{
				EventManager.TriggerEvent(TutorialManager.DOG_SENT_TO_QUEST_1_5);
			}
		}
		Hide();
		// At exactly level 5 the goal icon starts animating once the quest is sent.
		if (DataManager.GetInstanse().userData.level == 5)
		{
			GoalManager.getInstance().StartGoalIconAnimation();
		}
	}

	/// <summary>
	/// Besides the base hide, drops the guide texture and zeros the sliders; the story slider is
	/// zeroed only while its container is visible.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		guide.mainTexture = null;
		ResetSliderValues();
	}

	/// <summary>
	/// Always stores the computed percent in QuestsManager, where StartStoryQuest reads it, but
	/// updates the slider only while the success rate is shown. A percent of 75 sets the slider to
	/// 0.75.
	/// </summary>
	public void SetSuccessProcent()
	{
		QuestData storyQuestData = QuestsManager.GetInstance().GetStoryQuestData();
		QuestsManager.GetInstance().storyQuestSuccessProcent = QuestsManager.GetInstance().CalculateSuccessProcent(QuestsManager.GetInstance().storySelectedDogs, storyQuestData, true);
		if (successRateContainer.activeSelf)
		{
			sliderValue.text = QuestsManager.GetInstance().storyQuestSuccessProcent + "%";
			successChanceSlider.value = QuestsManager.GetInstance().storyQuestSuccessProcent / 100f;
		}
	}

	public void ResetSliderValues()
	{
		if (successRateContainer.activeSelf)
		{
			sliderValue.text = "0" + StringsConstants.PERCENT;
			successChanceSlider.value = 0f;
		}
		dailySliderValue.text = "0" + StringsConstants.PERCENT;
		dailySuccessChanceSlider.value = 0f;
	}

	/// <summary>
	/// Daily counterpart, passing false where the story version passes true, and always updating
	/// the slider.
	/// </summary>
	public void SetDailySuccessProcent()
	{
		QuestData dailyQuestData = QuestsManager.GetInstance().GetDailyQuestData();
		QuestsManager.GetInstance().dailySuccessProcent = QuestsManager.GetInstance().CalculateSuccessProcent(QuestsManager.GetInstance().dailySelectedDogs, dailyQuestData, false);
		dailySliderValue.text = QuestsManager.GetInstance().dailySuccessProcent + "%";
		dailySuccessChanceSlider.value = QuestsManager.GetInstance().dailySuccessProcent / 100f;
	}

	/// <summary>
	/// Fills the left slot first and the right one second, each with its gene image; with both
	/// filled the call does nothing.
	/// </summary>
	public void SelectDogForBreed(BirdData dogData, QuestStoryItem breedDogItem)
	{
		if (!selectedBreedLeft.isSelected)
		{
			selectedBreedLeft.questStoryItem = breedDogItem;
			selectedBreedLeft.InitFullView(dogData, false);
			breedFirstGeneImage.spriteName = "gene_" + dogData.geneId;
		}
		else if (!selectedBreedRight.isSelected)
		{
			selectedBreedRight.questStoryItem = breedDogItem;
			selectedBreedRight.InitFullView(dogData, false);
			breedSecondGeneImage.spriteName = "gene_" + dogData.geneId;
		}
	}

	/// <summary>
	/// Fills slot requirmentIndex and records which bird sits there, overwriting any earlier entry
	/// for that slot.
	/// </summary>
	private void SelectDogForStoryQuest(int requirmentIndex, BirdData dogData, QuestStoryItem questStoryDogItem)
	{
		selectedQuestItemsList[requirmentIndex].questStoryItem = questStoryDogItem;
		selectedQuestItemsList[requirmentIndex].InitFullView(dogData, true);
		selectedDogsByRequarment[requirmentIndex] = dogData.userBirdId;
	}

	private void SelectDogForDailyQuest(int requirmentIndex, BirdData dogData, QuestStoryItem questDailyDogItem)
	{
		selectedDailyQuestItemsList[requirmentIndex].questStoryItem = questDailyDogItem;
		selectedDailyQuestItemsList[requirmentIndex].InitFullView(dogData, true);
		selectedDailyDogsByRequarment[requirmentIndex] = dogData.userBirdId;
	}

	/// <summary>
	/// Returns the index of the first empty requirement slot, or -1 when all are filled; the slot
	/// list must be at least as long as the requirement list.
	/// </summary>
	public int CheckDogForQuest(BirdData dogData)
	{
		QuestData storyQuestData = QuestsManager.GetInstance().GetStoryQuestData();
		int result = -1;
		for (int i = 0; i < storyQuestData.questInputRequirments.Count; i++)
		{
			if (!selectedQuestItemsList[i].isSelected && !selectedQuestItemsList[i].isSelected)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	public int CheckDogForDailyQuest(BirdData dogData)
	{
		QuestData dailyQuestData = QuestsManager.GetInstance().GetDailyQuestData();
		int result = -1;
		for (int i = 0; i < dailyQuestData.questInputRequirments.Count; i++)
		{
			if (!selectedDailyQuestItemsList[i].isSelected && !selectedDailyQuestItemsList[i].isSelected)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Adds the bird to the manager's story selection, fills slot requirmentIndex and records the
	/// mapping, then closes the next-quest popup.
	/// </summary>
	public void AddToSelectedDogs(int requirmentIndex, BirdData dogData, QuestStoryItem questStoryDogItem)
	{
		QuestsManager.GetInstance().storySelectedDogs.Add(dogData);
		SelectDogForStoryQuest(requirmentIndex, dogData, questStoryDogItem);
		HideNextQuestContainer();
	}

	public void AddToDailySelectedDogs(int requirmentIndex, BirdData dogData, QuestStoryItem questDailyDogItem)
	{
		QuestsManager.GetInstance().dailySelectedDogs.Add(dogData);
		SelectDogForDailyQuest(requirmentIndex, dogData, questDailyDogItem);
		HideNextQuestContainer();
	}

	public void RemoveSelectedDod(BirdData dogData)
	{
		QuestsManager.GetInstance().storySelectedDogs.Remove(dogData);
	}

	/// <summary>
	/// Drops the story slot views, the manager's story state and the slot map together.
	/// </summary>
	public void ResetAllData()
	{
		selectedQuestItemsList.Clear();
		QuestsManager.GetInstance().ResetAllData();
		selectedDogsByRequarment.Clear();
	}

	/// <summary>
	/// Always drops the slot views and slot map, but clears the manager's chosen birds only when
	/// the daily quest is idle: not counting down, not started and not completed. A running or
	/// finished quest keeps its birds so the slots can show them.
	/// </summary>
	public void ResetAllDailyData()
	{
		selectedDailyQuestItemsList.Clear();
		QuestData dailyQuestData = QuestsManager.GetInstance().GetDailyQuestData();
		if (dailyQuestData.TimeRemaining == 0L && !dailyQuestData.isQuestStarted && !dailyQuestData.isQuestCompleted)
		{
			QuestsManager.GetInstance().dailySelectedDogs.Clear();
		}
		selectedDailyDogsByRequarment.Clear();
	}

	/// <summary>
	/// Returns the first story slot holding a bird equal to dogData, or null; empty slots are
	/// skipped.
	/// </summary>
	public QuestStorySelectedItem GetStorySelectedItemByDogData(BirdData dogData)
	{
		for (int i = 0; i < selectedQuestItemsList.Count; i++)
		{
			if (selectedQuestItemsList[i].dogData != null && selectedQuestItemsList[i].dogData.Equals(dogData))
			{
				return selectedQuestItemsList[i];
			}
		}
		return null;
	}

	public QuestStorySelectedItem GetDailySelectedItemByDogData(BirdData dogData)
	{
		for (int i = 0; i < selectedDailyQuestItemsList.Count; i++)
		{
			if (selectedDailyQuestItemsList[i].dogData != null && selectedDailyQuestItemsList[i].dogData.Equals(dogData))
			{
				return selectedDailyQuestItemsList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The int cast truncates toward zero, so 12.9 points show as 12.
	/// </summary>
	public void SetBreedPointsText(float pointValue)
	{
		breedPointsText.text = ((int)pointValue).ToString();
	}

	/// <summary>
	/// Sets the name and both gene sprites to "gene_" plus geneId, then colors the name: 1 epic, 2
	/// uncommon, 3 common, 4 rare, 5 legendary. Any other id, including the 0 from ResetBreedInfo,
	/// keeps the previous color.
	/// </summary>
	public void SetBreedGeneTextAndImage(string childGeneName, int geneId)
	{
		breedGeneText.text = childGeneName;
		breedGeneImage.spriteName = "gene_" + geneId;
		breedFinalGeneImage.spriteName = "gene_" + geneId;
		if (geneId == 1)
		{
			breedGeneText.color = epicColor;
		}
		else if (geneId == 2)
		{
			breedGeneText.color = uncommonColor;
		}
		if (geneId == 3)
		{
			breedGeneText.color = commonColor;
		}
		if (geneId == 4)
		{
			breedGeneText.color = rareColor;
		}
		if (geneId == 5)
		{
			breedGeneText.color = legendaryColor;
		}
	}

	public void SetBreedMoreText(string moreText)
	{
		breedMoreText.text = moreText;
	}

	/// <summary>
	/// Clears points, gene and extra text and hides the result panel; the gene sprites become
	/// "gene_0".
	/// </summary>
	public void ResetBreedInfo()
	{
		SetBreedPointsText(0f);
		SetBreedGeneTextAndImage(string.Empty, 0);
		SetBreedMoreText(string.Empty);
		breedresultContainer.gameObject.SetActive(false);
	}
}
