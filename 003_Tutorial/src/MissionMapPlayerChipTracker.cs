/*
 * Keeps the player chip on screen by moving the map through a slide controller whenever the chip
 * leaves the inner area of the camera viewport. The focus point is the chip's local position
 * negated, so the map is moved opposite to the chip's offset. Tracking and focusing only take
 * effect when the positioning state tracker reports that the map is not completely visible, and
 * Initialize must supply that tracker first. In debug mode the corners of the tracking area are
 * drawn on screen.
 */
using UnityEngine;

/// <summary>
/// Tracks player's chip on the map and moves Map position according to it's position on the screen.
/// </summary>
public sealed class MissionMapPlayerChipTracker : MonoBehaviour
{
    /// <summary>
    /// Fraction of the viewport cut from each edge, so the tracking area spans 0.2 to 0.8 on both
    /// axes.
    /// </summary>
    private const float TRACKING_AREA_SCREEN_EDGES_OFFSET = 0.2f;

    [Tooltip("Pivot of the player chip.")]
    [SerializeField]
    public Transform playerChip;

    [Tooltip("Object responsible for updating of the map position.")]
    [SerializeField]
    private GameObjectXYSlideController mapPositionController;

    [Tooltip("Camera tracking player's chip.")]
    [SerializeField]
    private Camera cam;

    [Tooltip("Parameter defining how smooth camera follows the chip.")]
    [Range(0.01f, 1.0f)]
    [SerializeField]
    private float smoothness = 0.4f;

    [Tooltip("Value indicating whether the script should work in debug mode.")]
    [SerializeField]
    private bool isDebug;

    private bool isTrackingPlayer;
    private MissionMapPositioningStateTracker mapPositioningStateTracker;

    private void Update()
    {
        if (isTrackingPlayer && IsPlayerChipOutsideTrackingArea())
        {
            // The map moves only while the chip is outside the area, so it stops once the chip is
            // back inside rather than once the chip is fully centred.
            mapPositionController.SetPositionFromControllerReferenceSpace(GetTargetPosition(), false);
        }
    }

    private void OnGUI()
    {
        if (isDebug)
        {
            DrawTrackingArea();
        }
    }

    public void Initialize(MissionMapPositioningStateTracker mapPositioningStateTracker)
    {
        this.mapPositioningStateTracker = mapPositioningStateTracker;
    }

    public void SetFocus(bool animate)
    {
        if (!mapPositioningStateTracker.IsCompletelyVisible)
        {
            // Bounds are refreshed from the tracker before positioning, and the second argument
            // below is the inverse of animate.
            mapPositionController.SetBounds(mapPositioningStateTracker.MapPivot, mapPositioningStateTracker.GetSlidingAreaWidth(), mapPositioningStateTracker.GetSlidingAreaHeight());
            mapPositionController.SetPositionFromControllerReferenceSpace(-playerChip.localPosition, !animate);
        }
    }

    public void StartFollowPlayer()
    {
        // When the whole map is visible this call does nothing and tracking stays off.
        if (!mapPositioningStateTracker.IsCompletelyVisible)
        {
            isTrackingPlayer = true;
        }
    }

    public void StopFollowPlayer()
    {
        isTrackingPlayer = false;
    }

    private Vector3 GetTargetPosition()
    {
        // Moves a fixed fraction of the remaining distance each frame: with smoothness 0.4, the
        // pivot at x 0 and the focus at x -10, the target is x -4.
        return Vector3.Lerp(mapPositionController.Pivot.Position, GetFocusPoint(), smoothness);
    }

    private Vector3 GetFocusPoint()
    {
        return -playerChip.localPosition;
    }

    private bool IsPlayerChipOutsideTrackingArea()
    {
        // Viewport coordinates run from 0 to 1 across the camera view.
        var playerScreenPos = cam.WorldToViewportPoint(playerChip.position);
        return playerScreenPos.x < TRACKING_AREA_SCREEN_EDGES_OFFSET || playerScreenPos.x > 1 - TRACKING_AREA_SCREEN_EDGES_OFFSET || playerScreenPos.y < TRACKING_AREA_SCREEN_EDGES_OFFSET || playerScreenPos.y > 1 - TRACKING_AREA_SCREEN_EDGES_OFFSET;
    }

    private void DrawTrackingArea()
    {
        // Markers are placed at the four corners of the area. GUI y counts from the top while
        // viewport y counts from the bottom, but the area is symmetric, so the corners still
        // match.
        var topRect = new Rect(Screen.width * TRACKING_AREA_SCREEN_EDGES_OFFSET, Screen.height * TRACKING_AREA_SCREEN_EDGES_OFFSET, 20, 80);
        var rightRect = new Rect(Screen.width * (1 - TRACKING_AREA_SCREEN_EDGES_OFFSET), Screen.height * TRACKING_AREA_SCREEN_EDGES_OFFSET, 10, 80);
        var bottomRect = new Rect(Screen.width * (1 - TRACKING_AREA_SCREEN_EDGES_OFFSET), Screen.height * (1 - TRACKING_AREA_SCREEN_EDGES_OFFSET), 10, 80);
        var leftRect = new Rect(Screen.width * TRACKING_AREA_SCREEN_EDGES_OFFSET, Screen.height * (1 - TRACKING_AREA_SCREEN_EDGES_OFFSET), 10, 80);

        // The GUI colour is restored after drawing so that other OnGUI code is unaffected.
        var guiColor = GUI.color;
        GUI.color = Color.red;
        GUI.Label(topRect, "--");
        GUI.Label(topRect, "|");
        GUI.Label(rightRect, "--");
        GUI.Label(rightRect, "|");
        GUI.Label(bottomRect, "--");
        GUI.Label(bottomRect, "|");
        GUI.Label(leftRect, "--");
        GUI.Label(leftRect, "|");
        GUI.color = guiColor;
    }
}
