// Stand-in for Unity's uGUI (UnityEngine.UI): only the namespace and the few members the game's scripts touch; NGUI draws this game's interface
namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; public bool raycastTarget = true; }
    public class Image : Graphic { public Sprite sprite; public bool preserveAspect; public float fillAmount = 1f; }
    public class RawImage : Graphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }
}
