// Stand-in for NGUI: UIProgressBar, a 0-to-1 value shown by a foreground widget, with onChange.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bar that keeps a value from 0 to 1: a change fills the foreground widget (when it is a filled
/// sprite) and runs onChange.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    protected UIWidget mFG;

    [SerializeField]
    protected float mValue = 1f;

    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set { mFG = value; }
    }

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (Mathf.Approximately(clamped, mValue))
            {
                return;
            }
            mValue = clamped;
            ForceUpdate();
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>Shows the value on the foreground widget.</summary>
    private void ForceUpdate()
    {
        var sprite = mFG as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
        {
            sprite.fillAmount = mValue;
        }
    }

    protected virtual void Start()
    {
        ForceUpdate();
    }
}
