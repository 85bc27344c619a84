using item;

/// <summary>
/// An item placed against a wall; blockedRange is the radius around it that dogs keep clear of.
/// </summary>
public class WallItem : ItemController
{
    public float BLOCKED_RANGE_OFFSET;
    public float blockedRange;
}
