using Dranera.Utils.Unity.Editor;
using System;
using UnityEngine;

/// <summary>
/// Main script responsible for animated redraw of the UI.
/// </summary>
public sealed class PopupAnimatedRedraw : UIRedraw
{
    [SerializeField][Tooltip("Object responsible for animated redraw of the UI.")]
    private UIViewRedrawWithLayout viewRedraw;
    [SerializeField][Tooltip("Object responsible for resizing of the popup's background depending on its contents.")][OptionalProperty]
    private PopupResizer popupResizer;

    /// <summary>
    /// Delegates to the view redraw; Popup uses this to decide whether a redraw must be forced to
    /// finish.
    /// </summary>
    public override bool IsRedrawing { get { return viewRedraw.IsRedrawing; } }

    private void Awake()
    {
        viewRedraw.RepositionFinished += ViewRedraw_RepositionFinished;
    }

    /// <summary>
    /// Starts redraw process.
    /// </summary>
    public override void Redraw()
    {
        viewRedraw.Redraw();
    }

    /// <summary>
    /// Redraws UI with using callback to be invoked before view is showed.
    /// </summary>
    /// <param name="onRedraw">Callback.</param>
    public override void Redraw(Action onRedraw)
    {
        viewRedraw.Redraw(onRedraw);
    }

    /// <summary>
    /// Finishes the redrawing process, if there is redrawing.
    /// </summary>
    public override void Finish()
    {
        viewRedraw.Finish();
    }

    private void UpdatePopupHeight()
    {
        if (popupResizer)
        {
            popupResizer.UpdatePopupHeight(true);
        }
    }

    /// <summary>
    /// Once the redrawn items settle in their new layout, the background is resized with animation
    /// to fit them.
    /// </summary>
    private void ViewRedraw_RepositionFinished()
    {
        UpdatePopupHeight();
    }
}
