// Stand-in for NGUI's UIRoot: the top of an interface tree with its virtual screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Constrained;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight { get { return manualHeight; } }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
}
