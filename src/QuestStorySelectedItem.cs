/*
 * Drives one requirement slot in the quest dialog. It shows one of three exclusive views: an empty
 * slot describing the required gene, level and rarity; an empty breed slot; or a full card for the
 * chosen dog with green or red requirement markers. ResetViews hides all three before each Init
 * method turns its own view on. The remove button, bound once in Start, deselects the dog's card
 * in the dialog and then clears the slot according to the dialog's current mode. The dog's large
 * image is requested from Update after InitFullView.
 */
using UnityEngine;
using data;
using loader;
using sizeUtil;
using util;
using anim;
using manager;

public class QuestStorySelectedItem : MonoBehaviour
{
    public GameObject EmptyContainer;
    public GameObject EmptyBreedContainer;
    public GameObject FullContainer;
    public UISprite emptyGeneImage;
    public UISprite emptyBreedGeneImage;
    public UISprite fullGeneImage;
    public UISprite fullContainerBg;
    /// <summary>
    /// Stays set after a story or daily slot is cleared, so the quest manager still receives the
    /// removed dog; only InitBreedEmptyView nulls it.
    /// </summary>
    public BirdData dogData;
    public UILabel emptyContainerLevel;
    public UILabel emptyContainerLevelNum;
    public UILabel emptySpecieLabel;
    public UILabel fullSpecieLabel;
    public UILabel emptyLevel;
    public UILabel emptyBreedLabel;
    public UILabel emptyDesc;
    public UILabel emptyBreedDesc;
    public UILabel fullContainerLevelValue;
    public UILabel fullContainerLevel;
    public UILabel title;
    public UITexture dogTexture;
    public UIButton removeBtn;
    public UIGrid starGrid;
    public UIGrid starEmptyGrid;
    public GameObject starPrefab;
    public GameObject starEmptyPrefab;
    private bool downloadImage;
    private string downloadImageUrl;
    /// <summary>
    /// Index into the quest's questInputRequirments list that this slot stands for; set by
    /// InitDefaultView and reused when the slot is cleared.
    /// </summary>
    public int indexRequirment;
    public bool isSelected { get; set; }
    public QuestStoryItem questStoryItem;

    public static readonly string CARD_COMMON = "card_common";
    public static readonly string CARD_UNCOMMON = "card_uncommon";
    public static readonly string CARD_RARE = "card_rare";
    public static readonly string CARD_EPIC = "card_epic";
    public static readonly string CARD_LEGENDARY = "card_legendary";

    //requirements
    public GameObject requirementsContainer;
    public GameObject requirementLevelGreen;
    public GameObject requirementLevelRed;
    public GameObject requirementDogGreen;
    public GameObject requirementDogRed;
    public GameObject requirementStarGreen;
    public GameObject requirementStarRed;
    public UILabel requirementLevelTextGreen;
    public UILabel requirementLevelTextRed;

    void Start()
    {
        // Bound in Start, not in an Init method, so the handler is added once for the object's
        // life. dogData is read at click time, so it acts on whichever dog fills the slot then.
        EventDelegate.Add(removeBtn.onClick, new EventDelegate.Callback(() =>
        {
            GameScene.instance.questStoryDialog.DeselectDogItemByData(dogData);
            if (GameScene.instance.questStoryDialog.CurrentMode == QuestStoryDialog.QuestMode.story_quest)
            {
                ClearStoryQuestItem();
            }
            else if (GameScene.instance.questStoryDialog.CurrentMode == QuestStoryDialog.QuestMode.breed)
            {
                // In breed mode the slot view is not reset here; only the breed manager is told to
                // drop the dog.
                QuestsBreedManager.GetInstance().RemoveBreedSelectedDogs(dogData);
            }
            else if (GameScene.instance.questStoryDialog.CurrentMode == QuestStoryDialog.QuestMode.daily_story_quest)
            {
                ClearDailyQuestItem();
            }
        }));
    }

    public void ShowRequirementsContainer()
    {
        requirementsContainer.SetActive(true);
    }

    public void HideRequirementsContainer()
    {
        requirementsContainer.SetActive(false);
    }

