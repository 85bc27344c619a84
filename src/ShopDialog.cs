using UnityEngine;
using data;
using manager;

// The shop (GameScene.ShopDialogScript): one category of the catalogue at a time in the flinger (a scrolling row of entries named
// by their ids): dogs and chests (each with an info button: the dog's traits, the chest's possible contents) or the items of one
// type. A goal's go-to brings the entry of currentGoalItemId to the middle; the buy-feathers dialog switches the shop's touches
// off meanwhile.
public class ShopDialog : Dialog
{
    public UILabel title;
    public UILabel emptyLabel;
    public UIButton closeBtn;
    public GameObject staticWidgets;
    public UIGrid flinger;
    public GameObject entryPrefab;

    public string curCategory;
    public string currentGoalItemId;

    // The category tabs (staticWidgets' buttons) are named by their categories.
    void Awake()
    {
        EventDelegate.Add(closeBtn.onClick, Hide);
        foreach (UIButton tab in staticWidgets.GetComponentsInChildren<UIButton>(true))
        {
            string category = tab.name;
            EventDelegate.Add(tab.onClick, () => SetShopViewByCategory(category));
        }
    }

    public void ShowShopView(string category, string itemId)
    {
        title.text = StringsConstants.SHOP_TITLE;
        staticWidgets.SetActive(true);
        currentGoalItemId = itemId;
    }

    public void SetShopViewByCategory(string category)
    {
        curCategory = category;
        flinger.transform.DestroyChildren();
        flinger.transform.localPosition = Vector3.zero;
        ShopDataManager shop = ShopDataManager.GetInstance();
        if (category.Equals(ShopDataManager.CATEGORY_ALL_BIRDS))
        {
            foreach (ShopBirdData dog in shop.dogs)
            {
                UIButton infoBtn = AddEntry(dog.BirdId, dog.Title).transform.Find("infoBtn").GetComponent<UIButton>();
                infoBtn.gameObject.SetActive(true);
                EventDelegate.Add(infoBtn.onClick, () => { gameScene.petInfoDialog.Show(); gameScene.petInfoDialog.Init(dog, infoBtn); });
            }
        }
        else if (category.Equals(ShopDataManager.CATEGORY_CHEST))
        {
            foreach (ChestData chest in shop.chests)
            {
                UIButton infoBtn = AddEntry(chest.id.ToString(), chest.name).transform.Find("infoBtn").GetComponent<UIButton>();
                infoBtn.gameObject.SetActive(true);
                EventDelegate.Add(infoBtn.onClick, () => ShowPossibleContent(infoBtn.gameObject, chest));
            }
        }
        else
        {
            foreach (ShopItemData item in shop.items.FindAll(i => i.Type.Equals(category)))
                AddEntry(item.ItemId, item.Name);
        }
        emptyLabel.text = flinger.transform.childCount == 0 ? StringsConstants.NO_ITEMS_SHOP : string.Empty;
        flinger.Reposition();
    }

    private GameObject AddEntry(string id, string name)
    {
        GameObject entry = NGUITools.AddChild(flinger.gameObject, entryPrefab);
        entry.name = id;
        entry.transform.Find("label").GetComponent<UILabel>().text = name;
        return entry;
    }

    private void ShowPossibleContent(GameObject infoBtn, ChestData chest)
    {
        gameScene.possibleContentDialog.Show();
        gameScene.possibleContentDialog.Init(infoBtn, chest);
    }

    public void DisableStaticWidgets()
    {
        staticWidgets.SetActive(false);
    }

    public void GoToChestFlingerItem() { GoToFlingerItem(); }

    public void GoToFlingerDogItem() { GoToFlingerItem(); }

    // Scrolls the flinger so that the entry of currentGoalItemId stands in the middle.
    public void GoToFlingerItem()
    {
        Transform entry = flinger.transform.Find(currentGoalItemId);
        if (entry == null)
            return;
        flinger.transform.localPosition = new Vector3(-entry.localPosition.x, 0, 0);
    }

    public void DisableShopTouches()
    {
        SetTouches(false);
    }

    public void EnableShopTouches()
    {
        SetTouches(true);
    }

    private void SetTouches(bool on)
    {
        foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>(true))
            box.enabled = on;
    }
}
