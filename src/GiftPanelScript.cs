using System.Collections.Generic;
using UnityEngine;
using data;
using manager;

// The gifts tab: a row per received gift (its sender); tapping one shows its rewards in the gift popup.
public class GiftPanelScript : MonoBehaviour
{
    public UIGrid grid;
    public UIScrollView scrollView;
    public GameObject itemPrefab;

    public void ClearView()
    {
        grid.transform.DestroyChildren();
    }

    public void InitGiftDialog(IList<GiftData> gifts)
    {
        foreach (GiftData gift in gifts)
        {
            GameObject row = NGUITools.AddChild(grid.gameObject, itemPrefab);
            row.GetComponent<UILabel>().text = gift.SenderName;
            EventDelegate.Add(row.GetComponent<UIButton>().onClick, delegate { DialogManager.GetInstance().ShowGiftPopupDialog(gift); });
        }
        RepositionGrid();
    }

    public void RepositionGrid()
    {
        grid.Reposition();
    }

    public void ResetGridPosition()
    {
        scrollView.ResetPosition();
    }
}
