/*
 * Cross-fades two child widgets through this widget's alpha. The first child gets the alpha and
 * the second its complement, so 0.25 gives 0.25 and 0.75. Awake applies the stored alpha, which is
 * 1 until set, so the first child starts shown and the second hidden.
 */
using UnityEngine;

public class UITwoWidgetsToggle : UIWidget
{
    [SerializeField]
    private UIWidget firstWidget;

    [SerializeField]
    private UIWidget secondWidget;

    private float toggleAlpha = 1;

    public override float alpha
    {
        get
        {
            return toggleAlpha;
        }

        set
        {
            toggleAlpha = value;
            SetChildWidgetsAlpha(value);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        SetChildWidgetsAlpha(toggleAlpha);
    }

    private void SetChildWidgetsAlpha(float value)
    {
        if (firstWidget != null)
        {
            firstWidget.alpha = value;
        }

        if (secondWidget != null)
        {
            secondWidget.alpha = 1 - value;
        }
    }
}