    /// <summary>
    /// Each show method hides its opposite colour first, so a requirement never shows green and red
    /// together.
    /// </summary>
    public void ShowRequirementLevelGreen()
    {
        HideRequirementLevelRed();
        requirementLevelGreen.SetActive(true);
    }

    public void HideRequirementLevelGreen()
    {
        requirementLevelGreen.SetActive(false);
    }

    public void ShowRequirementLevelRed()
    {
        HideRequirementLevelGreen();
        requirementLevelRed.SetActive(true);
    }

    public void HideRequirementLevelRed()
    {
        requirementLevelRed.SetActive(false);
    }

    public void ShowRequirementDogGreen()
    {
        HideRequirementDogRed();
        requirementDogGreen.SetActive(true);
    }

    public void HideRequirementDogGreen()
    {
        requirementDogGreen.SetActive(false);
    }

    public void ShowRequirementDogRed()
    {
        HideRequirementDogGreen();
        requirementDogRed.SetActive(true);
    }

    public void HideRequirementDogRed()
    {
        requirementDogRed.SetActive(false);
    }

    public void ShowRequirementStarGreen()
    {
        HideRequirementStarRed();
        requirementStarGreen.SetActive(true);
    }

    public void HideRequirementStarGreen()
    {
        requirementStarGreen.SetActive(false);
    }

    public void ShowRequirementStarRed()
    {
        HideRequirementStarGreen();
        requirementStarRed.SetActive(true);
    }

    public void HideRequirementStarRed()
    {
        requirementStarRed.SetActive(false);
    }

    public void ClearStoryQuestItem()
    {
        // The empty view is rebuilt before the manager is called. Because InitDefaultView keeps
        // dogData, ClearCurrentSlot still gets the removed dog together with its slot index.
        InitDefaultView(QuestsManager.GetInstance().GetStoryQuestData(), indexRequirment);
        QuestsManager.GetInstance().ClearCurrentSlot(dogData, indexRequirment);
        isSelected = false;
    }

    public void ClearDailyQuestItem()
    {
        InitDefaultView(QuestsManager.GetInstance().GetDailyQuestData(), indexRequirment);
        QuestsManager.GetInstance().ClearCurrentDailyQuestSlot(dogData, indexRequirment);
        isSelected = false;
    }

    public void ResetViews()
    {
        EmptyContainer.SetActive(false);
        FullContainer.SetActive(false);
        EmptyBreedContainer.SetActive(false);
    }

    public void InitBreedEmptyView()
    {
        ResetViews();
        EmptyBreedContainer.SetActive(true);
        isSelected = false;
        dogData = null;
    }

    public void InitDefaultView(QuestData questData, int rIndex)
    {
        ResetViews();
        EmptyContainer.SetActive(true);
        emptyContainerLevel.text = StringsConstants.LEVEL;
        // rIndex must be a valid index into questInputRequirments. The level, gene name, gene icon
        // and empty-star count all come from that one requirement.
        emptyContainerLevelNum.text = questData.questInputRequirments[rIndex].level.ToString();
        emptySpecieLabel.text = ShopDataManager.GetInstance().GetDogByGeneId(questData.questInputRequirments[rIndex].geneId).geneName;
        CreateEmptyStarView(questData.questInputRequirments[rIndex].rarityId);
        emptyLevel.text = StringsConstants.EMPTY_LABEL;
        emptyBreedLabel.text = StringsConstants.EMPTY_LABEL;
        emptyDesc.text = StringsConstants.SELECT_DOG;
        emptyBreedDesc.text = StringsConstants.SELECT_DOG;
        SetEmptyGeneImage(questData.questInputRequirments[rIndex].geneId);
        isSelected = false;
        indexRequirment = rIndex;
    }

