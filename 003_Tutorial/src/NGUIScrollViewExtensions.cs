/*
 * Extension methods that move an NGUI scroll view so a chosen child item comes into view, plus
 * queries on list fit and item order. The centering methods reset the scroll view and take the
 * item's position in panel-local space. They then either snap to an end with SetDragAmount or
 * start a SpringPanel toward the negated item offset, since showing content lower down means
 * moving the panel up. Item lookup takes the children of the first UIGrid or UITable under the
 * scroll view and sorts them by position. ScrollItemToOrigin uses that order to align an item with
 * the first item's slot.
 */
using System;
using UnityEngine;

public static class NGUIScrollViewExtensions
{
    /// <summary>
    /// Compared with a squared distance, so moves shorter than about 1.73 units (the square root of
    /// 3) are skipped.
    /// </summary>
    private const float ITEM_DELTA_POSITION_THRESHOLD = 3f;

    /// <summary>
    /// Three outcomes: content shorter than the view is pinned at the top with scrolling disabled;
    /// an item near either end snaps to that end; any other item springs to the center.
    /// </summary>
    public static void ScrollItemToVerticalCenter(this UIScrollView scrollView, Transform item, float springStrength = 10f)
    {
        UIPanel scrollPanel = scrollView.GetComponent<UIPanel>();
        Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(scrollPanel.transform);
        float scrollViewHeight = scrollPanel.finalClipRegion.w;

        // Re-enabled and reset before measuring, so the item position is read from the starting
        // scroll state rather than the last scrolled one.
        scrollView.enabled = true;
        scrollView.ResetPosition();

        // The item's height in panel space, measured from the clip region's center offset.
        float targetLocalY = scrollPanel.transform.InverseTransformPoint(item.position).y - scrollPanel.baseClipRegion.y;

        if (scrollViewHeight > contentBounds.size.y)
        {
            scrollView.SetDragAmount(0f, 0f, false);
            scrollView.enabled = false;
        }
        else if (contentBounds.max.y - targetLocalY < scrollViewHeight / 2f)
        {
            // The item lies within half a view of the content's top, so centering would overshoot;
            // scroll to the top (drag amount 0).
            scrollView.SetDragAmount(0f, 0f, false);
        }
        else if (targetLocalY - contentBounds.min.y < scrollViewHeight / 2f)
        {
            // The item lies within half a view of the bottom, so scroll to the bottom (drag amount
            // 1).
            scrollView.SetDragAmount(0f, 1f, false);
        }
        else
        {
            // Example: an item 300 units below the clip center gives targetLocalY -300, so the
            // panel springs to y 300, lifting the item to the center.
            Vector3 endPosition = new Vector3(scrollPanel.transform.localPosition.x, -targetLocalY);
            SpringPanel.Begin(scrollPanel.gameObject, endPosition, springStrength);
        }
    }

    /// <summary>
    /// Horizontal counterpart of ScrollItemToVerticalCenter, but every branch springs instead of
    /// snapping. Content narrower than the view is centered with a fixed strength of 100 and
    /// scrolling disabled. Items near an edge line that edge up with the view border.
    /// </summary>
    public static void ScrollItemToHorizontalCenter(this UIScrollView scrollView, Transform item, float springStrength = 10f)
    {
        UIPanel scrollPanel = scrollView.GetComponent<UIPanel>();
        Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(scrollPanel.transform);
        float scrollViewWidth = scrollPanel.finalClipRegion.z;

        scrollView.enabled = true;
        scrollView.ResetPosition();

        float targetLocalX = scrollPanel.transform.InverseTransformPoint(item.position).x - scrollPanel.baseClipRegion.x;

        if (scrollViewWidth > contentBounds.size.x)
        {
            // Springing to minus the content center puts the middle of the content at the panel
            // origin.
            Vector3 endPosition = new Vector3(-contentBounds.center.x, scrollPanel.transform.localPosition.y);
            SpringPanel.Begin(scrollPanel.gameObject, endPosition, 100f);
            scrollView.enabled = false;
        }
        else if (targetLocalX - contentBounds.min.x < scrollViewWidth / 2f)
        {
            // Puts the point half a view right of the content's left edge at the origin. Example:
            // min.x -50 and a 400-wide view give x 50 - 200 = -150.
            Vector3 endPosition = new Vector3(-contentBounds.min.x - scrollViewWidth / 2f, scrollPanel.transform.localPosition.y);
            SpringPanel.Begin(scrollPanel.gameObject, endPosition, springStrength);
        }
        else if (contentBounds.max.x - targetLocalX < scrollViewWidth / 2f)
        {
            // Mirror of the left-edge case: the point half a view left of the content's right edge
            // goes to the origin.
            Vector3 endPosition = new Vector3(-contentBounds.max.x + scrollViewWidth / 2f, scrollPanel.transform.localPosition.y);
            SpringPanel.Begin(scrollPanel.gameObject, endPosition, springStrength);
        }
        else
        {
            Vector3 endPosition = new Vector3(-targetLocalX, scrollPanel.transform.localPosition.y);
            SpringPanel.Begin(scrollPanel.gameObject, endPosition, springStrength);
        }
    }

