using UnityEngine;

/// <summary>
/// On a dog's model, beside its Animator: the end of a named action's clip (an Animator event) completes that action
/// on the dog, which then goes on with its own walk.
/// </summary>
public class DogAnimationEvents : MonoBehaviour
{
    public void AnimationCompleteEvent(string animName)
    {
        GlobalAction action = GetComponentInParent<DogAI>().GetActionByName(animName);
        if (action.isRunning)
        {
            action.ActionComplete();
        }
    }
}
