// Stand-in for NGUI's UICamera: turns a tap on an object into the "OnClick" message NGUI sends.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Like NGUI's event system: nothing reaches an inactive object or one whose collider is switched off.
    public static void Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return;
        UICamera ui = go.GetComponentInParent<UICamera>();
        Vector3 at = col != null ? col.bounds.center : go.transform.position;
        if (ui != null && Covered(ui, go, at)) return;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // The touch itself: the next frame sees the mouse pressed at the tapped point (code that polls the mouse and raycasts).
        Camera cam = ui != null ? ui.GetComponent<Camera>() : Camera.main;
        if (cam == null) return;
        Vector3 point = cam.WorldToScreenPoint(at);
        Input.SetMouse(point, true);
        EngineLoop.AfterUpdate(() => Input.SetMouse(point, false));
    }

    // The touch reaches the frontmost UI collider at its point: NGUI draws a panel of greater depth over the others, so a
    // UI-layer collider there that covers the point takes the touch.
    static bool Covered(UICamera ui, GameObject go, Vector3 at)
    {
        int depth = Depth(go);
        foreach (Collider c in ui.GetComponentsInChildren<Collider>())
        {
            if (!c.enabled || c.gameObject.layer != LayerMask.NameToLayer("UI") || Depth(c.gameObject) <= depth) continue;
            Bounds b = c.bounds;
            if (b.min.x <= at.x && at.x <= b.max.x && b.min.y <= at.y && at.y <= b.max.y) return true;
        }
        return false;
    }

    static int Depth(GameObject go)
    {
        UIPanel panel = go.GetComponentInParent<UIPanel>();
        return panel != null ? panel.depth : 0;
    }
}
