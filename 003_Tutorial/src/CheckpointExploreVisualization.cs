/*
 * Base for checkpoint visualizations: subclasses implement Start and Stop and call OnVisualized to
 * raise Visualized when they finish.
 */
using System;

public abstract class CheckpointExploreVisualization
{
    public event Action Visualized;

    protected void OnVisualized()
    {
        var visualized = Visualized;
        if (visualized != null)
        {
            visualized();
        }
    }

    public abstract void Start();
    public abstract void Stop();
}
