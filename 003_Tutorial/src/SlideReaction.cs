using UnityEngine;

/// <summary>
/// Reaction by sliding onto the interactive object.
/// </summary>
public sealed class SlideReaction : ReactionVisualization
{
    [Tooltip("Object responsible for animating of tile sliding down.")]
    [SerializeField]
    private SlidingObject sliding;

    /// <summary>
    /// Once the tile finishes hiding, it is shown again without animation.
    /// </summary>
    private void Awake()
    {
        sliding.Hidden += Sliding_Hidden;
    }

    /// <inheritdoc/>
    public override void ShowReaction()
    {
        // Start sliding animation.
        sliding.Hide(false);
    }

    /// <inheritdoc/>
    public override void Reset()
    {
        // Reset position and scale to initial values
        sliding.Show(true);
    }

    /// <summary>
    /// Brings the tile back immediately so it can be tapped again.
    /// </summary>
    private void Sliding_Hidden()
    {
        // Set up tile position for the bottom utilizing offset & scale values.
        sliding.Show(false);
    }
}
