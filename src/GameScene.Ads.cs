using UnityEngine;
using manager;

// GameScene's members for the ads: the ad dialog, the settings button the ad icon sits beside, the tutorial dialog
// the full-screen count waits for, the ad start (the ad list, the download queue's coroutine, the video-ad SDK) and
// the pause that the video-ad SDK follows.
public partial class GameScene
{
    public GameObject newAdDialog;
    public GameObject settingsBtn;
    public Dialog tutorialDialogScript
    {
        get { return tutorialBubbleScript; }
    }

    // The SDK is started once per run of the program (InitVungle may only be called once).
    private static bool videoAdsInited;

    partial void OnStartAds()
    {
        StartCoroutine(APIManager.GetInstance().Download());
        APIManager.GetInstance().getAllAds();
        if (!videoAdsInited)
        {
            videoAdsInited = true;
            VungleAdManager.GetInstanse().InitVungle();
        }
    }

    // The engine sends the pause to components only: the video-ad SDK pauses and resumes with the game.
    void OnApplicationPause(bool pauseStatus)
    {
        if (videoAdsInited)
        {
            VungleAdManager.GetInstanse().OnApplicationPause(pauseStatus);
        }
    }
}
