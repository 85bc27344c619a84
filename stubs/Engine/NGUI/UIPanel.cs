// Stand-in for NGUI's UIPanel: keeps alpha, depth, sorting and the clip region (offset and base rectangle).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

    public static List<UIPanel> list = new List<UIPanel>();

    [SerializeField] float mAlpha = 1f;
    public int depth;
    public string sortingLayerName;
    public Clipping clipping = Clipping.None;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    // A clipped panel (or one with a clip rectangle) sees its rectangle; otherwise the screen.
    public Vector2 GetViewSize()
    {
        if (clipping != Clipping.None || baseClipRegion.z > 0f) return new Vector2(baseClipRegion.z, baseClipRegion.w);
        return new Vector2(Screen.width, Screen.height);
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
}
