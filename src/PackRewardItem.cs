/*
 * Drives one entry in the pack or card reward dialogs. Init(RewardData, int) shows a resource
 * reward, a creature card or a shop item, and Init(CardData) shows a single card on its own and
 * switches clicks to the card-only paths. Card and item art is requested from AssetManager and
 * applied in ImgDownloadComplete from DataLoader's texture table. Clicks, the move-to-inventory
 * button, the nurture button and Escape all end in one of two methods: PackItemClick grants
 * rewardData through RewardManager, and CardItemClick only removes the entry. Both remove it from
 * whichever game-scene pack or card dialog is open.
 */
using System;
using data;
using loader;
using manager;
using UnityEngine;

public class PackRewardItem : MonoBehaviour {
    public GameObject newDogCardContainer;
    public UILabel newLabel;

    public GameObject alreadyHaveDogContainer;

    public GameObject buttonsContainer;
    public UIButton nurtureBtn;
    public UILabel nurtureLabel;

    public UISprite rewardImage;
    public UISprite rewardCountImage;
    public UISprite cardBg;
    public UILabel rewardCount;
    public GameObject SimpleRewardContainer;

    public GameObject CardContainer;
    public UITexture cardTexture;
    public UITexture itemTexture;
    public UILabel dogName;
    public UISprite dogGeneImage;
    public UILabel dogSpecie;
    public UIGrid starGrid;
    public GameObject starPrefab;

    private GameScene gameScene;
    private bool downloadImageDog;

    /// <summary>
    /// Card background sprite names. SetCardDynamicBgColorByRarityId picks one by rarity id 1 to 5.
    /// </summary>
    public static readonly string CARD_COMMON = "card_common";
    public static readonly string CARD_UNCOMMON = "card_uncommon";
    public static readonly string CARD_RARE = "card_rare";
    public static readonly string CARD_EPIC = "card_epic";
    public static readonly string CARD_LEGENDARY = "card_legendary";

    /// <summary>
    /// Sprite names for the simple reward kinds. Init(RewardData, int) puts the same name on both
    /// rewardImage and rewardCountImage.
    /// </summary>
    public static readonly string EXP_IMAGE = "exp";
    public static readonly string COIN_IMAGE = "coin";
    public static readonly string DIAMOND_IMAGE = "feather";
    public static readonly string FOOD_IMAGE = "hungerIcon";
    public static readonly string BONE_IMAGE = "bone";

    /// <summary>
    /// Stored by InitDogImageLoad and passed to AssetManager on the next Update, which then clears
    /// downloadImageDog.
    /// </summary>
    private string imgUrlDog = string.Empty;
    private string pathDog = string.Empty;

    public int index;
    /// <summary>
    /// Set only by Init(RewardData, int). Init(CardData) leaves it untouched, and InitCardClick
    /// treats null as the single-card case.
    /// </summary>
    public RewardData rewardData;
    public UserData userData;
    public ShopBirdData curShopDogData;
    /// <summary>
    /// Chooses CardItemClick (true) or PackItemClick (false) for the move-to-inventory button and
    /// the Escape key.
    /// </summary>
    private bool isSingleCardMode;
    /// <summary>
    /// Set by ShowButtonsContainer and cleared by HideButtonsContainer. InitCardClick reads it to
    /// decide whether a tap in single-card mode uses the card.
    /// </summary>
    private bool isButtonsContainerVisible;

    public UILabel alreadyaveDogLabel;

    public UIButton moveToInventoryBtn;
    public UILabel moveToInventoryBtnLabel;

    void Start() {
        alreadyaveDogLabel.text = StringsConstants.UNLOCKED;
        moveToInventoryBtnLabel.text = StringsConstants.MOVE_TO_INVENTORY;

        gameScene = GameScene.instance;

        // Tapping the entry itself blocks further clicks on whichever dialog is open and then runs
        // InitCardClick. If both dialogs are open, it runs twice.
        EventDelegate.Add(gameObject.GetComponent<UIButton>().onClick, delegate () {
            if (gameScene.packDialog != null && gameScene.packDialog.IsOpen) {
                PackDialog.isCanClick = false;
                InitCardClick(rewardData);
            }

            if (gameScene.cardDialog != null && gameScene.cardDialog.IsOpen) {
                CardDialog.isCanClick = false;
                InitCardClick(rewardData);
            }
        });

        EventDelegate.Add(moveToInventoryBtn.onClick, delegate () {
            if (isSingleCardMode == true) {
                CardItemClick();
            } else {
                PackItemClick();
            }
        });
    }

