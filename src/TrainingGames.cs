using UnityEngine;

/// <summary>
/// The training game: the card the player taps is played as an animation on the dog in training.
/// </summary>
public class TrainingGames : MonoBehaviour
{
    public DogAI trainingDog;
    public TrainingItem currentTrainingItem;

    public void InitCurrontTrainingItem(TrainingItem item)
    {
        currentTrainingItem = item;
        if (trainingDog != null)
        {
            trainingDog.PlayAction(trainingDog.GetActionByName(item.animationName), null);
        }
    }
}
