/*
 * Show opens the dialog and then sends a news request. The success handler is passed to the main
 * thread before it touches NGUI; there InitNews replaces every card and lays out the grid.
 */
using System.Collections;
using UnityEngine;
using data;
using manager;

// The news dialog (GameScene.newsDialog): asks the server for the news and shows a NewsItem card per entry.
public class NewsDialog : Dialog
{
    public UIGrid grid;
    public GameObject newsItemPrefab;

    public override void Show()
    {
        base.Show();
        HttpClientManager.RequestObject request = new HttpClientManager.RequestObject();
        // The reply must be a dictionary whose "news" key holds a list of entry dictionaries; any
        // other shape throws a cast error inside the handler.
        request.onSuccess += json => GameScene.instance.RunOnMainThread(() => InitNews((IList)((IDictionary)json)["news"]));
        HttpClientManager.getInstance().GetNews(request);
    }

    private void InitNews(IList news)
    {
        // NGUITools.Destroy detaches the child at once, so childCount drops and the loop ends.
        while (grid.transform.childCount > 0)
        {
            NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
        }
        foreach (object entry in news)
        {
            NGUITools.AddChild(grid.gameObject, newsItemPrefab).GetComponent<NewsItem>().InitNewsItem(new NewsData((IDictionary)entry));
        }
        grid.Reposition();
    }
}
