/// <summary>
/// Active whenever any screen is current.
/// </summary>
public sealed class AnyUIScreenScope : UIScreenScope
{
    public AnyUIScreenScope()
    {
        StartTracking();
    }

    public override bool IsActive
    {
        get { return MenuScreensController.HasCurrentScreen(); }
    }
}
