// Stand-in for NGUI's UILabel: a widget that keeps its text and text settings.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
}
