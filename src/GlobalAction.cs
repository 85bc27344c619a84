using UnityEngine;

/// <summary>
/// A dog action. A running action can own one sub-action (a walk, an animation); when an action ends on its own its
/// parent hears of it through SubActionEnded. Its name is the Animator state it plays on its layer.
/// </summary>
public class GlobalAction
{
    public DogAI dog;
    public string name;
    public int layerIndex;
    public GlobalAction subAction;
    public GlobalAction parentAction;
    public bool isRunning;

    public GlobalAction(DogAI dog, GameScene scene, string name, int layer)
    {
        this.dog = dog;
        this.name = name;
        layerIndex = layer;
    }

    public virtual void InitAction(ActionParameters paramsForIniting)
    {
    }

    public virtual void StartAction()
    {
        isRunning = true;
        Animator animator = dog.GetComponentInChildren<Animator>();
        if (animator != null && layerIndex >= 0)
        {
            animator.Play(name, layerIndex);
        }
    }

    public virtual void UpdateAction()
    {
        if (subAction != null)
        {
            subAction.UpdateAction();
        }
    }

    public virtual void SubActionEnded(GlobalAction subAction, bool actionDone = true)
    {
    }

    public virtual bool EndActionOnDisable()
    {
        return true;
    }

    public virtual bool CanDo(ActionParameters actionParameters = null)
    {
        return true;
    }

    /// <summary>
    /// stopAction ends the action from outside: no default end and no word to the parent.
    /// </summary>
    public virtual void ActionComplete(bool stopAction = false, bool actionDone = true)
    {
        if (!isRunning)
        {
            return;
        }
        isRunning = false;
        if (subAction != null)
        {
            GlobalAction sub = subAction;
            subAction = null;
            sub.parentAction = null;
            sub.ActionComplete(true, false);
        }
        dog.ActionEnded(this);
        GlobalAction parent = parentAction;
        parentAction = null;
        if (parent != null && parent.subAction == this)
        {
            parent.subAction = null;
        }
        if (!stopAction)
        {
            ActionCompleteDefaultEnd();
            if (parent != null)
            {
                parent.SubActionEnded(this, actionDone);
            }
        }
    }

    protected virtual void ActionCompleteDefaultEnd()
    {
    }

    public void CancelInterruption()
    {
        ActionComplete(true, false);
    }
}
