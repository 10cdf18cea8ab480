/*
 * Redraws a UI part by hiding it with animation, running the callback while it is hidden, then
 * showing it again. IsRedrawing stays true from Redraw until the show completes or Finish is
 * called. Finish cuts the sequence short: it drops both transition subscriptions, runs any pending
 * callback and shows the part.
 */
using System;
using UnityEngine;

/// <summary>
/// Redraws the UI by hiding and showing the part of the UI.
/// </summary>
public class UIViewRedraw : UIRedraw
{
    /// <summary>
    /// Object responsible the animated show/hide of the UI part.
    /// </summary>
    [Tooltip("Object responsible the animated show/hide of the UI part.")]
    [SerializeField]
    private UITransition uiTransition;

    private bool isRedrawing;
    private Action onRedraw;

    #region Properties

    public override bool IsRedrawing
    {
        get { return isRedrawing; }
    }

    #endregion

    #region Public section

    public override void Redraw()
    {
        uiTransition.Hidden += UITransition_Hidden;
        isRedrawing = true;
        uiTransition.Hide(true);
    }

    public sealed override void Redraw(Action onRedraw)
    {
        this.onRedraw = onRedraw;
        Redraw();
    }

    public override void Finish()
    {
        uiTransition.Hidden -= UITransition_Hidden;
        uiTransition.Shown -= UITransition_Shown;
        InvokeOnRedraw();
        isRedrawing = false;
        uiTransition.Show(true);
    }

    #endregion

    protected virtual void InvokeOnRedraw()
    {
        if (onRedraw != null)
        {
            Action temp = onRedraw;
            // The field is cleared before the call, so the callback runs at most once even if
            // Finish and the hidden handler both reach here.
            onRedraw = null;
            temp();
        }
    }

    private void UITransition_Hidden()
    {
        uiTransition.Hidden -= UITransition_Hidden;
        // Shown is subscribed before Show is called, so a completion raised at once is still
        // caught and clears isRedrawing.
        uiTransition.Shown += UITransition_Shown;        
        InvokeOnRedraw();
        uiTransition.Show(false);
    }

    private void UITransition_Shown()
    {
        uiTransition.Shown -= UITransition_Shown;
        isRedrawing = false;
    }
}
