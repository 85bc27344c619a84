using UnityEngine;

/// <summary>
/// A spot on a jumpable item (a sofa seat, a bed) that one dog at a time can jump onto. Positions are local to the item.
/// </summary>
public class DecorInteractionPoint
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 jumpLocalTarget;
    public JumpableItem item;
    public DogAI occupant;

    public DecorInteractionPoint(Vector3 localPosition, JumpableItem item, Quaternion localRotation, Vector3 jumpLocalTarget)
    {
        this.localPosition = localPosition;
        this.item = item;
        this.localRotation = localRotation;
        this.jumpLocalTarget = jumpLocalTarget;
    }

    public bool IsPointBusy(DogAI dog)
    {
        return occupant != null && occupant != dog;
    }

    public void Occupy(DogAI dog)
    {
        occupant = dog;
        item.AddBusyPoint(this);
    }

    public void Release()
    {
        occupant = null;
        item.RemoveBusyPoint(this);
    }

    /// <summary>
    /// The floor point the dog jumps from: distance in front of the spot, away from where it lands.
    /// </summary>
    public Vector3 GetJumpPosition(DogAI dog, float distance)
    {
        Vector3 point = item.transform.TransformPoint(localPosition);
        Vector3 landing = item.transform.TransformPoint(jumpLocalTarget);
        Vector3 away = point - landing;
        away.y = 0;
        if (away.sqrMagnitude < 0.0001f)
        {
            away = item.transform.rotation * localRotation * Vector3.forward;
            away.y = 0;
        }
        Vector3 result = point + away.normalized * distance;
        result.y = 0;
        return result;
    }
}
