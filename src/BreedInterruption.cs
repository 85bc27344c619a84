/*
 * Walks the dog to a sit point, seats it there and then switches it into breeding. InitAction
 * picks the sit point. StartAction forces a walk there, with CantMove handed to ForceWalk as a
 * callback, and shrinks the agent radius. When the move sub-action ends, SubActionEnded or
 * CantMove snaps the dog onto the NavMesh, plays the Sit animation and calls nest.InNest.
 * StartBreed sets isBreeding and restores the radius. ActionComplete and ActionCompleteDefaultEnd
 * restore state and send the dog walking again.
 */
using data;
using UnityEngine;
using manager;
using util;

public class BreedInterruption : Interruption
{
    /// <summary>
    /// Filled lazily from QuestsBreedManager on the first InitAction if it was not assigned
    /// beforehand.
    /// </summary>
    public Nest nest;
    
    public float oldRadius;
    /// <summary>
    /// Also acts as a marker: ActionComplete compares the current radius to this value to tell
    /// whether the shrink is still in effect.
    /// </summary>
    public static readonly float newRadius = 0.01f;

    public bool cannotMove;

    public BreedInterruption(DogAI dog, GameScene scene, string name, int layer) : base(dog, scene, name, layer)
    {
        
    }

    public Transform sitPointTransform;
    
    public static readonly string sitAnimName = "Sit";

    public override void InitAction(ActionParameters paramsForIniting)
    {
        if (nest == null)
        {
            nest = QuestsBreedManager.GetInstance().nest;
        }

        // The sit point is the targetTransform parameter only when that key is present and its
        // value is a Transform; every other case, including null parameters, falls back to the
        // nest's transform.
        if (paramsForIniting != null)
        {
            var parameters = paramsForIniting.GetParameters();

            if (parameters.ContainsKey(ActionParametersKeys.targetTransform))
            {
                var param = parameters[ActionParametersKeys.targetTransform];

                if (param is Transform)
                {
                    sitPointTransform = (Transform) param;
                }
                else
                {
                    sitPointTransform = nest.transform;
                }
            }
            else sitPointTransform = nest.transform;
        }
        else sitPointTransform = nest.transform;

        // The base call comes after sitPointTransform is set, so the sit point is ready before
        // StartAction reads it.
        base.InitAction(paramsForIniting);
    }
    
    public override void StartAction()
    {
        base.StartAction();
        
        Vector3 targetPoint = sitPointTransform.position;
        // Height is flattened to y = 0, so both the walk target and the distance check work on the
        // ground plane.
        targetPoint.y = 0;
        
        dog.ForceWalk(targetPoint, null, CantMove);

        // The agent radius shrinks so the dog can get close to the nest; StartBreed, or an end
        // before it, puts the old value back.
        oldRadius = dog.agent.radius;
        dog.agent.radius = newRadius;
    }

    public override void SubActionEnded(GlobalAction subAction, bool actionDone = true)
    {
        if (subAction is MoveAction)
        {
            Vector3 targetPoint = sitPointTransform.position;
            targetPoint.y = 0;
            
            // A dog that stopped farther than its own radius from the target is moved to the
            // nearest NavMesh point within 10 units of the sit point.
            if (Vector3.Distance(dog.transform.position, targetPoint) > dog.radius)
            {
                NavMeshHit hit;
                NavMesh.SamplePosition(targetPoint, out hit, 10f, dog.agent.areaMask);

                dog.transform.position = hit.position;
            }

            // Sitting and notifying the nest happen whether or not the dog had to be moved.
            dog.PlayAction(dog.GetActionByName(sitAnimName), null);
            nest.InNest();
        }
    }

    /// <summary>
    /// Unlike SubActionEnded, it always teleports to the sampled NavMesh point, with no distance
    /// check, before sitting and notifying the nest.
    /// </summary>
    public void CantMove()
    {
        Vector3 targetPoint = sitPointTransform.position;
        targetPoint.y = 0;
        
        NavMeshHit hit;
        NavMesh.SamplePosition(targetPoint, out hit, 10f, dog.agent.areaMask);

        dog.transform.position = hit.position;

        dog.PlayAction(dog.GetActionByName(sitAnimName), null);
        nest.InNest();
    }
    
    public void StartBreed()
    {
        // Clears this interruption's slot in the dog's per-layer animation array before breeding
        // starts.
        dog.curAnimAction[layerIndex] = null;

        dog.dogData.isBreeding = true;
        dog.agent.radius = oldRadius;
    }

    /// <summary>
    /// A running sub-action is completed when its own EndActionOnDisable agrees; this interruption
    /// always answers false for itself.
    /// </summary>
    public override bool EndActionOnDisable()
    {
        if (subAction != null)
        {
            if (subAction.EndActionOnDisable())
            {
                subAction.ActionComplete(true, true);
            }
        }

        return false;
    }

    public override bool CanDo(ActionParameters actionParameters = null)
    {
        return true;
    }

    public override void ActionComplete(bool stopAction = false, bool actionDone = true)
    {
        // Ended before StartBreed (the nest was blocked): the shrunk radius is put back here.
        if (dog.agent.radius == newRadius)
            dog.agent.radius = oldRadius;
        base.ActionComplete(stopAction, actionDone);
        
        // Reset after the base completion, so ActionCompleteDefaultEnd (if the base calls it)
        // still sees the value it had during this action.
        cannotMove = false;
    }

    protected override void ActionCompleteDefaultEnd()
    {
        // Unless cannotMove is set, breeding is cleared and the rest timer restarts at the full
        // breedRestPeriod.
        if (!cannotMove)
        {
            dog.dogData.isBreeding = false;
            dog.dogData.breedRestTime = dog.dogData.breedRestPeriod;
        }

        dog.ForceWalk(QuestsBreedManager.GetInstance().nest.transform.position, dog.GetRandomRotation(), Util.GetRandomPosition(dog.agent.areaMask, string.Empty), null, null, null);

        // The dog object is reactivated after the walk is queued.
        dog.gameObject.SetActive(true);
    }
}