    /// <summary>
    /// isQuest decides whether the requirement markers are shown; their colours are set separately
    /// through the Show methods.
    /// </summary>
    public void InitFullView(BirdData dogData, bool  isQuest)
    {
        isSelected = true;
        this.dogData = dogData;
        ResetViews();
        FullContainer.SetActive(true);
        fullContainerLevel.text = dogData.level.ToString() + "\n" + StringsConstants.LEVEL;
        fullContainerLevelValue.text = dogData.level.ToString();
        fullContainerLevel.text = StringsConstants.LEVEL;
        emptySpecieLabel.text = dogData.geneName;
        fullSpecieLabel.text = dogData.geneName;
        title.text = dogData.name;
        SetFullGeneImage(dogData);
        CreateStarView(dogData);
        InitImageLoad();
        SetCardDynamicBgColorByRarityId(dogData);
        // The remove button is turned on whenever a dog fills the slot.
        removeBtn.gameObject.SetActive(true);
        requirementLevelTextGreen.text = StringsConstants.LV;
        requirementLevelTextRed.text = StringsConstants.LV;

        if (isQuest)
            ShowRequirementsContainer();
        else
            HideRequirementsContainer();
    }

	/// <summary>
	/// Same rarity 1 to 5 mapping as the mini card, but onto full-size backgrounds; other values
	/// leave the sprite as it was.
	/// </summary>
	public void SetCardDynamicBgColorByRarityId(BirdData birdData)
	{
		if (birdData.rarityID == 1)
		{
			fullContainerBg.spriteName = CARD_COMMON;
		}
		else if (birdData.rarityID == 2)
		{
			fullContainerBg.spriteName = CARD_UNCOMMON;
		}
		if (birdData.rarityID == 3)
		{
			fullContainerBg.spriteName = CARD_RARE;
		}
		if (birdData.rarityID == 4)
		{
			fullContainerBg.spriteName = CARD_EPIC;
		}
		if (birdData.rarityID == 5)
		{
			fullContainerBg.spriteName = CARD_LEGENDARY;
		}
	}

    public void SetFullGeneImage(BirdData birdData)
    {
        fullGeneImage.spriteName = "gene_" + birdData.geneId;
    }

    public void SetEmptyGeneImage(int geneId)
    {
        emptyGeneImage.spriteName = "gene_" + geneId;
    }

    /// <summary>
    /// Draws the required rarity as empty stars, one per point, after removing the previous set.
    /// </summary>
    public void CreateEmptyStarView(int rarityID)
    {
        ClearEmptyStarView();
        for (int j = 0; j < rarityID; j++)
        {
            CreateEmptyStarItem();
        }
    }

    public void CreateEmptyStarItem()
    {
        try
        {
            NGUITools.AddChild(starEmptyGrid.gameObject, starEmptyPrefab);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            throw ex;
        }
        // Repositioned after each added star so the grid lays out the current count.
        starEmptyGrid.Reposition();
    }

    public void ClearEmptyStarView()
    {
        // As in ClearStarView, the loop ends only because each destroy detaches its child at once
        // and childCount drops.
        while (starEmptyGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(starEmptyGrid.transform.GetChild(0).gameObject);
        }
    }

    public void CreateStarView(BirdData petData)
    {
        ClearStarView();
        for (int j = 0; j < petData.rarityID; j++)
        {
            CreateStarItem();
        }
    }

    public void CreateStarItem()
    {
        try
        {
            NGUITools.AddChild(starGrid.gameObject, starPrefab);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            throw ex;
        }
        starGrid.Reposition();
    }

    public void ClearStarView()
    {
        while (starGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(starGrid.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// The cached texture is assigned directly as the main texture, without the masked material the
    /// mini card uses.
    /// </summary>
    public void ImgDownloadComplete(string path)
    {
        if (dogTexture == null)
        {
            dogTexture = GetComponent<UITexture>();
            if (dogTexture == null)
                return;
        }
        
        dogTexture.mainTexture = DataLoader.getInstance().textures[path];
    }

    public void InitImageLoad()
    {
        downloadImage = true;
        downloadImageUrl = dogData.Url;
        if (dogTexture != null)
        {
            dogTexture.mainTexture = null;
        }
    }

    void Update()
    {
        if (downloadImage)
        {
            // The big image is found by the dog's birdId through Util's dog_big URL and path, not
            // through the dog's own Url and Path as on the mini card.
            AssetManager.GetInstance().LoadImage(Util.getLoadUrlByType("dog_big", dogData.birdId), Util.getLoadPathByType("dog_big"), ImgDownloadComplete);
            downloadImage = false;
        }
    }
}