    /// <summary>
    /// Returns the item at that place in visual order, left to right for horizontal scroll views
    /// and top to bottom otherwise. An index past the end gives null. The children are re-sorted on
    /// every call.
    /// </summary>
    public static Transform GetItem(this UIScrollView scrollView, int itemIndex)
    {
        Transform[] items = GetItems(scrollView);
        if (itemIndex < items.Length)
        {
            if (scrollView.movement == UIScrollView.Movement.Horizontal)
            {
                Array.Sort(items, (i1, i2) => i1.position.x.CompareTo(i2.position.x));
            }
            else
            {
                // Comparing i2 to i1 sorts by descending y, so the highest item comes first.
                Array.Sort(items, (i1, i2) => i2.position.y.CompareTo(i1.position.y));
            }

            return items[itemIndex];
        }

        return null;
    }

    /// <summary>
    /// Springs the panel to where the item takes the first item's slot. Movements other than
    /// horizontal or vertical return the current position, so nothing moves.
    /// </summary>
    public static void ScrollItemToOrigin(this UIScrollView scrollView, Transform item, float springStrength = 10f)
    {
        UIPanel scrollPanel = scrollView.panel;
        Transform scrollPanelTransform = scrollPanel.cachedTransform;
        Vector3 targetPosition = GetItemTargetPosition(scrollView, item);
        if (Mathf.Abs((targetPosition - scrollPanelTransform.localPosition).sqrMagnitude) > ITEM_DELTA_POSITION_THRESHOLD)
        {
            SpringPanel.Begin(scrollPanel.cachedGameObject, targetPosition, springStrength);
        }
    }

    /// <summary>
    /// Does nothing when GetItem returns null for an index past the end.
    /// </summary>
    public static void ScrollItemToOrigin(this UIScrollView scrollView, int itemIndex, float springStrength = 10f)
    {
        Transform item = scrollView.GetItem(itemIndex);
        if (item)
        {
            ScrollItemToOrigin(scrollView, item, springStrength);
        }
    }

    /// <summary>
    /// Stops coroutines on the scroll view, and zeroes and disables its SpringPanel if one is on
    /// the same object.
    /// </summary>
    public static void StopScrolling(this UIScrollView scrollView)
    {
        scrollView.StopAllCoroutines();
        SpringPanel springPanel = scrollView.GetComponent<SpringPanel>();
        if (springPanel)
        {
            springPanel.strength = 0f;
            springPanel.enabled = false;
        }
    }

    /// <summary>
    /// When the content fits, it is positioned and the UICenterOnChild helper is enabled; otherwise
    /// the helper is disabled.
    /// </summary>
    public static void SetCentered(this UIScrollView scrollView)
    {
        UICenterOnChild centered = scrollView.GetComponent<UICenterOnChild>();

        if (scrollView.IsFitList())
        {
            scrollView.UpdatePosition();
            // A drag amount of 0.5 on x centers the content horizontally; 0 on y keeps it at the
            // top.
            scrollView.SetDragAmount(0.5f, 0f, false);
            if (centered != null)
            {
                centered.enabled = true;
            }
        }
        else
        {
            if (centered != null)
            {
                centered.enabled = false;
            }
        }
    }

