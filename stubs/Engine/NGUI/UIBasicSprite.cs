// Stand-in for NGUI's UIBasicSprite: the sprite settings shared by UISprite and UITexture.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Type type = Type.Simple;
    public Flip flip = Flip.Nothing;
    public FillDirection fillDirection = FillDirection.Radial360;
    public float fillAmount = 1f;
    public bool invert;
}