    /// <summary>
    /// Non-card rewards are claimed at once through PackItemClick. A card reward does nothing here
    /// and waits for the nurture or move-to-inventory button. With null rewardData the entry came
    /// from Init(CardData): it uses the card if the buttons are showing, and otherwise just removes
    /// the entry.
    /// </summary>
    public void InitCardClick(RewardData rewardData){
        if (rewardData != null) {
            if(rewardData.type.Equals(RewardManager.TYPE_CARD) == false){
                PackItemClick();
            }
        } else {
            if(isButtonsContainerVisible) {
                InitCardNurtureButtonClick(curShopDogData);
            } else {
                CardItemClick();
            }
        }
    }

    public void ShowButtonsContainer() {
        isButtonsContainerVisible = true;
        buttonsContainer.SetActive(true);

        ShowNewDogCardContainer();

        // Each call adds one to the stored LaterCnt preference, so showing the buttons repeatedly
        // keeps counting up.
        manager.PreferenceManager.getInstance().SetLaterCnt(manager.PreferenceManager.getInstance().GetLaterCnt() + 1);

        // When the nest is full, the card can only go to inventory, so the move button appears and
        // the nurture button is greyed out.
        if (QuestsBreedManager.GetInstance().nest.nestState == Nest.FULL_BASKET || QuestsBreedManager.GetInstance().nest.nestState == Nest.FULL_NEST_BASKET) {
            moveToInventoryBtn.gameObject.SetActive(true);
            DisableNurtureButton();
        } else {
            moveToInventoryBtn.gameObject.SetActive(false);
            EnabelNurtureButton();
        }

        // Reposition runs after the children are toggled so that the grid lays out only the
        // buttons now active.
        buttonsContainer.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Only swaps sprites and fades the label. The button still fires, and InitNurtureButtonClick
    /// answers a full nest with a toast.
    /// </summary>
    public void DisableNurtureButton() {
        nurtureBtn.normalSprite = "btn_disabled";
        nurtureBtn.pressedSprite = "btn_disabled";

        nurtureLabel.alpha = 0.5f;
    }

    public void EnabelNurtureButton() {
        nurtureBtn.normalSprite = "btn_green";
        nurtureBtn.pressedSprite = "btn_green";

        nurtureLabel.alpha = 1.0f;
    }

    /// <summary>
    /// A pet that is neither unlocked nor held (count 0) gets the nurture/inventory buttons. An
    /// unlocked pet gets the already-have view. A locked pet already held in some count shows
    /// neither.
    /// </summary>
    public void InvokeButtonsContainer(ShopBirdData shopDogData) {
        if (userData.CheckIfPetIsUnlocked(shopDogData.BirdId) == false) {
            if (DataManager.GetInstanse().GetDogsCountByID(shopDogData.BirdId) == 0) {
                // Invoke finds ShowButtonsContainer by its name string, so renaming that method
                // stops the call without a compile error. The 0.3 second delay is applied here.
                Invoke("ShowButtonsContainer", 0.3f);
            }
        } else {
            ShowAlreadyHaveDogContainer();
        }
    }

    public void HideButtonsContainer() {
        isButtonsContainerVisible = false;
        buttonsContainer.SetActive(false);
        buttonsContainer.GetComponent<UIGrid>().Reposition();

        HideNewDogCardContainer();
    }

    /// <summary>
    /// Hides the nurture button and shows only move-to-inventory. isButtonsContainerVisible stays
    /// unchanged, so a tap in single-card mode goes down the plain CardItemClick path.
    /// </summary>
    public void ShowAlreadyHaveDogContainer() {
        alreadyHaveDogContainer.SetActive(true);

        moveToInventoryBtn.gameObject.SetActive(true);
        nurtureBtn.gameObject.SetActive(false);

        buttonsContainer.SetActive(true);

        newDogCardContainer.SetActive(false);
    }

    public void HideAlreadyHaveDogContainer() {
        alreadyHaveDogContainer.SetActive(false);
        moveToInventoryBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pack path for the nurture button. When the nest is full, only a toast appears and nothing is
    /// claimed or removed.
    /// </summary>
    public void InitNurtureButtonClick(ShopBirdData shopBirdData) {
        if (QuestsBreedManager.GetInstance().nest.nestState == Nest.FULL_BASKET || QuestsBreedManager.GetInstance().nest.nestState == Nest.FULL_NEST_BASKET) {
            util.Util.ShowToastMassage(StringsConstants.NURSERY_IS_OCCUPIED, Color.white, util.UtilConstants.TOAST_TIME);
        } else {
            // The rewards are granted and the entry removed before the card is spent on the
            // creature.
            PackItemClick();
            manager.ShopDataManager.GetInstance().UseCreatureCard(shopBirdData);
        }
    }

    public void InitCardNurtureButtonClick(ShopBirdData shopBirdData) {
        if (QuestsBreedManager.GetInstance().nest.nestState == Nest.FULL_BASKET || QuestsBreedManager.GetInstance().nest.nestState == Nest.FULL_NEST_BASKET) {
            util.Util.ShowToastMassage(StringsConstants.NURSERY_IS_OCCUPIED, Color.white, util.UtilConstants.TOAST_TIME);
        } else {
            // Card path: the entry is removed without going through RewardManager, and then the
            // card is spent with UseCreatureCard.
            CardItemClick();
            manager.ShopDataManager.GetInstance().UseCreatureCard(shopBirdData);
        }
    }

    /// <summary>
    /// Checks each dialog on its own. Every open dialog grants rewardData through RewardManager and
    /// drops this entry from its list.
    /// </summary>
    public void PackItemClick() {
        if (gameScene.packDialog != null && gameScene.packDialog.IsOpen) {
            RewardManager.GetInstance().AddAllRewards(rewardData);
            gameScene.packDialog.RemoveRewardItem(this);
            // The dialog queue is saved after each removal so that the stored queue reflects the
            // claimed entry.
            DialogQueueManager.instance.ConvertDataToStringAndSave();
        }

        if (gameScene.cardDialog != null && gameScene.cardDialog.IsOpen) {
            RewardManager.GetInstance().AddAllRewards(rewardData);
            gameScene.cardDialog.RemoveRewardItem(this);
            DialogQueueManager.instance.ConvertDataToStringAndSave();
        }
    }

    /// <summary>
    /// Removes the entry from an open card dialog only. It grants no rewards, and it does nothing
    /// while only the pack dialog is open.
    /// </summary>
    public void CardItemClick() {
        if (gameScene.cardDialog != null && gameScene.cardDialog.IsOpen) {
            gameScene.cardDialog.RemoveRewardItem(this);
        }
    }

    void Update() {
        // The image request queued by InitDogImageLoad is issued once, here on the next frame, and
        // the flag is then cleared so it is not repeated.
        if (downloadImageDog) {
            manager.AssetManager.GetInstance().LoadImage(imgUrlDog, pathDog, new manager.AssetManager.DownloadCompleted(ImgDownloadComplete));
            downloadImageDog = false;
        }

        // Every active PackRewardItem checks Escape on its own, so one key press claims or removes
        // each entry that is showing.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (isSingleCardMode == true) {
                CardItemClick();
            } else {
                PackItemClick();
            }
        }
    }

