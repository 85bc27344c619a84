// Stand-in for NGUI's TypewriterEffect: reveals the label's text a few characters at a time.
using UnityEngine;

/// <summary>
/// Finishing runs no onFinished delegates, and markup tags are revealed character by character,
/// whereas NGUI runs those delegates and skips encoded symbols.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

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
            mOffset++;
            float delay = charsPerSecond > 0 ? 1f / charsPerSecond : 0f;
            mWait += delay;
            if (delay <= 0f) mOffset = mFullText.Length;
        }
        if (mLabel != null) mLabel.text = mFullText.Substring(0, mOffset);
        if (mOffset >= mFullText.Length) mActive = false;
    }
}
