/*
 * Drives one small dog card used in the story, breed and daily quest pickers. Init fills the
 * level, train points, gene icon, rarity background and stars. It also binds the card click to
 * whichever picker component sits beside it and binds the location button to jump to the dog's
 * cage. The card greys itself out with a reason when the dog is busy, and in tutorial mode Update
 * re-evaluates that every frame. The portrait is requested once per Init from Update and is
 * applied only if the delivered file matches the card's current dog.
 */
using UnityEngine;
using data;
using loader;
using sizeUtil;
using util;
using anim;
using manager;

public class QuestStoryItem : MonoBehaviour
{

    public UIButton locationButton;
    public UILabel dogPoint;
    public UISprite bg;
    public UISprite geneImage;
    public UISprite checkedImage;
    public UITexture dogImage;
    public UILabel level;
    /// <summary>
    /// Set by InitImageLoad and consumed by the next Update, so each Init issues exactly one image
    /// request.
    /// </summary>
    private bool downloadImage;
    /// <summary>
    /// URL of the image the card currently wants; ImgDownloadComplete compares against it to drop
    /// callbacks meant for an earlier dog.
    /// </summary>
    private string downloadImageUrl;
    public BirdData dogData;
    public UIGrid starGrid;
    public GameObject starPrefab;
    public GameObject disabledContainer;
    public UILabel disabledText;

    public static readonly string CARD_COMMON = "card_common_mini";
    public static readonly string CARD_UNCOMMON = "card_uncommon_mini";
    public static readonly string CARD_RARE = "card_rare_mini";
    public static readonly string CARD_EPIC = "card_epic_mini";
    public static readonly string CARD_LEGENDARY = "card_legendary_mini";

    public static readonly string CARD_COMMON_DISABLED = "card_common_mini_disabled";
    public static readonly string CARD_UNCOMMON_DISABLED = "card_uncommon_mini_disabled";
    public static readonly string CARD_RARE_DISABLED = "card_rare_mini_disabled";
    public static readonly string CARD_EPIC_DISABLED = "card_epic_mini_disabled";
    public static readonly string CARD_LEGENDARY_DISABLED = "card_legendary_mini_disabled";

    void Start()
    {

    }

    public void Init(BirdData data)
    {
        dogData = data;
        level.text = data.level.ToString();
        dogPoint.text = data.trainPoint.ToString();
        SetGeneImage(data);
        InitImageLoad();
        
		SetCardDynamicBgColorByRarityId(data);
		CreateStarView(data);
        // Cleared first so that re-initialising the card leaves only one click handler bound.
        GetComponent<UIButton>().onClick.Clear();
        EventDelegate.Add(GetComponent<UIButton>().onClick, new EventDelegate.Callback(() =>
        { 
            
            // Only the first sibling component found handles the click, checked in the order
            // story, breed, daily.
            if(GetComponent<QuestStoryDogItem>() != null)
                GetComponent<QuestStoryDogItem>().OnItemChange(dogData);
            else if(GetComponent<QuestBreedItem>() != null)
                GetComponent<QuestBreedItem>().OnItemChange(dogData);
            else if (GetComponent<DailyQuestItem>() != null)
                GetComponent<DailyQuestItem>().OnItemChange(dogData);
        }));


        locationButton.onClick.Clear();
        EventDelegate.Add(locationButton.onClick, new EventDelegate.Callback(() =>
        {
            GoToCage(data);
        }));
        CheckPetStatus(data);
    }

    public void GoToCage(BirdData data)
    {
        if (GameScene.instance.questStoryDialog != null)
        {
            GameScene.instance.questStoryDialog.Hide();
        }

        // Cage ids are compared as strings. A dog in another cage sets the static reopen flag and
        // the selected bird id, then switches cage. A dog in the current cage opens its info
        // dialog directly from its scene object.
        if (!data.cageId.ToString().Equals(DataManager.GetInstanse().userData.cageData.userCageId))
        {
            DogInfoNewDialog.reopenFlag = true;
            QuestStoryDialog.selectedUserBirdId = data.userBirdId;
            GameScene.instance.setCage(null, data.cageId.ToString());
        }else {
            DogAI dog = GameScene.instance.getBirdById(data.userBirdId).GetComponent<DogAI>();
            GameScene.instance.dogInfoNewDialog.Show(dog);
        }
    }
    

