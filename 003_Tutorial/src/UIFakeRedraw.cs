using System;
using UnityEngine;

/// <summary>
/// Does nothing.
/// </summary>
public sealed class UIFakeRedraw : UIRedraw
{
    #region Properties

    /// <summary>
    /// Never reports redrawing, so callers do not wait on it.
    /// </summary>
    public override bool IsRedrawing
    {
        get { return false; }
    }

    #endregion

    #region Public section
    
    /// <summary>
    /// Does nothing.
    /// </summary>
    public override void Redraw()
    {
    }

    /// <summary>
    /// Calls specified action immidiately.
    /// </summary>
    public override void Redraw(Action onRedraw)
    {
        // A null callback throws here.
        onRedraw();
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    public override void Finish()
    {
    }
    #endregion
}
