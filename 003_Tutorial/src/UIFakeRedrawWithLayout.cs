/*
 * Redraws without hiding anything: the callback runs at once, then the layout repositions and
 * RepositionFinished fires when the layout reports completion. IsRedrawing is always false.
 */
using System;
using UnityEngine;

/// <summary>
/// Redraws the UI by repositioning layout.
/// </summary>
public class UIFakeRedrawWithLayout : UIRedraw
{
    /// <summary>
    /// Object responsible for layout of the UI.
    /// </summary>
    [Tooltip("Object responsible for layout of the UI.")]
    [SerializeField]
    private UILayout layout;

    public event Action RepositionFinished;

    #region Properties

    public override bool IsRedrawing
    {
        get { return false; }
    }

    #endregion

    #region Public section
    
    public override void Redraw()
    {
    }

    public override void Redraw(Action onRedraw)
    {
        // The callback runs before repositioning, so the layout works on the updated contents.
        onRedraw();
        layout.Reposition(OnRepositionFinished);
    }

    public override void Finish()
    {
    }
    #endregion

    private void OnRepositionFinished()
    {
        Action handler = RepositionFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
