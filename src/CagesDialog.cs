/*
 * Shows the user's cages as a grid of CageCell objects in three views. InitView is the normal room
 * list, InitEditView toggles per-cage set-default buttons, and InitSwitchCageView is a switch view
 * whose click handler depends on friend, bird, egg or item mode. InitView creates its cells only
 * when none were created before and reuses them later, while InitSwitchCageView destroys and
 * recreates them on every call. Owned cages come first, followed by cells for cages not yet owned,
 * which show a lock level or a buy price. Hide turns off the cells' colliders, and OnTweenComplete
 * turns them back on.
 */
using System.Collections.Generic;
using UnityEngine;
using data;
using util;

public class CagesDialog : Dialog {

	/// <summary>
	/// ChnangePanelSize lays out cells four to a line and turns on the scroll area when there are
	/// more than four lines.
	/// </summary>
	public const int cellsPerLine = 4;
	public const int maxLines = 4;

	public UILabel title;
	
	public GameObject gridView;
	private UIGrid uiGrid;
	public GameObject cageCellPrefab;
	
	public UIPanel cageScrollView;
	public UIWidget background;
	
	public GameObject switchScrollArea;
	
	private Vector2 backDefaultSize;
	
	private CageCell cageCell;

	private IList<CageCell> cageCells = new List<CageCell>();

	/// <summary>
	/// Static, so the value passed to InitSwitchCageView stays reachable after that call returns.
	/// </summary>
	static public BirdData dogData
	{ get; set; }

	private static readonly string CAGE_NORMAL = "cage_normal";
	private static readonly string CAGE_PLUS = "cage_plus";
	private static readonly string CAGE_NORMAL_SELECTED = "cage_normal_selected";
	private static readonly string CAGE_LOCK = "cage_lock";
	private static readonly string CAGE_DEFAULT_BG_ACTIVE = "defaultBtnActivated";
	private static readonly string CAGE_DEFAULT_BG_DEACTIVE = "defaultBtnDeactivated";

	public UIButton editBtn;

	public Camera uiCamera;

	private bool firstTime = true;

	public UISprite editDesc;

	private bool isEditMode;
	public bool isCageDialog;

	/// <summary>
	/// Extra height added to the background in ChnangePanelSize. AdditionalBgWidth is not assigned
	/// in this class, so it adds 0.
	/// </summary>
	private int AdditionalBgHeight = 266;
	private int AdditionalBgWidth;

	void Start () {
	
	}
	
	public override void InitDialogMode()
	{
		dialogModes.Add(Dialog.MODE_TYPE_FORCE_SHOW);
	}
		
	/// <summary>
	/// Sets firstTime to false, so InitView will not create a second set of cells after any earlier
	/// call, including one made from InitSwitchCageView.
	/// </summary>
	public void CreateCageCells(int cagesCount)
	{
		uiGrid = gridView.GetComponent<UIGrid>();
		for(var i = 0; i < cagesCount; i++)
		{
			cageCells.Add(NGUITools.AddChild(gridView, cageCellPrefab).GetComponent<CageCell>());
		}
		firstTime = false;
	}

	public override void Show () {
		base.Show();
		if(isCageDialog) {
			if(DataManager.GetInstanse().userData.level >= 
			   DataManager.GetInstanse().userData.configData.showEditCageLevel) {
				editBtn.gameObject.SetActive(true);
			} else {
				editBtn.gameObject.SetActive(false);
			}
			
			editDesc.gameObject.SetActive(false);
			
			// Set replaces the handler of an earlier Show, so one click toggles once.
			EventDelegate.Set(editBtn.onClick, () => {
				// The first click shows the set-default backgrounds and the description and enters
				// edit mode. The next click passes true, and InitEditView then hides them and
				// clears isEditMode itself.
				if(!isEditMode) {
					InitEditView(DataManager.GetInstanse().userData.cages,
				             DataManager.GetInstanse().userData.level,
				             DataManager.GetInstanse().userData.curCage,
				             DataManager.GetInstanse().userData.configData.cageLevelsList.Count, isEditMode);
					editDesc.gameObject.SetActive(true);
					isEditMode = true;
				} else {
					InitEditView(DataManager.GetInstanse().userData.cages,
					             DataManager.GetInstanse().userData.level,
					             DataManager.GetInstanse().userData.curCage,
					             DataManager.GetInstanse().userData.configData.cageLevelsList
					             .Count, isEditMode);
				}
			});
		}
		cageScrollView.GetComponent<UIScrollView>().ResetPosition();
		setTitle(StringsConstants.ROOMS.ToUpper());
	}
	
