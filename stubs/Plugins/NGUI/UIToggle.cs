// Stand-in for NGUI: UIToggle, a checkbox or radio button (value, group, onChange, toggled by a click).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A toggle: keeps an on/off value that a click flips; toggles of the same non-zero group are radio
/// buttons (turning one on turns the others off, a click does not turn the one that is on off). A change
/// runs onChange with current set to the toggle.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    private static readonly List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange runs now.</summary>
    public static UIToggle current;

    public int group;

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
    /// Sets the value; a change turns the group's others off and runs onChange. Before the toggle starts,
    /// the value is only kept as the one it starts with.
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
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        mIsActive = state;
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }

    protected virtual void OnEnable()
    {
        list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    protected virtual void Start()
    {
        mStarted = true;
        mIsActive = startsActive;
    }

    protected virtual void OnClick()
    {
        if (enabled && (group == 0 || !value))
        {
            value = !value;
        }
    }
}