    /// <summary>
    /// Only records the request. The load itself starts in the next Update.
    /// </summary>
    public void InitDogImageLoad(string imgUrl, string path) {
        downloadImageDog = true;
        imgUrlDog = imgUrl;
        pathDog = path;
    }

    /// <summary>
    /// Shared callback for every image request from this entry. It fills both textures, and Init
    /// has already made only the one it needs visible.
    /// </summary>
    public void ImgDownloadComplete(string path) {
        try {
            // If neither texture is wired, it falls back to a UITexture on this GameObject and
            // gives up when there is none.
            if (cardTexture == null && itemTexture == null) {
                cardTexture = gameObject.GetComponent<UITexture>();
                itemTexture = gameObject.GetComponent<UITexture>();
                if (cardTexture == null && itemTexture == null) {
                    return;
                }
            }

            // The indexer throws if path is not in DataLoader's table. That exception, or one from
            // an object that is already gone, is caught below and only logged.
            cardTexture.mainTexture = DataLoader.getInstance().textures[path];
            itemTexture.mainTexture = DataLoader.getInstance().textures[path];
        } catch (Exception e) {
            Debug.Log("pack reward item already closed");
        }
    }

    /// <summary>
    /// Single-card mode: rewardData is not set, so clicks go through CardItemClick and
    /// InitCardNurtureButtonClick rather than RewardManager.
    /// </summary>
    public void Init(CardData cardData) {
        isSingleCardMode = true;
        userData = DataManager.GetInstanse().userData;
        nurtureLabel.text = StringsConstants.NURTURE_NOW;

        ResetContainers();

        ShopBirdData shopDogData = ShopDataManager.GetInstance().GetDogByCardId(cardData.id);
        curShopDogData = shopDogData;

        SetCardDynamicBgColorByRarityId(shopDogData);

        rewardImage.gameObject.SetActive(false);
        itemTexture.gameObject.SetActive(false);
        cardTexture.gameObject.SetActive(true);

        // The "dog_big" image for the bird's id is requested here, and ImgDownloadComplete applies
        // it once it arrives.
        manager.AssetManager.GetInstance().LoadImage(util.Util.getLoadUrlByType("dog_big", shopDogData.BirdId), util.Util.getLoadPathByType("dog_big"), new manager.AssetManager.DownloadCompleted(ImgDownloadComplete));

        // Passing true binds the nurture button to the card-only path.
        ShowCardDogContainer(shopDogData, cardData, true);
    }

    
    public void ShowNewDogCardContainer() {
        newDogCardContainer.SetActive(true);
    }