    /// <summary>
    /// True only for horizontal or vertical scroll views whose clip region exceeds the content
    /// along that axis; other movement types and a missing panel give false.
    /// </summary>
    public static bool IsFitList(this UIScrollView scrollView)
    {
        UIPanel scrollPanel = scrollView.panel;
        if (scrollPanel)
        {
            Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(scrollView.panel.transform);
            if (scrollView.movement == UIScrollView.Movement.Horizontal)
            {
                return scrollView.panel.finalClipRegion.z > contentBounds.size.x;
            }
            else if (scrollView.movement == UIScrollView.Movement.Vertical)
            {
                return scrollView.panel.finalClipRegion.w > contentBounds.size.y;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Looks for a UIGrid first, then a UITable, under the scroll view and returns that container's
    /// children. With neither, the empty array makes GetItem return null.
    /// </summary>
    private static Transform[] GetItems(this UIScrollView scrollView)
    {
        UIGrid grid = scrollView.transform.GetFirstChildComponent<UIGrid>();
        if (grid)
        {
            return grid.transform.GetFirstGenerationChildren();
        }

        UITable table = scrollView.transform.GetFirstChildComponent<UITable>();
        if (table)
        {
            return table.transform.GetFirstGenerationChildren();
        }

        return new Transform[0];
    }

    /// <summary>
    /// The panel's local position shifted by the clip region's center offset.
    /// </summary>
    private static Vector3 GetScrollViewLocalCenter(UIPanel panel)
    {
        Vector4 clipRegion = panel.finalClipRegion;
        return panel.cachedTransform.localPosition + new Vector3(clipRegion.x, clipRegion.y);
    }

    /// <summary>
    /// Spacing for the vertical alignment: a UITable's padding, or a UIGrid's cell size along the
    /// scroll axis, else 0. The table is checked before the grid, the reverse of GetItems.
    /// </summary>
    private static float GetItemsOffset(UIScrollView scrollView)
    {
        UITable table = scrollView.panel.cachedTransform.GetFirstChildComponent<UITable>();
        if (table)
        {
            return scrollView.movement == UIScrollView.Movement.Horizontal ? table.padding.x : table.padding.y;
        }
        UIGrid grid = scrollView.panel.cachedTransform.GetFirstChildComponent<UIGrid>();
        if (grid)
        {
            return scrollView.movement == UIScrollView.Movement.Horizontal ? grid.cellWidth : grid.cellHeight;
        }

        return 0f;
    }

    private static Vector3 GetItemTargetPosition(UIScrollView scrollView, Transform item)
    {
        switch (scrollView.movement)
        {
            case UIScrollView.Movement.Horizontal:
                return GetItemTargetPositionHorizontal(scrollView, item);
            case UIScrollView.Movement.Vertical:
                return GetItemTargetPositionVertical(scrollView, item);
            default:
                return scrollView.panel.cachedTransform.localPosition;
        }
    }

    /// <summary>
    /// Only y is computed; x keeps the panel's current value, and with no items y does too.
    /// </summary>
    private static Vector3 GetItemTargetPositionVertical(UIScrollView scrollView, Transform item)
    {
        Transform topItem = scrollView.GetItem(0);
        float topPositionY = scrollView.panel.cachedTransform.localPosition.y;
        if (topItem)
        {
            float offset = GetItemsOffset(scrollView);
            topPositionY = GetItemTableScrollPositionY(scrollView.panel, item, topItem, offset);
        }

        return new Vector3(scrollView.panel.cachedTransform.localPosition.x, topPositionY);
    }

    /// <summary>
    /// Horizontal counterpart: only x is computed, and it stays put when there are no items.
    /// </summary>
    private static Vector3 GetItemTargetPositionHorizontal(UIScrollView scrollView, Transform item)
    {
        Transform topItem = scrollView.GetItem(0);
        float leftPositionX = scrollView.panel.cachedTransform.localPosition.x;
        if (topItem)
        {
            leftPositionX = GetItemGridScrollPositionX(scrollView.panel, item, topItem);
        }

        return new Vector3(leftPositionX, scrollView.panel.cachedTransform.localPosition.y);
    }

    /// <summary>
    /// Starts from the view center, adds the item's distance below the top item, then half the view
    /// height less the offset. Example: center 0, height 400, offset 10 and an item 250 below the
    /// top give 0 + 250 + 195 = 445.
    /// </summary>
    private static float GetItemTableScrollPositionY(UIPanel scrollPanel, Transform item, Transform topItem, float offset)
    {
        Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(scrollPanel.cachedTransform);
        Vector4 clipRegion = scrollPanel.finalClipRegion;
        Vector3 diff = topItem.localPosition - item.localPosition;
        float scrollViewHeight = scrollPanel.finalClipRegion.w;
        Vector3 localCenter = GetScrollViewLocalCenter(scrollPanel) + diff + new Vector3(0, (clipRegion.w - offset) / 2f);

        // Less than half a view between the result and the content's bottom switches to the
        // bottom-edge position instead.
        if (localCenter.y - contentBounds.min.y < scrollViewHeight / 2f)
        {
            float scrollViewHalfHeight = clipRegion.w * 0.5f;
            float panelTop = contentBounds.min.y + scrollViewHalfHeight;

            if (scrollPanel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                // Soft clipping takes the softness off panelTop, which raises the final position
                // by that amount.
                panelTop -= scrollPanel.clipSoftness.y;
            }

            // Example: content min.y -600 and height 400 give panelTop -400, so with the view
            // center at 0 the result is 400.
            localCenter = GetScrollViewLocalCenter(scrollPanel) - new Vector3(0, panelTop);
        }

        return localCenter.y;
    }

    /// <summary>
    /// Horizontal counterpart using the leftmost item. Example: center 0, content extents 500, view
    /// width 400 and an item 300 right of the first give 0 + 500 - 300 - 200 = 0.
    /// </summary>
    private static float GetItemGridScrollPositionX(UIPanel scrollPanel, Transform item, Transform leftMostItem)
    {
        Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(scrollPanel.cachedTransform);
        Vector4 clipRegion = scrollPanel.finalClipRegion;
        Vector3 diff = item.localPosition - leftMostItem.localPosition;
        float scrollViewWidth = scrollPanel.finalClipRegion.z;
        Vector3 localCenter = GetScrollViewLocalCenter(scrollPanel) + contentBounds.extents - diff - new Vector3(clipRegion.z / 2f, 0f, 0f);

        // Too close to the left edge, so the result falls back to the content's right edge less
        // half a view, negated, with the x softness added under soft clipping.
        if (localCenter.x - contentBounds.min.x < scrollViewWidth / 2f)
        {
            float scrollViewHalfWidth = clipRegion.z * 0.5f;
            float panelRight = contentBounds.max.x - scrollViewHalfWidth;

            if (scrollPanel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                panelRight += scrollPanel.clipSoftness.x;
            }

            localCenter = GetScrollViewLocalCenter(scrollPanel) - new Vector3(panelRight, 0f);
        }
        return localCenter.x;
    }
}
