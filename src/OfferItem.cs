using UnityEngine;
using manager;

/// <summary>
/// Shows one reward of an offer: a count label such as x5 and either a chest image or a dog card.
/// Any reward whose type is not chest is treated as a card id. The card is resolved to its shop
/// dog, which supplies the title, species, gene sprite, stars and the rarity background. Images are
/// requested in the next Update through one of two flags, and each callback assigns the texture
/// cached under the returned path.
/// </summary>
public class OfferItem : MonoBehaviour {

    public static readonly string countStr = "x{0}";
    public static readonly float bigItemScaleCoef = 1.2f;

    private bool downloadImageChest;
    private bool downloadImageCard;
    public GameObject dogCardContainer;
    public GameObject packTextureContainer;
    public Color bigItemCountBgColor;
    public UISprite countSprite;
    public UILabel countLbl;
    public UITexture packTexture;
    public UITexture dogTexture;
    public UISprite cardSprite;
    public UISprite geneSprite;
    public UILabel cardTitle;
    public UILabel geneLbl;
    public UIGrid starGrid;
    public GameObject starPrefab;

    private string Url;
    private string Path;

    private RewardData rewardData;

    public void Init(RewardData rData, bool bigScale)
    {
        rewardData = rData;
        // countStr formats the count, so a count of 5 reads x5.
        countLbl.text = string.Format(countStr, rewardData.valueObject.count);
		InitView(rewardData.valueObject.id);
        if (bigScale) {
            SetBigScale();
        }
    }

    public static readonly string CARD_COMMON = "card_common";
    public static readonly string CARD_UNCOMMON = "card_uncommon";
    public static readonly string CARD_RARE = "card_rare";
    public static readonly string CARD_EPIC = "card_epic";
    public static readonly string CARD_LEGENDARY = "card_legendary";

    public void InitView(int id)
    {
        if (rewardData.type.Equals(RewardManager.TYPE_CHEST)) {
            // The chest image URL is SHOP_CHEST_URL plus the id and .png, e.g. id 12 gives 12.png.
            Url = util.UtilConstants.SHOP_CHEST_URL + id + ".png";
            Path = util.UtilConstants.SHOP_CHEST_PATH;
            downloadImageChest = true;

            dogCardContainer.SetActive(false);
            packTextureContainer.SetActive(true);
        } else {
            Url = util.Util.getLoadUrlByType("dog_big", id.ToString());
            Path = util.Util.getLoadPathByType("dog_big");
			downloadImageCard = true;

            dogCardContainer.SetActive(true);
            packTextureContainer.SetActive(false);

            InitDogCard(id);
        }
    }

    public void InitDogCard(int id)
    {
        data.CardData card = ShopDataManager.GetInstance().GetCardById(id);
        // The card is looked up first and its own id then finds the shop dog. A missing card or
        // dog would stop here before any label is set.
        data.ShopBirdData shopDogData = ShopDataManager.GetInstance().GetDogByCardId(card.id);
        ClearStarView();

        cardTitle.text = shopDogData.Title;
        geneLbl.text = shopDogData.specieName;
        SetFullGeneImage(shopDogData);
        CreateStarView(shopDogData.RarityId);
        SetCardDynamicBgColorByRarityId(shopDogData);
    }

    public void SetFullGeneImage(data.ShopBirdData shopDogData)
    {
        geneSprite.spriteName = "gene_" + shopDogData.geneId;
    }

    public void ClearStarView()
    {
        while (starGrid.transform.childCount > 0) {
            NGUITools.Destroy(starGrid.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// No clearing happens here; InitDogCard clears the stars before calling this.
    /// </summary>
    public void CreateStarView(int count)
    {
        for (int i = 0; i < count; i++) {
            NGUITools.AddChild(starGrid.gameObject, starPrefab);
        }
        starGrid.Reposition();
    }

    public void SetCardDynamicBgColorByRarityId(data.ShopBirdData shopDogData)
    {
        // Rarity ids 1 to 5 map to common through legendary. Any other value keeps the current
        // card background.
        if (shopDogData.RarityId == 1) {
            cardSprite.spriteName = CARD_COMMON;
        } else if (shopDogData.RarityId == 2) {
            cardSprite.spriteName = CARD_UNCOMMON;
        } else if (shopDogData.RarityId == 3) {
            cardSprite.spriteName = CARD_RARE;
        } else if (shopDogData.RarityId == 4) {
            cardSprite.spriteName = CARD_EPIC;
        } else if (shopDogData.RarityId == 5) {
            cardSprite.spriteName = CARD_LEGENDARY;
        }
    }

    public float GetWidth()
    {
        // Returns the card sprite's width even for chest rewards, where the card container is
        // hidden.
        return cardSprite.width;
    }

    // Update is called once per frame
    void Update () {
        // At most one load is issued per frame, chest first. InitView sets only one flag, so a
        // single request goes out.
        if (downloadImageChest) {
            AssetManager.GetInstance().LoadImage(Url, Path, new AssetManager.DownloadCompleted(ImgDownloadCompleteChest));
            downloadImageChest = false;
        } else if( downloadImageCard ){
			AssetManager.GetInstance().LoadImage(Url, Path, new AssetManager.DownloadCompleted(ImgDownloadCompleteCard));
			downloadImageCard = false;
		}
    }

    public void ImgDownloadCompleteChest(string path)
    {
        if (packTexture == null) {
            return;
        }
        packTexture.mainTexture = loader.DataLoader.getInstance().textures[path];
    }

    public void ImgDownloadCompleteCard(string path)
    {
        if (dogTexture == null) {
            return;
        }
        dogTexture.mainTexture = loader.DataLoader.getInstance().textures[path];
    }

    public void SetBigScale()
    {
        // Multiplies the current scale, so each call compounds: 1 becomes 1.2, and a second call
        // gives 1.44.
        transform.localScale *= bigItemScaleCoef;
        countSprite.color = bigItemCountBgColor;
    }

}
