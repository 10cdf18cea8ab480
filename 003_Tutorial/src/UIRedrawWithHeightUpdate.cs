using System;
using UnityEngine;

/// <summary>
/// Redraws the UI and updates height of some object.
/// </summary>
public sealed class UIRedrawWithHeightUpdate : UIRedraw
{
    [SerializeField]
    private bool isAnimated;

    /// <summary>
    /// Object responsible for resizing of the popup's background depending on its contents.
    /// </summary>
    [Tooltip("Object responsible for resizing of the popup's background depending on its contents.")]
    [SerializeField]
    private PopupResizer popupResizer;

    #region Properties

    public override bool IsRedrawing
    {
        get { return false; }
    }

    #endregion

    #region Public section
    
    public override void Redraw()
    {
        popupResizer.UpdatePopupHeight(isAnimated);
    }

    /// <summary>
    /// The height update comes before the callback, and a null callback is allowed.
    /// </summary>
    public override void Redraw(Action onRedraw)
    {
        Redraw();
        if (onRedraw != null)
        {
            onRedraw();
        }
    }

    public override void Finish()
    {
    }
    #endregion
}
