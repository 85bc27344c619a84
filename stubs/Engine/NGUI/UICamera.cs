// Stand-in for NGUI's UICamera: turns a tap on an object into the "OnClick" message NGUI sends.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject lastTapped;

    // Like NGUI's event system: nothing reaches an inactive object or one whose collider is switched off.
    public static void Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return;
        lastTapped = go;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
