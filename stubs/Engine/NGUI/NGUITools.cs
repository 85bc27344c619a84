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
        GameObject go = (GameObject)Object.Instantiate(prefab);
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

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go != null && go.activeSelf != state) go.SetActive(state);
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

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

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.DestroyImmediate(obj);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            Bounds b = w.CalculateBounds();
            box.center = b.center;
            box.size = new Vector3(b.size.x, b.size.y, 0f);
        }
        return box;
    }

    // Raises the object's panels (or else its widgets) above the others, as NGUI's depth adjustment does.
    public static void BringForward(GameObject go)
    {
        if (go == null) return;
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length > 0) { foreach (UIPanel p in panels) p.depth += 1000; return; }
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.depth += 1000;
    }

    public static void PushBack(GameObject go)
    {
        if (go == null) return;
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length > 0) { foreach (UIPanel p in panels) p.depth -= 1000; return; }
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.depth -= 1000;
    }

    public static void MarkParentAsChanged(GameObject go) { }
}