	/// <summary>
	/// cageLevelsList is read at every cell index, so it must have at least as many entries as
	/// there are cells.
	/// </summary>
	public void InitView(IList<CageData> cagesData, bool showAddLock, int userLevel, int cageIndex, int cagesCount) {
		if(firstTime) {
			CreateCageCells(cagesCount);
		}

		// The max avail. index of cages
		var maxCageIndex = cagesData.Count;

		IList<CageLevelData> cageLevels = DataManager.GetInstanse().userData.configData.cageLevelsList;

		for(var i = 0; i < cageCells.Count; i++) {
			cageCells[i].gameObject.SetActive(true);
			cageCell = cageCells[i];
			cageCell.GetComponent<UIButton>().onClick.Clear();
			// Every cell past the owned cages gets index maxCageIndex. Example: with 3 owned cages
			// and 8 cells, cells 3 to 7 all get index 3.
			cageCell.index = i < maxCageIndex ? i : maxCageIndex;

			CageLevelData cageConfig = cageLevels[i];

			if (i < maxCageIndex) {
				// show/hide
				cageCell.LockedLevel.enabled = false;
				cageCell.BirdCount.enabled = true;

				// CageData data provided by User
				CageData cageData = cagesData[i];
				cageCell.cageData = cageData;

				cageCell.setBirdCount(cageData.getCageBigBirdsCount(i));

				cageCell.InitTextures(false);

				// The current cage gets no click handler; only the other owned cages switch when
				// clicked.
				if(i == cageIndex) {
					cageCell.cageBtn.normalSprite = CAGE_NORMAL_SELECTED;
					cageCell.HideAddRoomContainer();
					cageCell.ShowRoomNameBg();
					cageCell.HideGoContainer();
					cageCell.curRuumBg.gameObject.SetActive(true);
				} else {
					cageCell.ShowGoContainer();
					cageCell.cageBtn.normalSprite = CAGE_NORMAL;
					cageCell.curRuumBg.gameObject.SetActive(false);

					EventDelegate.Add(cageCell.GetComponent<UIButton>().onClick, cageCell.SwitchCageOnClick);
				}

				cageCell.setCageName(cageData.name);
				cageCell.LockedLevel.enabled = true;
				cageCell.canUpdate = true;

				// A collect button appears only for cages that have a budget entry under their
				// index.
				if(CurrencyCollectorFactory.instance.budgetPerCage.ContainsKey(i)) {
					cageCell.ShowRoomCollectButton(CurrencyCollectorFactory.instance.budgetPerCage[i]);
				}
			} 
			else {
				// hide
				cageCell.LockedLevel.enabled = true;
				cageCell.BirdCount.enabled = false;
				
				// A cell for a cage not yet owned is locked when userLevel is below the cage's
				// level, and otherwise offers the cage at its config price. Every such cell opens
				// ShowDialog when clicked.
				if (showAddLock) {
					cageCell.cagesConfig = cageConfig;

					int level = cageConfig.level;
					if (userLevel< level) {
						cageCell.setLockedLevel(level);
						cageCell.level = level;
						cageCell.cageBtn.normalSprite = CAGE_LOCK;

						cageCell.HideTexturesContainer();
						cageCell.HideRoomNameBg();
					}
					else {
						cageCell.cageBtn.normalSprite = CAGE_PLUS;
						cageCell.ShowAddRoomContainer();
						cageCell.HideRoomNameBg();

						cageCell.price = cageLevels[i].price;
						cageCell.cageBuyPrice.text = cageLevels[i].price.ToString();

						cageCell.LockedLevel.enabled = false;
						cageCell.BirdCount.enabled = false;

					}
				} else {
					cageCell.enabled = false;
				}
				EventDelegate.Add(cageCell.GetComponent<UIButton>().onClick, cageCell.ShowDialog);
			}
			cageCell.initCageCell();
		}
		
		uiGrid.Reposition();
	}

