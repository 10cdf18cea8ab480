using UnityEngine;

/// <summary>
/// Slides the mission map within the area by which the zoomed map overflows the visible area. The
/// normalized position runs from 0 (the map moved fully left or down) to 1, and 0.5 centres the
/// map.
/// </summary>
public sealed class MissionMapSlidingController : MonoBehaviour
{
    [Tooltip("Object moving the map root with finger drags.")]
    [SerializeField]
    private GameObjectXYSlideController slideController;

    private MissionMapPositioningStateTracker positioningStateTracker;

    public float PositionNormX
    {
        get { return Normalize(slideController.Pivot.Position.x, positioningStateTracker.MapPivot.x, positioningStateTracker.GetSlidingAreaWidth()); }
    }

    public float PositionNormY
    {
        get { return Normalize(slideController.Pivot.Position.y, positioningStateTracker.MapPivot.y, positioningStateTracker.GetSlidingAreaHeight()); }
    }

    /// <summary>
    /// While off, the map root stays where others put it.
    /// </summary>
    public bool IsSlidingEnabled
    {
        get { return slideController.IsEnabledCalculation; }
        set { slideController.IsEnabledCalculation = value; }
    }

    public bool IsInputEnabled
    {
        get { return slideController.IsTrackingInput; }
        set { slideController.IsTrackingInput = value; }
    }

    private void Update()
    {
        // The sliding area follows the zoom, which may change every frame.
        if (positioningStateTracker != null)
        {
            UpdateBounds();
        }
    }

    public void Initialize(MissionMapPositioningStateTracker positioningStateTracker)
    {
        this.positioningStateTracker = positioningStateTracker;
        UpdateBounds();
    }

    public void SetPosition(float positionNormX, float positionNormY, bool animate)
    {
        UpdateBounds();
        Vector3 pivot = positioningStateTracker.MapPivot;
        var position = new Vector3(
            pivot.x + (positionNormX - 0.5f) * positioningStateTracker.GetSlidingAreaWidth(),
            pivot.y + (positionNormY - 0.5f) * positioningStateTracker.GetSlidingAreaHeight(),
            pivot.z);
        slideController.SetPositionFromControllerReferenceSpace(position, !animate);
    }

    private void UpdateBounds()
    {
        slideController.SetBounds(positioningStateTracker.MapPivot, positioningStateTracker.GetSlidingAreaWidth(), positioningStateTracker.GetSlidingAreaHeight());
    }

    private static float Normalize(float position, float center, float size)
    {
        if (size <= 0f)
        {
            return 0.5f;
        }

        return Mathf.Clamp01((position - center) / size + 0.5f);
    }
}
