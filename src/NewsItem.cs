using UnityEngine;
using manager;
using data;
using util;
using System;
using System.IO;
using loader;

/// <summary>
/// Fills one news row with its title and text and downloads its header image into the news folder.
/// For news with tutorial cards it also prefetches each card image into a subfolder named after the
/// news id. The tutorial button then hides the news dialog and opens the dynamic tutorial with this
/// news item.
/// </summary>
public class NewsItem : MonoBehaviour {

    public UITexture texture;
    public UILabel title;
    public UILabel desc;
    public UIButton tutorialBtn;
    
	private GameScene gameScene;
    private NewsData newsData;

    public void InitNewsItem(NewsData curData)
	{
		newsData = curData;
		gameScene = GameScene.instance;
		title.text = newsData.title;
		desc.text = newsData.descrpition;
        LoadImages(newsData);
        // The click handler is added only for news with cards. Visibility is then set by the count
        // being positive, so a negative count keeps the button hidden.
        if (curData.tutorialCards == 0) {
            tutorialBtn.gameObject.SetActive(false);
        } else {
            EventDelegate.Add(tutorialBtn.onClick, ()=>{
				gameScene.newsDialog.Hide();
				gameScene.tutorialDialogDynamic.Show(false);
				gameScene.tutorialDialogDynamic.InitDynamicTutorialDialog(newsData);
			});
        }
		if (newsData.tutorialCards > 0) {
			tutorialBtn.gameObject.SetActive(true);
		} else {
			tutorialBtn.gameObject.SetActive(false);
		}
	}

    private void LoadImages(NewsData curData)
    {
        string fileDir = UtilConstants.NEWS_PATH;
        try
        {
            if (!Directory.Exists(fileDir))
            {
                Directory.CreateDirectory(fileDir);
            }
            AssetManager.GetInstance().Download(curData.imgUrl, fileDir, false, new AssetManager.DownloadCompleted(ImgDownloadComplete));

            if (curData.tutorialCards != 0)
            {
                fileDir = fileDir + "/" + curData.id;

                if (!Directory.Exists(fileDir))
                {
                    Directory.CreateDirectory(fileDir);
                }
                // With id 7 and 3 cards, this fetches 7/1.png, 7/2.png and 7/3.png under NEWS_URL
                // into NEWS_PATH/7. It passes no callback, so these files are only stored for the
                // tutorial.
                for (int i = 0; i < newsData.tutorialCards; i++)
                {
                    string pictureUrl = UtilConstants.NEWS_URL + newsData.id + "/" + (i + 1) + ".png";
                    AssetManager.GetInstance().Download(pictureUrl, fileDir, false);
                }
            }
        }
        catch (Exception e)
        {
            // Errors are logged and swallowed, so a failed folder creation skips the downloads
            // that follow it.
            Debug.Log(e.Message + "\n" + e.StackTrace);
        }
    }

	public void ImgDownloadComplete(string path)
	{
		if(texture == null) {
			texture = GetComponent<UITexture>();
			if(texture == null)
				return;
		}
		texture.mainTexture = DataLoader.getInstance().textures[path];
	}
}