    public void HideNewDogCardContainer() {
        newDogCardContainer.SetActive(false);
    }

    /// <summary>
    /// i is stored as index, and data drives which view is built. The five resource types share one
    /// pattern: the simple container, matching sprites and the count from valueObject.
    /// </summary>
    public void Init(RewardData data, int i) {
        isSingleCardMode = false;
        userData = DataManager.GetInstanse().userData;
        nurtureLabel.text = StringsConstants.NURTURE_NOW;

        newLabel.text = StringsConstants.NEW_WITH_EXCLAMATION;

        index = i;
        rewardData = data;

        ResetContainers();

        // For example, a coin reward with count 50 shows the coin sprite twice and the text "50".
        if (data.type.Equals(RewardManager.TYPE_EXP)) {
            ShowSimpleRewardContainer();

            rewardImage.spriteName =  EXP_IMAGE;
            rewardCountImage.spriteName = EXP_IMAGE;
            rewardCount.text = data.valueObject.count.ToString();
        } else if (data.type.Equals(RewardManager.TYPE_COIN)) {
            ShowSimpleRewardContainer();

            rewardImage.spriteName = COIN_IMAGE;
            rewardCountImage.spriteName = COIN_IMAGE;
            rewardCount.text = data.valueObject.count.ToString();
        } else if (data.type.Equals(RewardManager.TYPE_DIAMOND)) {
            ShowSimpleRewardContainer();

            rewardImage.spriteName = DIAMOND_IMAGE;
            rewardCountImage.spriteName = DIAMOND_IMAGE;
            rewardCount.text = data.valueObject.count.ToString();
        } else if (data.type.Equals(RewardManager.TYPE_FOOD)) {
            ShowSimpleRewardContainer();

            rewardImage.spriteName = FOOD_IMAGE;
            rewardCountImage.spriteName = FOOD_IMAGE;
            rewardCount.text = data.valueObject.count.ToString();
        } else if (data.type.Equals(RewardManager.TYPE_BONE)) {
            ShowSimpleRewardContainer();

            rewardImage.spriteName = BONE_IMAGE;
            rewardCountImage.spriteName = BONE_IMAGE;
            rewardCount.text = data.valueObject.count.ToString();
        }

        // TYPE_CREATURE shows nothing here. A type matching none of the branches leaves both
        // containers hidden by ResetContainers.
        if (data.type.Equals(RewardManager.TYPE_CREATURE)) {
        } else if (data.type.Equals(RewardManager.TYPE_CARD)) {
            // The card and its bird are both looked up by valueObject.id.
            CardData cardData = ShopDataManager.GetInstance().GetCardById(data.valueObject.id);
            ShopBirdData shopDogData = ShopDataManager.GetInstance().GetDogByCardId(data.valueObject.id);
            curShopDogData = shopDogData;

            SetCardDynamicBgColorByRarityId(shopDogData);
            
            rewardImage.gameObject.SetActive(false);
            itemTexture.gameObject.SetActive(false);
            cardTexture.gameObject.SetActive(true);

            manager.AssetManager.GetInstance().LoadImage(util.Util.getLoadUrlByType("dog_big", shopDogData.BirdId), util.Util.getLoadPathByType("dog_big"), new manager.AssetManager.DownloadCompleted(ImgDownloadComplete));

            ShowCardDogContainer(shopDogData, cardData, false);
        } else if (data.type.Equals(RewardManager.TYPE_ITEM)) {
            // Item ids are looked up by their string form, while card ids are passed as they are.
            ShopItemData shopItemData = ShopDataManager.GetInstance().GetItemById(data.valueObject.id.ToString());

            rewardImage.gameObject.SetActive(false);
            itemTexture.gameObject.SetActive(true);
            cardTexture.gameObject.SetActive(false);

            manager.AssetManager.GetInstance().LoadImage(util.Util.getLoadUrlByType("item", shopItemData.ItemId), util.Util.getLoadPathByType("item"), new manager.AssetManager.DownloadCompleted(ImgDownloadComplete));

            ShowCardContainer(shopItemData);
        }
    }

