// Stand-in for NGUI's UITexture: a widget that keeps the texture (and material) it shows.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material;
}
