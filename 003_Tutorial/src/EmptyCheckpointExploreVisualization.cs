/// <summary>
/// Visualization with nothing to show: Start raises Visualized at once, inside the call, and Stop
/// does nothing.
/// </summary>
public sealed class EmptyCheckpointExploreVisualization : CheckpointExploreVisualization
{
    public override void Start()
    {
        OnVisualized();
    }

    public override void Stop()
    {
    }
}
