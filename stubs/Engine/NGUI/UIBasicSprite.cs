// Stand-in for NGUI's UIBasicSprite: the sprite settings shared by UISprite and UITexture.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
}
