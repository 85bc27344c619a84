// Stand-in for NGUI's TypewriterEffect: reveals the label's text a few characters at a time, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public static TypewriterEffect current;

    public int charsPerSecond = 20;
    public float delayOnPeriod;
    public float delayOnNewLine;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [System.NonSerialized] UILabel mLabel;
    [System.NonSerialized] string mFullText = "";
    [System.NonSerialized] int mOffset;
    [System.NonSerialized] float mWait;
    [System.NonSerialized] bool mReset = true;
    [System.NonSerialized] bool mActive;

    void OnEnable() { mReset = true; mActive = true; }

    public void ResetToBeginning()
    {
        Finish();
        mReset = true;
        mActive = true;
        Update();
    }

    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        if (mReset) return;
        mOffset = mFullText.Length;
        if (mLabel != null) mLabel.text = mFullText;
        RunFinished();
    }

    void Update()
    {
        if (!mActive) return;
        if (mReset)
        {
            mReset = false;
            mOffset = 0;
            mWait = 0f;
            mLabel = GetComponent<UILabel>();
            mFullText = mLabel != null ? (mLabel.text ?? "") : "";
        }
        else mWait -= Time.deltaTime;
        while (mOffset < mFullText.Length && mWait <= 0f)
        {
            char c = mFullText[mOffset++];
            float delay = charsPerSecond > 0 ? 1f / charsPerSecond : 0f;
            if (c == '\n') delay = Mathf.Max(delay, delayOnNewLine);
            else if (c == '.' || c == '!' || c == '?') delay = Mathf.Max(delay, delayOnPeriod);
            mWait += delay;
            if (delay <= 0f) mOffset = mFullText.Length;
        }
        if (mLabel != null) mLabel.text = mFullText.Substring(0, mOffset);
        if (mOffset >= mFullText.Length)
        {
            mActive = false;
            RunFinished();
        }
    }

    void RunFinished()
    {
        TypewriterEffect before = current;
        current = this;
        try { EventDelegate.Execute(onFinished); }
        finally { current = before; }
    }
}
