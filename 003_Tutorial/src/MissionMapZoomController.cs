using UnityEngine;

/// <summary>
/// Zooms the mission map by scaling its root. Pinching moves a normalized value, which maps onto
/// the zoom range MinZoom..MaxZoom.
/// </summary>
public sealed class MissionMapZoomController : MonoBehaviour, IMissionMapZoomTracker
{
    [Tooltip("Root of the map, scaled by the zoom.")]
    [SerializeField]
    private Transform zoomTarget;

    [Tooltip("Object turning pinches into the normalized zoom.")]
    [SerializeField]
    private NormalizedValueChangePinching pinching;

    private float minZoom = 1f;
    private float maxZoom = 1f;

    public float MinZoom
    {
        get { return minZoom; }
    }

    public float MaxZoom
    {
        get { return maxZoom; }
    }

    public float Zoom
    {
        get { return Mathf.Lerp(minZoom, maxZoom, pinching.Value); }
    }

    public float NormalizedZoom
    {
        get { return pinching.Value; }
    }

    public bool IsInputEnabled
    {
        get { return pinching.IsTrackingInput; }
        set { pinching.IsTrackingInput = value; }
    }

    private void Awake()
    {
        pinching.IsEnabledCalculation = true;
    }

    private void LateUpdate()
    {
        ApplyZoom();
    }

    /// <summary>
    /// A new range keeps the current zoom as far as the range allows.
    /// </summary>
    public void SetZoomRange(float min, float max)
    {
        if (Mathf.Approximately(min, minZoom) && Mathf.Approximately(max, maxZoom))
        {
            return;
        }

        float zoom = Zoom;
        minZoom = min;
        maxZoom = max;
        SetZoom(zoom, false);
    }

    public void SetZoom(float zoom, bool animate)
    {
        float normalizedZoom = maxZoom > minZoom ? (zoom - minZoom) / (maxZoom - minZoom) : 0f;
        pinching.SetValue(normalizedZoom, animate);
        ApplyZoom();
    }

    private void ApplyZoom()
    {
        zoomTarget.localScale = Vector3.one * Zoom;
    }
}
