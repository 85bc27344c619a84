/*
 * Dialog is the base of the game's dialogs. Show first asks DialogManager for permission, then
 * activates the object at zero scale and grows it to full size over 0.2 seconds; IsReady becomes
 * true only when that tween ends. Hide clears both flags and reports to DialogManager. Subclasses
 * fill dialogModes in InitDialogMode, which runs lazily on the first HasDialogMode call, and may
 * override the sound, scaling and tween steps.
 */
using System.Collections.Generic;
using UnityEngine;
using manager;

public class Dialog : MonoBehaviour
{
    public static readonly string MODE_TYPE_FORCE_SHOW = "force_show";
    public static readonly string MODE_TYPE_QUEUE_LAST = "queue_last";
    public static readonly string MODE_TYPE_SUB_DIALOG = "sub_dialog";

    protected List<string> dialogModes = new List<string>();
    private bool dialogModesInited;

    protected GameScene gameScene;

    public bool IsOpen { get; set; }
    public bool IsReady { get; set; }

    public virtual string openDialogSoundName
    {
        get { return SoundManager.DIALOG_OPEN_SOUND; }
        set { }
    }

    public virtual void InitDialogMode()
    {
    }

    public bool HasDialogMode(string mode)
    {
        if (!dialogModesInited)
        {
            dialogModesInited = true;
            // The flag is set before InitDialogMode is called, so the method runs once per dialog
            // even when it adds no modes.
            InitDialogMode();
        }
        return dialogModes.Contains(mode);
    }

    public virtual void Show()
    {
        gameScene = GameScene.instance;
        // When DialogManager refuses the show, the method returns before touching the flags or
        // activating the object.
        if (!DialogManager.GetInstance().RequestShow(this))
        {
            return;
        }
        IsOpen = true;
        IsReady = false;
        gameObject.SetActive(true);
        ClickSound();
        ScaleDialog();
        TweenDialog();
    }

    public virtual void Hide()
    {
        IsOpen = false;
        IsReady = false;
        gameObject.SetActive(false);
        DialogManager.GetInstance().DialogHidden(this);
    }

    protected void ClickSound()
    {
        SoundManager.getInstance().playSound(openDialogSoundName, GameScene.instance.dialogSoundSource, false);
    }

    // Fades in the dialog's background (a TweenAlpha on the dialog's object), as TutorialBubble's Show does.
    protected void EnableBgTween()
    {
        TweenAlpha bgTween = GetComponent<TweenAlpha>();
        if (bgTween != null)
        {
            bgTween.ResetToBeginning();
            bgTween.PlayForward();
        }
    }

    protected virtual void ScaleDialog()
    {
        // Starting from zero scale is what lets TweenDialog's grow-to-one tween become visible as
        // an opening animation.
        transform.localScale = Vector3.zero;
    }

    public virtual void TweenDialog()
    {
        // iTween calls OnTweenComplete by name on this object when the scale reaches one, and that
        // call is what marks the dialog ready.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", "linear", "oncomplete", "OnTweenComplete"));
    }

    public virtual void OnTweenComplete()
    {
        IsReady = true;
    }

    public virtual void Update()
    {
        // Escape hides the dialog only while it is open and only when DialogManager agrees to
        // close it.
        if (IsOpen && Input.GetKeyDown(KeyCode.Escape) && DialogManager.GetInstance().CloseOnEscape(this))
        {
            Hide();
        }
    }
}
