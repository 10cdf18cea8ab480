// Stand-in for NGUI: UIWidget, a drawn rectangle (colour, alpha, depth, size, pivot); nothing is drawn.
using UnityEngine;

/// <summary>
/// A widget: keeps its colour, depth, size in pixels and pivot, its corners in local space, and
/// whether it is visible (active, not transparent, inside its panel's clipping).
/// </summary>
public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight,
    }

    [SerializeField]
    protected Color mColor = Color.white;

    [SerializeField]
    protected Pivot mPivot = Pivot.Center;

    [SerializeField]
    protected int mWidth = 100;

    [SerializeField]
    protected int mHeight = 100;

    [SerializeField]
    protected int mDepth;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

    protected float aspectRatio = 1f;

    private UIPanel mPanel;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    /// <summary>The alpha with the panels' above it.</summary>
    internal float finalAlpha
    {
        get { return panel != null ? alpha * panel.finalAlpha : alpha; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = Mathf.Max(value, 2);
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth)
            {
                mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
            }
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = Mathf.Max(value, 2);
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
            {
                mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
            }
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    /// <summary>Where the pivot sits in the rectangle: (0, 0) bottom left to (1, 1) top right.</summary>
    private Vector2 pivotOffset
    {
        get { return GetPivotOffset(mPivot); }
    }

    /// <summary>Bottom left, top left, top right, bottom right, in the widget's own space.</summary>
    internal Vector3[] localCorners
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    /// <summary>The panel that holds this widget (the nearest in its parents).</summary>
    internal UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
            }
            return mPanel;
        }
    }

    public bool isVisible
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy || finalAlpha <= 0.001f)
            {
                return false;
            }
            return panel == null || panel.IsVisible(this);
        }
    }

    internal static Vector2 GetPivotOffset(Pivot pivot)
    {
        float x = pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft ? 0f
            : pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight ? 1f : 0.5f;
        float y = pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight ? 0f
            : pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight ? 1f : 0.5f;
        return new Vector2(x, y);
    }

    public void SetDimensions(int w, int h)
    {
        if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
        {
            height = h;
        }
        else if (keepAspectRatio == AspectRatioSource.BasedOnWidth)
        {
            width = w;
        }
        else
        {
            width = w;
            height = h;
        }
    }

    /// <summary>Snaps the position to whole pixels and the size to even numbers, as pixel-perfect drawing needs.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 position = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), Mathf.Round(position.z));
        transform.localScale = Vector3.one;
        mWidth += mWidth % 2;
        mHeight += mHeight % 2;
    }

    /// <summary>Forgets the cached panel: the widget moved in the hierarchy.</summary>
    internal void ParentHasChanged()
    {
        mPanel = null;
    }

    protected override void Awake()
    {
        base.Awake();
        if (mWidth > 0 && mHeight > 0)
        {
            aspectRatio = (float)mWidth / mHeight;
        }
    }

    protected override void OnAnchor()
    {
        Vector3 position = transform.localPosition;
        Vector2 offset = pivotOffset;
        float left = position.x - offset.x * mWidth;
        float right = left + mWidth;
        float bottom = position.y - offset.y * mHeight;
        float top = bottom + mHeight;
        if (leftAnchor.target != null)
        {
            left = GetAnchorEdge(leftAnchor, true);
        }
        if (rightAnchor.target != null)
        {
            right = GetAnchorEdge(rightAnchor, true);
        }
        if (bottomAnchor.target != null)
        {
            bottom = GetAnchorEdge(bottomAnchor, false);
        }
        if (topAnchor.target != null)
        {
            top = GetAnchorEdge(topAnchor, false);
        }
        mWidth = Mathf.Max(Mathf.RoundToInt(right - left), 2);
        mHeight = Mathf.Max(Mathf.RoundToInt(top - bottom), 2);
        transform.localPosition = new Vector3(left + offset.x * mWidth, bottom + offset.y * mHeight, position.z);
    }
}