	/// <summary>
	/// Unlike InitView, this only updates the default-cage controls on cells that already exist and
	/// does not reposition the grid.
	/// </summary>
	public void InitEditView(IList<CageData> cagesData, int userLevel, int cageIndex, int cagesCount, bool editMode) {
		
		
		// The max avail. index of cages
		var maxCageIndex = cagesData.Count;
		
		IList<CageLevelData> cageLevels = DataManager.GetInstanse().userData.configData.cageLevelsList;
		
		for(var i = 0; i < cageCells.Count; i++) {
			cageCells[i].gameObject.SetActive(true);
			cageCell = cageCells[i];
	
			cageCell.canUpdate = false;
			cageCell.setDefaultBtn.GetComponent<UIButton>().onClick.Clear();
			cageCell.index = i < maxCageIndex ? i : maxCageIndex;	
			CageLevelData cageConfig = cageLevels[i];
			
			if (i < maxCageIndex) {
				if(i == cageIndex) {
					cageCell.defaultBtnBg.spriteName = CAGE_DEFAULT_BG_ACTIVE;
				} else {
					cageCell.defaultBtnBg.spriteName = CAGE_DEFAULT_BG_DEACTIVE;
				}
				
				// show/hide
				cageCell.LockedLevel.enabled = false;
				cageCell.BirdCount.enabled = true;
				
				// CageData data provided by User
				CageData cageData = cagesData[i];
				cageCell.cageData = cageData;
				
				cageCell.setBirdCount(cageData.getCageBigBirdsCount(i));
				
				// Cage 0 gets no set-default button.
				if(i != 0) { 
					cageCell.setDefaultBtn.gameObject.SetActive(true); 
					EventDelegate.Add(cageCell.setDefaultBtn.GetComponent<UIButton>().onClick, 
					                  cageCell.SetDefaultCage);
				}
				
				cageCell.setCageName(cageData.name);
				cageCell.LockedLevel.enabled = true;
			}
			// editMode true means leaving edit mode: each cell's default-button background and the
			// description are hidden, and isEditMode is reset.
			if(editMode) {
				cageCell.defaultBtnBg.gameObject.SetActive(false);
				editDesc.gameObject.SetActive(false);
				isEditMode = false;
			} else {
				cageCell.defaultBtnBg.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// The cells are always rebuilt, so no click handlers from an earlier mode remain.
	/// backDefaultSize is captured only while firstTime is still true, and ChnangePanelSize then
	/// sizes the background from it.
	/// </summary>
	public void InitSwitchCageView(IList<CageData> cagesData, int cageIndex, BirdData dogData, int cagesCount, bool isBirdSwitch,
	                               bool isFriendMode, bool isEggSwitch)
	{
		ClearView();
		if(firstTime) {
			backDefaultSize = new Vector2(background.width, background.height);
		}

		CreateCageCells(cagesCount);

		var maxCageIndex = cagesData.Count;
		
		CagesDialog.dogData = dogData;
		for(var i = 0; i < cagesCount; i++)
		{
			IList<CageLevelData> cageLevels = DataManager.GetInstanse().userData.configData.cageLevelsList;
			CageLevelData cageConfig = cageLevels[i];
			int level = cageConfig.level;
			
			cageCell = cageCells[i];
			cageCell.cageCellBg.enabled = true;

			cageCell.canUpdate = false;
			cageCell.GetComponent<UIButton>().onClick.Clear();
			cageCell.index = i < maxCageIndex ? i : maxCageIndex;
			
			if (i < maxCageIndex) {
				cageCell.LockedLevel.enabled = true;
				cageCell.BirdCount.enabled = true;
				
				
				// CageData data provided by User
				CageData cageData = cagesData[i];
				cageCell.cageData = cageData;
				
				if(util.Global.currentViewMode == Global.ViewMode.viewModeFriend) {
					cageCell.setBirdCount(cageData.GetFriendCageBigBirdsCount(i));
				} else {
					cageCell.setBirdCount(cageData.getCageBigBirdsCount(i));
				}
				
				cageCell.setCageName(cageData.name);
				cageCell.ShowRoomNameBg();
				cageCell.InitTextures(isFriendMode);
				
				if(i == cageIndex) {
					cageCell.cageBtn.normalSprite = CAGE_NORMAL_SELECTED;
					cageCell.curRuumBg.gameObject.SetActive(true);
					cageCell.HideAddRoomContainer();
					cageCell.ShowRoomNameBg();
					cageCell.HideGoContainer();
				} else {
					cageCell.ShowMoveContainer();
					cageCell.cageBtn.normalSprite = CAGE_NORMAL;
					cageCell.curRuumBg.gameObject.SetActive(false);

					// Friend mode takes precedence over bird switch, and bird switch over egg
					// switch. With none of them set, the item handler is used.
					if(isFriendMode) {
						EventDelegate.Add(cageCell.GetComponent<UIButton>().onClick, cageCell.SwitchCageOnClick);
					} else if(isBirdSwitch) {
						EventDelegate.Add(cageCell.GetComponent<UIButton>().onClick, cageCell.SwitchBirdCage);
					} else if(isEggSwitch) {
						EventDelegate.Add(cageCell.GetComponent<UIButton>().onClick, cageCell.SwitchEggCage);
					} else {
						EventDelegate.Add(cageCell.GetComponent<UIButton>().onClick, cageCell.SwitchItemCage);
					}
				}
			} else { 
				// hide
				cageCell.BirdCount.enabled = false;
				
				// A cage not yet owned whose level the user has already reached is hidden, so only
				// locked cages appear beside the owned ones.
				if(DataManager.GetInstanse().userData.level < level) {
					cageCell.LockedLevel.enabled = true;
					cageCell.setLockedLevel(level);
					cageCell.level = level;
				}
				else {
					cageCell.gameObject.SetActive(false);
				}
			}
			cageCell.initCageCell();
		}
		
		uiGrid.Reposition();
	}
	
	/// <summary>
	/// Each pass destroys one scene object found by the name Unity gives instantiated clones, so
	/// count is the number of cells to remove.
	/// </summary>
	public void DeleteCageCellPrefabs(int count)
	{
		for(; count != 0; count--)
			GameObject.DestroyImmediate(GameObject.Find("CageCell(Clone)"), true);
	}
	
	/// <summary>
	/// Example with 150-wide cells and a 700-wide default background: backWidthDif is 100, three
	/// cages give a width of 550, and ten cages give 3 lines (10 / 4 rounded up) at the full
	/// default width. More than four lines keeps the default height and turns on switchScrollArea.
	/// </summary>
	public void ChnangePanelSize(int count)
	{
		// Cell sizes are read from the first cell, so cageCells must not be empty.
		cageCell = cageCells[0];
		
		int cageCellWidth = cageCell.cageCellBg.width;		// cages cell width before resizing
		int cageCellHeigth = cageCell.cageCellBg.height;	// cages cell height before resizing
		
		int uiGridCageWidth = (int) uiGrid.cellWidth;		// cages cell width == UI Grid cellWidth
		int uiGridCageHeigth = (int) uiGrid.cellHeight;		// cages cell height == UI Grid cellHeight
		
		int cageWidthDif = uiGridCageWidth - cageCellWidth;
		int cageHeigthDif = uiGridCageHeigth - cageCellHeigth;
		
		int backWidthDif = (int)backDefaultSize.x - (cellsPerLine * uiGridCageWidth);
		int backHeightDif = (int)backDefaultSize.y - (cellsPerLine * uiGridCageHeigth);

		if(count <= cellsPerLine) {
			background.width = backWidthDif + count * uiGridCageWidth + AdditionalBgWidth;
			background.height = backHeightDif + uiGridCageHeigth + AdditionalBgHeight;
		} else {
			int lineCount = count % cellsPerLine == 0 
										? count / cellsPerLine
										: (count / cellsPerLine) + 1;
			background.width = (int) backDefaultSize.x + AdditionalBgWidth;
			if(lineCount <= cellsPerLine) {
				background.height = backHeightDif + lineCount * uiGridCageHeigth + AdditionalBgHeight;
			} else {
				switchScrollArea.SetActive(true);
				background.height = (int) backDefaultSize.y + AdditionalBgHeight;
			}
		}
		
		// Places the grid so its first cell sits inside the resized background's left and top
		// margins, with AdditionalBgHeight shifting it down.
		gridView.transform.localPosition = new Vector3(backWidthDif/2 + uiGridCageWidth/2 - background.width/2
														 + AdditionalBgWidth/2,
						background.height/2 - backHeightDif/2 - uiGridCageHeigth/2 - AdditionalBgHeight/ 1.75f, 0);
	}

	public void setTitle(string text)
	{
		title.text = text;
	}
	
	public void OnTouchDrag()
	{
	}
	
	public void OnTouchUp()
	{
	}
	
	public void ClearView()
	{
		// Same removal pattern as the grid loop elsewhere; cageCells is emptied first, so no
		// reference to a destroyed cell stays in the list.
		cageCells.Clear();
		while (gridView.transform.childCount > 0)
		{
			NGUITools.Destroy(gridView.transform.GetChild(0).gameObject);
		}
	}
	
	
	/// <summary>
	/// Colliders stay off until OnTweenComplete, so the cells ignore taps in the meantime. Edit
	/// mode is dropped so the next Show starts in the normal view.
	/// </summary>
	public override void Hide ()
	{
		base.Hide();
		for(var i = 0; i < cageCells.Count; i++)
		{
			cageCells[i].boxCollider.enabled = false;
			if(cageCells[i].setDefaultBtn != null) { 
				cageCells[i].setDefaultBtn.gameObject.SetActive(false); 
			}
		}
		isEditMode = false;
	}
	
	/// <summary>
	/// Turns every cell's collider back on once the dialog's tween has finished.
	/// </summary>
	public override void OnTweenComplete ()
	{
		base.OnTweenComplete ();
		for(var i = 0; i < cageCells.Count; i++)
		{
			cageCells[i].boxCollider.enabled = true;
		}
	} 
}
