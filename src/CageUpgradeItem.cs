/*
 * Shows one row of a room-upgrade list and runs the purchase of the next room level. Init compares
 * the row's level with the current room level and the player's level, picks one of four looks
 * (passed, current, next or locked) and fills the labels and price currency. The locked look
 * darkens every label, sprite and button under the panel, and remembers them so that Init can undo
 * it when the row is shown again. The upgrade button asks for confirmation first, and UpgradeRoom
 * then checks the requirements again before it spends coins and refreshes the game scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using DataParser;
using manager;
using util;
using data;

public class CageUpgradeItem : MonoBehaviour {

    public static readonly String levelStr = "Level {0}";
    public static readonly String unlockAtPLayerLevelStr = "Unlocks at Player Level {0}";
    public static readonly String unlockAtRoomLevelStr = "Unlocks at Room Level {0}";
    /// <summary>
    /// Share of brightness removed from the locked row, in percent; 20 scales each colour's
    /// brightness by 0.8.
    /// </summary>
    [Range(0, 100)]
    public float lockedBlackPercent;
    /// <summary>
    /// Subtracted from full alpha for rows below the current level; 0.4 gives an alpha of 0.6.
    /// </summary>
    [Range(0, 1)]
    public float passedItemOpacity;
    public Color nextItemBgColor;
    public Color nextItemLabelsColor;

    // Labels
    public UILabel level;
    public UILabel earnRate;
    public UILabel capacity;

    public UILabel unlockLabel;
    public UILabel upgradePrice;
    // Buttons
    // states buttons
    public UIButton upgradeBtn;

    // Sprites
    public UISprite currentItemFrame;
    public UISprite checkedSprite;
    public UISprite coinCurrency;
    public UISprite itemBG;
    public UISprite diamondCurrency;

    public UIPanel itemPanel;
    public UIPanel unlockPanel;

    /// <summary>
    /// Widgets and buttons darkened by the last SetLockedColors call, kept so that ResetLockColors
    /// brightens exactly the same set.
    /// </summary>
    List<UIWidget> lockedWidgets = new List<UIWidget> ();
    List<UIButton> lockedButtons = new List<UIButton> ();
    public bool isPanelLocked = false;
    public CageUpgrade cageUpgradeData;
    public int currentLevel = 0;

    public void Awake () {
        EventDelegate.Add (upgradeBtn.onClick, new EventDelegate.Callback (UpgradeRoomBtnClick));
    }

    public void Init (int curLevel, CageUpgrade upgradeData) {
        currentLevel = curLevel;
        cageUpgradeData = upgradeData;
        // A reused row may still be darkened from an earlier locked state, so the colours are
        // restored before a new look is chosen.
        if (isPanelLocked) {
            ResetLockColors ();
        }

        int itemLevel = upgradeData.level;

        // The player-level requirement decides whether the next level can be offered at all and
        // which unlock text is shown.
        bool isUnlock = upgradeData.userLevel <= DataManager.GetInstanse ().userData.level;
        if (itemLevel < currentLevel) {
            PassedView ();
        } else if (itemLevel == currentLevel) {
            CurrentView ();
        } else if (itemLevel == (currentLevel + 1) && isUnlock) {
            NextView ();
        } else {

            LockedView ();
        }

        earnRate.text = upgradeData.coinCap.ToString ();
        capacity.text = upgradeData.petCount.ToString ();
        level.text = String.Format (levelStr, upgradeData.level);
        upgradePrice.text = upgradeData.levelUpgradeCoin.ToString ();

        // When the player level is met, the row is held back only by the room level, so it names
        // the level below it: a level 5 row reads "Unlocks at Room Level 4".
        if (isUnlock) {
            unlockLabel.text = String.Format (unlockAtRoomLevelStr, upgradeData.level - 1);
        }
        else {
            unlockLabel.text = String.Format (unlockAtPLayerLevelStr, upgradeData.userLevel);
        }

        // Any currency other than diamonds is shown with the coin icon.
        if (upgradeData.priceCurrency.Equals (CageLevelData.TYPE_DIAMOND)) {
            diamondCurrency.gameObject.SetActive (true);
            coinCurrency.gameObject.SetActive (false);
        } else {
            diamondCurrency.gameObject.SetActive (false);
            coinCurrency.gameObject.SetActive (true);
        }
    }

    public void PassedView () {

        checkedSprite.gameObject.SetActive (true);
        unlockPanel.gameObject.SetActive (false);
        currentItemFrame.gameObject.SetActive (false);
        upgradeBtn.gameObject.SetActive (false);
        // Passed rows fade by passedItemOpacity; the other looks reset the alpha to 1.
        itemPanel.alpha = 1 - passedItemOpacity;

        itemBG.color = Color.white;
        earnRate.color = Color.white;
        capacity.color = Color.white;
    }

    public void CurrentView () {
        checkedSprite.gameObject.SetActive (true);
        unlockPanel.gameObject.SetActive (false);
        currentItemFrame.gameObject.SetActive (true);
        upgradeBtn.gameObject.SetActive (false);
        itemPanel.alpha = 1;

        itemBG.color = Color.white;
        earnRate.color = Color.white;
        capacity.color = Color.white;
    }

    public void NextView () {

        checkedSprite.gameObject.SetActive (false);
        unlockPanel.gameObject.SetActive (false);
        currentItemFrame.gameObject.SetActive (false);
        upgradeBtn.gameObject.SetActive (true);
        itemPanel.alpha = 1;

        itemBG.color = nextItemBgColor;
        earnRate.color = nextItemLabelsColor;
        capacity.color = nextItemLabelsColor;
    }

    public void LockedView () {
        checkedSprite.gameObject.SetActive (false);
        unlockPanel.gameObject.SetActive (true);
        currentItemFrame.gameObject.SetActive (false);
        upgradeBtn.gameObject.SetActive (false);
        itemPanel.alpha = 1;

        // The colours are set to white before darkening, so a locked row always starts from the
        // same base.
        itemBG.color = Color.white;
        earnRate.color = Color.white;
        capacity.color = Color.white;
        SetLockedColors ();
    }

    public void SetLockedColors () {
        isPanelLocked = true;

        // The children are collected at the moment of locking, so widgets added later are not
        // darkened or restored.
        lockedWidgets = new List<UIWidget> (itemPanel.GetComponentsInChildren<UIWidget> ());
        lockedButtons = new List<UIButton> (itemPanel.GetComponentsInChildren<UIButton> ());
        // With lockedBlackPercent at 20, vCoef is 0.8.
        float vCoef = 1.0f - lockedBlackPercent / 100;

        for (int i = 0; i < lockedWidgets.Count; i++) {
            ChangeWidgetColorV (lockedWidgets[i], vCoef);
        }

        for (int i = 0; i < lockedButtons.Count; i++) {
            ChangeButtonsColorV (lockedButtons[i], vCoef);
        }
    }

    public void ResetLockColors () {
        // This is the reciprocal of the factor used in SetLockedColors: with 20 percent, 1 / 0.8 =
        // 1.25 brings the brightness back.
        float vCoef = 100 / (100 - lockedBlackPercent);

        for (int i = 0; i < lockedWidgets.Count; i++) {
            ChangeWidgetColorV (lockedWidgets[i], vCoef);
        }

        for (int i = 0; i < lockedButtons.Count; i++) {
            ChangeButtonsColorV (lockedButtons[i], vCoef);
        }

        lockedWidgets.Clear ();
        lockedButtons.Clear ();
        isPanelLocked = false;
    }

    /// <summary>
    /// Only labels and sprites are recoloured; any other widget type is left as it is.
    /// </summary>
    public void ChangeWidgetColorV (UIWidget widget, float vCoef) {
        if (widget is UILabel) {
            UILabel curLable = widget as UILabel;
            curLable.color = changeColorV (curLable.color, vCoef);
        }
        else if (widget is UISprite) {
            UISprite curSprite = widget as UISprite;
            curSprite.color = changeColorV (curSprite.color, vCoef);
        }
    }

    /// <summary>
    /// All four state colours are scaled so that the button stays darkened when hovered, pressed or
    /// disabled.
    /// </summary>
    public void ChangeButtonsColorV (UIButton curBtn, float vCoef) {
        curBtn.hover = changeColorV (curBtn.hover, vCoef);
        curBtn.pressed = changeColorV (curBtn.pressed, vCoef);
        curBtn.defaultColor = changeColorV (curBtn.defaultColor, vCoef);
        curBtn.disabledColor = changeColorV (curBtn.disabledColor, vCoef);

    }

    /// <summary>
    /// Hue, saturation and alpha stay the same; a value that is multiplied back up can pass 1 and
    /// is clamped when converted.
    /// </summary>
    public Color changeColorV (Color curColor, float vCoef) {
        float h, s, v;
        Color.RGBToHSV (curColor, out h, out s, out v);
        v *= vCoef;
        Color color = Color.HSVToRGB (h, s, v);
        color.a = curColor.a;
        return color;
    }

    #region roomUpgrade

    public void UpgradeRoomBtnClick () {

        // The price is looked up for the level after the user's current cage, not taken from this
        // row's cageUpgradeData.
        CageUpgrade upgradeData = DataManager.GetInstanse ().GetCageUpgradeData (DataManager.GetInstanse ().GetUserCurCage ().level + 1, DataManager.GetInstanse ().GetUserCurCage ().cageId);

        // Only the coin balance is checked here; the player level is checked after confirmation,
        // in UpgradeRoom.
        if (upgradeData.levelUpgradeCoin <= DataManager.GetInstanse ().userData.coin) {


            DialogManager.GetInstance ().ShowAlertDialog (
                StringsConstants.UPGRADE_ROOM,
                StringsConstants.ARE_YOU_SURE_YOU_WANT_TO_UPGRADE_UPGRADE_ROOM,
                StringsConstants.ok,
                StringsConstants.cancel,
                false,
                new EventDelegate.Callback (UpgradeRoom),
                new EventDelegate.Callback (DialogManager.GetInstance ().HideAlertDialog),
                null, false
            );
        } else {
            Util.ShowToastMassage (StringsConstants.OUT_OF_COINS, Color.white, UtilConstants.TOAST_TIME);
        }
    }

    public void UpgradeRoom () {

        // Everything is read again at confirmation time, so the checks use the balance and levels
        // as they are when OK is pressed.
        int newLevel = DataManager.GetInstanse ().GetUserCurCage ().level + 1;
        CageUpgrade upgradeData = DataManager.GetInstanse ().GetCageUpgradeData (newLevel, DataManager.GetInstanse ().GetUserCurCage ().cageId);

        // If no data exists for the next level, nothing happens and no message is shown.
        if (upgradeData != null) {
            if (upgradeData.userLevel <= DataManager.GetInstanse ().userData.level) {
                if (upgradeData.levelUpgradeCoin <= DataManager.GetInstanse ().userData.coin) {
                    // The bird count is read before the level changes, for the count label updated
                    // below.
                    int birdCount = DataManager.GetInstanse ().GetUserCurCage ().getCageBigBirdsCount (DataManager.GetInstanse ().GetUserCurCage ().index);

                    DataManager.GetInstanse ().GetUserCurCage ().level = newLevel;

                    GoalManager.getInstance ().HandleGoal (56, 0, newLevel, string.Empty);
                    GoalManager.getInstance ().HandleGoal (55);
                    GoalManager.getInstance ().SpendCoin (upgradeData.levelUpgradeCoin);
                    // Coins are taken away by adding a negative amount.
                    ActionManager.getInstanse ().DoAction (ActionManager.Actions.ACTION_ADD_COIN, -upgradeData.levelUpgradeCoin, false);
                    AnalyticsManager.instance.LogEventUpgradeRoom (DataManager.GetInstanse ().GetUserCurCage ().index, upgradeData.levelUpgradeCoin, newLevel);

                    CurrencyCollectorFactory.instance.InitCageLevelData ();
                    // The scene is set up for the level after the one just bought.
                    GameScene.instance.InitUpgradeValueByLevel (newLevel + 1);
                    // The label shows birds over the capacity of the new level, for example "3/6".
                    GameScene.instance.birdCountLabel.text = birdCount.ToString () + "/" + DataManager.GetInstanse ().GetCageUpgradeData (newLevel, DataManager.GetInstanse ().GetUserCurCage ().cageId).petCount;
                    DialogManager.GetInstance ().HideAlertDialog ();



                    Util.ShowToastMassage (StringsConstants.SUCCESSFULLY_UPGRADED_ROOM, Color.white, UtilConstants.TOAST_TIME);
                    Util.AnimatePawImageToBirdCount (GameScene.instance, false, InputController.GetInstance ().uiCamera.ScreenToWorldPoint (Camera.main.WorldToScreenPoint (Vector2.zero)), true);
                    GameScene.instance.roomMenuDialogScript.InitUpgradeButtonState ();
                    GameScene.instance.roomUpgradeDialog.Hide ();
                } else {
                    Util.ShowToastMassage (StringsConstants.OUT_OF_COINS, Color.white, UtilConstants.TOAST_TIME);
                }
            } else {
                Util.ShowToastMassage (string.Format (StringsConstants.LEVEL_FOR_UPGRADE_CAGE, upgradeData.userLevel), Color.white, UtilConstants.TOAST_TIME);
            }
        }
    }

    #endregion

}
