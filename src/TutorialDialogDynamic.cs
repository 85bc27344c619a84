/*
 * Builds a horizontal strip of tutorial cards for a news entry and pages through it. The first
 * InitDynamicTutorialDialog call caches GameScene and the card prefab, and sets the card width to
 * the world width of one third of the screen. Every call clears the old cards, creates one card
 * per tutorialCards, lines them up one width apart and moves the strip back to x = 0. MoveRight
 * and MoveLeft shift the whole strip by one card width over 0.4 s.
 */
using System.Collections.Generic;
using data;
using UnityEngine;
using manager;
using util;

public class TutorialDialogDynamic : Dialog
{
    public GameObject tutorialObjects;
    
    GameObject tutorialPrefab;
    IList<DynamicTutorialItem> dynamicTutorialItemList = new List<DynamicTutorialItem>();

    IList<GameObject> tutorialObjectList = new List<GameObject>();
    
    float itemWidth;
    bool firstTime = true;

    private NewsData newsData;
    
    public void CreateTutorialItem(NewsData newsData, int index)
    {
        // An index beyond newsData.texts throws here; the exception is logged and rethrown, which
        // stops the remaining cards from being created.
        try
        {
            DynamicTutorialItem tutorialItem = NGUITools.AddChild(tutorialObjects, tutorialPrefab).GetComponent<DynamicTutorialItem>();
            tutorialObjectList.Add(tutorialItem.gameObject);

            // Image files are numbered from 1: card 0 loads 1.png from the URL folder named after
            // the news id.
            tutorialItem.InitTutorialItem(newsData.texts[index],
                UtilConstants.NEWS_PATH + "/" + newsData.id,
                UtilConstants.NEWS_URL + newsData.id + "/" + (index + 1) + ".png", index);
            dynamicTutorialItemList.Add(tutorialItem);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
            throw e;
        }

    }

    public void InitDynamicTutorialDialog(NewsData newsData)
    {
        // Zero cards returns before ClearDialog, so cards from an earlier call stay on screen.
        if (newsData.tutorialCards == 0)
            return;


        if (firstTime)
        {
            firstTime = false;
            gameScene = GameScene.instance;

            // Card width is the world-space x distance between the screen point at a third of the
            // width and the origin, both projected onto the plane at 0.
            itemWidth = (Util.GetWorldPositionOnPlane(new Vector2(Screen.width / 3, Screen.height / 3), 0f) -
                         Util.GetWorldPositionOnPlane(Vector2.zero, 0f)).x;

            tutorialPrefab = Resources.Load("Prefabs/Dynamic Tutorial Item") as GameObject;
        }

        this.newsData = newsData;
        
        ClearDialog();
        CreateDynamicTutorialList(newsData);
        
        // Starts at 1 because each card is placed relative to the previous one; the first keeps
        // the position AddChild gave it.
        for (int i = 1; i < newsData.tutorialCards; i++)
        {
            tutorialObjectList[i].transform.position = new Vector2(tutorialObjectList[i - 1].transform.position.x + itemWidth,
                tutorialObjectList[i - 1].transform.position.y);
        }

        // Resets the strip's x so paging starts at the first card.
        tutorialObjects.transform.localPosition = new Vector3(0f, tutorialObjects.transform.localPosition.y,
            tutorialObjects.transform.localPosition.z);
    }

    public void CreateDynamicTutorialList(NewsData newsData)
    {
        for (int i = 0; i < newsData.tutorialCards; i++)
        {
            CreateTutorialItem(newsData, i);
        }

        if (dynamicTutorialItemList.Count == 0)
            return;

        // A single card is both first and last: it gets no left, right or skip button and shows
        // the finish button.
        dynamicTutorialItemList[0].leftBtn.gameObject.SetActive(false);

        int last = dynamicTutorialItemList.Count - 1;
        dynamicTutorialItemList[last].rightBtn.gameObject.SetActive(false);
        dynamicTutorialItemList[last].skipBtn.gameObject.SetActive(false);
        dynamicTutorialItemList[last].finishBtn.gameObject.SetActive(true);
    }

    public void ClearDialog()
    {
        dynamicTutorialItemList.Clear();
        tutorialObjectList.Clear();

        // Ends only because each destroyed child leaves the child list.
        while (tutorialObjects.transform.childCount > 0)
        {
            NGUITools.Destroy(tutorialObjects.transform.GetChild(0).gameObject);
        }
    }

    public void Show(bool isFirstTime = false)
    {
        base.Show();
        // Scale is forced back to 1 after the base Show.
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void MoveRight()
    {
        // Shifting the strip left brings the next card into view.
        iTween.MoveAdd(tutorialObjects, iTween.Hash("x", -itemWidth, "time", 0.4f));
    }

    public void MoveLeft()
    {
        iTween.MoveAdd(tutorialObjects, iTween.Hash("x", itemWidth, "time", 0.4f));
    }
    
    public void CloseDialog()
    {
        Hide();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void TweenDialog()
    {
    }
}
