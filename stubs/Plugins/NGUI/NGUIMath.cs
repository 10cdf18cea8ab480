// Stand-in for NGUI: NGUIMath, the bounds of the widgets under a transform.
using UnityEngine;

/// <summary>
/// Computes the box that holds every widget under a transform, in another transform's local space.
/// </summary>
public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans, false);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
    {
        return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return CalculateRelativeWidgetBounds(relativeTo, content, false);
    }

    /// <summary>
    /// The bounds of the corners of the (enabled, unless considerInactive) widgets under content, in
    /// relativeTo's space; empty bounds at the origin when there are none.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content == null || relativeTo == null)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        bool found = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget widget in content.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !widget.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in widget.localCorners)
            {
                Vector3 point = relativeTo.InverseTransformPoint(widget.transform.TransformPoint(corner));
                if (!found)
                {
                    min = point;
                    max = point;
                    found = true;
                }
                else
                {
                    min = Vector3.Min(min, point);
                    max = Vector3.Max(max, point);
                }
            }
        }
        if (!found)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        var bounds = new Bounds(min, Vector3.zero);
        bounds.Encapsulate(max);
        return bounds;
    }
}
