// Stand-in for NGUI's UIRoot: the top of an interface tree with its virtual screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
}
