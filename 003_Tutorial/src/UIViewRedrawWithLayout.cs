using System;
using UnityEngine;

/// <summary>
/// Redraws the UI by hiding and showing the part of the UI and uses layout to reposition elements.
/// </summary>
public sealed class UIViewRedrawWithLayout : UIViewRedraw
{
    /// <summary>
    /// Object responsible for layout of the UI.
    /// </summary>
    [Tooltip("Object responsible for layout of the UI.")]
    [SerializeField]
    private UILayout layout;

    public event Action RepositionFinished;

    #region Private & protected section

    /// <summary>
    /// Reposition follows every callback invocation, including the one from Finish.
    /// </summary>
    protected override void InvokeOnRedraw()
    {
        base.InvokeOnRedraw();
        layout.Reposition(OnRepositionFinished);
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
