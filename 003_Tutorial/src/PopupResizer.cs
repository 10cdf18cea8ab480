/*
 * Sets the height of a popup's background widget to the measured height of its resizable contents
 * plus a fixed part, never going below a minimum. When a layout is assigned, measuring waits until
 * its reposition has finished. It then waits one more frame and either sets the height at once or
 * animates it. The show/hide transition calls it without animation, and the animated redraw calls
 * it with animation.
 */
using Dranera.Utils.Unity.Editor;
using System.Collections;
using UnityEngine;

/// <summary>
/// Script responsible for animated resizing of popup depending on its contents.
/// </summary>
public sealed class PopupResizer : MonoBehaviour
{
    /// <summary>
    /// Lower bound, in widget units, for the background height.
    /// </summary>
    private const int WINDOW_MIN_SIZE = 350;
    private const float ANIMATED_HEIGHT_UPDATE_DURATION = 0.1f;

    [SerializeField][Tooltip("Widget of the background of pop-up.")]
    private UIWidget backgroundWidget;
    [SerializeField][Tooltip("Object managing layout of all UI elements of the pop-up, defining the adjust-ability of the pop-up height.")]
    private Transform resizingContentsParent;
    [SerializeField][Tooltip("Object managing layout of all UI elements of the pop-up, defining the adjust-ability of the pop-up height.")][OptionalProperty]
    private UILayout layout;
    /// <summary>
    /// Added to the measured content height to cover the parts of the popup that never resize.
    /// </summary>
    [SerializeField][Tooltip("Height of the part of pup-up, which stays constant.")]
    private float popupConstContentsHeight = 220;

    /// <summary>
    /// Updates the height of the pop-up depending on contents.
    /// </summary>
    /// <param name="animate">if set to <c>true</c> updates height with animation.</param>
    public void UpdatePopupHeight(bool animate = false)
    {
        if (layout)
        {
            // Layouts with animation play animation on items updates.
            // We need to recalculate popup bounds once all animations then finished
            layout.Reposition(() => UpdatePopupSize(animate));
        }
        else
        {
            UpdatePopupSize(animate);
        }
    }

    private void UpdatePopupSize(bool animate)
    {
        // The content parent is marked as changed, and the measurement then waits one frame so
        // that NGUI can update its widgets before their bounds are read.
        NGUITools.MarkParentAsChanged(resizingContentsParent.gameObject);
        StartCoroutine(UpdatePopupSizeDelayed(animate));
    }

    private IEnumerator UpdatePopupSizeDelayed(bool animate)
    {
        yield return null;

        var dynamicContentsHeight = GetDynamicContentsHeight();
        var backgroundHeight = GetBackgroundHeight(dynamicContentsHeight);

        if (animate)
        {
            StartCoroutine(UpdatePopupHeightCoroutine(backgroundHeight));
        }
        else
        {
            backgroundWidget.height = backgroundHeight;
        }
    }

    private float GetDynamicContentsHeight()
    {
        // The bounds are taken relative to the contents parent, and inactive widgets are left out
        // of them.
        var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(resizingContentsParent, false);
        return contentBounds.size.y;
    }

    private int GetBackgroundHeight(float dynamicContentsHeight)
    {
        // Example: content 100 high plus 220 gives 320, which is below 350, so 350 is used;
        // content 300.7 high gives 520.7, which truncates to 520.
        var calculatedHeight = dynamicContentsHeight + popupConstContentsHeight;
        if (calculatedHeight < WINDOW_MIN_SIZE)
        {
            return WINDOW_MIN_SIZE;
        }
        else
        {
            return (int)calculatedHeight;
        }
    }

    private IEnumerator UpdatePopupHeightCoroutine(float targetHeight)
    {
        var timePassed = 0f;
        var initialHeight = backgroundWidget.height;

        while (timePassed < ANIMATED_HEIGHT_UPDATE_DURATION)
        {
            timePassed += Time.deltaTime;
            // Mathf.Lerp clamps the fraction at 1, so the last frame, where timePassed exceeds 0.1
            // seconds, does not overshoot; at 60 fps the animation takes about 6 frames.
            var height = (int)Mathf.Lerp(initialHeight, targetHeight, timePassed / ANIMATED_HEIGHT_UPDATE_DURATION);
            backgroundWidget.height = height;

            yield return null;
        }

        // The exact target is set at the end, because the per-frame values are truncated to whole
        // numbers.
        backgroundWidget.height = (int)targetHeight;
    }
}
