// Stand-in for NGUI's UIPanel: keeps alpha, depth, sorting and the clip region (offset and base rectangle).
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public int depth;
    public string sortingLayerName;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    // A panel with a clip rectangle sees its rectangle; otherwise the screen.
    public Vector2 GetViewSize()
    {
        if (baseClipRegion.z > 0f) return new Vector2(baseClipRegion.z, baseClipRegion.w);
        return new Vector2(Screen.width, Screen.height);
    }
}
