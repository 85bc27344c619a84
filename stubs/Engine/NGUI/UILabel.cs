// Stand-in for NGUI's UILabel: a widget that keeps its text and text settings.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public int fontSize = 16;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public int maxLineCount;
    public bool supportEncoding = true;

    public string processedText { get { return text; } }
}
