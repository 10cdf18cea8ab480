using UnityEngine;
using System;

/// <summary>
/// Routes player's taps on the map.
/// </summary>
public sealed class MissionMapInteraction : MonoBehaviour
{
    /// <summary>
    /// Object tracking input on the map.
    /// </summary>
    [SerializeField, Tooltip("Object tracking input on the map.")]
    private TapInteractiveObject interaction;
    /// <summary>
    /// Collider which actually tracks input.
    /// </summary>
    [SerializeField, Tooltip("Collider which actually tracks input.")]
    private BoxCollider interactionCollider;
    /// <summary>
    /// Collider which tracks double taps.
    /// </summary>
    [SerializeField, Tooltip("Collider which tracks double taps.")]
    private BoxCollider doubleTapZoomCollider;
    /// <summary>
    /// The instance of the map.
    /// </summary>
    private MissionMap map;

    /// <summary>
    /// Fires when player selects cell.
    /// </summary>
    public event Action<MissionMapGridPosition> CellSelected;
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="MissionMapInteraction"/> is enabled.
    /// </summary>
    public bool IsEnabled { get; set; }

    /// <summary>
    /// Subscribed once in Awake; Initialize and Clear manage only environment handlers, not this
    /// one.
    /// </summary>
    private void Awake()
    {
        interaction.Tap += Interaction_Tap;
    }

    /// <summary>
    /// Initializes instance with map.
    /// </summary>
    /// <param name="map">The instance of the mission map.</param>
    public void Initialize(MissionMap map)
    {
        this.map = map;
        // Both colliders are sized to the wireframe bounds so taps anywhere on the map are caught.
        SetInteractionColliderBounds(map.Wireframe.Bounds);

        var interactiveEnvironments = map.GetInteractiveEnvironment();

        foreach (var interactiveEnvironment in interactiveEnvironments)
        {
            // Calling Initialize twice without Clear subscribes each environment twice, and each
            // selection then fires twice.
            interactiveEnvironment.Selected += ExplorableEnvironment_Selected;
        }
    }

    /// <summary>
    /// Resets state.
    /// </summary>
    public void Clear()
    {
        // Clear before any Initialize is a no-op.
        if (map != null)
        {
            // Unsubscribing relies on GetInteractiveEnvironment returning the same objects as at
            // Initialize.
            var interactiveEnvironments = map.GetInteractiveEnvironment();

            foreach (var interactiveEnvironment in interactiveEnvironments)
            {
                interactiveEnvironment.Selected -= ExplorableEnvironment_Selected;
            }
        }
    }

    /// <summary>
    /// Sets mission map interaction collider bounds.
    /// </summary>
    /// <param name="mapBounds">Map wireframe bounds.</param>
    private void SetInteractionColliderBounds(Bounds mapBounds)
    {
        interactionCollider.center = mapBounds.center;
        interactionCollider.size = mapBounds.size;

        doubleTapZoomCollider.center = mapBounds.center;
        doubleTapZoomCollider.size = mapBounds.size;
    }

    private void Interaction_Tap(ObjectInteractionEventArgs e)
    {
        // Taps are ignored until IsEnabled is set; it starts false.
        if (IsEnabled)
        {
            // The world tap point is mapped to a grid cell; cells with no tile are dropped.
            MissionMapGridPosition position = map.GetCell(e.GlobalInteractionPoint);

            if (map.HasTile(position))
            {
                OnCellSelected(position);
            }

        }
    }

    private void ExplorableEnvironment_Selected(MissionMapGridPosition position)
    {
        // Environment selections pass through the same enabled and tile checks as direct taps.
        if (IsEnabled && map.HasTile(position))
        {
            OnCellSelected(position);
        }
    }

    /// <summary>
    /// Raises the CellSelected event.
    /// </summary>
    /// <param name="position">The position.</param>
    private void OnCellSelected(MissionMapGridPosition position)
    {
        if (CellSelected != null)
        {
            CellSelected(position);
        }
    }
}
