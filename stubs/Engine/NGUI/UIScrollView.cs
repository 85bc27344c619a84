// Stand-in for NGUI's UIScrollView: moves its panel's content by shifting the transform against the clip offset.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public float momentumAmount = 35f;

    [System.NonSerialized] bool mInit;
    [System.NonSerialized] Vector3 mStartPos;
    [System.NonSerialized] Vector2 mStartOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { Init(); }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        mStartPos = transform.localPosition;
        UIPanel p = panel;
        mStartOffset = p != null ? p.clipOffset : Vector2.zero;
    }

    // The content's top-left drag amount is where the view started.
    public void ResetPosition()
    {
        Init();
        transform.localPosition = mStartPos;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartOffset;
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (x == 0f && y == 0f) ResetPosition();
    }

    public void MoveRelative(Vector3 relative)
    {
        Init();
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    public void MoveAbsolute(Vector3 absolute) { MoveRelative(absolute); }
}
