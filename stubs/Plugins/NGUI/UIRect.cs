// Stand-in for NGUI: UIRect, the base of widgets and panels (alpha, the four edge anchors).
using UnityEngine;

/// <summary>
/// A rectangle of the UI: keeps an alpha and four edge anchors, each tied to a target transform with a
/// relative point on the target's edge and an absolute offset in pixels.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>
    /// One edge's anchor: the target, where on the target's matching axis (0 = its left/bottom edge,
    /// 1 = its right/top edge) and the offset in pixels.
    /// </summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public bool isAnchored
    {
        get
        {
            return leftAnchor.target != null || rightAnchor.target != null
                || bottomAnchor.target != null || topAnchor.target != null;
        }
    }

    /// <summary>Places the rectangle by its anchors now.</summary>
    public void UpdateAnchors()
    {
        if (isAnchored)
        {
            OnAnchor();
        }
    }

    /// <summary>Applies the anchors; a rectangle without a size of its own has nothing to place.</summary>
    protected virtual void OnAnchor()
    {
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Update()
    {
        UpdateAnchors();
    }

    /// <summary>
    /// The anchored edge's position in the parent's space: a point on the target's rectangle (its widget
    /// corners, or its position if it has none) plus the offset.
    /// </summary>
    protected float GetAnchorEdge(AnchorPoint anchor, bool horizontal)
    {
        Vector3[] corners = GetTargetCorners(anchor.target);
        float from = horizontal ? corners[0].x : corners[0].y;
        float to = horizontal ? corners[2].x : corners[2].y;
        return Mathf.Lerp(from, to, anchor.relative) + anchor.absolute;
    }

    private Vector3[] GetTargetCorners(Transform target)
    {
        Transform parent = transform.parent;
        UIWidget widget = target.GetComponent<UIWidget>();
        Vector3[] corners = widget != null ? widget.localCorners : new[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
        for (int i = 0; i < corners.Length; ++i)
        {
            Vector3 world = target.TransformPoint(corners[i]);
            corners[i] = parent != null ? parent.InverseTransformPoint(world) : world;
        }
        return corners;
    }
}
