/*
 * Moves the map root smoothly from where it sits to the map pivot reported by the positioning
 * state tracker. StartCenterFocusing records the start position and resets the timer. Each Update
 * then interpolates by the elapsed time over the focus duration until that duration is reached,
 * and focusing stops. Initialize must supply the tracker before focusing starts, because every
 * step reads its pivot.
 */
using Dranera.Unity;
using UnityEngine;

public sealed class MissionMapAreasFocusing : MonoBehaviour
{
    private const float MAP_FOCUS_POSITION_UPDATE_DURATION = 0;

    [Tooltip("Root game object for the whole map.")]
    [SerializeField]
    private Transform mapRoot;

    private Vector3 initialPosition = new Vector3();
    private float mapFocusPositonUpdateTime;
    private bool isUpdatingFocus;
    private MissionMapPositioningStateTracker mapPositioningStateTracker;

    private void Update()
    {
        if (isUpdatingFocus)
        {
            UpdateMapFocus();
        }
    }

    public void Initialize(MissionMapPositioningStateTracker mapPositioningStateTracker)
    {
        this.mapPositioningStateTracker = mapPositioningStateTracker;
    }

    public void StartCenterFocusing()
    {
        initialPosition = mapRoot.localPosition;
        mapFocusPositonUpdateTime = 0;
        isUpdatingFocus = true;
    }

    public void StopFocusing()
    {
        isUpdatingFocus = false;
    }

    private void UpdateMapFocus()
    {
        mapFocusPositonUpdateTime += Time.deltaTime;

        // Vector3.Lerp clamps its factor to the 0..1 range, so if time overshoots on the last
        // frame the root lands exactly on the pivot.
        mapRoot.localPosition = Vector3.Lerp(initialPosition, mapPositioningStateTracker.MapPivot, mapFocusPositonUpdateTime / MAP_FOCUS_POSITION_UPDATE_DURATION);
        if (mapFocusPositonUpdateTime >= MAP_FOCUS_POSITION_UPDATE_DURATION)
        {
            StopFocusing();
        }
    }
}
