/// <summary>
/// Active while the current screen is exactly T; subclasses of T do not count.
/// </summary>
public sealed class UIGenericScreenScope<T> : UIScreenScope where T : MenuScreen
{
    public UIGenericScreenScope()
    {
        StartTracking();
    }

    public override bool IsActive
    {
        get { return MenuScreensController.IsCurrentScreen<T>(); }
    }
}