    /// <summary>
    /// Runs every frame from Update but acts only in tutorial mode. Any exception, including nulls
    /// from dialogs not yet created, is caught and logged so the per-frame call keeps running.
    /// </summary>
    public void SetItemsInTutorialMode(BirdData dogData)
    {
        try
        {
            if (GameScene.instance != null && dogData != null && disabledContainer != null)
            {
                if (InputController.instance.isTutorialMode)
                {
                    if (GameScene.instance.questStoryDialog.CurrentMode == QuestStoryDialog.QuestMode.story_quest)
                    {
                        QuestData questData = QuestsManager.GetInstance().GetStoryQuestData();
                        if (questData != null)
                        {
                            // Only the first requirement's gene is checked. A dog of another gene
                            // is shown disabled with the wrong-gene text while the quest is
                            // neither started nor completed; after that the normal busy-status
                            // check applies.
                            if (questData.questInputRequirments[0].geneId != dogData.geneId)
                            {
                                if (!questData.isQuestStarted && !questData.isQuestCompleted)
                                {
                                    disabledContainer.SetActive(true);
                                    SetDisabledText(StringsConstants.WRONGE_GENE);
                                    SetBgRarity(dogData); 
                                }
                                else {
                                    CheckPetStatus(dogData);
                                }
                            }
                            else if (locationButton != null)
                            {
                                // For the matching gene, the location button appears only past the
                                // second story quest (index above 1), for a free dog, and while
                                // the tutorial arrow is hidden.
                                if (QuestsManager.GetInstance().currentStoryQuestIndex > 1 && dogData.IsFreeState() && !TutorialManager.instance.tutorialArrow.activeSelf)
                                {
                                    locationButton.gameObject.SetActive(true);
                                    SetCardDynamicBgColorByRarityId(dogData);
                                }
                                else
                                {
                                    locationButton.gameObject.SetActive(false);
                                    CheckPetStatus(dogData);
                                }
                            }
                        }
                    }
                    else
                    {
                        SetCardDynamicBgColorByRarityId(dogData);
                        CheckPetStatus(dogData);
                    }

                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("not inited " + ex.StackTrace);
        }
    }

    /// <summary>
    /// Busy reasons are checked in a fixed priority: quest, daily quest, breeding, then nurturing.
    /// Only the first true flag's text is shown, and a dog with none is re-enabled.
    /// </summary>
    public void CheckPetStatus(BirdData dogData)
    {
        if (dogData.inQuest)
        {
            ShowDisabledContainer(dogData);
			SetDisabledText(StringsConstants.IN_QUEST);
        }
        else if (dogData.inDailyQuest)
        {
            ShowDisabledContainer(dogData);
            SetDisabledText(StringsConstants.IN_DAILY_QUEST);
        }
        else if (dogData.isBreeding)
        {
            ShowDisabledContainer(dogData);
            SetDisabledText(StringsConstants.IS_BREEDING);
        }
		else if (dogData.isBusket)
		{
			ShowDisabledContainer(dogData);
			SetDisabledText(StringsConstants.NURTURING);
		}
        else
        {
            HideDisabledContainer();
        }
    }


    public void ShowDisabledContainer(BirdData dogData)
    {
        // The location button stays reachable only for dogs in a daily quest; other busy dogs
        // cannot be reached from the card.
        if (!dogData.inDailyQuest)
            locationButton.gameObject.SetActive(false);
        else
            locationButton.gameObject.SetActive(true);
        disabledContainer.SetActive(true);
        // With the collider off the card receives no clicks, so a busy dog cannot be selected.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        SetBgRarity(dogData);
    }

    /// <summary>
    /// Maps rarity 1 to 5 onto greyed backgrounds; any other rarity leaves the current sprite
    /// unchanged.
    /// </summary>
    public void SetBgRarity(BirdData dogData)
    {
        if (dogData.rarityID == 1)
        {
            bg.spriteName = CARD_COMMON_DISABLED;
        }
        else if (dogData.rarityID == 2)
        {
            bg.spriteName = CARD_UNCOMMON_DISABLED;
        }
        if (dogData.rarityID == 3)
        {
            bg.spriteName = CARD_RARE_DISABLED;
        }
        if (dogData.rarityID == 4)
        {
            bg.spriteName = CARD_EPIC_DISABLED;
        }
        if (dogData.rarityID == 5)
        {
            bg.spriteName = CARD_LEGENDARY_DISABLED;
        }
    }

    public void HideDisabledContainer()
    {
        // Outside tutorial mode every free dog gets a location button; in tutorial mode it is
        // hidden here and SetItemsInTutorialMode decides per frame.
        if (!InputController.GetInstance().isTutorialMode)
            locationButton.gameObject.SetActive(true);
        else
        {
            locationButton.gameObject.SetActive(false);
        }
        disabledContainer.SetActive(false);
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    public void SetDisabledText(string text)
    {
        disabledText.text = text;
    }

    public void CreateStarView(BirdData petData)
    {
        ClearStarView();
        // One star per rarity point, so rarity 3 gives three stars. Old stars are removed first so
        // a re-Init does not stack them.
        for (int j = 0; j < petData.rarityID; j++)
        {
            CreateStarItem();
        }
    }

    public void CreateStarItem()
    {
        try
        {
            UISprite star = NGUITools.AddChildOriginalScale(starGrid.gameObject, starPrefab).GetComponent<UISprite>();
            // Stars are shrunk to 0.65 of the prefab scale for the mini card.
            star.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            // The error is logged and rethrown, so a failed star stops CreateStarView and the grid
            // is not repositioned for it.
            throw ex;
        }
        starGrid.Reposition();
    }

    public void ClearStarView()
    {
        // The loop ends only because childCount falls as each child is destroyed, which needs the
        // destroy call to detach the child at once.
        while (starGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(starGrid.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Same rarity 1 to 5 mapping as SetBgRarity, but onto the normal backgrounds; other values
    /// leave the sprite as it was.
    /// </summary>
    public void SetCardDynamicBgColorByRarityId(BirdData birdData)
    {
        if (birdData.rarityID == 1)
        {
            bg.spriteName = CARD_COMMON;
        }
        else if (birdData.rarityID == 2)
        {
            bg.spriteName = CARD_UNCOMMON;
        }
        if (birdData.rarityID == 3)
        {
            bg.spriteName = CARD_RARE;
        }
        if (birdData.rarityID == 4)
        {
            bg.spriteName = CARD_EPIC;
        }
        if (birdData.rarityID == 5)
        {
            bg.spriteName = CARD_LEGENDARY;
        }
    }


    public void ImgDownloadComplete(string path)
    {
        string urlLastText=null, pathLastText=null;
        if (downloadImageUrl != null && path != null)
        {
            // Only the last path segment, slash included, is compared. For example, a URL ending
            // in /42.png and a cache path ending in /42.png both give /42.png and match.
            urlLastText = downloadImageUrl.Substring(downloadImageUrl.LastIndexOf("/"));
            pathLastText = path.Substring(path.LastIndexOf("/"));
        }
        // this == null detects a destroyed Unity object, because the load callback can come after
        // the card is gone.
        if (this == null || urlLastText == null || pathLastText == null || !urlLastText.Equals(pathLastText))
        {
            return;
        }


        // When no texture is wired in the inspector, one on the same object is used; without
        // either, the image is dropped.
        if (dogImage == null && this != null)
        {
            dogImage = GetComponent<UITexture>();
            if (dogImage == null)
                return;
        }
        // A new material is built for each load, combining the cached texture with the avatarMask
        // resource under a masked shader.
        Material material = new Material(Shader.Find("Unlit/Transparent Masked"));
        material.SetTexture("_MainTex", DataLoader.getInstance().textures[path]);
        material.SetTexture("_Mask", Resources.Load("avatarMask") as Texture);
        dogImage.material = material;
    }

    public void InitImageLoad()
    {
        downloadImage = true;
        downloadImageUrl = dogData.Url;
        if (dogImage != null)
        {
            dogImage.mainTexture = null;
        }
    }

    public void SetGeneImage(BirdData birdData)
    {
        geneImage.spriteName = "gene_" + birdData.geneId;
    }

    void Update()
    {
        if (downloadImage)
        {
            // LoadImage gets the dog's own Url and Path. The callback may arrive frames later or
            // after this card is destroyed.
            AssetManager.GetInstance().LoadImage(dogData.Url, dogData.Path, ImgDownloadComplete);
            downloadImage = false;
        }

        SetItemsInTutorialMode(dogData);
    }
}
