// Stand-in for NGUI's UITweener: moves a factor from 0 to 1 over duration (after delay) in Update.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;

    [System.NonSerialized] bool mStarted;
    [System.NonSerialized] float mWait;
    [System.NonSerialized] float mAmountPerDelta = 1000f;
    [System.NonSerialized] float mFactor;

    public float amountPerDelta
    {
        get
        {
            float abs = duration > 0f ? 1f / duration : 1000f;
            if (Mathf.Abs(mAmountPerDelta) != abs) mAmountPerDelta = mAmountPerDelta < 0f ? -abs : abs;
            return mAmountPerDelta;
        }
    }

    protected virtual void Start() { Update(); }

    protected virtual void Update()
    {
        // Time.deltaTime is always used; NGUI can use unscaled time when ignoreTimeScale is set.
        float delta = Time.deltaTime;
        if (!mStarted) { mStarted = true; mWait = delay; delta = 0f; }
        if (mWait > 0f)
        {
            mWait -= delta;
            if (mWait > 0f) return;
            delta = -mWait;
            mWait = 0f;
        }
        mFactor += duration == 0f ? 1f : amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            // Finishing runs no onFinished delegates here, unlike NGUI.
            enabled = false;
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        const float pi2 = Mathf.PI * 2f;
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
                if (steeperCurves) val *= val;
                break;
            case Method.EaseOut:
                val = Mathf.Sin(0.5f * Mathf.PI * val);
                if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
                break;
            case Method.EaseInOut:
                // steeperCurves has no effect on EaseInOut here, whereas NGUI steepens this curve
                // too.
                val = val - Mathf.Sin(val * pi2) / pi2;
                break;
            case Method.BounceIn: val = 1f - Bounce(1f - val); break;
            case Method.BounceOut: val = Bounce(val); break;
        }
        // No animationCurve is applied to the eased value before OnUpdate, as NGUI does.
        OnUpdate(val, isFinished);
    }

    internal static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    public void PlayForward() { Play(true); }

    public virtual void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled) { enabled = true; mStarted = false; }
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
