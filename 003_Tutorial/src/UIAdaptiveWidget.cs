/*
 * Resizes this widget to fit the combined bounds of the contentToTreat hierarchy, clamped between
 * MinBounds and MaxBounds, whenever Reposition is called from code or the context menu.
 * Repositioned is raised after every call, even when no content is assigned. The overload that
 * takes a callback invokes it afterwards, so that callback must not be null.
 */
using System;
using UnityEngine;

/// <summary>
/// Makes widget to change it self dimensions depends on content objects.
/// Dimension changing restricted by bounds. Inherited from UIWidget
/// because dimensions of widget must be changed each time when its children will be changed.
/// </summary>
[ExecuteInEditMode]
public sealed class UIAdaptiveWidget : UIWidget, IUILayout
{
    [SerializeField]
    private Transform contentToTreat;
    [SerializeField]
    private Vector2 minBounds;
    [SerializeField]
    private Vector2 maxBounds;

    public event Action Repositioned;

    public Transform ContentToTreat
    {
        get
        {
            return contentToTreat;
        }

        set
        {
            contentToTreat = value;
        }
    }

    public Vector2 MinBounds
    {
        get
        {
            return minBounds;
        }

        set
        {
            minBounds = value;
        }
    }

    public Vector2 MaxBounds
    {
        get
        {
            return maxBounds;
        }

        set
        {
            maxBounds = value;
        }
    }

    [ContextMenu("Reposition")]
    public void Reposition()
    {
        if (contentToTreat != null)
        {
            UpdateWidgetBounds();
        }

        OnRepositioned();
    }

    public void Reposition(Action onRepositioned)
    {
        Reposition();
        onRepositioned();
    }

    private void UpdateWidgetBounds()
    {
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(contentToTreat);
        SetWidgetBounds(bounds);
    }

    private void SetWidgetBounds(Bounds bounds)
    {
        var size = bounds.size;
        // Truncated sizes of zero become 2, so empty content yields a 2 by 2 widget before
        // clamping.
        var x = (int)size.x == 0 ? 2 : (int)size.x;
        var y = (int)size.y == 0 ? 2 : (int)size.y;

        var clampedWidthX = (int)Mathf.Max(x, MinBounds.x);
        // A MaxBounds component of zero means no upper limit. Example: content 500 wide with
        // MinBounds.x 100 and MaxBounds.x 300 gives max(500, 100) = 500, then min(500, 300) = 300;
        // with MaxBounds.x 0 the width stays 500.
        var maxWidthX = (int)MaxBounds.x == 0 ? clampedWidthX : (int)Mathf.Min(clampedWidthX, MaxBounds.x);

        var clampedHeightY = (int)Mathf.Max(y, MinBounds.y);
        var maxHeightY = (int)MaxBounds.y == 0 ? clampedHeightY : (int)Mathf.Min(clampedHeightY, MaxBounds.y);

        SetDimensions(maxWidthX, maxHeightY);    
    }

    private void OnRepositioned()
    {
        if (Repositioned != null)
        {
            Repositioned();
        }
    }
}
