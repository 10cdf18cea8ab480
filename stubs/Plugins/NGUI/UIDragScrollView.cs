// Stand-in for NGUI: UIDragScrollView, lets a drag on an item scroll the scroll view above it.
using UnityEngine;

/// <summary>
/// Passes drags on its object to the scroll view (the one set, or the nearest in the parents); when the
/// drag ends, content dragged past its ends comes back.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
    /// <summary>The scroll view to drag; when not set, the nearest in the parents.</summary>
    public UIScrollView scrollView { get; set; }

    protected virtual void Start()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (enabled && scrollView != null)
        {
            scrollView.Drag(delta);
        }
    }

    protected virtual void OnDragEnd()
    {
        if (enabled && scrollView != null)
        {
            scrollView.RestrictWithinBounds();
        }
    }
}
