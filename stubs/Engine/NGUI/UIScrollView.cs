// Stand-in for NGUI's UIScrollView: moves its panel's content by shifting the transform against the clip offset.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    [System.NonSerialized] bool mInit;
    [System.NonSerialized] Vector3 mStartPos;
    [System.NonSerialized] Vector2 mStartOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { Init(); }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        mStartPos = transform.localPosition;
        UIPanel p = panel;
        mStartOffset = p != null ? p.clipOffset : Vector2.zero;
    }

    // The content's top-left drag amount is where the view started.
    public void ResetPosition()
    {
        Init();
        transform.localPosition = mStartPos;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartOffset;
    }
}
