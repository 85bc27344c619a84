/*
 * Downloads the current ad's icon and places it on screen. getAdIconsAndImages queues the icon
 * through APIManager. The callback sets the icon texture, sets the scale to one, positions the
 * icon left of and below the settings button, stores the texture in the AdData and sets ready,
 * which AdIconScript waits for.
 */
using UnityEngine;
using System.Diagnostics;
using UnityEngine.UI;
using MiniJSON;
using anims;

public class AdImagesDataLoader
{

    public delegate void DownloadCompleted(string path);
    
    private static float iconYoffset = 0.25f;
    private static float iconXoffset = 0.05f;
    private static AdImagesDataLoader instance;

    private AdImagesDataLoader()
    {

    }

    public static AdImagesDataLoader GetInstance()
    {
        if (instance == null)
        {
            instance = new AdImagesDataLoader();
        }
        return instance;
    }

    public void getAdIconsAndImages(AdData adData,bool isDynamic)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.Log("getadiconsandimages");
        }
        APIManager.GetInstance().DownLoadAdIcon(adData.iconUrl,delegate(string path){

            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.Log("download ad icon complete");
            }

            AdIconScript adIconScript=AdManager.GetInstance().adIcon;

            adIconScript.adTexture = APIManager.GetInstance().textures[path];

            adIconScript.GetComponent<UITexture>().mainTexture = adIconScript.adTexture;

            adIconScript.gameObject.transform.localScale = Vector3.one;

            GameScene gameScene=Camera.main.GetComponent<GameScene>();

            Vector3 pos;
            
            // Offsets are in world units: a settings button at (2, 4, 0) puts the icon at (1.95,
            // 3.75, 0).
            pos= new Vector3(gameScene.settingsBtn.transform.position.x - iconXoffset, gameScene.settingsBtn.transform.position.y - iconYoffset, gameScene.settingsBtn.transform.position.z);
            

            adIconScript.gameObject.transform.position = pos;

            adData.setIcon( AdManager.GetInstance().adIcon.adTexture);

            adIconScript.ready = true;

        });
    }
}
