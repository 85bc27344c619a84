/*
 * Popup that lists what a chest can contain. Init clears the previous content, builds one grid
 * entry per secondaryRewards key, shows rarity stars for the chest's cards, and then places the
 * dialog beside the pressed button. Resource chests get a compact layout with no grid, stars or
 * ribbon. Hide clears the reward grid and the star grid, so each opening is rebuilt from
 * ChestData.
 */
using data;
using manager;
using System.Collections.Generic;
using UnityEngine;
using util;

public class PossibleContentDialog : Dialog {
    /*****************************
     * ADDITIONAL
     *****************************/
    public UISprite bg;
    public UILabel possibleContentLabel;
    public UILabel possibleDogsLabel;
    public UILabel possibleDogsLabelSmall;
    public UILabel additionalContentLabel;
    public UISprite divider;

    public UIGrid grid;
    public GameObject possibleRewardItem;
    /// <summary>
    /// Offsets from the button's position. The X offset is chosen by the side of the screen the
    /// button is on.
    /// </summary>
    private float dialogPositionX = 0.47f;
    private float dialogPositionLeftX = -0.3f;
    private float dialogPositionY = -0.5f;
    private float dialogPositionZ;

    private IList<PossibleRewardItem> possibleRewardItemList = new List<PossibleRewardItem>();

    public GameObject DraggablePanel;

    /// <summary>
    /// Heights for the background sprite: small for resource chests, big for all others.
    /// </summary>
    public static readonly int BACKGROUND_SMALL_HEIGHT = 145;
    public static readonly int BACKGROUND_BIG_HEIGHT = 255;

    public UISprite ribbon;
    public UILabel chanceLabel;
    public UILabel dogLabel;
    public UIGrid starGrid;

    public GameObject starPrefabItem;

    private IList<GameObject> starItemsList = new List<GameObject>();
    
    void Start() {
        possibleContentLabel.text = StringsConstants.POSSIBLE_CONTENTS;
        additionalContentLabel.text = StringsConstants.ADDITIONAL_REWARDS;

        chanceLabel.text = StringsConstants.CHANCE_OF_GETTING;
        dogLabel.text = StringsConstants.DOG;
    }

    public override void Show() {
        base.Show();
    }

    public override void Hide() {
        base.Hide();
        ClearView();
        ClearStarView();
    }

    /// <summary>
    /// Content is built before positioning, and both grids are cleared first so that a second Init
    /// does not add to the first.
    /// </summary>
    public void Init(GameObject btnPos, ChestData chestData) {
        ClearView();
        ClearStarView();
        CreateRewardItems (chestData);

        Vector3 dialogPos;
        float X = btnPos.transform.position.x;
        float Y = btnPos.transform.position.y;
        float Z = btnPos.transform.position.z;
        Vector2 pos = InputController.GetInstance().uiCamera.WorldToScreenPoint(new Vector3(X, Y, Z));
        // Screen.width / 2 is integer division. A button left of the middle puts the dialog to its
        // right (+0.47 x) with the background flipped both ways. Otherwise it goes to the left
        // (-0.3 x) flipped vertically.
        if (pos.x < Screen.width / 2) {
            bg.flip = UIBasicSprite.Flip.Both;
            dialogPos = new Vector3(btnPos.transform.position.x + dialogPositionX, btnPos.transform.position.y + dialogPositionY, btnPos.transform.position.z + dialogPositionZ);
        } else {
            bg.flip = UIBasicSprite.Flip.Vertically;
            dialogPos = new Vector3(btnPos.transform.position.x + dialogPositionLeftX, btnPos.transform.position.y + dialogPositionY, btnPos.transform.position.z + dialogPositionZ);
        }
        gameScene.possibleContentDialog.transform.position = dialogPos;
    }

    public override void InitDialogMode() {
        dialogModes.Add(MODE_TYPE_SUB_DIALOG);
    }

