/*
 * Drives the in-game ad icon. A click opens the ad dialog once the icon is ready, waiting until
 * any open loading dialog hides. Update counts an interstitial view for the current ad once per
 * component, only while the stored count has not passed the ad's fullscreenCount. It also runs
 * actions handed over through RunOnMainThread.
 */
using System.Collections;
using System.Collections.Generic;
using anims;
using manager;
using UnityEngine;
using util;

public class AdIconScript : MonoBehaviour
{
    public static readonly int DEFAULT_CAMERA_SIZE = 3;

    public bool ready = false;

    public GameScene gameScene;

    public delegate void Runnable();

    public Texture2D adTexture;

    private AdDialogScript adDialogScript;

    private IList<Runnable> RunnableList = new List<Runnable>();

    private IList<Runnable> temporaryRunnable = new List<Runnable>();

    void Start()
    {
        gameScene = GameScene.instance;
        gameObject.GetComponent<UIButton>().onClick.Clear();
        EventDelegate.Add(gameObject.GetComponent<UIButton>().onClick, ShowAdDialog);
    }

    /// <summary>
    /// Does nothing until AdImagesDataLoader marks the icon ready. The dialog script is looked up
    /// once and shared through AdDialogScript.instance; only the last branch shows the loading
    /// screen itself.
    /// </summary>
    public void ShowAdDialog()
    {
        if (!ready)
        {
            return;
        }

        if (adDialogScript == null)
        {
            adDialogScript = GameScene.instance.newAdDialog.GetComponent<AdDialogScript>();
            AdDialogScript.instance = adDialogScript;
        }

        if (gameScene.loadingDialog.isOpen)
        {

            gameScene.loadingDialog.onHide += adDialogScript.Show;

        }
        else if (gameScene.loadingBlackDialog.isOpen)
        {

            gameScene.loadingBlackDialog.onHide += adDialogScript.Show;

        }
        else
        {
            DialogManager.GetInstance().ShowLoadingScreen();
            adDialogScript.Show();
        }
    }
    /// <summary>
    /// Makes the counting block in Update run at most once per component.
    /// </summary>
    bool countChecked;

    void Update()
    {
        

        if (ready && !countChecked)
        {
            countChecked = true;

            AdData adData = AdManager.GetInstance().adData;

            

            int count = PreferenceManager.getInstance().GetInterstatialAdCount(adData.id);

            if (Debug.isDebugBuild)
            {
                Debug.Log("count = " + count);
            }

            if (Debug.isDebugBuild)
            {
                Debug.Log("PreferenceManager.getInstance().IsTutorialPassed() = " + PreferenceManager.getInstance().IsOldTutorialPassed());
            }

            // With fullscreenCount 2 and a stored count of 2 the check passes and 3 is saved;
            // after that nothing more is saved. The count rises only while no tutorial or alert
            // dialog is open.
            if (count <= adData.fullscreenCount)
            {
                if (GameScene.instance.tutorialDialogScript == null || !GameScene.instance.tutorialDialogScript.IsOpen)
                {
                    if (GameScene.instance.alertDialogScript == null || !GameScene.instance.alertDialogScript.IsOpen)
                    {
                        PreferenceManager.getInstance().SetInterstatialAdCount(adData.id, ++count);
                    }
                }
            }
        }



        // Actions move from temporaryRunnable to RunnableList before running, so an action added
        // while the list runs waits for the next frame.
        if (temporaryRunnable != null)
        {
            for (int i = 0; i < temporaryRunnable.Count; i++)
            {
                this.RunnableList.Add(temporaryRunnable[i]);
            }
            temporaryRunnable.Clear();
        }

        if (RunnableList != null)
        {
            for (int i = 0; i < RunnableList.Count; i++)
            {
                RunnableList[i]();
            }
            RunnableList.Clear();
        }
    }


    /// <summary>
    /// An action already waiting in temporaryRunnable is not added again.
    /// </summary>
    public void RunOnMainThread(Runnable run)
    {
        if (!temporaryRunnable.Contains(run))
        {
            temporaryRunnable.Add(run);
        }
    }
}