    /// <summary>
    /// Hides both containers first, then fills the card view with name, species, gene sprite,
    /// rarity stars and background.
    /// </summary>
    public void ShowCardDogContainer(ShopBirdData shopDogData, CardData cardData, bool isCardSingleMode) {
        ResetContainers();

        CardContainer.SetActive(true);

        dogSpecie.gameObject.SetActive(true);
        dogGeneImage.gameObject.SetActive(true);
        starGrid.gameObject.SetActive(true);

        dogName.text = shopDogData.Title;
        dogSpecie.text = shopDogData.specieName;

        SetFullGeneImage(shopDogData);
        CreateStarView(shopDogData);

        SetCardDynamicBgColorByRarityId(shopDogData);

        // Existing handlers are cleared so that re-initialising the entry does not stack several
        // nurture actions on one click.
        nurtureBtn.GetComponent<UIButton>().onClick.Clear();

        EventDelegate.Add(nurtureBtn.GetComponent<UIButton>().onClick, delegate () {
            // isCardSingleMode is captured by the handler, so the path is fixed when the card is
            // shown.
            if (isCardSingleMode == true) {
                InitCardNurtureButtonClick(shopDogData);
            } else {
                InitNurtureButtonClick(shopDogData);
            }
        });
    }


    /// <summary>
    /// The shop-item card reuses the card layout without species, gene or stars, and only the name
    /// label is filled.
    /// </summary>
    public void ShowCardContainer(ShopItemData shopItemData) {
        ResetContainers();

        CardContainer.SetActive(true);

        dogSpecie.gameObject.SetActive(false);
        dogGeneImage.gameObject.SetActive(false);
        starGrid.gameObject.SetActive(false);

        dogName.text = shopItemData.Name;
    }

    /// <summary>
    /// Rarity ids 1 to 5 map in order to common through legendary. Any other value leaves the
    /// previous background sprite in place.
    /// </summary>
    public void SetCardDynamicBgColorByRarityId(ShopBirdData shopDogData) {
        if (shopDogData.RarityId == 1) {
            cardBg.spriteName = CARD_COMMON;
        } else if (shopDogData.RarityId == 2) {
            cardBg.spriteName = CARD_UNCOMMON;
        }

        if (shopDogData.RarityId == 3) {
            cardBg.spriteName = CARD_RARE;
        }

        if (shopDogData.RarityId == 4) {
            cardBg.spriteName = CARD_EPIC;
        }

        if (shopDogData.RarityId == 5) {
            cardBg.spriteName = CARD_LEGENDARY;
        }
    }

    /// <summary>
    /// One star per rarity step, so a RarityId of 3 gives three stars. Old stars are cleared first.
    /// </summary>
    public void CreateStarView(ShopBirdData shopDogData) {
        ClearStarView();

        for (int i = 0; i < shopDogData.RarityId; i++) {
            CreateStarItem();
        }
    }

    public void CreateStarItem() {
        try {
            // Errors from creating a star are logged with their stack trace and then rethrown.
            NGUITools.AddChild(starGrid.gameObject, starPrefab);
        } catch (Exception e) {
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
            throw e;
        }
        // Runs after every added star, so the grid is relaid once per star.
        starGrid.Reposition();
    }

    public void ClearStarView() {
        // The loop ends only because NGUITools.Destroy takes each child off starGrid at once;
        // childCount has to drop every pass.
        while (starGrid.transform.childCount > 0) {
            NGUITools.Destroy(starGrid.transform.GetChild(0).gameObject);
        }
    }

    public void SetFullGeneImage(ShopBirdData shopDogData) {
        // For example, geneId 7 gives the sprite name "gene_7", which has to exist in the atlas.
        dogGeneImage.spriteName =  "gene_" + shopDogData.geneId;
    }
   
    public void HideCardContainer() {
        CardContainer.SetActive(false);
    }

    public void ShowSimpleRewardContainer() {
        ResetContainers();
        SimpleRewardContainer.SetActive(true);
    }

    public void HideSimpleRewardContainer() {
        SimpleRewardContainer.SetActive(false);
    }

    /// <summary>
    /// Hides both the card and simple-reward views, so each Init or Show path starts from a blank
    /// entry.
    /// </summary>
    public void ResetContainers() {
        HideCardContainer();
        HideSimpleRewardContainer();
    }

}
