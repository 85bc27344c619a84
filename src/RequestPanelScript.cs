/*
 * Rebuilds the request list from scratch and removes single rows on demand, repositioning the grid
 * after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using data;

// The requests tab: a RequestItem row per neighbour request.
public class RequestPanelScript : MonoBehaviour
{
    public UIGrid grid;
    public GameObject itemPrefab;

    public void InitRequestView(IList<FriendRequestData> requests)
    {
        grid.transform.DestroyChildren();
        for (int i = 0; i < requests.Count; i++)
        {
            // The index is the row's position at build time; removing a row later leaves the other
            // rows' indices unchanged.
            NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponent<RequestItem>().InitRequestItem(requests[i], i);
        }
        grid.Reposition();
    }

    public void RemoveRequestItem(GameObject item)
    {
        NGUITools.Destroy(item);
        grid.Reposition();
    }
}