    /// <summary>
    /// Cards are kept only once per rarity; other rewards are keyed by their type, the last of a
    /// type kept. The possible-content grid is built only from the keys of secondaryRewards, and
    /// additionalRewards is not read after this.
    /// </summary>
    private void CreateRewardItems (ChestData chestData) {
        Dictionary<string, List<int>> possibleRewards = chestData.additionalRewardData.valueObject.secondaryRewards;
        Dictionary<string, RewardData> additionalRewards = new Dictionary<string, RewardData> ();
        
        List<int> cardRarityId = new List<int>();
        ShopBirdData shopDogData = null;
        for (int i = 0; i < chestData.rewardList.Count; i++) {
            // A card is counted only when its bird is found. Rarity keys are stored as strings in
            // the same dictionary as the reward types.
            if (chestData.rewardList [i].type.Equals (RewardManager.TYPE_CARD) == true) {
                shopDogData = ShopDataManager.GetInstance().GetDogByCardId(chestData.rewardList[i].valueObject.id);

                if (shopDogData != null) {
                    if (additionalRewards.ContainsKey(shopDogData.RarityId.ToString()) == false) {
                        cardRarityId.Add(shopDogData.RarityId);
                        additionalRewards.Add(shopDogData.RarityId.ToString(), chestData.rewardList[i]);
                    }
                }
                
            } else {
                // Non-card rewards overwrite by type, so with two coin rewards the later one
                // stays.
                additionalRewards[chestData.rewardList[i].type] = chestData.rewardList[i];
            }
        }

        // Resource chests shrink the collider and background and show the description in the small
        // label. All other chests use the tall layout and the large label.
        if (chestData.type.Equals(ChestData.TYPE_RESOURCE) == true) {
            DraggablePanel.SetActive(false);
            divider.gameObject.SetActive(false);
            additionalContentLabel.gameObject.SetActive(false);
            ribbon.gameObject.SetActive(false);

            bg.GetComponent<UISprite>().height = BACKGROUND_SMALL_HEIGHT;

            possibleDogsLabel.text = chestData.description;
            possibleDogsLabelSmall.text = chestData.description;
            possibleDogsLabelSmall.gameObject.SetActive(true);
            possibleDogsLabel.gameObject.SetActive(false);
            GetComponent<BoxCollider>().size = new Vector3(350, 150, 0);
            GetComponent<BoxCollider>().center = new Vector3(-25, 91, 0);
        } else {
            GetComponent<BoxCollider>().center = new Vector3(-25, 31, 0);
            GetComponent<BoxCollider>().size = new Vector3(350, 228, 0);
            DraggablePanel.SetActive(true);
            divider.gameObject.SetActive(true);
            additionalContentLabel.gameObject.SetActive(true);
            // The ribbon shows only when at least one card rarity was found.
            ribbon.gameObject.SetActive(cardRarityId.Count > 0);

            bg.GetComponent<UISprite>().height = BACKGROUND_BIG_HEIGHT;

            possibleDogsLabel.text = chestData.description;
            possibleDogsLabelSmall.text = chestData.description;
            possibleDogsLabelSmall.gameObject.SetActive(false);
            possibleDogsLabel.gameObject.SetActive(true);

            // More than one card rarity means the top rarity is only a chance; a single rarity is
            // shown as guaranteed. A chest with no cards shows no stars and no ribbon.
            if (cardRarityId.Count > 1)
            {
                // For example, card rarities [2, 4] give four stars under the chance text, and [3]
                // alone gives three stars marked guaranteed.
                InitStarView(GetMax(cardRarityId), false);
            }

            else if (cardRarityId.Count == 1)
            {
                InitStarView(GetMax(cardRarityId), true);
            }
        }
        
        RewardData data = null;
        // Only the key is copied into each RewardData, as its type. The list of ints under each
        // key is not read.
        foreach (KeyValuePair<string, List<int>> entry in possibleRewards) { // possible rewards
            data = new RewardData();
            data.type = entry.Key;
            
            CreatePossibleRewardItem(data);
        }

        RepositionGrid();
        RepositionStarGrid();
    }

    public void SetRarityTextColor()
    {
        
    }

    /// <summary>
    /// Sorts the list in place, so cardRarityId is left in ascending order. Callers pass it only
    /// when it holds at least one value, since an empty list would throw.
    /// </summary>
    private int GetMax(List<int> values)
    {
        values.Sort();

        return values[values.Count - 1];
    }

    private int GetMin(List<int> values)
    {
        values.Sort();

        return values[0];
    }

    public void RepositionGrid() {
        if (grid != null) {
            grid.Reposition();
        }
    }

    public void CreatePossibleRewardItem(RewardData data) {

        try{
            PossibleRewardItem possibleRewardItem = NGUITools.AddChild(grid.gameObject, this.possibleRewardItem).GetComponent<PossibleRewardItem>();

            possibleRewardItem.Init (data);

            possibleRewardItemList.Add(possibleRewardItem);
        }catch(System.Exception e){
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
            throw e;
        }
    }

    /// <summary>
    /// Relies on NGUITools.Destroy taking each child off the grid right away; otherwise childCount
    /// would never drop and the loop would not end.
    /// </summary>
    public void ClearView() {
        possibleRewardItemList.Clear ();
        while (grid.transform.childCount > 0) {
            NGUITools.Destroy (grid.transform.GetChild(0).gameObject);
        }
    }

    public void ClearStarView() {
        starItemsList.Clear();
        while (starGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(starGrid.transform.GetChild(0).gameObject);
        }
    }

    public void CreateStarItem()
    {
        try
        {
            GameObject starItem = NGUITools.AddChild(starGrid.gameObject, starPrefabItem);

            starItemsList.Add(starItem);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
            throw e;
        }
    }

    public void RepositionStarGrid()
    {
        if (starGrid != null)
        {
            starGrid.Reposition();
        }
    }

    /// <summary>
    /// Sets the label first, then adds starCount stars. Layout waits for RepositionStarGrid, which
    /// runs at the end of CreateRewardItems.
    /// </summary>
    public void InitStarView(int starCount, bool isGuaranteed)
    {
        if (isGuaranteed == true)
            this.chanceLabel.text = StringsConstants.GUARANTEED;
        else 
            this.chanceLabel.text = StringsConstants.CHANCE_OF_GETTING;

        for (int i = 0; i < starCount; i++)
        {
            CreateStarItem();
        }
    }

    void Update() {

    }
}
