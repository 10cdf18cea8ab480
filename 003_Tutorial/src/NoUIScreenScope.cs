/// <summary>
/// Scope that is active whenever the controller has no current screen; it starts tracking when
/// constructed.
/// </summary>
public sealed class NoUIScreenScope : UIScreenScope
{
    public NoUIScreenScope()
    {
        StartTracking();
    }

    public override bool IsActive
    {
        get { return !MenuScreensController.HasCurrentScreen(); }
    }
}
