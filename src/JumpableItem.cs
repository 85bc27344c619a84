/*
 * Finds interaction points among this item's child transforms once at start and gives a dog a
 * random free point it can reach. A child counts as a point only if its name contains "match" in
 * any letter case and it has at least one child of its own. AddBusyPoint and RemoveBusyPoint are
 * the only code here that changes busyPoints, and GetFreeMatchTarget stops offering points once
 * that count equals limit.
 */
using UnityEngine;
using System.Collections.Generic;
using util;
using manager;
using item;

public class JumpableItem : ItemController
{
    protected int limit;
    protected List<DecorInteractionPoint> interactionPoints = new List<DecorInteractionPoint>();
    /// <summary>
    /// Compared by count against limit in GetFreeMatchTarget and changed only through AddBusyPoint
    /// and RemoveBusyPoint.
    /// </summary>
    protected List<DecorInteractionPoint> busyPoints = new List<DecorInteractionPoint>();

    public override void Start()
    {
        base.Start();
        // Points are built once here after base setup, so children added to the item later are
        // never picked up.
        GetInteractionPoints();
    }

    /// <summary>
    /// Keeps the points that are not busy for this dog and whose jump position, taken with 2f, is
    /// reachable with the dog's agent area mask within 0.3f, then picks one at random. With three
    /// candidates, Random.Range(0, 3) returns index 0, 1 or 2, because the int upper bound is
    /// exclusive. Returns null if no point qualifies.
    /// </summary>
    public virtual DecorInteractionPoint GetFreeMatchTarget(DogAI dog)
    {
        List<DecorInteractionPoint> matchPoints = new List<DecorInteractionPoint>();
        if(busyPoints.Count == limit) return null;

        foreach (DecorInteractionPoint point in interactionPoints)
            if (!point.IsPointBusy(dog) && Util.CanReachPosition(
                dog.transform.position, 
                dog.agent.areaMask, 
                point.GetJumpPosition(dog, 2f), 
                0.3f)
                )
                matchPoints.Add(point);
        if (matchPoints.Count == 0) return null;
        
        return matchPoints[Random.Range(0, matchPoints.Count)];
    }

    protected void GetInteractionPoints()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform point = transform.GetChild(i);
            if (point.name.ToLower().Contains("match") && point.childCount != 0)
            {
                // The target position is the point's local position plus its first child's local
                // position. For example, a point at (1,0,0) with a child at (0,0.5,0) gives
                // (1,0.5,0).
                interactionPoints.Add(new DecorInteractionPoint(point.localPosition, this, point.localRotation, point.localPosition + point.GetChild(0).localPosition));
            }
        }
    }

    public void AddBusyPoint(DecorInteractionPoint decorInteractionPoint){ busyPoints.Add(decorInteractionPoint);}
    public void RemoveBusyPoint(DecorInteractionPoint decorInteractionPoint) { busyPoints.Remove(decorInteractionPoint); }
}
