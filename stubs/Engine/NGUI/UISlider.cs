// Stand-in for NGUI's UISlider: a progress bar the player can drag (dragging is not simulated).
using UnityEngine;

public class UISlider : UIProgressBar
{
}
