/*
 * Controls the full-screen ad dialog. Show loads the current ad from AdManager and queues a
 * download of its image, Hide deactivates the object, and tapping the image opens the ad's link.
 * IsOpen makes repeated Show or Hide calls do nothing.
 */
using UnityEngine;
using System.Collections;
using manager;
using anims;
using util;
using System.Collections.Generic;

public class AdDialogScript : MonoBehaviour
{
    private Vector2 imageSize;
    private IList<GameObject> objects = new List<GameObject>();

    public UIButton closeBtn;

    public UITexture adImage;

    public bool IsOpen { get; set; }

    public static AdDialogScript instance;

    void Start()
    {
        EventDelegate.Add(closeBtn.onClick, Hide);
        EventDelegate.Add(adImage.GetComponent<UIButton>().onClick, PlayNow);
    }

    public void Show()
    {
        if (IsOpen)
        {
            return;
        }
        Init(AdManager.GetInstance().adData);
        IsOpen = true;
        gameObject.SetActive(IsOpen);
    }

    public void Hide()
    {

        if (!IsOpen)
        {
            return;
        }
        IsOpen = false;
        gameObject.SetActive(false);  
    }


    /// <summary>
    /// Starts the reward timer and saves the ad id under AD_APP_ID before opening the link, then
    /// removes the ad icon and closes the dialog.
    /// </summary>
    public void PlayNow()
    {
        AdManager.GetInstance().SetRewardTimer();

        if (Debug.isDebugBuild)
        {
            Debug.Log("playnow = " + data.actionUrl);
        }

        PlayerPrefs.SetString(AdManager.AD_APP_ID, data.id.ToString());

        Application.OpenURL(data.actionUrl);

        AdManager.GetInstance().DestroyAdIcon();

        Hide();
    }


    private AdData data;

    public void Init(AdData adData)
    {
        this.data = adData;
        LoadImage();
    }

    /// <summary>
    /// The callback runs from APIManager's Download coroutine; it reads the texture by the returned
    /// path, reactivates the dialog and hides the loading screen that AdIconScript shows.
    /// </summary>
    public void LoadImage()
    {
        APIManager.GetInstance().Download(data.imageUrl, UtilConstants.SHOP_BACKGROUND_PATH,delegate(string path){
            gameObject.SetActive(true);
            Texture2D texture = APIManager.GetInstance().textures[path];
            adImage.mainTexture=texture;
            data.setImage(texture);
            DialogManager.GetInstance().HideLoadingScreen();
        });
    }

    // Update is called once per frame
    public void Update()
    {
       
    }
}
