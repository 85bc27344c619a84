// Stand-in for NGUITools.AddChildOriginalScale: not stock NGUI but this project's own addition to NGUITools, kept with the kit; keeps the prefab's scale.
using UnityEngine;

public static partial class NGUITools
{
    public static GameObject AddChildOriginalScale(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null) Attach(parent, go, prefab.transform.localScale);
        return go;
    }
}
