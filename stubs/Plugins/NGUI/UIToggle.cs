// Stand-in for NGUI: UIToggle, a checkbox (value, onChange, flipped by a click).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A toggle: keeps an on/off value that a click flips; a change runs onChange.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private bool startsActive;

    private bool mIsActive;
    private bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { Set(value); }
    }

    /// <summary>
    /// Sets the value; a change runs onChange. Before the toggle starts, the value is only kept as the one
    /// it starts with.
    /// </summary>
    public void Set(bool state)
    {
        if (!mStarted)
        {
            startsActive = state;
            return;
        }
        if (mIsActive == state)
        {
            return;
        }
        mIsActive = state;
        EventDelegate.Execute(onChange);
    }

    protected virtual void Start()
    {
        mStarted = true;
        mIsActive = startsActive;
    }

    protected virtual void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}
