// Stand-in for NGUI's UIToggle: a click flips the value; toggles of one group switch each other off; onChange runs on a change.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();

    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [System.NonSerialized] bool mIsActive = true;
    [System.NonSerialized] bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value, true);
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive, true);
    }

    void OnClick()
    {
        Collider col = GetComponent<Collider>();
        if (enabled && (col == null || col.enabled)) value = !value;
    }

    public void Set(bool state, bool notify = true)
    {
        if (!mStarted) { mIsActive = state; startsActive = state; return; }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            foreach (UIToggle t in list.ToArray())
                if (t != this && t != null && t.group == group) t.Set(false, true);
        }
        mIsActive = state;
        if (notify && EventDelegate.IsValid(onChange))
        {
            // Unlike NGUI, no UIToggle.current is set while onChange runs, and no active sprite or
            // animation is shown or hidden.
            EventDelegate.Execute(onChange);
        }
    }
}
