/*
 * Animates the map on a double tap. It slides the map toward the tapped point in normalised map
 * coordinates and, at the same time, toggles the zoom between the stored default and a zoomed-out
 * level. Two iterative processes, one for position and one for zoom, are started together with the
 * same duration and their own easing curves, and Update advances both each frame while they run.
 * Any finger touching down cancels both. Setup must supply the controllers and the map before a
 * double tap arrives.
 */
using Dranera.Unity;
using UnityEngine;

public sealed class MissionMapDoubleTapZoomController : MonoBehaviour
{
    private const float EPSILON = 0.1f;
    /// <summary>
    /// Normalised point between MinZoom and MaxZoom used when zooming out; with MinZoom 1 and
    /// MaxZoom 3 it gives 1.3.
    /// </summary>
    private const float ZOOM_OUT_NORMALIZED_ZOOM = 0.15f;

    [Tooltip("Object tracking input on the map.")]
    [SerializeField]
    private TapInteractiveObject interaction;

    [Tooltip("Curve defining easing of map zooming.")]
    [SerializeField]
    private AnimationCurve zoomingCurve;

    [Tooltip("Curve defining easing of map sliding.")]
    [SerializeField]
    private AnimationCurve slidingCurve;

    [Tooltip("Value defining duration of positioning after double tap.")]
    [SerializeField]
    private float duration = 0.5f;

    private IMissionMapWireframe map;
    private MissionMapZoomController zoomController;
    private MissionMapSlidingController mapSlidingController;
    private IMissionMapPositioningStateStorageReadAccess mapPositioningStateStorage;

    /// <summary>
    /// Vector2 map positions are stored here as Vector3 with Z set to zero and converted back to
    /// Vector2 when applied.
    /// </summary>
    private IterativeProcess<Vector3> mapSlidingProcess = new IterativeProcess<Vector3>();
    private IterativeProcess<float> mapZoomingProcess = new IterativeProcess<float>();

    public bool IsEnabled { get; set; }

    private void Awake()
    {
        interaction.DoubleTap += Interaction_DoubleTap;
    }

    private void OnEnable()
    {
        // The cancel-on-touch hook is attached only while the component is enabled.
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
    }

    private void OnDisable()
    {
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
    }

    private void Update()
    {
        if (IsAdjustingPositioning())
        {
            UpdateMapPosition();
            UpdateMapZoom();
        }
    }

    public void Setup(MissionMapZoomController zoomController, IMissionMapWireframe map, MissionMapSlidingController mapSlidingController, IMissionMapPositioningStateStorageReadAccess mapPositioningStateStorage)
    {
        this.zoomController = zoomController;
        this.map = map;
        this.mapSlidingController = mapSlidingController;
        this.mapPositioningStateStorage = mapPositioningStateStorage;
    }

    private void StartMissionMapPositioning(Vector3 globalPosition)
    {
        float targetZoom = GetTargetZoom();
        // The world-space tap point becomes the sliding target in the same normalised terms as
        // PositionNormX and PositionNormY.
        Vector2 mapPos = map.TransformToMapNormalizedPosition(globalPosition);
        var currentMapPosition = new Vector2(mapSlidingController.PositionNormX, mapSlidingController.PositionNormY);
        mapSlidingProcess.StartForward(currentMapPosition, mapPos, duration, time => slidingCurve.Evaluate(time));
        mapZoomingProcess.StartForward(zoomController.Zoom, targetZoom, duration, time => zoomingCurve.Evaluate(time));
    }

    private void StopMissionMapPositioning()
    {
        mapSlidingProcess.Stop();
        mapZoomingProcess.Stop();
    }

    private bool IsAdjustingPositioning()
    {
        // Both processes must be running, and at least one must still be unfinished; because they
        // share one duration, they normally end together.
        return mapSlidingProcess.IsRunning && mapZoomingProcess.IsRunning && !(mapSlidingProcess.IsFinished && mapZoomingProcess.IsFinished);
    }

    private void UpdateMapZoom()
    {
        // The eased progress is used as the Lerp factor between the start zoom and the target
        // zoom.
        float value = mapZoomingProcess.EvaluateNext(Time.deltaTime);
        float newZoom = Mathf.Lerp(mapZoomingProcess.From, mapZoomingProcess.To, value);
        zoomController.SetZoom(newZoom, false);
    }

    private void UpdateMapPosition()
    {
        float value = mapSlidingProcess.EvaluateNext(Time.deltaTime);
        Vector2 newMapPos = Vector2.Lerp(mapSlidingProcess.From, mapSlidingProcess.To, value);
        mapSlidingController.SetPosition(newMapPos.x, newMapPos.y, false);
    }

    private float GetTargetZoom()
    {
        // Toggle rule: near the default zoom (within 0.1) the map zooms out, otherwise it returns
        // to the default. With a default of 2, Min 1 and Max 3, a zoom of 2.05 targets 1.3, and a
        // zoom of 1.3 targets 2.
        if (Mathf.Abs(zoomController.Zoom - mapPositioningStateStorage.DefaultPositioningState.Zoom) < EPSILON)
        {
            return Mathf.Lerp(zoomController.MinZoom, zoomController.MaxZoom, ZOOM_OUT_NORMALIZED_ZOOM);
        }

        return mapPositioningStateStorage.DefaultPositioningState.Zoom;
    }

    private void Interaction_DoubleTap(ObjectInteractionEventArgs e)
    {
        // When the controller is disabled the tap is ignored, but a running animation is still
        // stopped by the next finger down.
        if (IsEnabled)
        {
            StartMissionMapPositioning(e.GlobalInteractionPoint);
        }
    }

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        StopMissionMapPositioning();
    }
}
