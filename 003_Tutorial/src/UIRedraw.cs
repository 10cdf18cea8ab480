using System;
using UnityEngine;

/// <summary>
/// Redraws the UI.
/// </summary>
public abstract class UIRedraw : MonoBehaviour
{
    #region Properties
    
    /// <summary>
    /// Specifies whether the UI still redraws.
    /// </summary>
    public abstract bool IsRedrawing { get; }
    #endregion

    #region Public section

    /// <summary>
    /// Redraws the UI.
    /// </summary>
    public abstract void Redraw();

    /// <summary>
    /// Redraws the UI end calls given method.
    /// </summary>
    public abstract void Redraw(Action onRedraw);

    /// <summary>
    /// Stops redrawing of the the UI.
    /// </summary>
    public abstract void Finish();
    #endregion

}
