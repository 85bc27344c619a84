/*
 * Drives one row of the goals list. InitGoalItem fills the labels, the room tag, the progress
 * counter, the claim and show buttons, the hint, the skip price, the click handlers and the reward
 * icons from one goal's data. The icon is loaded a frame later: SetGoalItemImage calls
 * InitImageLoad, which sets a flag, and Update then issues the load, with ImgDownloadComplete
 * assigning the cached texture. The buttons lead to GoToShop, GoToCage or SkipGoal. SkipGoal and
 * InitClaim mark the goal claimed and save it through DbAdapter, and UpdateView then rebuilds the
 * goals dialog from GoalManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;


public class GoalItem: MonoBehaviour
{
	public UISprite GoalItemimage;
	public UITexture IconTexture;
	public UILabel Title;
	public UILabel Desc;
	public UILabel Value;
	public UILabel Hint;
	public UILabel skipPriceLbl;
	public UILabel claimLabel;
	public UILabel rewarsLabel;
	public UILabel showLabel;
	public UIButton ClaimBtn;
	public UIButton SkipBtn;
	public UIButton GoToItemBtn;
	public string goToCategory { get; set; }
	/// <summary>
	/// Goal shown by this row. It is set in InitGoalItem and read by every button handler. It is
	/// separate from goalData, which only feeds the deferred icon load.
	/// </summary>
	private data.GoalData curGoalData;
	public GameScene gameScene;
	public GameObject gridView;
	public UILabel cageInfo;

	/// <summary>
	/// Reward widgets spawned under gridView by CreateRewardItem. The list is emptied in
	/// ClearrewardView together with the grid's children.
	/// </summary>
	private IList<QuestReward> questRewardItemList = new List<QuestReward >();
	private IList<RewardData> rewardDataList = new List<RewardData > ();


	private bool isItem;
	public int SkipPrice{ get; set; }

	// Use this for initialization
	void Start ()
	{
		gameScene = GameScene.instance;
	}

	// Update is called once per frame
	void Update ()
	{
		// The image request is deferred to the next frame after InitImageLoad. "item" and
		// "creature" look up a shop entry by goalData.Value; any other ImgUrl is treated as a goal
		// image name. A Value that matches no shop entry loads no icon.
		if (downloadImage) {
			if (goalData.ImgUrl.Equals ("item")) {
				data.ShopItemData shopData = manager.ShopDataManager.GetInstance ().GetItemById (goalData.Value.ToString ());
				if (shopData != null) {
					manager.AssetManager.GetInstance ().LoadImage (shopData.Url, shopData.Path, new manager.AssetManager.DownloadCompleted (ImgDownloadComplete));
				}
			} else if (goalData.ImgUrl.Equals ("creature")) {
				data.ShopBirdData shopData = manager.ShopDataManager.GetInstance ().GetBirdById (goalData.Value.ToString ());
				if (shopData != null) {
					manager.AssetManager.GetInstance ().LoadImage (shopData.Url, shopData.Path, new manager.AssetManager.DownloadCompleted (ImgDownloadComplete));
				}
			} else {
				manager.AssetManager.GetInstance ().LoadImage (util.Util.getLoadUrlByType ("goal", goalData.ImgUrl), util.Util.getLoadPathByType ("goal"), new manager.AssetManager.DownloadCompleted (ImgDownloadComplete));
			}

			// The flag is cleared after one request, so each InitImageLoad leads to at most one
			// load, even when no shop entry matched.
			downloadImage = false;
		} else {
		}
	}

	public UIGrid uiGrid;
	public UIGrid buttonsGrid;
	public GameObject cageInfoContainer;
	public GameObject rewardItemPrefab;

	private void SetGoShopButtonByType ()
	{
		// The show button is visible only for goals flagged IsShow, and its click is wired to
		// GoToShop in InitGoalItem.
		if (curGoalData.IsShow) {
			GoToItemBtn.gameObject.SetActive (true);
		} else {
			GoToItemBtn.gameObject.SetActive (false);
		}

	}

	public void GoToCage ()
	{
		// Cage is a one-based room number, so Cage 2 reads cages[1] and needs at least two cages.
		// The switch happens only when that room is not already the current one, and
		// GoalsDialog.reopenFlag is raised before setCage.
		if (DataManager.GetInstanse ().userData.cages.Count > (goalData.Cage - 1)
			&& !(DataManager.GetInstanse ().userData.cages [goalData.Cage - 1].userCageId.Equals (DataManager.GetInstanse ().userData.cageData.userCageId))) {
			GoalsDialog.reopenFlag = true;
			gameScene.setCage (null, DataManager.GetInstanse ().userData.cages [goalData.Cage - 1].userCageId);
		}
	}

	public void GoToDogInCurrentCage (data.BirdData data)
	{
		// If the dog lives in another room, the room is switched and the dog dialog is not opened.
		// Only a dog in the current room gets its DogAI looked up in the scene and its info dialog
		// shown.
		if (!data.cageId.ToString ().Equals (DataManager.GetInstanse ().userData.cageData.userCageId)) {
			GameScene.instance.setCage (null, data.cageId.ToString ());
		} else {
			var dogAI = GameScene.instance.getBirdById (data.userBirdId).GetComponent<DogAI> ();
			GameScene.instance.dogInfoNewDialog.Show (dogAI);
		}
	}

	public void GoToShop ()
	{
		// Navigation runs only in HOME view mode; in any other mode just a toast is shown. The
		// goals dialog is hidden before any target opens.
		if (util.Global.currentViewMode == util.Global.ViewMode.HOME) {
			gameScene.goalsDialogScript.Hide ();
			// GoalPath picks the target: a dog of the gene in Value, the breed or daily quest tab,
			// the story quests, the room cells, or by default the shop category.
			if (curGoalData.GoalPath.Equals (manager.ShopDataManager.CATEGORY_SCENE_DOG)) {
				var birds = DataManager.GetInstanse ().GetDogsListByGeneId (curGoalData.Value);
				// When several dogs carry the gene, the first one returned is shown.
				if (birds.Count > 0) {
					GoToDogInCurrentCage (birds [0]);
				} else {
					util.Util.ShowToastMassage (StringsConstants.DOG_IS_NOT_AVAILABLE, Color.white, util.UtilConstants.TOAST_TIME);
				}
			} else if (curGoalData.GoalPath.Equals (manager.ShopDataManager.CATEGORY_BREED_QUEST)) {
				manager.DialogManager.GetInstance ().ShowQuestsStoryDialog (false);
				GameScene.instance.questStoryDialog.CheckBreedTab ();
				GameScene.instance.questStoryDialog.InitBreedTab ();
			} else if (curGoalData.GoalPath.Equals (manager.ShopDataManager.CATEGORY_DAILY_QUEST)) {
				manager.DialogManager.GetInstance ().ShowQuestsStoryDialog (false);
				GameScene.instance.questStoryDialog.CheckDailyQuestTab ();
				GameScene.instance.questStoryDialog.InitDailyQuestTab ();
			} else if (curGoalData.GoalPath.Equals (manager.ShopDataManager.CATEGORY_STORY_QUEST)) {
				GameScene.instance.QuestsBtnClick ();
			} else if (curGoalData.GoalPath.Equals (manager.GoalManager.CATEGORY_CAGE)) {
				GameScene.instance.InitCageCells ();
			}
			else {
				manager.DialogManager.GetInstance ().ShowShopDialog ();
				gameScene.ShopDialogScript.ShowShopView (curGoalData.GoalPath, curGoalData.Value.ToString ());
				gameScene.ShopDialogScript.SetShopViewByCategory (curGoalData.GoalPath);
				// The shop scrolls to a specific entry only when Value is positive; otherwise it
				// stays on the category view.
				if (curGoalData.Value > 0) {
					// Chest goals use Value directly as the item id. The dog and item branches
					// instead look up the shop entry and use its own id, and they skip scrolling
					// when no entry is found.
					if (gameScene.ShopDialogScript.curCategory.Equals (manager.ShopDataManager.CATEGORY_CHEST)) {
						if (curGoalData != null) {
							gameScene.ShopDialogScript.DisableStaticWidgets ();
							gameScene.ShopDialogScript.currentGoalItemId = curGoalData.Value.ToString ();
							gameScene.ShopDialogScript.GoToChestFlingerItem ();
						}
					} else if (gameScene.ShopDialogScript.curCategory.Equals (manager.ShopDataManager.CATEGORY_ALL_BIRDS)) {
						var birdData = manager.ShopDataManager.GetInstance ().GetBirdById (curGoalData.Value.ToString ());
						if (birdData != null) {
							gameScene.ShopDialogScript.DisableStaticWidgets ();
							gameScene.ShopDialogScript.currentGoalItemId = birdData.BirdId;
							gameScene.ShopDialogScript.GoToFlingerDogItem ();
						}
					} else {
						var itemData = manager.ShopDataManager.GetInstance ().GetItemById (curGoalData.Value.ToString ());
						if (itemData != null) {
							gameScene.ShopDialogScript.DisableStaticWidgets ();
							gameScene.ShopDialogScript.currentGoalItemId = itemData.ItemId;
							gameScene.ShopDialogScript.GoToFlingerItem ();
						}
					}
				}
			}
		} else {
			util.Util.ShowToastMassage (StringsConstants.friendsCageWarning, Color.white, util.UtilConstants.TOAST_TIME);
		}
	}
	
	private bool downloadImage;
	private data.GoalData goalData;
	public void InitImageLoad (data.GoalData goalData)
	{
		downloadImage = true;
		this.goalData = goalData;
	}

	public void ImgDownloadComplete (string path)
	{
		// A Unity object compares equal to null after it is destroyed, so a load that finishes
		// after this row is gone is ignored.
		if (this == null) {
			return;
		}
		// Falls back to a UITexture on this same object when none was assigned, and gives up if
		// there is none.
		if (IconTexture == null) {
			IconTexture = GetComponent<UITexture> ();
			if (IconTexture == null) {
				return;
			}
		}
		// The callback receives the path key under which DataLoader cached the texture.
		IconTexture.mainTexture = loader.DataLoader.getInstance ().textures [path];
	}

	public void SetGoalItemImage (data.GoalData goalData)
	{
		// Swaps the sprite for the texture widget before the deferred load, so the row shows the
		// texture slot even while the image is still loading.
		IconTexture.gameObject.SetActive (true);
		GoalItemimage.gameObject.SetActive (false);
		InitImageLoad (goalData);
	}

	public UISprite newIcon;
	public UILabel newLabel;

	public void InitNewIconView (data.GoalData goalData)
	{
		if (goalData.newGoal) {
			newIcon.gameObject.SetActive (true);
		} else {
			newIcon.gameObject.SetActive (false);
		}
	}

	public void InitGoalItem (data.GoalData goalData)
	{
		curGoalData = goalData;		
		Title.text = goalData.Title;
		claimLabel.text = StringsConstants.CLAIM;
		rewarsLabel.text = StringsConstants.REWARDS_TEXT;
		showLabel.text = StringsConstants.SHOW;			
		newLabel.text = StringsConstants.NEW_WITH_EXCLAMATION;

		Desc.text = goalData.Description;

		InitNewIconView (goalData);

		// The room tag appears only for goals bound to a room (Cage not 0) once the player's level
		// reaches elixirUnlockLevel. A room index beyond the player's cages falls back to the ROOM
		// text plus the number, e.g. ROOM 3.
		if (goalData.Cage != 0 && (DataManager.GetInstanse ().userData.level >= DataManager.GetInstanse ().userData.configData.elixirUnlockLevel)) {
			cageInfoContainer.SetActive (true);
			if (DataManager.GetInstanse ().userData.cages.Count > (goalData.Cage - 1)) {
				cageInfo.text = DataManager.GetInstanse ().userData.cages [goalData.Cage - 1].name;
			} else {
				cageInfo.text = StringsConstants.ROOM + " " + goalData.Cage;
			}

		} else {
			cageInfoContainer.SetActive (false);
		}


		SetGoalItemImage (goalData);


		SetGoShopButtonByType ();

		// A goal with Count 0 has no progress to show, so the counter keeps its previous state
		// here.
		if (goalData.Count != 0) {
			Value.enabled = true;
			Value.text = goalData.CurCount + " / " + goalData.Count;
		}

		RewardData reward = null;
		for (int i = 0; i < goalData.GoalReward.Count; i++) {
			reward = goalData.GoalReward [i];
		}

		// Three cases. An unfinished goal with a target hides claim and shows the counter only
		// when Count > 1; for Count 1 the counter's active state is left unchanged. A completed
		// goal shows claim and hides the counter. Everything else hides both.
		if (goalData.Status != data.GoalData.STATUS_COMPLETED && goalData.Count != 0) {
			ClaimBtn.gameObject.SetActive (false);
			if (goalData.Count > 1) {
				Value.gameObject.SetActive (true);
				Value.text = string.Empty + goalData.CurCount + " / " + goalData.Count;
			}
		} else if (goalData.Status == data.GoalData.STATUS_COMPLETED) {
			ClaimBtn.gameObject.SetActive (true);
			Value.gameObject.SetActive (false);
		} else {
			ClaimBtn.gameObject.SetActive (false);
			Value.gameObject.SetActive (false);
		}

		if (!string.IsNullOrEmpty (goalData.Hint)) {
			Hint.enabled = true;
			Hint.text = StringsConstants.hint_colon + goalData.Hint;
		} else {
			Hint.enabled = false;
		}

		// The labels above may have been enabled or disabled, so the grid is laid out again before
		// the reward icons are added.
		gridView.GetComponent<UIGrid> ().Reposition ();
		
		// The skip price comes from config, not from the goal, so every goal row shows the same
		// price.
		SkipPrice = DataManager.GetInstanse ().userData.configData.goalSkipFeather;
		skipPriceLbl.text = SkipPrice.ToString ();
		EventDelegate.Add (GoToItemBtn.GetComponent<UIButton> ().onClick, GoToShop);
		EventDelegate.Add (SkipBtn.onClick, SkipGoal);
		EventDelegate.Add (cageInfoContainer.GetComponent<UIButton> ().onClick, GoToCage);

		// Rebuilds the reward icons from scratch; InitRewardView clears any left from an earlier
		// InitGoalItem call.
		InitRewardView (goalData.GoalReward);


		RepositionButtonsGrid ();
	}

	public void RepositionButtonsGrid ()
	{
		if (buttonsGrid != null) {
			buttonsGrid.Reposition ();
		}
	}

	public void CreateRewardItem (RewardData data, int index)
	{
		try {
			// Each reward becomes a prefab child of gridView. Errors are logged with their stack
			// and rethrown, so one bad reward stops the rest of the list.
			QuestReward item = NGUITools.AddChild (gridView, rewardItemPrefab).GetComponent<QuestReward> ();
			item.Init (data);
			this.questRewardItemList.Add (item);
		} catch (Exception e) {
			Debug.Log (e.Message);
			Debug.Log (e.StackTrace);
			throw e;
		}
		uiGrid.Reposition ();
	}

	public void InitRewardView (IList<RewardData> listData)
	{
		// Old icons are cleared first. The grid is then taken from gridView, which replaces any
		// UIGrid set in the inspector, so CreateRewardItem repositions the right grid.
		ClearrewardView ();
		gameScene = GameScene.instance;
		uiGrid = gridView.GetComponent<UIGrid> ();
		rewardDataList = listData;
		CreateRewardsList ();
		uiGrid.Reposition ();
	}

	public void CreateRewardsList ()
	{
		for (int i = 0; i < rewardDataList.Count; i++) {
			CreateRewardItem (rewardDataList [i], i);
		}
		uiGrid.Reposition ();
	}

	public void ClearrewardView ()
	{
		this.questRewardItemList.Clear ();
		// Always removes the first child until none are left. This works because NGUITools.Destroy
		// detaches the child at once, so childCount drops on each pass.
		while (gridView.transform.childCount > 0) {
			NGUITools.Destroy (gridView.transform.GetChild (0).gameObject);
		}
	}

	public void SkipGoal ()
	{
		// OK runs the lambda and Cancel just hides the alert. The price is formatted into the
		// message, e.g. 10 for a skipGoalMessage with one placeholder.
		manager.DialogManager.GetInstance ().ShowAlertDialog (null, string.Format(StringsConstants.skipGoalMessage, SkipPrice), StringsConstants.ok, StringsConstants.cancel, false, () => {
			// With a price of 10 and 7 feathers, the buy dialog opens and the alert stays up. With
			// 10 or more, the action is charged, the goal is saved as claimed, the list is
			// refreshed and the alert is closed.
			if (DataManager.GetInstanse ().userData.feather < SkipPrice) {
				manager.DialogManager.GetInstance ().ShowBuyFeatherDialog ();
			} else {
				data.GoalData nGoalData = curGoalData;
				nGoalData.Status = data.GoalData.STATUS_CLAIMED;
				ActionManager.getInstanse ().DoAction (ActionManager.Actions.ACTION_SKIP_GOAL, SkipPrice, false);
				DbAdapter.GetInstance ().CreateOrUpdateGoal (nGoalData);
				UpdateView ();
				manager.DialogManager.GetInstance ().HideAlertDialog ();
			}
		}, manager.DialogManager.GetInstance ().HideAlertDialog, null, false);
	}

	public void UpdateView ()
	{
		// Current goals are recomputed before the dialog redraws, so a goal just claimed or
		// skipped drops out of the list that is passed in.
		manager.GoalManager.getInstance ().UpdateCurrentGoals ();
		if (gameScene.goalsDialogScript != null) {
			gameScene.goalsDialogScript.UpdateGoalView (manager.GoalManager.getInstance ().GetCurrentGoals (true));
		}
	}

	public void InitClaim ()
	{
		// The complete dialog is shown first. The rewards are then granted, the claimed status is
		// saved, and the goals list is refreshed last.
		data.GoalData nGoalData = curGoalData;
		nGoalData.Status = data.GoalData.STATUS_CLAIMED;
		manager.DialogManager.GetInstance ().ShowGoalCompleteDialog (nGoalData);
		RewardManager.GetInstance ().GiveTrueReward (nGoalData.GoalReward, true, nGoalData.Title, null);
		DbAdapter.GetInstance ().CreateOrUpdateGoal (nGoalData);
		UpdateView ();
	}
}
