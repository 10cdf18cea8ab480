// Stand-in for NGUI: UIScrollView, scrolls a clipped panel's content (drag amounts, scroll bar, dragging).
using UnityEngine;

/// <summary>
/// Scrolls the content of the clipped panel on its object: moving the content moves the panel's
/// transform one way and its clip offset the other, so the clipping region stays where it is and shows
/// another part of the content. A drag amount of 0 to 1 per axis shows the content from its left (top)
/// to its right (bottom) end; the horizontal scroll bar follows and drives it.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public Movement movement = Movement.Horizontal;

    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    /// <summary>The scroll bar that shows (and sets) the horizontal drag amount; none when not set.</summary>
    public UIProgressBar horizontalScrollBar { get; set; }

    private UIPanel mPanel;
    private bool mUpdatingScrollBar;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    /// <summary>The content's bounds in the panel's space.</summary>
    private Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    private bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    private bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }

    /// <summary>Whether the content is wider than the clipping region.</summary>
    public bool shouldMoveHorizontally
    {
        get { return bounds.size.x + SoftnessMargin.x * 2f - panel.finalClipRegion.z > 0.5f; }
    }

    /// <summary>Whether the content is taller than the clipping region.</summary>
    private bool shouldMoveVertically
    {
        get { return bounds.size.y + SoftnessMargin.y * 2f - panel.finalClipRegion.w > 0.5f; }
    }

    private Vector2 SoftnessMargin
    {
        get { return panel.clipping == UIDrawCall.Clipping.SoftClip ? panel.clipSoftness : Vector2.zero; }
    }

    /// <summary>Shows the content from the corner that contentPivot names.</summary>
    public void ResetPosition()
    {
        Vector2 pivot = UIWidget.GetPivotOffset(contentPivot);
        SetDragAmount(pivot.x, 1f - pivot.y, true);
    }

    /// <summary>Places the content again by the scroll bar (or by contentPivot where the bar is absent).</summary>
    public void UpdatePosition()
    {
        Vector2 pivot = UIWidget.GetPivotOffset(contentPivot);
        float x = horizontalScrollBar != null ? horizontalScrollBar.value : pivot.x;
        SetDragAmount(x, 1f - pivot.y, false);
    }

    /// <summary>
    /// Shows the part of the content at the fractions x (0 left, 1 right) and y (0 top, 1 bottom) on the
    /// axes this view moves along; updateScrollbars also moves the scroll bar there.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (panel == null)
        {
            return;
        }
        Bounds b = bounds;
        if (b.size.x <= 0f || b.size.y <= 0f)
        {
            return;
        }
        Vector4 clip = panel.finalClipRegion;
        Vector2 margin = SoftnessMargin;
        float halfWidth = clip.z * 0.5f;
        float halfHeight = clip.w * 0.5f;
        float centreX = Mathf.Lerp(b.min.x + halfWidth - margin.x, b.max.x - halfWidth + margin.x, x);
        float centreY = Mathf.Lerp(b.max.y - halfHeight + margin.y, b.min.y + halfHeight - margin.y, y);
        var shift = new Vector3(
            canMoveHorizontally ? centreX - clip.x : 0f,
            canMoveVertically ? centreY - clip.y : 0f);
        MoveRelative(-shift);
        if (updateScrollbars && horizontalScrollBar != null)
        {
            SetScrollBarValue(x);
        }
    }

    /// <summary>Moves the content by the offset in the panel's space.</summary>
    internal void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 offset = panel.clipOffset;
        panel.clipOffset = new Vector2(offset.x - relative.x, offset.y - relative.y);
    }

    /// <summary>Moves the content with a drag, along the axes this view moves along.</summary>
    internal void Drag(Vector2 delta)
    {
        if (!enabled || panel == null)
        {
            return;
        }
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f));
        if (horizontalScrollBar != null && shouldMoveHorizontally)
        {
            SetScrollBarValue(Mathf.Clamp01(GetDragAmount().x));
        }
    }

    /// <summary>Brings content dragged past its ends back inside the clipping region.</summary>
    internal void RestrictWithinBounds()
    {
        if (panel == null)
        {
            return;
        }
        Vector2 amount = GetDragAmount();
        float x = shouldMoveHorizontally ? Mathf.Clamp01(amount.x) : UIWidget.GetPivotOffset(contentPivot).x;
        float y = shouldMoveVertically ? Mathf.Clamp01(amount.y) : 1f - UIWidget.GetPivotOffset(contentPivot).y;
        SetDragAmount(x, y, true);
    }

    protected virtual void Start()
    {
        if (horizontalScrollBar != null)
        {
            EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
        }
    }

    /// <summary>The fractions of the content that the clipping region shows now, as SetDragAmount takes them.</summary>
    private Vector2 GetDragAmount()
    {
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        Vector2 margin = SoftnessMargin;
        float spanX = b.size.x + margin.x * 2f - clip.z;
        float spanY = b.size.y + margin.y * 2f - clip.w;
        float x = spanX > 0f ? (clip.x - clip.z * 0.5f + margin.x - b.min.x) / spanX : 0f;
        float y = spanY > 0f ? (b.max.y + margin.y - (clip.y + clip.w * 0.5f)) / spanY : 0f;
        return new Vector2(x, y);
    }

    private void SetScrollBarValue(float value)
    {
        mUpdatingScrollBar = true;
        horizontalScrollBar.value = value;
        mUpdatingScrollBar = false;
    }

    private void OnScrollBar()
    {
        if (!mUpdatingScrollBar)
        {
            Vector2 pivot = UIWidget.GetPivotOffset(contentPivot);
            SetDragAmount(horizontalScrollBar.value, 1f - pivot.y, false);
        }
    }
}
