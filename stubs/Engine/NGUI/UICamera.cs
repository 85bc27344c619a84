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
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // The touch itself: the next frame sees the mouse pressed at the tapped point (code that polls the mouse and raycasts).
        UICamera ui = go.GetComponentInParent<UICamera>();
        Camera cam = ui != null ? ui.GetComponent<Camera>() : Camera.main;
        if (cam == null) return;
        Vector3 point = cam.WorldToScreenPoint(col != null ? col.bounds.center : go.transform.position);
        Input.SetMouse(point, true);
        EngineLoop.AfterUpdate(() => Input.SetMouse(point, false));
    }
}
