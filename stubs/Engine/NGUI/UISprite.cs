// Stand-in for NGUI's UISprite: a widget that keeps the name of the atlas sprite it shows.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    public string spriteName;
}
