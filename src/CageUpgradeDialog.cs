/*
 * Lists a cage's upgrade levels as grid rows and scrolls the panel so the user's current level is
 * in view. Init rebuilds the rows from a CageLevelData. Show repositions the grid and sets a flag
 * so that LateUpdate scrolls once, after the grid has laid out its rows; NavigateToCurrent clears
 * that flag.
 */
using System.Collections.Generic;
using UnityEngine;
using util;

public class CageUpgradeDialog : Dialog {
	public UIButton closeBtn;
	public UIPanel itemsPanel;
	public UIGrid itemsGrid;
	public UILabel title;

	public GameObject cageUpgradePrefab;

	public List<CageUpgradeItem> cageUpgradeItems = new List<CageUpgradeItem>();
	public CageLevelData cageLevelData;
	public bool navigateAfterReposition;
	public float gridOffset;

	public void Awake () {
		EventDelegate.Add(closeBtn.onClick, Hide);

		// Computed once from the panel's view height, the grid's local y and half a cell height,
		// then added to every scroll position in NavigateToCurrent.
		gridOffset = itemsPanel.GetViewSize().y / 2 - itemsGrid.transform.localPosition.y - itemsGrid.cellHeight/2;
	}

	public override void InitDialogMode () {
		dialogModes.Add(MODE_TYPE_FORCE_SHOW);
	}
	
	public override void Show () {
		base.Show();
		itemsGrid.Reposition();
		navigateAfterReposition = true;
	}

	public void LateUpdate () {
		if (navigateAfterReposition) {
			NavigateToCurrent();
		}
	}
	
	public void Init (CageLevelData levelData) {
		cageLevelData = levelData;
		ClearItems();
		CreateItems(DataManager.GetInstanse().GetUserCurCage().level, cageLevelData.cageUpgradeList);
	}

	public void CreateItems (int currentLevel, List<CageUpgrade> cageUpgradeDatas) {
		for (int i = 0; i < cageUpgradeDatas.Count; i++) {
			CageUpgradeItem item = NGUITools.AddChild (itemsGrid.gameObject, cageUpgradePrefab).GetComponent <CageUpgradeItem>();
			item.Init (currentLevel, cageUpgradeDatas[i]);
			cageUpgradeItems.Add(item);
		}
	}

	public void ClearItems() {
		cageUpgradeItems.Clear();
		// The loop relies on NGUITools.Destroy taking the child off the grid immediately. Unity's
		// Destroy alone is deferred to the end of the frame and would leave childCount unchanged.
		while (itemsGrid.transform.childCount > 0) {
			NGUITools.Destroy(itemsGrid.transform.GetChild(0).gameObject);
		}
	}

	public void NavigateToCurrent () {
		navigateAfterReposition = false;

		int curLevel = DataManager.GetInstanse().GetUserCurCage().level;
		int currentIndex = -1;
		int rowsAfter = -1;
		// visibleCount is how many rows fit in the view, and remainder is its fractional part.
		// Example: a 450-high view with 100-high cells gives 4.5, so intVisibleCount is 4 and
		// remainder is 0.5.
		float visibleCount = itemsPanel.GetViewSize().y / itemsGrid.cellHeight;
		int intVisibleCount = (int) visibleCount;
		float remainder = visibleCount - intVisibleCount;

		for (int i = 0; i < cageLevelData.cageUpgradeList.Count; i++) {
			CageUpgrade upgrade = cageLevelData.cageUpgradeList[i];
			if (upgrade.level == curLevel) {
				currentIndex = i;
				// rowsAfter counts entries after the current one. Example: 10 entries, current at
				// index 7, gives 2.
				rowsAfter = cageLevelData.cageUpgradeList.Count - i - 1;
				break;
			}
		}

		// If the current level is not in the list, the panel is left where it is.
		if (currentIndex == -1 || rowsAfter == -1) {
			return;
		}

		float yOffset = 0;
		// When the current row is among the last rows, the list is scrolled to its end, but only
		// if it has more rows than fit. Otherwise the current row is placed near the top: with the
		// 4.5 example and currentIndex 6, yOffset is 5.5 cell heights plus gridOffset.
		if (rowsAfter < intVisibleCount - 1 ) {
			if (cageUpgradeItems.Count > intVisibleCount) {
				yOffset = (cageUpgradeItems.Count - visibleCount) * itemsGrid.cellHeight + gridOffset;
			}
		}
		else {
			if (currentIndex > 0) {
				yOffset = (currentIndex - remainder) * itemsGrid.cellHeight + gridOffset;
			}
		}

		// The panel moves up and its clip offset moves down by the same amount, so the clipped
		// area stays fixed on screen while the content scrolls.
		itemsPanel.transform.localPosition = Vector3.up * yOffset;
		itemsPanel.clipOffset = Vector2.down * yOffset;
	}
}
