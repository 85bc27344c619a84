// Stand-in for NGUI's NGUITools: adding children from prefabs, activating, destroying (detached at once) and finding parents.
using UnityEngine;

public static partial class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null) Attach(parent, go, Vector3.one);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null) Attach(parent, go, Vector3.one);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go, Vector3 scale)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = scale;
        go.layer = parent.layer;
    }

    // As in NGUI, the object leaves its parent at once, so a loop on childCount ends.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
        if (go != null)
        {
            go.transform.parent = null;
            Object.Destroy(go);
        }
        else Object.Destroy(obj);
    }

    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount > 0) Destroy(t.GetChild(0));
    }
}
