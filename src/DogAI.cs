using System.Collections.Generic;
using UnityEngine;
using data;

public class DogAI : MonoBehaviour
{
    public NavMeshAgent agent;
    public BirdData dogData;
    public float minIdleTime = 1f;
    public float maxIdleTime = 4f;

    private float idleTime;
    private bool walking;
    // The seat of a jumpable item (a sofa) the dog went to; it holds it until it walks on.
    private DecorInteractionPoint seat;

    // Actions (breeding): the running global action (an interruption, or a walk or animation played on its own) owns the
    // dog; its sub-actions are the walk or animation it asked for. curAnimAction holds each Animator layer's action.
    public float radius = 0.5f;
    private Locomotion locomotionLayers = new Locomotion();
    private GlobalAction[] animActions = new GlobalAction[1];
    private GlobalAction curGlobalAction;
    private readonly List<Interruption> interruptions = new List<Interruption>();
    private readonly Dictionary<string, GlobalAction> namedActions = new Dictionary<string, GlobalAction>();

    void Start()
    {
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }
        idleTime = Random.Range(minIdleTime, maxIdleTime);
    }

    void Update()
    {
        // a running action (breeding, a forced walk) drives the dog instead of its own wandering
        if (curGlobalAction != null)
        {
            walking = false;
            LeaveSeat();
            curGlobalAction.UpdateAction();
            return;
        }
        if (walking)
        {
            if (agent.pathPending || (agent.hasPath && agent.remainingDistance > agent.stoppingDistance))
            {
                return;
            }
            walking = false;
            dogData.x = transform.localPosition.x;
            dogData.z = transform.localPosition.z;
            idleTime = Random.Range(minIdleTime, maxIdleTime);
            return;
        }
        idleTime -= Time.deltaTime;
        if (idleTime <= 0f)
        {
            LeaveSeat();
            // now and then (one idle walk in three) to a free seat of the room's jumpable items
            if (Random.Range(0, 3) != 0 || !TakeSeat())
            {
                WalkToRandomPoint();
            }
        }
    }

    private bool TakeSeat()
    {
        foreach (JumpableItem item in GameScene.instance.itemsContainer.GetComponentsInChildren<JumpableItem>())
        {
            seat = item.GetFreeMatchTarget(this);
            if (seat != null)
            {
                seat.Occupy(this);
                agent.SetDestination(item.transform.TransformPoint(seat.jumpLocalTarget));
                walking = true;
                return true;
            }
        }
        return false;
    }

    private void LeaveSeat()
    {
        if (seat != null)
        {
            seat.Release();
            seat = null;
        }
    }

    // friends: a tap on a dog in a friend's room shows its card
    void OnClick()
    {
        if (util.Global.currentViewMode == util.Global.ViewMode.viewModeFriend)
        {
            GameScene.instance.friendsBirdDialogScript.birdController = this;
            GameScene.instance.friendsBirdDialogScript.Show(this);
        }
    }

    public void WalkToRandomPoint()
    {
        Bounds bounds = GameScene.instance.floor.bounds;
        Vector3 point = new Vector3(Random.Range(bounds.min.x, bounds.max.x), bounds.center.y, Random.Range(bounds.min.z, bounds.max.z));
        NavMeshHit hit;
        if (NavMesh.SamplePosition(point, out hit, 1f, NavMesh.AllAreas))
        {
            agent.SetDestination(hit.position);
            walking = true;
        }
    }

    public Locomotion locomotion { get { return locomotionLayers; } }

    public GlobalAction[] curAnimAction { get { return animActions; } }

    // An action that ends itself away from its owner leaves its place on the dog.
    void OnDisable()
    {
        if (curGlobalAction != null && curGlobalAction.EndActionOnDisable())
        {
            curGlobalAction.ActionComplete(true, false);
        }
    }

    // Each interruption is made once per dog, when first asked for.
    public T GetInterruptionByType<T>() where T : Interruption
    {
        foreach (Interruption interruption in interruptions)
        {
            if (interruption is T)
            {
                return (T)interruption;
            }
        }
        T created = (T)System.Activator.CreateInstance(typeof(T), this, GameScene.instance, typeof(T).Name, locomotion.body_layer);
        interruptions.Add(created);
        return created;
    }

    // A shown dog can be interrupted unless an interruption already holds it (on that layer, or anywhere for -1).
    public bool CanInterrupt(Interruption interruption, int layer)
    {
        if (interruption == null || !gameObject.activeInHierarchy || !interruption.CanDo(null))
        {
            return false;
        }
        return !(GetCurGlobalAction(layer) is Interruption);
    }

    public void Interrupt(Interruption interruption, ActionParameters parameters)
    {
        if (interruption.isRunning)
        {
            interruption.ActionComplete(true, false);
        }
        SetAction(interruption);
        interruption.InitAction(parameters);
        interruption.StartAction();
    }

    // Puts the action on the dog as running, as it stands (a restored state); whatever ran before is stopped.
    public void SetAction(GlobalAction action)
    {
        if (curGlobalAction != null && curGlobalAction != action)
        {
            curGlobalAction.ActionComplete(true, false);
        }
        curGlobalAction = action;
        if (action.layerIndex >= 0)
        {
            animActions[action.layerIndex] = action;
        }
        action.isRunning = true;
    }

    // Plays the action under the running global action (replacing its sub-action), or on its own when none runs.
    public void PlayAction(GlobalAction action, ActionParameters parameters)
    {
        if (action == null)
        {
            return;
        }
        if (action.isRunning)
        {
            action.ActionComplete(true, false);
        }
        GlobalAction owner = curGlobalAction;
        // one clip plays on a layer at a time: an animation played on its own there is cut off and ends
        if (owner != null && owner.layerIndex == action.layerIndex && namedActions.ContainsValue(owner))
        {
            owner.ActionComplete(true, false);
        }
        if (owner != null && owner.isRunning)
        {
            if (owner.subAction != null)
            {
                owner.subAction.ActionComplete(true, false);
            }
            owner.subAction = action;
            action.parentAction = owner;
        }
        else
        {
            curGlobalAction = action;
        }
        if (action.layerIndex >= 0)
        {
            animActions[action.layerIndex] = action;
        }
        action.InitAction(parameters);
        action.StartAction();
    }

    // Walks to target under the running global action (every caller passes a null parent); onCantMove runs when no path leads there.
    public void ForceWalk(Vector3 target, GlobalAction parent, System.Action onCantMove)
    {
        Walk(target, onCantMove);
    }

    // Puts the dog at startPosition facing startRotation, then walks it to target.
    public void ForceWalk(Vector3 startPosition, Quaternion startRotation, Vector3 target, GlobalAction parent, System.Action onArrive, System.Action onCantMove)
    {
        agent.Warp(startPosition);
        transform.rotation = startRotation;
        Walk(target, onCantMove);
    }

    private void Walk(Vector3 target, System.Action onCantMove)
    {
        PlayAction(new MoveAction(this, GameScene.instance, target, onCantMove), null);
    }

    // The dog's animation actions by Animator state name ("Sit", ...), made once each.
    public GlobalAction GetActionByName(string actionName)
    {
        GlobalAction action;
        if (!namedActions.TryGetValue(actionName, out action))
        {
            action = new GlobalAction(this, GameScene.instance, actionName, locomotion.body_layer);
            namedActions[actionName] = action;
        }
        return action;
    }

    // The running action of type T: looked for from the global action (layer -1) or the layer's action, up to its
    // owner and down through the sub-actions.
    public T GetCurActionByType<T>(int layer = -1) where T : GlobalAction
    {
        for (GlobalAction action = GetCurGlobalAction(layer); action != null; action = action.subAction)
        {
            if (action is T)
            {
                return (T)action;
            }
        }
        return null;
    }

    public GlobalAction GetCurGlobalAction(int layer)
    {
        GlobalAction action = layer < 0 ? curGlobalAction : animActions[layer];
        while (action != null && action.parentAction != null)
        {
            action = action.parentAction;
        }
        return action;
    }

    // Called by an ending action: it leaves the places it held.
    public void ActionEnded(GlobalAction action)
    {
        if (curGlobalAction == action)
        {
            curGlobalAction = null;
        }
        for (int i = 0; i < animActions.Length; i++)
        {
            if (animActions[i] == action)
            {
                animActions[i] = null;
            }
        }
    }

    public Quaternion GetRandomRotation()
    {
        return Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
    }
}
