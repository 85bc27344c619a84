using System.Collections.Generic;
using UnityEngine;
using data;

/// <summary>
/// The breed carousel: one card per dog that the child's gene can give, stopping on the card that SpinCarousel picked.
/// </summary>
public class CreateCarousel : MonoBehaviour
{
    public static string geneId;
    public static int dogId;
    public static int rewardCount;

    public GameObject itemPrefab;
    public UIGrid grid;

    public void Build()
    {
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(grid.transform.GetChild(i).gameObject);
        }
        List<CarouselCardData> cards = DataManager.GetInstanse().userData.configData.carouselDataList[geneId];
        for (int i = 0; i < cards.Count; i++)
        {
            GameObject item = NGUITools.AddChild(grid.gameObject, itemPrefab);
            item.name = "card_" + cards[i].dogId;
        }
        grid.Reposition();
    }
}
