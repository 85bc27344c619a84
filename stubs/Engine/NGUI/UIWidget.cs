// Stand-in for NGUI's UIWidget: keeps colour, alpha, size, depth and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }

    // Bounds in the widget's own space: the rectangle of width x height placed by the pivot.
    public Bounds CalculateBounds() { return CalculateBounds(null); }

    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector2 po = pivotOffset;
        Vector3 center = new Vector3((0.5f - po.x) * width, (0.5f - po.y) * height, 0f);
        Vector3 size = new Vector3(width, height, 0f);
        if (relativeParent == null) return new Bounds(center, size);
        Vector3 a = relativeParent.InverseTransformPoint(transform.TransformPoint(center - size * 0.5f));
        Vector3 b = relativeParent.InverseTransformPoint(transform.TransformPoint(center + size * 0.5f));
        Vector3 min = new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
        Vector3 max = new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
