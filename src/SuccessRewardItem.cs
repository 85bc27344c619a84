/*
 * Shows a chest picture for a reward. Init looks up chest data by the reward's id and, when it is
 * found, queues an image load. The next Update issues one AssetManager request. The completion
 * callback puts the texture that DataLoader stores under that path onto chestTexture, falling back
 * to this object's own UITexture.
 */
using UnityEngine;

using loader;
using data;

using manager;

public class SuccessRewardItem : MonoBehaviour {

    private RewardData rewardData;
    public UITexture chestTexture;
    private bool downloadImageChest = false;

    private string imgUrlChest = string.Empty;
    private string pathChest = string.Empty;

    void Start () {
	}
	
	void Update () {
	    if (downloadImageChest) {
            // The flag is cleared right after the request, so each Init triggers one load.
            AssetManager.GetInstance().LoadImage(imgUrlChest, pathChest, ImgDownloadCompleteChest);
            downloadImageChest = false;
        }
	}

    public void ImgDownloadCompleteChest(string path) {
        if (chestTexture == null) {
            chestTexture = GetComponent<UITexture>();

            if (chestTexture == null) {
                return;
            }
        }

        // The texture is read from DataLoader's table by the path handed to the callback.
        chestTexture.mainTexture = DataLoader.getInstance().textures[path];
    }
        
    public void Init(RewardData data) {
        rewardData = data;

        ChestData chestData = ChestManager.GetInstance().GetChestDataById(rewardData.valueObject.id);

        if (chestData != null) {
            InitChestImageLoad(chestData.Url, chestData.Path);
        }
    }

    public void InitChestImageLoad(string imgUrl, string path) {
        downloadImageChest = true;
        imgUrlChest = imgUrl;
        pathChest = path;
    }
}
