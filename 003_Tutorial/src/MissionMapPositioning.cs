/*
 * Positions the mission map on screen by driving its zoom, sliding, double-tap and chip-tracking
 * controllers, which all read the one positioning state tracker that SetMap builds. Until SetMap
 * has run, Update, SetDefaultState and SaveState do nothing, and SetPositioningMode only switches
 * the controllers. Each mode change enables pinch, drag and double-tap input for Manual alone,
 * runs centring only in MapTopFocusing and follows the chip only in PlayerTracking. The zoom and
 * normalized position are saved as one text of three numbers, which GetCachedState parses back for
 * SetMap or a mode change to apply.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Places the mission map on screen by mode: fixed (Static), centred while its tiles appear
/// (MapTopFocusing), moved by the player's drags, pinches and double taps (Manual), or following
/// the player's chip (PlayerTracking). Keeps the map's saved positioning of the signed-in player.
/// </summary>
public sealed class MissionMapPositioning : MonoBehaviour, IMissionMapPositioning,
    IMissionMapPositioningStateStorageReadAccess, IMissionMapPositioningStateStorageWriteAccess
{
    /// <summary>
    /// Joins zoom, X and Y in the saved text; invariant-culture numbers use '.' as decimal point,
    /// so they never contain this separator.
    /// </summary>
    private const char STATE_SEPARATOR = ';';

    [Tooltip("Object zooming the map.")]
    [SerializeField]
    private MissionMapZoomController zoomController;

    [Tooltip("Object sliding the map.")]
    [SerializeField]
    private MissionMapSlidingController slidingController;

    [Tooltip("Object zooming the map to a double tapped point.")]
    [SerializeField]
    private MissionMapDoubleTapZoomController doubleTapZoomController;

    [Tooltip("Object moving the map after the player's chip.")]
    [SerializeField]
    private MissionMapPlayerChipTracker playerChipTracker;

    [Tooltip("Object centring the map.")]
    [SerializeField]
    private MissionMapAreasFocusing areasFocusing;

    /// <summary>
    /// The tracker subtracts this from the zoomed map's bounds; only the excess becomes the area
    /// the map can slide in.
    /// </summary>
    [Tooltip("Size of the area in which the map is seen, in the map root's parent space.")]
    [SerializeField]
    private Vector2 visibleAreaSize = new Vector2(1334f, 750f);

    /// <summary>
    /// Null until SetMap; every per-frame step and state operation checks it first.
    /// </summary>
    private IMissionMapWireframe map;
    private MissionMapPositioningMode mode;

    public MissionMapPositioningStateTracker PositioningStateTracker { get; private set; }

    public MissionMapPositioningState DefaultPositioningState { get; private set; }

    private void Update()
    {
        if (map != null)
        {
            // The wireframe grows while the map is built, and its zoom range with it.
            zoomController.SetZoomRange(map.MinZoom, map.MaxZoom);
            if (mode == MissionMapPositioningMode.MapTopFocusing)
            {
                // Restarted each frame so the centring works from the current, still-growing
                // wireframe.
                areasFocusing.StartCenterFocusing();
            }
        }
    }

    public void SetMap(IMissionMapWireframe map, MissionMapPositioningState defaultState)
    {
        AssertUtils.NotNull(map, "map");
        AssertUtils.NotNull(defaultState, "defaultState");

        this.map = map;
        DefaultPositioningState = defaultState;
        // Built before the controllers are initialized, because each of them reads the map's
        // bounds and zoom through it.
        PositioningStateTracker = new MissionMapPositioningStateTracker(map, zoomController, visibleAreaSize);

        zoomController.SetZoomRange(map.MinZoom, map.MaxZoom);
        slidingController.Initialize(PositioningStateTracker);
        playerChipTracker.Initialize(PositioningStateTracker);
        areasFocusing.Initialize(PositioningStateTracker);
        doubleTapZoomController.Setup(zoomController, map, slidingController, this);

        // A readable saved positioning wins over the default; applied without animation so the map
        // opens already in place.
        ApplyState(GetCachedState() ?? DefaultPositioningState, false);
    }

    /// <summary>
    /// Leaving MapTopFocusing puts the built map at the saved positioning, or at the default one.
    /// </summary>
    public void SetPositioningMode(MissionMapPositioningMode mode)
    {
        // Read before the field is overwritten; the restore at the end needs the previous mode.
        bool wasFocusing = this.mode == MissionMapPositioningMode.MapTopFocusing;
        this.mode = mode;

        bool isManual = mode == MissionMapPositioningMode.Manual;
        // While the map is centred, the sliding would pull it back to its own target.
        slidingController.IsSlidingEnabled = mode != MissionMapPositioningMode.MapTopFocusing;
        zoomController.IsInputEnabled = isManual;
        slidingController.IsInputEnabled = isManual;
        doubleTapZoomController.IsEnabled = isManual;

        if (mode == MissionMapPositioningMode.MapTopFocusing)
        {
            areasFocusing.StartCenterFocusing();
        }
        else
        {
            areasFocusing.StopFocusing();
        }

        if (mode == MissionMapPositioningMode.PlayerTracking)
        {
            playerChipTracker.SetFocus(true);
            playerChipTracker.StartFollowPlayer();
        }
        else
        {
            playerChipTracker.StopFollowPlayer();
        }

        // Only the step out of MapTopFocusing restores, e.g. Manual to PlayerTracking keeps the
        // map where it is.
        if (wasFocusing && mode != MissionMapPositioningMode.MapTopFocusing && map != null)
        {
            ApplyState(GetCachedState() ?? DefaultPositioningState, false);
        }
    }

    public void SetDefaultState()
    {
        if (map != null)
        {
            // Animated, unlike the restores, so the player sees the map return to its default.
            ApplyState(DefaultPositioningState, true);
        }
    }

    public void SaveState()
    {
        if (map == null)
        {
            return;
        }

        // For zoom 1.5 centred horizontally and a quarter up this gives "1.5;0.5;0.25".
        string state = string.Join(STATE_SEPARATOR.ToString(), new[]
        {
            zoomController.Zoom.ToString(CultureInfo.InvariantCulture),
            slidingController.PositionNormX.ToString(CultureInfo.InvariantCulture),
            slidingController.PositionNormY.ToString(CultureInfo.InvariantCulture)
        });
        // The same key that MissionMapPositioningStateDisposal deletes.
        AuthorizedPlayerPrefs.SetString(MissionMapPositioningStateDisposal.STATE_KEY, state);
    }

    /// <summary>
    /// Null when no positioning is saved.
    /// </summary>
    public MissionMapPositioningState GetCachedState()
    {
        if (!AuthorizedPlayerPrefs.HasKey(MissionMapPositioningStateDisposal.STATE_KEY))
        {
            return null;
        }

        string[] values = AuthorizedPlayerPrefs.GetString(MissionMapPositioningStateDisposal.STATE_KEY).Split(STATE_SEPARATOR);
        float zoom, positionNormX, positionNormY;
        // Any other part count or an unparsable number falls through to the error, and the null
        // makes callers use the default.
        if (values.Length == 3
            && float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out zoom)
            && float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out positionNormX)
            && float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out positionNormY))
        {
            return new MissionMapPositioningState(zoom, positionNormX, positionNormY);
        }

        Logger.LogError("The saved mission map positioning can't be read.");
        return null;
    }

    private void ApplyState(MissionMapPositioningState state, bool animate)
    {
        // Zoom goes first because SetPosition turns the normalized position into a map root
        // position using the sliding area of the current zoom.
        zoomController.SetZoom(state.Zoom, animate);
        slidingController.SetPosition(state.PositionNormX, state.PositionNormY, animate);
    }
}
