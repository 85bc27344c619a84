/*
 * A tutorial dialog in which a character sprite and a speech bubble slide up into place and later
 * slide off-screen. Init records each sprite's on-screen world y as the opening tween target. It
 * then parks the sprites below the view and records that y as the closing target, before Show
 * starts the opening tweens. The character moves only when its x differs from the neighbouring
 * sub-step's, so consecutive steps at the same x keep it still. An Init that arrives while
 * isTweening is set is deferred and retried.
 */
using System;
using UnityEngine;
using manager;
using utils;

public class TutorialBubble : Dialog
{
    public UILabel emptyLabel; //A test label to wrap the text
    public GameObject character;
    public GameObject bubble;
    public UIButton moreButton;

    TutorialSubStep.TutorialSubStepData subStepData;

    Vector2 characterSize;
    Vector2 bubbleSize;

    float tweenCharacterY;
    float tweenBubbleY;

    float closingTweenCharacterY;
    float closingTweenBubbleY;

    public bool isShowing;

    TutorialSubStep.TutorialSubStepData newSubStepData;

    public bool isTweening;

    void Awake()
    {
        // Sprite sizes are measured once and used to park the sprites fully below the view.
        characterSize = character.GetComponent<UISprite>().CalculateBounds().size;
        bubbleSize = bubble.GetComponent<UISprite>().CalculateBounds().size;

        bubble.AddComponent<TutorialBubbleTweening>();
    }

    void Update()
    {
    }

    void InitWhenReady()
    {
        Init(newSubStepData);
    }

    public void Init(TutorialSubStep.TutorialSubStepData subStepData)
    {
        // While a tween runs, only the latest data is kept, and each deferred call schedules
        // another 0.1 s retry through InitWhenReady.
        if (isTweening)
        {
            newSubStepData = subStepData;
            Invoke("InitWhenReady", 0.1f);

            return;
        }

        // Running tweens are stopped before positions are overwritten, so an old tween cannot drag
        // a sprite back.
        iTween.Stop(character);
        iTween.Stop(bubble);
        
        this.subStepData = subStepData;

        character.GetComponent<UISprite>().spriteName = TutorialGuideManager.spritePrefix + subStepData.characterId;

        // Escaped \n sequences in the step text become real line breaks.
        emptyLabel.text = subStepData.text.Replace("\\n","\n");

        // The shown position is set first and its world y recorded as the opening target; the same
        // x test recurs in the parking step, TweenDialog and Close.
        if (subStepData.prevSubStep == null || subStepData.charPosition.x != subStepData.prevSubStep.subStepData.charPosition.x)
        {
            character.transform.localPosition = subStepData.charPosition;
            tweenCharacterY = character.transform.position.y;
        }

        bubble.transform.localPosition = subStepData.bubblePosition;
        tweenBubbleY = bubble.transform.position.y;

        // Scale and flip are reset before CheckToFlip, so a mirror from an earlier step does not
        // carry over.
        character.transform.localScale = Vector2.one;
        bubble.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;

        CheckToFlip();

        if (subStepData.prevSubStep == null || subStepData.charPosition.x != subStepData.prevSubStep.subStepData.charPosition.x)
        {
            // Parked below the view, at local y -390 for the character and -500 for the bubble,
            // each minus half the sprite's height; this world y becomes the closing target.
            character.transform.localPosition = new Vector2(subStepData.charPosition.x, -390f - characterSize.y / 2);
            closingTweenCharacterY = character.transform.position.y;
        }

        bubble.transform.localPosition = new Vector2(subStepData.bubblePosition.x, -500 - bubbleSize.y / 2);
        closingTweenBubbleY = bubble.transform.position.y;

        // The more button is shown only when the step completes on a touch anywhere.
        if (subStepData.completeEventName.Equals(TutorialManager.ANYWHERE_TOUCH_EVENT))
        {
            moreButton.gameObject.SetActive(true);
        }
        else
        {
            moreButton.gameObject.SetActive(false);
        }

        Show();
    }

    /// <summary>
    /// A negative fingerId mirrors the character through its x scale and flips the bubble
    /// horizontally.
    /// </summary>
    void CheckToFlip()
    {
        if (subStepData.fingerId < 0)
        {
            character.transform.localScale = new Vector2(-1f, character.transform.localScale.y);
            bubble.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
        }
    }

    public override void TweenDialog()
    {
        if (subStepData.prevSubStep == null || subStepData.charPosition.x != subStepData.prevSubStep.subStepData.charPosition.x)
        {
            // Opening slides take 0.5 s; OnTweenComplete is requested only on the bubble tween.
            iTween.MoveTo(character, iTween.Hash("y", tweenCharacterY, "time", 0.5f, "transition", "linear"));
        }
        iTween.MoveTo(bubble, iTween.Hash("y", tweenBubbleY, "time", 0.5f, "oncomplete", "OnTweenComplete", "transition", "linear"));
    }

    public void Close()
    {
        if (subStepData.nextSubStep == null || subStepData.nextSubStep.subStepData.charPosition.x != subStepData.charPosition.x)
        {
            // Closing slides take 0.2 s. HideDialog is requested only on the character tween, so
            // when the character stays for the next step only the bubble's CloseTweenComplete
            // callback is requested.
            iTween.MoveTo(character, iTween.Hash("y", closingTweenCharacterY, "time", 0.2f, "oncomplete", "HideDialog", "transition", "linear"));    
        }

        iTween.MoveTo(bubble, iTween.Hash("y", closingTweenBubbleY, "time", 0.2f, "transition", "linear", "oncomplete", "CloseTweenComplete"));
    }

    public override void Hide()
    {
        base.Hide();

        moreButton.gameObject.SetActive(false);
    }

    public override void Show()
    {
        // Show replaces the base behaviour: it sets the open flags, activates the object, starts
        // the slide-in and enables the background tween.
        isShowing = true;

        ClickSound();
        IsReady = false;
        IsOpen = true;
        gameObject.SetActive(IsOpen);
        TweenDialog();
        EnableBgTween();
    }

    protected override void ScaleDialog()
    {

    }
}
