// Stand-in for NGUI's UIButton: on a click runs its onClick delegates if enabled; keeps its state sprites and colours.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Without OnHover or OnPress handlers, input never puts this button in Hover or Pressed, unlike
/// NGUI.
/// </summary>
public class UIButton : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public string pressedSprite;
    [SerializeField] string mNormalSprite;

    [System.NonSerialized] Color mDefaultColor;
    [System.NonSerialized] bool mDefaultSet;
    [System.NonSerialized] State mState = State.Normal;

    UIWidget widget { get { return GetComponent<UIWidget>(); } }
    UISprite sprite { get { return GetComponent<UISprite>(); } }

    public string normalSprite
    {
        get
        {
            if (string.IsNullOrEmpty(mNormalSprite)) { UISprite sp = sprite; if (sp != null) mNormalSprite = sp.spriteName; }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sp = sprite;
            if (sp != null && mState == State.Normal && !string.IsNullOrEmpty(value)) sp.spriteName = value;
        }
    }

    public Color defaultColor
    {
        get
        {
            if (!mDefaultSet) { UIWidget w = widget; mDefaultColor = w != null ? w.color : Color.white; mDefaultSet = true; }
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value; mDefaultSet = true;
            UIWidget w = widget;
            if (w != null && mState == State.Normal) w.color = value;
        }
    }

    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            // A button without a collider counts as enabled here; NGUI counts it as disabled.
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value; else enabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    /// <summary>
    /// immediate is ignored: colours change at once, whereas NGUI tweens them over its duration
    /// unless the change is instant.
    /// </summary>
    public void SetState(State s, bool immediate)
    {
        Color c = defaultColor;
        string sp = normalSprite;
        mState = s;
        switch (s)
        {
            case State.Hover: c = hover; break;
            case State.Pressed: c = pressed; sp = pressedSprite; break;
            case State.Disabled: c = disabledColor; sp = null; break;
        }
        UIWidget w = widget;
        if (w != null) w.color = c;
        UISprite sprite = this.sprite;
        if (sprite != null && !string.IsNullOrEmpty(sp)) sprite.spriteName = sp;
    }

    protected virtual void OnEnable()
    {
        if (mState == State.Disabled && isEnabled) SetState(State.Normal, true);
        else if (mState != State.Disabled && !isEnabled) SetState(State.Disabled, true);
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}
