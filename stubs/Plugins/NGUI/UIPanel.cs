// Stand-in for NGUI: UIPanel, a group of widgets (alpha, depth, clipping region and its offset).
using UnityEngine;

/// <summary>
/// A panel: keeps the alpha it gives its widgets, its depth and its clipping (the region's centre and
/// size, moved by the clip offset as a scroll view scrolls); a widget outside a clipping region is not
/// visible.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField]
    private float mAlpha = 1f;

    [SerializeField]
    private int mDepth;

    [SerializeField]
    private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;

    [SerializeField]
    private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    [SerializeField]
    private Vector2 mClipSoftness = new Vector2(4f, 4f);

    [SerializeField]
    private Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>The alpha with the panels' above it.</summary>
    internal float finalAlpha
    {
        get
        {
            Transform parent = transform.parent;
            UIPanel parentPanel = parent != null ? NGUITools.FindInParents<UIPanel>(parent) : null;
            return parentPanel != null ? mAlpha * parentPanel.finalAlpha : mAlpha;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    /// <summary>The clipping region as set: centre x, y and width, height.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>The region in use: the clipping region moved by the offset, or the screen when not clipping.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping == UIDrawCall.Clipping.None)
            {
                Vector2 size = NGUITools.screenSize;
                return new Vector4(0f, 0f, size.x, size.y);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    /// <summary>Whether the widget's rectangle overlaps the clipping region (always, when not clipping).</summary>
    internal bool IsVisible(UIWidget widget)
    {
        if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip)
        {
            return true;
        }
        Vector4 region = finalClipRegion;
        float minX = region.x - region.z * 0.5f;
        float maxX = region.x + region.z * 0.5f;
        float minY = region.y - region.w * 0.5f;
        float maxY = region.y + region.w * 0.5f;
        Vector3[] corners = widget.localCorners;
        Vector3 min = transform.InverseTransformPoint(widget.transform.TransformPoint(corners[0]));
        Vector3 max = transform.InverseTransformPoint(widget.transform.TransformPoint(corners[2]));
        return Mathf.Max(min.x, max.x) >= minX && Mathf.Min(min.x, max.x) <= maxX
            && Mathf.Max(min.y, max.y) >= minY && Mathf.Min(min.y, max.y) <= maxY;
    }
}
