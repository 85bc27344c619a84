using UnityEngine;

// Sits on the tutorial bubble's sprite object, which receives the iTween messages of TutorialBubble's slide tweens,
// and passes them on to the TutorialBubble above it.
public class TutorialBubbleTweening : MonoBehaviour
{
    void OnTweenComplete()
    {
        TutorialBubble tutorialBubble = GetComponentInParent<TutorialBubble>();
        tutorialBubble.isTweening = false;
        tutorialBubble.OnTweenComplete();
    }

    void CloseTweenComplete()
    {
        TutorialBubble tutorialBubble = GetComponentInParent<TutorialBubble>();
        tutorialBubble.isTweening = false;
        // A sub-step that asked for the bubble during the slide-out shows it again instead.
        if (!tutorialBubble.IsInvoking("InitWhenReady"))
        {
            tutorialBubble.Hide();
        }
    }
}
