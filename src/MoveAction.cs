using System;
using UnityEngine;

/// <summary>
/// Walks the dog's NavMeshAgent to a point; ends on arrival, or calls onCantMove when no path leads there.
/// </summary>
public class MoveAction : GlobalAction
{
    public static readonly string walkAnimName = "Walk";

    public Vector3 target;
    private Action onCantMove;
    private bool destinationSet;

    public MoveAction(DogAI dog, GameScene scene, Vector3 target, Action onCantMove)
        : base(dog, scene, walkAnimName, dog.locomotion.body_layer)
    {
        this.target = target;
        this.onCantMove = onCantMove;
    }

    public override void StartAction()
    {
        base.StartAction();
        destinationSet = false;
        // A hidden dog's agent takes no path; the walk sets off in the dog's first Update once it shows again.
        if (dog.agent.isActiveAndEnabled)
        {
            SetDestination();
        }
    }

    private void SetDestination()
    {
        destinationSet = true;
        if (!dog.agent.SetDestination(target))
        {
            if (onCantMove != null)
            {
                ActionComplete(true, false);
                onCantMove();
            }
            else
            {
                ActionComplete(false, false);
            }
        }
    }

    public override void UpdateAction()
    {
        if (!destinationSet)
        {
            SetDestination();
            return;
        }
        if (!dog.agent.pathPending && dog.agent.remainingDistance <= dog.agent.stoppingDistance)
        {
            ActionComplete(false, true);
        }
    }

    public override void ActionComplete(bool stopAction = false, bool actionDone = true)
    {
        if (isRunning && dog.agent.isActiveAndEnabled)
        {
            dog.agent.ResetPath();
        }
        base.ActionComplete(stopAction, actionDone);
    }
}
